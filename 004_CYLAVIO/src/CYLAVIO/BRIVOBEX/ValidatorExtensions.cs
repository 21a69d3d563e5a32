/*
 * Checks strings against fixed regular expressions: an email pattern as an extension method, and
 * phone formats chosen by input length that return a match flag paired with a message.
 */
using System.Text.RegularExpressions;

namespace CYLAVIO.BRIVOBEX
{
    public static class ValidatorExtensions
    {
        public static bool IsValidEmailAddress(this string s)
        {
            Regex regex = new Regex(
                @"^((([!#$%&'*+\-/=?^_`{|}~\w])|([!#$%&'*+\-/=?^_`{|}~\w][!#$%&'*+\-/=?^_`{|}~\.\w]{0,}[!#$%&'*+\-/=?^_`{|}~\w]))[@]\w+(([-]+\w+)|(\w*))(\.[a-zA-Z]{2,}){1,2})$");
            return regex.IsMatch(s);
        }

        /// <summary>
        /// Validate the formatting of the input string against known phone numbers formats
        /// 
        /// </summary>
        public static (bool, string) ValidatePhoneNumber(string s)
        {
            // Length is read first, so s must not be null.
            if (s.Length == 10) // Canada, US
            {
                // The fourth digit must be 2-9 and the next two not 11, so 2125551234 passes and
                // 2125111234 fails.
                return (Regex.IsMatch(s, @"^[2-9]\d{2}[2-9](?!11)\d{6}$"), "Input string must be a phone numer of 10 digits in the form of the area code followed by 7 numbers");
            }
            else if (s.Length == 11) // Japan mobile
            {
                return (Regex.IsMatch(s, @"^[0-9]{3}[0-9]{4}[0-9]{4}"), "Input string must be 11 digits in this order: Carrier code (3 digits), extension (4 digits), main (4 digits)");
            }
            else if (s.Length == 12)
            {
                return (Regex.IsMatch(s,
                        @"^((\+44))[1-9]\d{9}$|^(07[1-9]\d{8})$|^(020[78]\d{7})$|^(0\[1-9\]\d{2,3}\d{6})$|^(01\d{7})$|^(01\d1\d{7})$"),
                    "Input invalid");
            }
            else
            {
                // Any other length fails without a pattern check.
                return (false, "Phone number must be valid 10 digit North American phone number or 11 digit Japanese phone number(including extension)");
            }
        }
    }


}
