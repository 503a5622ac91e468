/*
 * One query-string name/value pair; either part may be null, such as a key-less entry.
 */
namespace MockManager
{
    public sealed class HttpValue
    {
        public HttpValue() { }

        public HttpValue(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; set; }
        public string Value { get; set; }
    }
}
