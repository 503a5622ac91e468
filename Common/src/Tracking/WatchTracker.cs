/*
 * Translates watch interactions into calls on the phone-side trackers, tagging each with the
 * source "Watch". Volume and mute calls report the side as "Both". The tone band methods send only
 * the left values and zero the other bands, so GainChange can see a change only in the band named.
 */
namespace Common.Tracking
{
    public static class WatchTracker
    {
        /// <summary>
        /// Middle and treble are passed as 0 to 0, so only bass can count as changed; if oldLeft
        /// equals newLeft, no event is sent.
        /// </summary>
        public static void Bass(int oldLeft, int newLeft, int oldRight, int newRight, uint environment, uint programIndex, bool isInFavorite)
        {
            //Right is currently ignored because of SSP5.3 constraints           
            SoundEnhancerTracker.GainChange(oldLeft, newLeft, 0, 0, 0, 0, programIndex, environment, isInFavorite, "Watch");
        }

        /// <summary>
        /// Bass is passed as 0 to 0, so GainChange finds it unchanged and moves on to compare
        /// middle.
        /// </summary>
        public static void Middle(int oldLeft, int newLeft, int oldRight, int newRight, uint environment, uint programIndex, bool isInFavorite)
        {
            //Right is currently ignored because of SSP5.3 constraints           
            SoundEnhancerTracker.GainChange(0, 0, oldLeft, newLeft, 0, 0, programIndex, environment, isInFavorite, "Watch");
        }

        public static void Treble(int oldLeft, int newLeft, int oldRight, int newRight, uint environment, uint programIndex, bool isInFavorite)
        {
            //Right is currently ignored because of SSP5.3 constraints           
            SoundEnhancerTracker.GainChange(0, 0, 0, 0, oldLeft, newLeft, programIndex, environment, isInFavorite, "Watch");
        }

        public static void Noise(string featureName, uint environment, uint programID, bool isInFavorite)
        {
            SoundEnhancerTracker.NoiseChanged(featureName, environment, programID, isInFavorite, "Watch");
        }

        public static void Speech(string featureName, uint environment, uint programID, bool isInFavorite)
        {
            SoundEnhancerTracker.SpeechFocusChanged(featureName, environment, programID, isInFavorite, "Watch");
        }

        public static void Wind(string featureName, uint environment, uint programID, bool isInFavorite)
        {
            SoundEnhancerTracker.WindReductionChanged(featureName, environment, programID, isInFavorite, "Watch");
        }

        /// <summary>
        /// The microphone is reported with the device type "Volume", which MuteTracker sends as
        /// StreamerType.
        /// </summary>
        public static void MicrophoneMute(bool muted, uint environment, int programID, bool isInFavorite)
        {
            MuteTracker.VolumeMuted("Both", muted, environment, programID, isInFavorite, "Volume", "Watch");
        }

        public static void StreamerMute(bool muted, uint environment, int programID, string deviceType, bool isInFavorite)
        {
            MuteTracker.VolumeMuted("Both", muted, environment, programID, isInFavorite, deviceType, "Watch");
        }

        /// <summary>
        /// type is passed as the device type and is sent under VolumeTracker's "StreamerID" key.
        /// </summary>
        public static void MicrophoneVolume(int old_value, int new_value, uint environment, int programID, string type, bool isInFavorite)
        {
            VolumeTracker.VolumeChanged("Both", old_value, new_value, environment, programID, type, isInFavorite, "Watch");
        }

        public static void StreamerVolume(int old_value, int new_value, uint environment, int programID, string deviceType, bool isInFavorite)
        {
            VolumeTracker.VolumeChanged("Both", old_value, new_value, environment, programID, deviceType, isInFavorite, "Watch");
        }

        /// <summary>
        /// "Watch" is passed twice, once before the favorite flag and once as the last argument;
        /// ProgramTracker decides what each one means.
        /// </summary>
        public static void ProgramChanged(int index, uint environment, bool isInFavorite)
        {
            ProgramTracker.ChangedProgram(index, environment, "Watch", isInFavorite, "Watch");
        }

        /// <summary>
        /// The flag is turned into "Activated" or "Deactivated" before QuickButtonTracker is
        /// called.
        /// </summary>
        public static void QuickButton(int environment, int index, string buttonId, bool status)
        {
            string action = status ? "Activated" : "Deactivated";
            QuickButtonTracker.Selected(environment, index, buttonId, action, "Watch"); 
        }
    }
}
