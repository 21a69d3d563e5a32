/*
 * Accepts text parsing as an int that is not negative, otherwise returns ErrorMessage.
 */
using System.Globalization;
using System.Windows.Controls;

namespace CYLAVIO
{
    public class PositiveOneIntegerValidationRule : ValidationRule
    {
        public PositiveOneIntegerValidationRule()
        {
        }
        public string ErrorMessage { get; set; }
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int result;
            // A non-string value becomes null and fails parsing; a value like "12.0" also fails
            // because int parsing rejects a decimal point.
            bool isInteger = int.TryParse(value as string, out result);
            if (isInteger==false)
            {
                return new ValidationResult(false, this.ErrorMessage);
            }
            else
            {
                // Zero passes this check: "0" and "7" are valid, "-1" is rejected.
                if (result < 0)
                {
                    return new ValidationResult(false, this.ErrorMessage);
                }
            } 
            return new ValidationResult(true, null);
        }
    }
}
