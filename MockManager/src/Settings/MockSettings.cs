namespace MockManager.Settings
{
    public class MockSettings
    {
        /// <summary>
        /// When true, unmatched requests go to the real network instead of getting 404.
        /// </summary>
        public bool Forward { get; set; }
        /// <summary>
        /// Tried in order; the first match decides the response file.
        /// </summary>
        public RequestDescriptor[] Requests { get; set; }
    }
}
