using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using LanlaZa.ApplicationServices;
using CYLAVIO.Settings;

namespace CYLAVIO.Helpers
{
    public static partial class TinMetadataHelper
    {
        /// <summary>
        /// The surfaces of the drawing: one entry per surface name carried in the TIN extended data
        /// of its model-space entities (application name, surface name, lowest, highest elevation).
        /// </summary>
        public static List<(string Name, double MinZ, double MaxZ)> ListTinMetadata()
        {
            var list = new List<(string Name, double MinZ, double MaxZ)>();
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead);
                foreach (ObjectId id in ms)
                {
                    ResultBuffer rb = tr.GetObject(id, OpenMode.ForRead).GetXDataForApplication(XdataApps.xDataTinApp);
                    TypedValue[] v = rb?.AsArray();
                    if (v == null || v.Length < 4 || !(v[2].Value is double) || !(v[3].Value is double)) continue;
                    string name = System.Convert.ToString(v[1].Value);
                    if (list.Any(t => t.Name == name)) continue;
                    list.Add((name, (double)v[2].Value, (double)v[3].Value));
                }
                tr.Commit();
            }
            return list;
        }

        /// <summary>Every surface record stored by StoreTINMetadata, in the dictionary's order.</summary>
        public static List<TinMetadata> GetAllTinMetadata()
        {
            var list = new List<TinMetadata>();
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var nod = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                if (nod.Contains(DictName))
                {
                    var tinDict = (DBDictionary)tr.GetObject(nod.GetAt(DictName), OpenMode.ForRead);
                    foreach (DBDictionaryEntry entry in tinDict)
                    {
                        TinMetadata meta = FromRecord((Xrecord)tr.GetObject(entry.Value, OpenMode.ForRead));
                        if (meta != null) list.Add(meta);
                    }
                }
                tr.Commit();
            }
            return list;
        }

        /// <summary>The surface record stored under guid, or null when there is none.</summary>
        public static TinMetadata ReadTINMetadata(string guid)
        {
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var nod = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                if (!nod.Contains(DictName)) return null;
                var tinDict = (DBDictionary)tr.GetObject(nod.GetAt(DictName), OpenMode.ForRead);
                if (!tinDict.Contains(guid)) return null;
                return FromRecord((Xrecord)tr.GetObject(tinDict.GetAt(guid), OpenMode.ForRead));
            }
        }

        // The 17 values in the order StoreTINMetadata writes them.
        private static TinMetadata FromRecord(Xrecord xrec)
        {
            TypedValue[] v = xrec.Data?.AsArray();
            if (v == null || v.Length < 17) return null;
            return new TinMetadata
            {
                Guid = (string)v[0].Value,
                Name = (string)v[1].Value,
                LayerName = (string)v[2].Value,
                MinZ = (double)v[3].Value,
                MaxZ = (double)v[4].Value,
                NumTriangles = (int)v[5].Value,
                NumPoints = (int)v[6].Value,
                MinPoint = new Point3d((double)v[7].Value, (double)v[8].Value, (double)v[9].Value),
                MaxPoint = new Point3d((double)v[10].Value, (double)v[11].Value, (double)v[12].Value),
                Area = (double)v[13].Value,
                ClassificationMode = (int)v[14].Value,
                NumClasses = (int)v[15].Value,
                ColorRampId = (int)v[16].Value
            };
        }
    }
}
