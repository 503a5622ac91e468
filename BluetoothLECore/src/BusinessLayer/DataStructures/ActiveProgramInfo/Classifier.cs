/*
 * Holds an integer classifier value and one boolean flag for ActiveProgramInfo.
 */
namespace BluetoothLE.Core.BusinessLayer.DataStructures.ActiveProgramInfo
{
    public class Classifier
    {
        public virtual int ClassifierValue { get; set; }

        public virtual bool Fb4HNewData { get; set; }

        /// <summary>
        /// Both fields are value types, so this member-by-member copy is independent of the source.
        /// </summary>
        internal Classifier DeepCopy()
        {
            return new Classifier
                       {
                           ClassifierValue = this.ClassifierValue,
                           Fb4HNewData = this.Fb4HNewData
                       };
        }
    }
}
