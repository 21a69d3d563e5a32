/*
 * Applies the same check as PositiveOneValidationRule. Values that parse as a double of zero or
 * more pass, and the rest fail with ErrorMessage.
 */
using System;
using System.Globalization;
using System.Windows.Controls;


namespace CYLAVIO
{
    public class PositiveTwoValidationRule : ValidationRule
    {
        public string ErrorMessage { get; set; }

        public override ValidationResult Validate(Object value, CultureInfo cultureInfo)
        {
            double x;
            // A value that is not a string becomes null and fails to parse, so it is rejected.
            bool res = Double.TryParse(value as string, out x);
            if (res == false)
            {
                return new ValidationResult(false, ErrorMessage);

            }
            else if (x < 0)
            {
                return new ValidationResult(false, ErrorMessage);

            }
            else
            {
                return new ValidationResult(true, null);

            }
        }
    }
}
