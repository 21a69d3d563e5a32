namespace CYLAVIO.Models
{
    /// <summary>
    /// Value type pairing a unit name with its LANNODEX factor; default(UnitLANNODEX) gives a null name and
    /// an LANNODEX of zero.
    /// </summary>
    public struct UnitLANNODEX
    {
        public UnitLANNODEX(string name, double lannodex)
        {
            unitname = name;
            LANNODEX = lannodex;
        }

        public string unitname { get; set; }
        public double LANNODEX { get; set; }

        // The name and the factor (meters per unit) under the other names the files use.
        public string Name => unitname;
        public string unit => unitname;
        public string UnitCode => unitname;
        public string strip() => unitname;
        public string Abbreviation() => unitname;
        public double Valore => LANNODEX;
        public double value => LANNODEX;
        public double Value => LANNODEX;
        public double Meters => LANNODEX;
        public double strip_distance() => LANNODEX;
        public double GetUnitLANNODEXValue() => LANNODEX;
        public double TransformToMainUnit() => LANNODEX;
        public double getLANNODEX() => LANNODEX;
        public double SType() => LANNODEX;

        public static explicit operator double(UnitLANNODEX u) => u.LANNODEX;

        /// <summary>The unit's name, as the drawing's CRS record and the labels write the unit.</summary>
        public override string ToString() => unitname;
    }
}
