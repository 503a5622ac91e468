/*
 * Maps a hearing program to what the app shows for it: an icon category, icon and background image
 * names, and a display name. GetIconType is the hub. It folds many program types into one
 * ProgramIconType, and the icon and both background lookups switch on that category rather than on
 * the type, so changing a type's category changes all three images together. GetDisplayName
 * instead switches on the program type itself and fetches localized text by label key. Every
 * lookup ends in a fallback, so a type with no mapping still yields a usable string.
 */
using SdkManager;

namespace Telriria.Helpers
{
    public static class IProgramExtensions
    {
        /// <summary>
        /// Several types share one category, so a category cannot be mapped back to a single type;
        /// for example PS91 and HciMusicCochlear both give Music, and so both show
        /// program_music_icon.
        /// </summary>
        public static ProgramIconType GetIconType(this IProgram program)
        {
            // Checked before ProgramType is read, which makes calling this on a null program legal
            // and lets the background lookups below pass null through.
            if (program == null) return ProgramIconType.Other;

            switch (program.ProgramType)
            {
                case ProgramType.PS93:
                    return ProgramIconType.Restaurant;

                // PS84 goes to Music here while PS84_2 goes to Party further down; the two are
                // separate enum members with separate categories.
                case ProgramType.PS84:
                case ProgramType.PS49:
                case ProgramType.PS50:
                case ProgramType.PS92:
                case ProgramType.PS91:
                case ProgramType.HciMusicCochlear:
                case ProgramType.VitrusDigitSmarUpMusic:
                    return ProgramIconType.Music;

                // The outdoor images are also reused for SpouseMic in both background lookups.
                case ProgramType.PS86:
                case ProgramType.PS80:
                    return ProgramIconType.Outdoor;

                case ProgramType.PS94:
                    return ProgramIconType.Theatre;

                case ProgramType.PS56:
                    return ProgramIconType.Automatic;

                case ProgramType.PS57:
                    return ProgramIconType.CalmSituation;

                // HciComfortCochlear shares the speech-in-noise category with two PS types.
                case ProgramType.PS51:
                case ProgramType.HciComfortCochlear:
                case ProgramType.PS89:
                    return ProgramIconType.SpeechInNoise;

                case ProgramType.PS60:
                    return ProgramIconType.ComfortInNoise;

                case ProgramType.PS61:
                    return ProgramIconType.ComfortInEcho;

                case ProgramType.PS64:
                    return ProgramIconType.SpeechInCar;

                // BluetoothPhone is its own category, yet the icon and both background lookups
                // give it the all-around images.
                case ProgramType.PS66:
                case ProgramType.VitrusDigitSmarUpBTPhone:
                case ProgramType.PS90:
                    return ProgramIconType.BluetoothPhone;

                case ProgramType.PS67:
                case ProgramType.PS85:
                case ProgramType.PS82:
                    return ProgramIconType.AutoSenseOS;

                case ProgramType.PS78:
                    return ProgramIconType.AcousticPhone;

                case ProgramType.PS79:
                    return ProgramIconType.DAI;

                case ProgramType.PS81:
                    return ProgramIconType.AutoPhone;

                // SASStreamer takes only PS88 and is separate from the Streamer group below.
                case ProgramType.PS88:
                    return ProgramIconType.SASStreamer;

                // Seven types map to SpouseMic, as many as map to Music.
                case ProgramType.PS62:
                case ProgramType.PS55:
                case ProgramType.PS30:
                case ProgramType.PS31:
                case ProgramType.PS3:
                case ProgramType.PS9:
                case ProgramType.PS65:
                    return ProgramIconType.SpouseMic;

                case ProgramType.PS98:
                    return ProgramIconType.TelecoilLoop;

                // Three telecoil phone types share one category; the loop type PS98 has its own
                // category above.
                case ProgramType.PS48:
                case ProgramType.PS46:
                case ProgramType.PS41:
                    return ProgramIconType.TelecoilPhone;

                case ProgramType.PS95:
                    return ProgramIconType.Traffic;

                case ProgramType.PS83:
                    return ProgramIconType.Church;

                case ProgramType.PS84_2:
                    return ProgramIconType.Party;

                // Four types share the Streamer category and its icon and images.
                case ProgramType.PS54:
                case ProgramType.PS58:
                case ProgramType.PS59:
                case ProgramType.PS99:
                    return ProgramIconType.Streamer;

                // PS92_2 lands in AllAround, while PS92 lands in Music above.
                case ProgramType.PS92_2:
                case ProgramType.PS53:
                    return ProgramIconType.AllAround;

                // Unknown shares the default branch: it and every type not listed, PS68 among
                // them, give Other.
                case ProgramType.Unknown:
                default:
                    return ProgramIconType.Other;
            }
        }

