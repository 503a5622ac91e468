/*
 * Carries a hearing instrument ID together with its challenge string.
 */
namespace CyveZo.XPlatform.CloudAgentMobile.Models
{
    public class HiChallengeModel
    {
        public string HIID { get; set; }
        public string Challenge { get; set; }
    }
}
