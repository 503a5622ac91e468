/// <summary>
/// Six teaser types, Type1 through Type6, valued 0 to 5.
/// </summary>
public enum TeaserType
{
    Type1,
    Type2,
    Type3,
    Type4,
    Type5,
    Type6
}
