namespace BluetoothLE.Core.BusinessLayer.DataStructures
{
    /// <summary>
    /// One hourly statistics record read from a hearing aid.
    /// </summary>
    public class Fb4HPackage
    {

        #region Public Properties

        /// <summary>
        /// Counter in minutes since 1st power on; cleared only on factory reset
        /// </summary>
        public int OperationTimeCounter { get; set; }

        /// <summary>
        /// Own voice detected
        /// </summary>
        public int OwnVoiceRaw { get; set; }

        /// <summary>
        /// Wind level of environment, dB
        /// </summary>
        public double Wind { get; set; }

        /// <summary>
        /// Activity classification results, minutes per main class
        /// </summary>
        public int Class6Raw { get; set; }

        /// <summary>
        /// Activity classification results, minutes per main class
        /// </summary>
        public int Class5Raw { get; set; }

        /// <summary>
        /// Activity classification results, minutes per main class
        /// </summary>
        public int Class4Raw { get; set; }

        /// <summary>
        /// Activity classification results, minutes per main class
        /// </summary>
        public int Class3Raw { get; set; }

        /// <summary>
        /// Activity classification results, minutes per main class
        /// </summary>
        public int Class2Raw { get; set; }

        /// <summary>
        /// Activity classification results, minutes per main class
        /// </summary>
        public int Class1Raw { get; set; }

        /// <summary>
        /// Maximum input level during this hour in dB
        /// </summary>
        public double LevelMax { get; set; }

        /// <summary>
        /// Average level during this hour in dB
        /// </summary>
        public double LevelMean { get; set; }

        #endregion Public Properties


        #region Public Methods

        /// <summary>
        /// Debug text. The labels MaxLevel and AverageLevel refer to LevelMax and LevelMean.
        /// </summary>
        public override string ToString()
        {
            return "Fb4HPackageDto: "
                + "\nOperationTimeCounter = " + OperationTimeCounter
                + "\nOwnVoiceRaw = " + OwnVoiceRaw
                + "\nWind = " + Wind
                + "\nClass6Raw = " + Class6Raw
                + "\nClass5Raw = " + Class5Raw
                + "\nClass4Raw = " + Class4Raw
                + "\nClass3Raw = " + Class3Raw
                + "\nClass2Raw = " + Class2Raw
                + "\nClass1Raw = " + Class1Raw
                + "\nMaxLevel = " + LevelMax
                + "\nAverageLevel = " + LevelMean;
        }

        #endregion Public Methods
    }
}
