/*
 * Answer state; NotSet is the zero value, then Declined and Accepted.
 */
namespace Telriria.Models
{
	public enum AnswerType
	{
		NotSet,
        Declined,
        Accepted
    }
}
