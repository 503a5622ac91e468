/*
 * Holds the video id and preview URL for the video player, which are set only through Init, plus
 * the localized texts for its error alert.
 */
namespace Telriria.ViewModels
{
    public class YoutubePlayerViewModel : MyBaseViewModel
    {
        public void Init(string youtubeVideoId, string previewUrl)
        {
            YoutubeUri = youtubeVideoId;
            PreviewUrl = previewUrl;
        }

        /// <summary>
        /// Holds the value passed as youtubeVideoId.
        /// </summary>
        public string YoutubeUri { get; private set; }
        public string PreviewUrl { get; private set; }

        public string AlertErrorTitleText { get => LabelProvider.Get("AL_20"); }
        public string AlertErrorMessageText { get => LabelProvider.Get("AL_15"); }
        public string AlertCloseButtonText { get => LabelProvider.Get("AL_04"); }
    }
}
