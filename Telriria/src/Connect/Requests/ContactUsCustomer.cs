namespace Telriria.Connect.Requests
{
    /// <summary>
    /// The customer of the contact form, as the contact-us request sends it.
    /// </summary>
    public class ContactUsCustomer
    {
        public string title { get; set; }
        public string name { get; set; }
        public string middleName { get; set; }
        public string surname { get; set; }
        public string email { get; set; }
        public string phoneNumber { get; set; }
        public string postalCode { get; set; }
    }

    /// <summary>
    /// One hearing aid of the customer in the contact-us request.
    /// </summary>
    public class Has
    {
        public HAInfo haInfo { get; set; }
    }

    public class HAInfo
    {
        public string manufacturer { get; set; }
        public string serial { get; set; }
        public string firmware { get; set; }
        public string modelName { get; set; }
        public string side { get; set; }
    }
}
