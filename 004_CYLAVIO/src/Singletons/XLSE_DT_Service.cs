using System.Collections.Generic;
using System.Linq;
using CYLAVIO.Settings;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    /// <summary>
    /// Reads the TIN surfaces of the drawing: the model-space entities that carry the TIN extended
    /// data (application name, surface name, lowest, highest).
    /// </summary>
    internal static class XLSE_DT_Service
    {
        static IEnumerable<(ObjectId, TypedValue[])> Tagged(Database db, string app)
        {
            var found = new List<(ObjectId, TypedValue[])>();
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead);
                foreach (ObjectId id in ms)
                {
                    ResultBuffer rb = tr.GetObject(id, OpenMode.ForRead).GetXDataForApplication(app);
                    if (rb != null) found.Add((id, rb.AsArray()));
                }
                tr.Commit();
            }
            return found;
        }

        static Database Db => LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;

        /// <summary>The surface entity of the named TIN (null when there is none).</summary>
        internal static ObjectId IdAtNameInModelSpace(string name) =>
            Tagged(Db, XdataApps.xDataTinApp).Where(t => t.Item2.Length > 1 && System.Convert.ToString(t.Item2[1].Value) == name).Select(t => t.Item1).FirstOrDefault();

        internal static string GetLayerNameGrabber(ObjectId id) => ((Entity)id.GetObject(OpenMode.ForRead)).Layer;

        internal static int ColorIndexGrabber(ObjectId id) => ((Entity)id.GetObject(OpenMode.ForRead)).ColorIndex;

        /// <summary>The entities tagged with the cross-section extended data.</summary>
        internal static long CountXdataEntities(Database db) => Tagged(db, XdataApps.xdataXLSECapp).Count();

        internal static void RegisterXdataApp(string app) => CYLAVIO.Utils.checkRegApp(app);

        /// <summary>Gives every entity of the surface the TIN extended data its first tagged entity carries.</summary>
        internal static void XDataCompleration(ObjectIdCollection ids)
        {
            if (ids.Count == 0) return;
            using (Transaction tr = ids[0].Database.TransactionManager.StartTransaction())
            {
                ResultBuffer first = null;
                foreach (ObjectId id in ids)
                    if ((first = tr.GetObject(id, OpenMode.ForRead).GetXDataForApplication(XdataApps.xDataTinApp)) != null) break;
                if (first != null)
                    foreach (ObjectId id in ids)
                    {
                        DBObject obj = tr.GetObject(id, OpenMode.ForRead);
                        if (obj.GetXDataForApplication(XdataApps.xDataTinApp) != null) continue;
                        obj.UpgradeOpen();
                        obj.XData = new ResultBuffer(first.AsArray());
                    }
                tr.Commit();
            }
        }

        /// <summary>The extents of the points.</summary>
        internal static Extents3d GetExtents(List<Point3d> points, string tinName)
        {
            var ext = new Extents3d(points[0], points[0]);
            foreach (Point3d p in points) ext.AddPoint(p);
            return ext;
        }

        internal static void ZoomToExtents(Editor ed, Extents3d extents) => CYLAVIO.Extensions.EditorExtension.Zoom(ed, extents);
    }
}
