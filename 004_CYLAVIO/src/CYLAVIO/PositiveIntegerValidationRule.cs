/*
 * Accepts whole numbers of zero or more, rejecting anything else with the single ErrorMessage.
 */
using System.Globalization;
using System.Windows.Controls;

namespace CYLAVIO
{
    public class PositiveIntegerValidationRule : ValidationRule
    {
        public PositiveIntegerValidationRule()
        {
        }
        public string ErrorMessage { get; set; }
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int result;
            // Decimals such as "1.5" and values beyond int range such as "3000000000" both fail to
            // parse.
            bool isInteger = int.TryParse(value as string, out result);
            if (isInteger==false)
            {
                return new ValidationResult(false, this.ErrorMessage);
            }
            else if (result < 0)
            {
                return new ValidationResult(false, this.ErrorMessage);
            } 
            return new ValidationResult(true, null);
        }
    }
}
