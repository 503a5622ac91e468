/// <summary>
/// Teaser action kinds: InternalPage, Teaser, Close or None.
/// </summary>
public enum TeaserAction
{
    InternalPage,
    Teaser,
    Close,
    None
}
