/*
 * Contracts for a typed check rule with its failure message, and a validity flag.
 */
using TelviRa.Validation;

namespace TelviRa.Validation
{
	public interface IValidationRule<T>
	{
		string ValidationMessage { get; set; }
		bool Check(T value);
	}

	interface IValidity
	{
		bool IsValid { get; set; }
	}
}
