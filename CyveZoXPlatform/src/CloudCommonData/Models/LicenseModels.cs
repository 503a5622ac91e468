namespace CyveZo.XPlatform.CloudCommonData.Models
{
    /// <summary>
    /// A client licence as the licence route sends and returns it.
    /// </summary>
    public class ClientLicense
    {
        public string License { get; set; }
        public bool IsRenewal { get; set; }
        public ClientID ClientID { get; set; }
    }

    /// <summary>
    /// A request for a new client licence; each kind of client fixes its ClientID.
    /// </summary>
    public class ClientLicenseRequestModel
    {
        public virtual ClientID ClientID { get; set; }
    }
}