        /// <summary>
        /// Turns a program into an icon resource name by way of GetIconType; null, Other, AllAround
        /// and BluetoothPhone all end as program_allaround_icon.
        /// </summary>
        public static string GetIconName(this IProgram program)
        {
            // Returns the all-around icon at once for null, the same name the fallback gives.
            if (program == null) return "program_allaround_icon";

            // The result is a nullable category matched against plain enum cases; Other has no
            // case and drops through to the return after the switch.
            switch (program?.GetIconType())
            {
                case ProgramIconType.AllAround:
                    // AllAround has an explicit case even though the fallback gives the same name.
                    return "program_allaround_icon";

                case ProgramIconType.Restaurant:
                    return "program_restaurant_icon";

                case ProgramIconType.Music:
                    return "program_music_icon";

                case ProgramIconType.Outdoor:
                    return "program_outdoor_icon";

                case ProgramIconType.Theatre:
                    return "program_theatre_icon";

                case ProgramIconType.Automatic:
                    return "program_automatic_icon";

                case ProgramIconType.CalmSituation:
                    return "program_calmsituation_icon";

                case ProgramIconType.SpeechInNoise:
                    return "program_speechinnoise_icon";

                case ProgramIconType.ComfortInNoise:
                    return "program_comfortinnoise_icon";

                case ProgramIconType.ComfortInEcho:
                    return "program_comfortinecho_icon";

                case ProgramIconType.SpeechInCar:
                    return "program_speechincar_icon";

                // BluetoothPhone has no icon of its own and reuses the all-around one.
                case ProgramIconType.BluetoothPhone:
                    return "program_allaround_icon";

                case ProgramIconType.AutoSenseOS:
                    return "program_autosenseos_icon";

                case ProgramIconType.AcousticPhone:
                    return "program_acousticphone_icon";

                case ProgramIconType.DAI:
                    return "program_dai_icon";

                case ProgramIconType.AutoPhone:
                    return "program_autophone_icon";

                case ProgramIconType.Church:
                    return "program_church_icon";

                case ProgramIconType.Party:
                    return "program_party_icon";

                case ProgramIconType.SASStreamer:
                    return "program_sasstreamer_icon";

                case ProgramIconType.SpouseMic:
                    return "program_spousemic_icon";

                case ProgramIconType.TelecoilLoop:
                    return "program_telecoilloop_icon";

                case ProgramIconType.TelecoilPhone:
                    return "program_telecoilphone_icon";

                case ProgramIconType.Traffic:
                    return "program_traffic_icon";

                case ProgramIconType.Streamer:
                    return "program_streamer_icon";
            }

            // Reached for Other, which has no case above.
            return "program_allaround_icon";
        }

        /// <summary>
        /// Has no null check of its own, but GetIconType handles null, so a null program gives
        /// Other and, through the fallback, program_background_allaround.
        /// </summary>
        public static string GetHomeBackgroundImageName(this IProgram program)
        {
            // Switches on the category, so all seven Music types share program_background_music.
            switch (program.GetIconType())
            {
                case ProgramIconType.Restaurant:
                    return "program_background_restaurant";

                case ProgramIconType.Music:
                    return "program_background_music";

                case ProgramIconType.Outdoor:
                    return "program_background_outdoor";

                case ProgramIconType.Theatre:
                    return "program_background_theatre";

                case ProgramIconType.Automatic:
                    return "program_background_automatic";

                case ProgramIconType.CalmSituation:
                    return "program_background_calmsituation";

                case ProgramIconType.SpeechInNoise:
                    return "program_background_speechinnoise";

                case ProgramIconType.ComfortInNoise:
                    return "program_background_comfortinnoise";

                case ProgramIconType.ComfortInEcho:
                    return "program_background_comfortinecho";

                case ProgramIconType.SpeechInCar:
                    return "program_background_speechincar";

                // BluetoothPhone reuses the all-around background.
                case ProgramIconType.BluetoothPhone:
                    return "program_background_allaround";

                case ProgramIconType.AutoSenseOS:
                    return "program_background_autosenseos";

                case ProgramIconType.AcousticPhone:
                    return "program_background_acousticphone";

                case ProgramIconType.DAI:
                    return "program_background_dai";

                case ProgramIconType.AutoPhone:
                    return "program_background_autophone";

                case ProgramIconType.Church:
                    return "program_background_church";

                case ProgramIconType.Party:
                    return "program_background_party";

                case ProgramIconType.SASStreamer:
                    return "program_background_sasstreamer";

                // SpouseMic has no background of its own and borrows the outdoor one, although its
                // icon is its own.
                case ProgramIconType.SpouseMic:
                    return "program_background_outdoor";

                case ProgramIconType.TelecoilLoop:
                    return "program_background_telecoilloop";

                case ProgramIconType.TelecoilPhone:
                    return "program_background_telecoilphone";

                case ProgramIconType.Traffic:
                    return "program_background_traffic";

                case ProgramIconType.Streamer:
                    return "program_background_streamer";
            }

            // Reached for Other and for AllAround, neither of which has a case above.
            return "program_background_allaround";
        }

