namespace Model
{
    /// <summary>
    /// The step a consent context is in; the context raises Change with the new one as the user
    /// moves through the consent steps.
    /// </summary>
    public interface IConsentState
    {
    }
}
