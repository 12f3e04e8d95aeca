/*
 * Validation rule that passes a value only when it matches an email-shaped pattern; a null value
 * fails at once.
 */
using System.Text.RegularExpressions;

namespace TelviRa.Validation
{
    public class EmailRule<T> : IValidationRule<T>
    {
        public string ValidationMessage { get; set; }

        public bool Check(T value)
        {
            if (value == null) return false;

            string s_val = value as string;
            Regex regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
            Match match = regex.Match(s_val);
            return match.Success;

        }
    }
}
