/*
 * Accepts any text that parses as a double, rejecting everything else with the configurable
 * ErrorMessage.
 */
using System.Globalization;
using System.Windows.Controls;

namespace CYLAVIO
{
    public class DoubleValidationRule : ValidationRule
    {
        public DoubleValidationRule()
        {
        }
        public string ErrorMessage { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            double result;
            // A non-string value becomes null through the cast and fails TryParse; the cultureInfo
            // argument is ignored, so the current culture decides the decimal separator.
            bool isDouble = double.TryParse(value as string, out result);
            if (isDouble == false)
            {
                return new ValidationResult(false, this.ErrorMessage);
            }
            return new ValidationResult(true, null);
        }
    }
}
