using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class DrawingTextFactory
    {
        internal static DBText CreateText(string layer, Point3d basePoint, Point2d location, double rotation, double height, string text, AttachmentPoint attachment, ObjectId textStyleId) => CYLAVIO.Drawing.getText(layer, basePoint, location, rotation, height, text, attachment, textStyleId);
        internal static DBText Invoke(string layer, Point3d basePoint, Point2d location, double rotation, double height, string text, AttachmentPoint attachment, ObjectId textStyleId) => CYLAVIO.Drawing.getText(layer, basePoint, location, rotation, height, text, attachment, textStyleId);
        internal static DBText MakeText(string layer, Point3d basePoint, Point2d location, double rotation, double height, string text, AttachmentPoint attachment, ObjectId textStyleId) => CYLAVIO.Drawing.getText(layer, basePoint, location, rotation, height, text, attachment, textStyleId);
    }
}
