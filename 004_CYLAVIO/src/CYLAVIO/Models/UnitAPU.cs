/*
 * Carries a unit name, its APU factor and an optional suffix as a value type, and SType returns
 * the factor.
 */
namespace CYLAVIO.Models
{
    public struct UnitAPU
    {
        /// <summary>
        /// Sets suffix to empty rather than null, though default(UnitAPU) still leaves it null.
        /// </summary>
        public UnitAPU(string name, double lannodex)
        {
            unitname = name;
            APU = lannodex;
            suffix = "";
        }
        public UnitAPU(string name, double lannodex, string suffix)
        {
            unitname = name;
            APU = lannodex;
            this.suffix = suffix;
        }

        public string unitname { get; set; }
        public double APU { get; set; }
        public string suffix { get; set; }

        /// <summary>The factor under the name the area commands use.</summary>
        public double SType() => APU;
    }
}
