using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class EntityIntersector
    {
        internal static void IntersectWith(Entity entity, Entity other, Intersect intersectType, Point3dCollection points, IntPtr thisMarker, IntPtr otherMarker) => entity.IntersectWith(other, intersectType, points, thisMarker, otherMarker);
    }
}
