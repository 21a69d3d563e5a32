using Teigha.DatabaseServices;
using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class LegendHatchCreator
    {
        internal static Hatch CreateHatch(Polyline outline, bool visible, HatchEntry entry, ObjectId blockId, ResultBuffer xdata) => CYLAVIO.Drawing.createHatchInLegend(outline, visible, entry, blockId, xdata);
    }
}
