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
    }
}
