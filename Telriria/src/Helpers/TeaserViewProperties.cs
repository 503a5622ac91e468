/*
 * Turns a teaser's call-to-action list into layout settings for a view. Entries styled
 * "linkButton" go into an observable list. The other entries decide, by how many there are and
 * their style strings, the button layout and the colour of the first and second buttons.
 */
using MvvmHelpers;
using System.Collections.Generic;
using Telriria.Models;

namespace Telriria.Helpers
{
    public class TeaserViewProperties
    {
        private readonly TeaserModel Teaser;
        /// <summary>
        /// Holds only the non-link actions, in their original order; FirstButton and SecondButton
        /// index into it.
        /// </summary>
        private List<CtaTeaser> buttons;

        public ButtonStyle ColorFirstButton;
        public ButtonStyle ColorSecondButton;
        public NumberOfButtons ButtonNumber;
        /// <summary>
        /// Cleared and refilled on every Init call, so it always matches the last teaser passed in.
        /// </summary>
        public ObservableRangeCollection<CtaTeaser> ButtonsList = new ObservableRangeCollection<CtaTeaser>();

        public TeaserViewProperties(TeaserModel teaser)
        {
            Teaser = teaser;
            Init(teaser);
        }

        /// <summary>
        /// These throw ArgumentOutOfRangeException when fewer buttons than the index exist, so
        /// views should read them only for layouts with that many buttons.
        /// </summary>
        public CtaTeaser FirstButton => buttons[0];
        public CtaTeaser SecondButton => buttons[1];
        public string ButtonOneLabel => buttons[0].Title;
        public string ButtonTwoLabel => buttons[1].Title;

        /// <summary>
        /// Fields a branch does not assign keep their earlier values. For example, calling Init
        /// with one button after a two-button teaser leaves ColorSecondButton unchanged. A null cta
        /// collection throws at the foreach.
        /// </summary>
        public void Init(TeaserModel item)
        {
            buttons = new List<CtaTeaser>();
            List<CtaTeaser> links = new List<CtaTeaser>();

            foreach (var cta in item.cta)
            {
                // The comparison is case-sensitive and null-safe, so a null style counts as a
                // regular button.
                if (!"linkButton".Equals(cta.Style))
                {
                    buttons.Add(cta);
                }
                else
                {
                    links.Add(cta);
                }
            }
            ButtonsList.Clear();
            ButtonsList.AddRange(links);

            // Single-button teasers of these types place the button on the left, and any other
            // type centres it.
            var typeWithRightIcon = new string[]{"type1", "type2", "type5", "type6"};

            switch (buttons.Count)
            {
                case 0:
                    ButtonNumber = NumberOfButtons.Default;
                    break;
                case 1:
                    switch (buttons[0].Style)
                    {
                        case "transparentRedButton":
                            ColorFirstButton = ButtonStyle.TransparentRedButton;
                            break;
                        case "transparentGreyButton":
                            ColorFirstButton = ButtonStyle.TransparentGreyButton;
                            break;
                        case "redButton":
                            ColorFirstButton = ButtonStyle.RedButton;
                            break;
                        default:
                            ColorFirstButton = ButtonStyle.Icon;
                            break;
                    }
                    // Style is compared after the colour switch. A null style reaches the default
                    // case above and is not treated as an image button here.
                    if ("ImageButton".Equals(buttons[0].Style))
                    {
                        ButtonNumber = NumberOfButtons.ImageButton;
                    }
                    else if (System.Array.IndexOf(typeWithRightIcon, item.Type) > -1 )
                    {
                        ButtonNumber = NumberOfButtons.OneButtonLeft;
                    }
                    else
                    {
                        ButtonNumber = NumberOfButtons.OneButtonCenter;
                    }
                    break;
                // Index 0 sets the first colour and index 1 the second; unrecognised styles map to
                // Icon.
                case 2:
                    for (int i = 0; i < buttons.Count; i++)
                    {
                        ButtonStyle style;
                        switch (buttons[i].Style)
                        {
                            case "transparentRedButton":
                                style = ButtonStyle.TransparentRedButton;
                                break;
                            case "transparentGreyButton":
                                style = ButtonStyle.TransparentGreyButton;
                                break;
                            case "redButton":
                                style = ButtonStyle.RedButton;
                                break;
                            default:
                                style = ButtonStyle.Icon;
                                break;
                        }
                        if (i == 1)
                        {
                            ColorSecondButton = style;
                        }
                        else
                        {
                            ColorFirstButton = style;
                        }

                    }
                    // Only the first button's style is checked, and it overrides the colour chosen
                    // in the loop.
                    if ("ImageButton".Equals(buttons[0].Style))
                    {
                        ColorFirstButton = ButtonStyle.Icon;
                        ButtonNumber = NumberOfButtons.ImageButton;
                    }
                    else
                    {
                        ButtonNumber = NumberOfButtons.TwoButtons;
                    }
                    break;
                // Three or more buttons fall back to the image layout, and the second colour is
                // left as it was.
                default:
                    ColorFirstButton = ButtonStyle.Icon;
                    ButtonNumber = NumberOfButtons.ImageButton;
                    break;
            }
        }
    }
}