        /// <summary>
        /// Same mapping as the home background with the cell_background_ prefix, including the
        /// borrowed images for BluetoothPhone and SpouseMic, and a null program reaching the
        /// fallback through GetIconType.
        /// </summary>
        public static string GetCellBackgroundImageName(this IProgram program)
        {
            switch (program.GetIconType())
            {
                case ProgramIconType.Restaurant:
                    return "cell_background_restaurant";

                case ProgramIconType.Music:
                    return "cell_background_music";

                case ProgramIconType.Outdoor:
                    return "cell_background_outdoor";

                case ProgramIconType.Theatre:
                    return "cell_background_theatre";

                case ProgramIconType.Automatic:
                    return "cell_background_automatic";

                case ProgramIconType.CalmSituation:
                    return "cell_background_calmsituation";

                case ProgramIconType.SpeechInNoise:
                    return "cell_background_speechinnoise";

                case ProgramIconType.ComfortInNoise:
                    return "cell_background_comfortinnoise";

                case ProgramIconType.ComfortInEcho:
                    return "cell_background_comfortinecho";

                case ProgramIconType.SpeechInCar:
                    return "cell_background_speechincar";

                case ProgramIconType.BluetoothPhone:
                    return "cell_background_allaround";

                case ProgramIconType.AutoSenseOS:
                    return "cell_background_autosenseos";

                case ProgramIconType.AcousticPhone:
                    return "cell_background_acousticphone";

                case ProgramIconType.DAI:
                    return "cell_background_dai";

                case ProgramIconType.AutoPhone:
                    return "cell_background_autophone";

                case ProgramIconType.Church:
                    return "cell_background_church";

                case ProgramIconType.Party:
                    return "cell_background_party";

                case ProgramIconType.SASStreamer:
                    return "cell_background_sasstreamer";

                // The outdoor image again, matching the home background choice for SpouseMic.
                case ProgramIconType.SpouseMic:
                    return "cell_background_outdoor";

                case ProgramIconType.TelecoilLoop:
                    return "cell_background_telecoilloop";

                case ProgramIconType.TelecoilPhone:
                    return "cell_background_telecoilphone";

                case ProgramIconType.Traffic:
                    return "cell_background_traffic";

                case ProgramIconType.Streamer:
                    return "cell_background_streamer";
            }

            // Other and AllAround fall through to here, as does a null program.
            return "cell_background_allaround";
        }

