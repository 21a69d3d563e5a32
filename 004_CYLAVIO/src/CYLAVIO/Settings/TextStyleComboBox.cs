namespace CYLAVIO.Settings
{
    /// <summary>
    /// The text heights offered for cadaster labels, as their names give them; readSettings
    /// compares the saved heights with them.
    /// </summary>
    public static class TextStyleComboBox
    {
        public const string TXT_0_15 = "0.15";
        public const string TXT_0_45 = "0.45";
        public const string TXT_0_60 = "0.60";
    }
}
