using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class Nutmeg
    {
        internal static void Set(shpPolygon polygon, bool multipart) => polygon.isMultipart = multipart;
    }
}
