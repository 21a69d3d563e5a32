using CYLAVIO.Models;
using CYLAVIO.Models.Carto;
using CYLAVIO.Settings;

namespace Singletons
{
    internal static class CodePointAngleGetter
    {
        internal static double GetAngle(uniqueCodePoint point) => point.angle;
    }
}
