/*
 * Fixed English message texts for the agent's token validation and login failures.
 */
namespace CyveZo.XPlatform.CloudAgentMobile
{
    /// <summary>
    /// The agent's messages.
    /// </summary>
    internal static class CloudAgentStrings
    {
        internal const string CantValidateGivenFlowNotHttpTokenNoBaseURIException = "The token can't be validated: no base URI is set.";
        internal const string InternalErrorUnableToValidateToken = "InternalError: unable to validate the token.";
        internal const string LoginAuthenticationTokenNotRecievedException = "Login failed: no authentication token was received.";
    }
}
