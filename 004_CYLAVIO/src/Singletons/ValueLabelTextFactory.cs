using CYLAVIO;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class ValueLabelTextFactory
    {
        internal static DBText CreateLabel(double value, double height, double angle, string layer, Point3d point, int precision, AttachmentPoint attachment) => Drawing.getLabel(value, height, angle, layer, point, precision, attachment);
    }
}
