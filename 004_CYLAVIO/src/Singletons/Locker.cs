using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class Locker
    {
        internal static void IntersectWith(Entity entity, Entity other, Intersect intersectType, Point3dCollection points, IntPtr thisMarker, IntPtr otherMarker) => entity.IntersectWith(other, intersectType, points, thisMarker, otherMarker);
        internal static void c1a8c568b5b03345b26cc839fbae76844(Entity entity, Entity other, Intersect intersectType, Point3dCollection points, IntPtr thisMarker, IntPtr otherMarker) => entity.IntersectWith(other, intersectType, points, thisMarker, otherMarker);
    }
}
