/*
 * Kinds of versioned file; the lowercase name becomes the key suffix.
 */
namespace SettingsProvidersLib.Models
{
    public enum Typology
    {
        Image,
        Default,
        Json
    }
}
