/*
 * Holds the settings for one image animation: a base image name, a duration and a repeat count,
 * all set through the constructor. Reading the name fills in the current language code, and falls
 * back to English when the localized name is not found in the bundle.
 */
using Telriria.Providers.FileVersioning;

namespace Telriria.Models
{
    public class AnimatorDescriptor 
    {
        /// <summary>
        /// Repeat counts by name: an infinite animation loops, a standard one plays once.
        /// </summary>
        public enum AnimationTypes { Infinite = 0, Standard = 1 }

        #region properties

        private string _BaseImageName;
        private double _AnimationDuration;
        private int _AnimationRepeatCount;

        public string BaseImageName
        {
            get
            {
                // Only the part of the country-language code before the first underscore is used,
                // so a code like "de_AT" turns "intro_{Language_Code}" into "intro_de".
                string data = _BaseImageName.Replace("{Language_Code}", App.LanguageCodeProvider.LanguageDescriptor.CountryLanguageCode.Split('_')[0]);
                // Only the name with "00000" appended is checked in the bundle; if it is absent,
                // the stored name is returned with "en" in place of the token.
                return ImageProvider.IsImageInBundle(data + "00000") ? data : _BaseImageName.Replace("{Language_Code}", "en");
            }
            set { _BaseImageName = value; }
        }

        public double AnimationDuration
        {
            get { return _AnimationDuration; }
            set { _AnimationDuration = value; }
        }

        public int AnimationRepeatCount
        {
            get { return _AnimationRepeatCount; }
            set { _AnimationRepeatCount = value; }
        }
        #endregion

        /// <summary>
        /// The default repeat count of 0 is the same number as AnimationTypes.Infinite.
        /// </summary>
        public AnimatorDescriptor(string BaseImageName,double Duration=0,int RepeatCount = 0)
        {
            this.BaseImageName = BaseImageName;
            this.AnimationDuration = Duration;
            this.AnimationRepeatCount = RepeatCount;
        }
    }
}
