/*
 * Rule that passes only strings with a non-whitespace character; null, empty, blank and non-string
 * values all fail.
 */
namespace TelviRa.Validation
{
    public class IsNotNullOrEmptyRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }
        public bool Check(T value)
        {
            if (value == null) return false;

            string s_val = value as string;
            return !string.IsNullOrWhiteSpace(s_val);
        }
    }
}
