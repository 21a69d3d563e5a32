using System.Collections.Generic;
using CYLAVIO.Extensions;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class EntityBatchInserter
    {
        // the entities drawn in model space at the point, scaled
        internal static ObjectIdCollection Insert(Document document, List<Entity> entities, Point3d point, double scale) => document.drawEntities(entities, point, scale);
        internal static ObjectIdCollection InsertEntities(Document document, List<Entity> entities, Point3d point, double scale) => document.drawEntities(entities, point, scale);
    }
}
