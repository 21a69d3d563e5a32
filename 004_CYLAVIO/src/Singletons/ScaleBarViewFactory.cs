using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ScaleBarViewFactory
    {
        internal static CYLAVIO.Views.Cartography_Views.ScaleBarView CreateView(ObjectId id, bool isToBeModified, string styleName, int divisions, int subDivisions, double length, string units, string position, double scale, double textHeight) => new CYLAVIO.Views.Cartography_Views.ScaleBarView(id, isToBeModified, styleName, divisions, subDivisions, length, units, position, scale, textHeight);
    }
}
