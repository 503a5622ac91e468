/*
 * Describes one pairing screen by its label keys and an animation. Title, Description and
 * ButtonText look their keys up through App.LabelProvider and give null for a null or whitespace
 * key.
 */
namespace Telriria.Providers
{
    public class PairingFlowDescriptor
    {
        /// <summary>
        /// The keys are virtual so that subclasses can return variant keys; the text getters read
        /// the keys through these properties, so overrides take effect there too.
        /// </summary>
        public virtual string TitleKey { get; set; }
        public virtual string DescriptionKey { get; set; }
        public virtual string ButtonTextKey { get; set; }
        public virtual Telriria.Models.AnimatorDescriptor Animation { get; set; }

        public virtual bool IsButtonVisible => ButtonTextKey != null;

        public string Title
        {
            get
            {
                if(string.IsNullOrWhiteSpace(TitleKey))
                    return null;

                return App.LabelProvider.Get(TitleKey);
            }
        }
        public string Description
        {
            get
            {
                if(string.IsNullOrWhiteSpace(DescriptionKey))
                    return null;

                return App.LabelProvider.Get(DescriptionKey);
            }
        }
        public string ButtonText
        {
            get
            {
                if(string.IsNullOrWhiteSpace(ButtonTextKey))
                    return null;

                return App.LabelProvider.Get(ButtonTextKey);
            }
        }
    }
}
