using Teigha.DatabaseServices;

namespace CYLAVIO
{
    public partial class Drawing
    {
        /// <summary>
        /// A north arrow block's name, X scale and rotation in degrees, as GetNorthArrowProp reads them.
        /// </summary>
        public struct NorthArrowProp
        {
            public string name;
            public double scale;
            public double rotation;
        }

        /// <summary>The database of the active drawing.</summary>
        private static Database Db() => LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;

        /// <summary>The layer of a face and the plan centre of its three corners.</summary>
        private static (string, double, double) getFaceLayerLocation(ObjectId id, Transaction tr)
        {
            var f = (Face)tr.GetObject(id, OpenMode.ForRead);
            Teigha.Geometry.Point3d a = f.GetVertexAt(0), b = f.GetVertexAt(1), c = f.GetVertexAt(2);
            return (f.Layer, (a.X + b.X + c.X) / 3.0, (a.Y + b.Y + c.Y) / 3.0);
        }

        /// <summary>Erases the group of that name from the active drawing, if it holds one.</summary>
        private static void DeleteGroups(string groupName)
        {
            Database db = Db();
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var groups = (DBDictionary)tr.GetObject(db.GroupDictionaryId, OpenMode.ForRead);
                if (groups.Contains(groupName))
                    tr.GetObject(groups.GetAt(groupName), OpenMode.ForWrite).Erase();
                tr.Commit();
            }
        }
    }

    /// <summary>
    /// Constants of the drawing helpers.
    /// </summary>
    public static class AppConstants
    {
        // The north arrow block's own name is not in the project; GetNorthArrowProp reads any
        // block the same way whatever its name.
        public const string NORTH_BLOCK_NAME = "";
        public const string VBCRLF = "\r\n";
    }

    public static class DBObjectNullExtensions
    {
        /// <summary>True when no object was opened (a failed cast or lookup gave null).</summary>
        public static bool IsNull(this DBObject obj) => obj == null;
    }
}
