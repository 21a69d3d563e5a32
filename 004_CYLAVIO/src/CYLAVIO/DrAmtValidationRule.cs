/*
 * Checks an amount field, reporting empty, non-numeric and non-positive input with three distinct
 * fixed messages.
 */
using System.Globalization;
using System.Windows.Controls;

namespace CYLAVIO
{
    public class DrAmtValidationRule : ValidationRule
    {
        public DrAmtValidationRule()
        {
        }
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            double d;
            // A null value gives a null input, which is not string.Empty and so falls through to
            // TryParse and reports "Input not a number."
            string input = value?.ToString();
            if (input == string.Empty)
                return new ValidationResult(false, "field cannot be empty.");
            else if (!double.TryParse(input, out d))
                return new ValidationResult(false, "Input not a number.");
            else if (d <= 0)
                return new ValidationResult(false, "Input must be a number greater than 0.");
            return new ValidationResult(true, null);
        }
    }
}
