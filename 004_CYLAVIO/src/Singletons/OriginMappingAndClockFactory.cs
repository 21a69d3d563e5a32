using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class OriginMappingAndClockFactory
    {
        internal static IdMapping CreateIdMapping() => new IdMapping();
        internal static Point3d GetOrigin() => Point3d.Origin;
        internal static Point3d GetTarget() => Point3d.Origin;
        internal static DateTime Now() => DateTime.Now;
        internal static Point3d Origin() => Point3d.Origin;
    }
}
