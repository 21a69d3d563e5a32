using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Settings;

namespace Singletons
{
    /// <summary>The TIN faces of a coordinate system, written from TinCommands.ExportTinToLandXml.</summary>
    internal static class TinFacesByCrsCollector
    {
        internal class TinFace
        {
            public Point3d P1, P2, P3;
            public int Id;
            public string Name;
        }

        /// <summary>
        /// Every face of model space whose TIN xdata holds crs in its third value (the value the
        /// export reads the CRS from), numbered in drawing order and named by its TIN.
        /// </summary>
        internal static List<TinFace> GetFaces(string crs)
        {
            List<TinFace> faces = new List<TinFace>();
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord ms = (BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead);
                foreach (ObjectId id in ms)
                {
                    Face face = tr.GetObject(id, OpenMode.ForRead) as Face;
                    ResultBuffer rb = face?.GetXDataForApplication(XdataApps.xDataTinApp);
                    if (rb == null) continue;
                    TypedValue[] values = rb.AsArray();
                    if (values.Length < 3 || !values[2].Value.ToString().Contains(crs)) continue;
                    faces.Add(new TinFace { P1 = face.GetVertexAt(0), P2 = face.GetVertexAt(1), P3 = face.GetVertexAt(2), Id = faces.Count, Name = values[1].Value.ToString() });
                }
            }
            return faces;
        }
    }
}
