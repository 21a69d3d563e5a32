using CYLAVIO.Models;
using CYLAVIO.Models.Carto;
using CYLAVIO.Settings;

namespace Singletons
{
    internal static class SingletonHolder04914
    {
        internal static double GetAngle(uniqueCodePoint point) => point.angle;
    }
}
