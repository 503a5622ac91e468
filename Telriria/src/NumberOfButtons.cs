/// <summary>
/// Button layout variants: default, one centered or left button, two buttons, image button.
/// </summary>
public enum NumberOfButtons
{
    Default,
    OneButtonCenter,
    OneButtonLeft,
    TwoButtons,
    ImageButton
}
