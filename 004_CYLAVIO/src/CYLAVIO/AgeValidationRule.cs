/*
 * Validates an age typed into a WPF control. The value is parsed as a double and checked against
 * the MinAge and MaxAge read from the Wrapper property; when it fails, the message names the
 * allowed range.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace CYLAVIO
{    
    public class AgeValidationRule : ValidationRule
    {
        public Wrapper Wrapper { get; set; }

        public override ValidationResult Validate(Object value, CultureInfo cultureInfo)
        {
            var age = Convert.ToString(value);
            double x;
            bool res = Double.TryParse(age, out x);

            // The lower limit is MinAge and the upper limit is MaxAge, both inclusive: with
            // MinAge 0 and MaxAge 120, both 0 and 120 pass and 120.5 fails.
            if (!res || x<0 || x>Convert.ToDouble(Wrapper.MaxAge))
            {
                // Unparseable text and values above MaxAge are reported with 0 as the lower bound.
                // With MaxAge 120, both "abc" and 130 get "0 - 120".
                var message = "The Age is incorrect. Age should be between 0 - "+Convert.ToDouble(Wrapper.MaxAge)+"!";
                return new ValidationResult(false, message);                
            }
            else if (x < 0 || x < Convert.ToDouble(Wrapper.MinAge))
            {
                // Reached only by parsed values between 0 and MaxAge that are below MinAge. With
                // MinAge 18, an age of 10 gets "18 - 120".
                var message = "The Age is incorrect. Age should be between " + Convert.ToDouble(Wrapper.MinAge) + " - " + Convert.ToDouble(Wrapper.MaxAge) + "!";
                return new ValidationResult(false, message);
            }
            else
                return new ValidationResult(true, null);


        }

    }
}
