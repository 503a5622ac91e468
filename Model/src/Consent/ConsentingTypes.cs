namespace Model.Consent
{
    /// <summary>
    /// Undefined is the default value, 0. The numbering matters: ConsentState jumps from Denied (5)
    /// to Update (12), ForceNotFound (13) and WidthdrawnNoRegistration (14), so keep those explicit
    /// values when new states are added. ConsentResult counts up from Unhandled at 0 and has
    /// several re-given variants that tell why the consent was given again.
    /// </summary>
    public enum ConsentOrigin
    {
        Undefined,
        FittingSoftware,
        App
    }

    /// <summary>
    /// The actual state the consent is in.
    /// </summary>
    public enum ConsentState
    {
        /// <summary>
        /// backward compatibility
        /// </summary>
        Unknown,
        /// <summary>
        /// Consent is expired.
        /// </summary>
        Expired,
        /// <summary>
        /// A new version of the consent is avaliable.
        /// </summary>
        NewVersionAvailable,
        /// <summary>
        /// User has withdrawn consent.
        /// </summary>
        Withdrawn,
        /// <summary>
        /// No consent has ever been given by the User.
        /// </summary>
        NotFound,
        /// <summary>
        /// The Consent has been rejected
        /// </summary>
        Denied,
        /// <summary>
        /// The Consent has been updated (deprecated)
        /// </summary>
        Update = 12,
        /// <summary>
        /// NOT_FOUND was forced. Backwads compatibility
        /// </summary>
        ForceNotFound = 13,
        /// <summary>
        /// backward compatibility
        /// </summary>
        WidthdrawnNoRegistration = 14,
    }

    /// <summary>
    /// End result when invoking ConsentManager.requestConsent
    /// </summary>
    public enum ConsentResult
    {
        /// <summary>
        /// Unhandled flow of the UI
        /// </summary>
        Unhandled,

        /// <summary>
        /// User cancelled the process
        /// </summary>
        CancelledByUser,

        /// <summary>
        /// Consent has been given by the user
        /// </summary>
        ConsentGivenByUser,

        /// <summary>
        /// Consent has been denied by the user
        /// </summary>
        ConsentDeniedByUser,

        /// <summary>
        /// Consent has been re-given by the user
        /// </summary>
        ConsentReGivenByUser,

        /// <summary>
        /// Consent has been withdrawn by the user
        /// </summary>
        ConsentWithdrawnByUser,

        /// <summary>
        /// Some error occurred during consenting
        /// </summary>
        ConsentError,

        /// <summary>
        /// Some web error happened during consenting
        /// </summary>
        ConsentWebError,

        /// <summary>
        /// Consent has been re-given, but registration of the device must be performed
        /// </summary>
        ConsentReGivenByUserNeedRegistration,

        /// <summary>
        /// Consent has been re-given after a validity period of one or more days
        /// </summary>
        ConsentReGivenAfterExpired,

        /// <summary>
        /// Consent has been re-given after the user was required to consent to a new version of the Consent
        /// </summary>
        ConsentReGivenAfterNewVersion,
    }
}
