/*
 * Validates an elevation by parsing the value as a double and comparing it with the MinElevation
 * and MaxElevation of the Wrapper1 in Bounds.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
namespace CYLAVIO
{    
    public class ElevationValidationRule : ValidationRule
    {
        public Wrapper1 Bounds { get; set; }

        public override ValidationResult Validate(Object value, CultureInfo cultureInfo)
        {
            var elevation = Convert.ToString(value);
            double x;
            bool res = Double.TryParse(elevation, out x);

            // Both limits are inclusive. With MinElevation -10 and MaxElevation 100, the values
            // -10 and 100 pass, while 100.5 fails.
            if (x < Convert.ToDouble(Bounds.MinElevation) || x > Convert.ToDouble(Bounds.MaxElevation))
            {
                var message = "The elevation is incorrect. elevation should be between " + Convert.ToDouble(Bounds.MinElevation) + " - " + Convert.ToDouble(Bounds.MaxElevation) + "!";
                return new ValidationResult(false, message);
            }
            else
                return new ValidationResult(true, null);

        }

    }
}
