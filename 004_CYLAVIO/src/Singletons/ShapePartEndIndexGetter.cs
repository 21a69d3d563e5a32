using CYLAVIO.Helpers;
using CYLAVIO.Models;
using CYLAVIO.Models.ArcShapeFile;
using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShapePartEndIndexGetter
    {
        // the index of the part's last point
        internal static int Get(Part part) => part.EndPoint;
    }
}
