namespace Taltalin.Core.Common
{
	/// <summary>
	/// Represents the used operation system for this sdk.
	/// </summary>
	public class OperationSystem
	{
		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		public OperationSystemValue Value { get; set; }

		/// <summary>
		/// implicit cast for comfortable assignment
		/// </summary>
		/// <param name="value">Value.</param>
		public static implicit operator OperationSystem(OperationSystemValue value)
		{
			return new OperationSystem() { Value = value };
		}

		/// <summary>
		/// inplicit cast for comfortable get
		/// </summary>
		/// <param name="value">Value.</param>
		public static implicit operator OperationSystemValue(OperationSystem value)
		{
			return value.Value;
		}

		/// <summary>
		/// inplicit cast for comfortable get
		/// </summary>
		/// <param name="value">Value.</param>
		public static implicit operator string(OperationSystem value)
		{
			return value.Value.ToString();
		}

		/// <summary>
		/// Overriding for comfortable string output
		/// </summary>
		/// <returns>The string.</returns>
		public override string ToString()
		{
			return (string)this;
		}


	}
}