        /// <summary>
        /// Gives the text shown for a program: its own name when it has one, otherwise a localized
        /// label chosen by program type, otherwise the enum member name.
        /// </summary>
        public static string GetDisplayName(this IProgram program)
        {
            // A null program yields an empty string, not a fallback label.
            if (program == null) return string.Empty;
            var name = program.Name;
            // Null, empty or whitespace-only names fall through to the type-based label; for
            // example, a name of "  " on a PS56 program shows the PR_01 label.
            if (!string.IsNullOrWhiteSpace(name)) return name;

            // Switches on the program type, not the icon category, so types that share an icon
            // still get separate labels; each label is fetched from App.LabelProvider by key on
            // every call.
            switch (program.ProgramType)
            {
                case ProgramType.PS56:
                    return App.LabelProvider.Get("PR_01");

                case ProgramType.PS57:
                    return App.LabelProvider.Get("PR_02");

                case ProgramType.PS51:
                    return App.LabelProvider.Get("PR_03");

                case ProgramType.PS89:
                    return App.LabelProvider.Get("PR_31");

                case ProgramType.PS49:
                    return App.LabelProvider.Get("PR_04");

                case ProgramType.PS50:
                    return App.LabelProvider.Get("PR_28");

                case ProgramType.PS91:
                    return App.LabelProvider.Get("PR_26");

                case ProgramType.PS92:
                    return App.LabelProvider.Get("PR_27");

                case ProgramType.PS84:
                    return App.LabelProvider.Get("PR_30");

                case ProgramType.PS60:
                    return App.LabelProvider.Get("PR_05");

                case ProgramType.PS61:
                    return App.LabelProvider.Get("PR_06");

                case ProgramType.PS64:
                    return App.LabelProvider.Get("PR_07");

                case ProgramType.PS66:
                    return App.LabelProvider.Get("PR_08");

                case ProgramType.PS99:
                    return App.LabelProvider.Get("PR_09");

                // Unknown has its own label here, while GetIconType folds it into Other.
                case ProgramType.Unknown:
                    return App.LabelProvider.Get("PR_10");

                case ProgramType.PS80:
                    return App.LabelProvider.Get("PR_11");

                case ProgramType.PS86:
                    return App.LabelProvider.Get("PR_29");

                case ProgramType.PS93:
                    return App.LabelProvider.Get("PR_12");

                case ProgramType.PS53:
                    return App.LabelProvider.Get("PR_13");

                case ProgramType.PS94:
                    return App.LabelProvider.Get("PR_14");

                case ProgramType.PS67:
                    return App.LabelProvider.Get("PR_15");

                case ProgramType.PS78:
                    return App.LabelProvider.Get("PR_16");

                case ProgramType.PS79:
                    return App.LabelProvider.Get("PR_17");

                case ProgramType.PS81:
                    return App.LabelProvider.Get("PR_18");

                case ProgramType.PS83:
                    return App.LabelProvider.Get("PR_19");

                case ProgramType.PS84_2:
                    return App.LabelProvider.Get("PR_20");

                case ProgramType.PS88:
                    return App.LabelProvider.Get("PR_21");

                case ProgramType.PS62:
                    return App.LabelProvider.Get("PR_22");

                case ProgramType.PS98:
                    return App.LabelProvider.Get("PR_23");

                case ProgramType.PS48:
                    return App.LabelProvider.Get("PR_24");

                case ProgramType.PS95:
                    return App.LabelProvider.Get("PR_25");

                // PS68 has a label but no case in GetIconType, so its icon and backgrounds are the
                // all-around fallbacks.
                case ProgramType.PS68:
                    return App.LabelProvider.Get("PR_32");

                case ProgramType.PS30:
                    return App.LabelProvider.Get("PR_33");

                case ProgramType.HciMusicCochlear:
                    return App.LabelProvider.Get("PR_34");

                case ProgramType.PS90:
                    return App.LabelProvider.Get("PR_35");

                case ProgramType.PS31:
                    return App.LabelProvider.Get("PR_36");

                case ProgramType.PS55:
                    return App.LabelProvider.Get("PR_37");

                case ProgramType.PS46:
                    return App.LabelProvider.Get("PR_38");

                case ProgramType.PS41:
                    return App.LabelProvider.Get("PR_39");

                case ProgramType.PS92_2:
                    return App.LabelProvider.Get("PR_40");

                case ProgramType.PS3:
                    return App.LabelProvider.Get("PR_41");

                case ProgramType.PS82:
                    return App.LabelProvider.Get("PR_42");

                case ProgramType.PS54:
                    return App.LabelProvider.Get("PR_43");

                case ProgramType.HciComfortCochlear:
                    return App.LabelProvider.Get("PR_44");

                case ProgramType.PS85:
                    return App.LabelProvider.Get("PR_45");

                case ProgramType.VitrusDigitSmarUpMusic:
                    return App.LabelProvider.Get("PR_46");

                case ProgramType.VitrusDigitSmarUpBTPhone:
                    return App.LabelProvider.Get("PR_47");

                case ProgramType.PS9:
                    return App.LabelProvider.Get("PR_48");

                case ProgramType.PS65:
                    return App.LabelProvider.Get("PR_49");

                case ProgramType.PS58:
                    return App.LabelProvider.Get("PR_50");

                case ProgramType.PS59:
                    return App.LabelProvider.Get("PR_51");

                // A type with no case shows its enum member name, so it still shows readable text.
                default:
                    return program.ProgramType.ToString();
            }
        }
    }
}
