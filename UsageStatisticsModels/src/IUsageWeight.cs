namespace UsageStatistics.Models
{
    /// <summary>
    /// Weight to be associated to a value using a multiplication.
    /// </summary>
    public interface IUsageWeight
    {
        /// <summary>
        /// Weight can be any number between 0 and 1, where 1 means "fulfill entirely the value associated".
        /// </summary>
        decimal Weight { get; }
    }
}
