/*
 * Pairs a value with a validity flag and converts to bool through IsValid; default(Maybe) is also
 * invalid, just like CreateNonValid.
 */
namespace Taltalin.Core
{
	public struct Maybe<TWrapped>
	{
		public TWrapped Object { get; private set; }
		public bool IsValid { get; private set; }

		public Maybe (TWrapped wrapped, bool isValid)
		{
			Object = wrapped;
			IsValid = isValid;
		}

		public static implicit operator bool(Maybe<TWrapped> maybe)
		{
			return maybe.IsValid;
		}

		public static Maybe<TWrapped> CreateNonValid()
		{
			return new Maybe<TWrapped>(default(TWrapped), false);
		}
	}
}
