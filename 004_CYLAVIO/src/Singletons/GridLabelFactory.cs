using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class GridLabelFactory
    {
        internal static DBText Create(string layer, Point3d basePoint, Point2d location, double rotation, double height, string text, ObjectId textStyleId) => CYLAVIO.Drawing.getText(layer, basePoint, location, rotation, height, text, textStyleId);
        internal static DBText Invoke(string layer, Point3d basePoint, Point2d location, double rotation, double height, string text, ObjectId textStyleId) => CYLAVIO.Drawing.getText(layer, basePoint, location, rotation, height, text, textStyleId);
    }
}
