/*
 * Accepts any number of zero or above parsed as a double, rejecting other input with ErrorMessage.
 */
using System.Globalization;
using System.Windows.Controls;

namespace CYLAVIO
{
    public class PositiveZeroValidationRule : ValidationRule
    {
        public PositiveZeroValidationRule()
        {
        }
        public string ErrorMessage { get; set; }
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            double result;
            bool isDouble = double.TryParse(value as string, out result);
            if (isDouble == false)
            {
                return new ValidationResult(false, this.ErrorMessage);
            }
            else if (result<0)
            {
                return new ValidationResult(false, this.ErrorMessage);
            }
            return new ValidationResult(true, null);
        }
    }
}
