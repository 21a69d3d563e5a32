using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShpPolygonMultipartSetter
    {
        internal static void Set(shpPolygon polygon, bool multipart) => polygon.isMultipart = multipart;
    }
}
