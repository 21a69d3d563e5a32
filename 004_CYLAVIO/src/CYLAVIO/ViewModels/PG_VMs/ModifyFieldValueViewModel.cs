using System.Globalization;

namespace CYLAVIO.ViewModels.PG_VMs
{
    /// <summary>
    /// View model of ModifyFieldValueWindow: the new value of a field as text, and whether it is
    /// taken as a number or as text.
    /// </summary>
    public class ModifyFieldValueViewModel
    {
        public bool IsNumericRadio { get; set; }
        public bool IsStringRadio { get; set; }
        public string StringValue { get; set; }

        /// <summary>The entry read as a number; null when it is not one.</summary>
        public double? DoubleChecked =>
            double.TryParse(StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : (double?)null;

        public ModifyFieldValueViewModel(string fieldName, System.Collections.Generic.IEnumerable<string> existingValues)
        {
        }
    }
}
