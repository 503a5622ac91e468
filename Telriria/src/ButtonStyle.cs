/// <summary>
/// Button style variants: default, red, two transparent tints, and Icon.
/// </summary>
public enum ButtonStyle
{
    Default,
    RedButton,
    TransparentRedButton,
    TransparentGreyButton,
    Icon
}
