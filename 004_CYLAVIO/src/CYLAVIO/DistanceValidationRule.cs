/*
 * Validates a distance by parsing the value as a double and checking it against the inclusive
 * MinDistance and MaxDistance of the Wrapper2 in Bounds.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
namespace CYLAVIO
{
    public class DistanceValidationRule : ValidationRule
    {
        public Wrapper2 Bounds { get; set; }

        public override ValidationResult Validate(Object value, CultureInfo cultureInfo)
        {
            var distance = Convert.ToString(value);
            double x;
            bool res = Double.TryParse(distance, out x);

            // Text that does not parse also fails here. With both limits at their default of 0,
            // only 0 passes.
            if (!res || x < Convert.ToDouble(Bounds.MinDistance) || x > Convert.ToDouble(Bounds.MaxDistance))
            {
                var message = "The distance is incorrect. distance should be between " + Convert.ToDouble(Bounds.MinDistance) + " - " + Convert.ToDouble(Bounds.MaxDistance) + "!";
                return new ValidationResult(false, message);
            }
            else
                return new ValidationResult(true, null);

        }

    }
}
