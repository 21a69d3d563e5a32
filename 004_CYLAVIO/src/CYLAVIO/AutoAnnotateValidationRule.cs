using System.Globalization;
using System.Linq;
using System.Windows.Controls;

namespace CYLAVIO
{
    /// <summary>
    /// Accepts a start label for lettered parcel numbering: one or more capital letters A to Z, as
    /// PolylineCutter.ShiftLetters counts them, e.g. "A" and "AB" pass, "", "a", "A1" and "7" fail.
    /// </summary>
    public class AutoAnnotateValidationRule : ValidationRule
    {
        public string ErrorMessage { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string text = value as string;
            if (string.IsNullOrEmpty(text) || text.Any(c => c < 'A' || c > 'Z'))
            {
                return new ValidationResult(false, this.ErrorMessage);
            }
            return new ValidationResult(true, null);
        }
    }
}
