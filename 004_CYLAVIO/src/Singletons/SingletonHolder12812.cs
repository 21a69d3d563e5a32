using CYLAVIO.Helpers;
using CYLAVIO.JIGS;
using CYLAVIO.Models;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Cadaster_VMs;

namespace Singletons
{
    internal static class SingletonHolder12812
    {
        internal static Centroid CreateCentroid() => new Centroid();
    }
}
