/*
 * Holds process-wide static defaults for coordinate conversion: input and output country, CRS and
 * unit. Both sides start with the same country and unit, and any code can reassign them.
 */
using CYLAVIO.Models;
using Singletons;

namespace CYLAVIO.Helpers
{
    public static class CC_Settings
    {
        public static string 
            inCountry = "Australia",
            outCountry = "Australia",
            inCRS = StringTable.ReadInternedString(131611),
            outCRS = StringTable.ReadInternedString(131654);
        public static UnitLANNODEX 
            inLANNODEX = new UnitLANNODEX(StringTable.ReadInternedString(76348), 0.01),
            outLANNODEX = new UnitLANNODEX(StringTable.ReadInternedString(76348), 0.01);
    }
}
