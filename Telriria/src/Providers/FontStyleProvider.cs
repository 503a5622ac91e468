/*
 * Loads the font styles once, on first use of Instance, and hands them out under fixed style
 * names. Each named property looks its name up in the loaded dictionary and falls back to a
 * default style, so an unknown name yields the default instead of failing.
 */
namespace Telriria.Providers
{
    using Telriria.Models;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class FontStyleProvider
    {
        /// <summary>
        /// Filled from FontStyle.LoadStyles in the constructor; its keys must match the literal
        /// names used by the properties below.
        /// </summary>
        Dictionary<string, FontStyle> FontStyles;

        /// <summary>
        /// Fallback for any missing or null name, fixed at construction.
        /// </summary>
        readonly FontStyle DefaultStyle;

        public static FontStyleProvider Instance { get { return _LazyInstance.Value; } }

        static Lazy<FontStyleProvider> _LazyInstance = new Lazy<FontStyleProvider>(() => {
            return new FontStyleProvider();
        });

        private FontStyleProvider()
        {
            this.FontStyles = FontStyle.LoadStyles();

            // The first style flagged Default wins; with none flagged, the first value the
            // dictionary enumerates is taken, and First throws InvalidOperationException when no
            // styles were loaded.
            this.DefaultStyle = this.FontStyles.Values.FirstOrDefault(arg => arg.Default);
            if (this.DefaultStyle == null)
            {
                this.DefaultStyle = this.FontStyles.Values.First();
            }
        }

        /// <summary>
        /// For example, "Label_Bold" returns that entry when it was loaded, while a name absent
        /// from the loaded styles returns DefaultStyle.
        /// </summary>
        private FontStyle FontStyleWithName(string name)
        {
            if (name != null && this.FontStyles.ContainsKey(name))
            {
                return this.FontStyles[name];
            }
            else
            {
                return this.DefaultStyle;
            }
        }

        /// <summary>
        /// Each property repeats the lookup on every read, so renaming a key in the style data
        /// silently switches that property to the default style.
        /// </summary>
        public FontStyle Headline_H1 { get { return this.FontStyleWithName("Headline_H1"); } }
        public FontStyle Headline_H2 { get { return this.FontStyleWithName("Headline_H2"); } }
        public FontStyle Headline_H2_18 { get { return this.FontStyleWithName("Headline_H2_18"); } }
        public FontStyle NavigationBarTitle { get { return this.FontStyleWithName("NavigationBarTitle"); } }
        public FontStyle Headline_H3 { get { return this.FontStyleWithName("Headline_H3"); } }
        public FontStyle Headline_H3_22 { get { return this.FontStyleWithName("Headline_H3_22"); } }
        public FontStyle Body_Text { get { return this.FontStyleWithName("Body_Text"); } }
        public FontStyle Body_Text_small { get { return this.FontStyleWithName("Body_Text_small"); } }
        public FontStyle Link_Text { get { return this.FontStyleWithName("Link_Text"); } }
        public FontStyle Link_Text_Bold { get { return this.FontStyleWithName("Link_Text_Bold"); } }
        public FontStyle Label { get { return this.FontStyleWithName("Label"); } }
        public FontStyle Label_Bold { get { return this.FontStyleWithName("Label_Bold"); } }
        public FontStyle Label_HomePage { get { return this.FontStyleWithName("Label_HomePage"); } }
        public FontStyle Label_Second_Level_Menu { get { return this.FontStyleWithName("Label_Second_Level_Menu"); } }
        public FontStyle Label_Bold_17 { get { return this.FontStyleWithName("Label_Bold_17"); } }
        public FontStyle CTA { get { return this.FontStyleWithName("CTA"); } }
        public FontStyle Calendar_Days { get { return this.FontStyleWithName("Calendar_Days"); } }
        public FontStyle Placeholder { get { return this.FontStyleWithName("Placeholder"); } }
        public FontStyle Widget_Label { get { return this.FontStyleWithName("Widget_Label"); } }
    
    }
}
