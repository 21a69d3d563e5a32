using LanlaZa.EditorInput;
using Teigha.Geometry;

namespace Singletons
{
    internal static class FilteredCrossingPolygonSelector
    {
        internal static PromptSelectionResult SelectByPolygon(Editor editor, Point3dCollection polygon, SelectionFilter filter) => editor.SelectCrossingPolygon(polygon, filter);
    }
}
