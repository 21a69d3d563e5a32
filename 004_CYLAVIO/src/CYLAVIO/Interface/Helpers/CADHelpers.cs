using System.Collections.Generic;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Interface.Helpers
{
    public static class CADHelpers
    {
        /// <summary>The positions of the point entities in the active drawing's model space.</summary>
        public static List<Point3d> ReadPointsFromCurrentDWGFile()
        {
            var points = new List<Point3d>();
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var space = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead);
                foreach (ObjectId id in space)
                {
                    if (tr.GetObject(id, OpenMode.ForRead) is DBPoint point)
                        points.Add(point.Position);
                }
                tr.Commit();
            }
            return points;
        }
    }
}
