namespace Taltalin.Core.Sound
{
    /// <summary>
    /// Class SoundControlValueChangedArgs.
    /// </summary>
    public class SoundControlValueChangedArgs
    {
        /// <summary>
        /// Gets or sets the old value.
        /// </summary>
        /// <value>The old value.</value>
        public SoundControlValue OldValue { get; set; }

        /// <summary>
        /// Gets or sets the new value.
        /// </summary>
        /// <value>The new value.</value>
        public SoundControlValue NewValue { get; set; }
    }
}
