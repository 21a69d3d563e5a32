using CYLAVIO.Extensions;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;

namespace CYLAVIO.Helpers
{
    public static class DatabaseExtensions
    {
        /// <summary>The working drawing's database.</summary>
        public static Database GetDatabase() => HostApplicationServices.WorkingDatabase;

        /// <summary>Makes the layer in the database's drawing, as DocumentExtensions.createLayer does.</summary>
        public static void AddLayer(this Database db, string layerName, bool setCurrent, short colorIndex)
        {
            Application.DocumentManager.GetDocument(db).createLayer(layerName, setCurrent, colorIndex);
        }
    }
}

namespace CYLAVIO
{
    /// <summary>Drawing set-up steps the commands call on the database (namespace CYLAVIO, which they import).</summary>
    public static class DrawingDatabaseExtensions
    {
        /// <summary>
        /// Makes sure the named objects dictionary holds a dictionary of that name with count
        /// records, keyed "0" to count-1; records already there are kept.
        /// </summary>
        public static void AddXrecordsToNOD(this Database db, string dictName, int count)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var nod = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForWrite);
                DBDictionary dict;
                if (nod.Contains(dictName))
                    dict = (DBDictionary)tr.GetObject(nod.GetAt(dictName), OpenMode.ForWrite);
                else
                {
                    dict = new DBDictionary();
                    nod.SetAt(dictName, dict);
                    tr.AddNewlyCreatedDBObject(dict, true);
                }
                for (int i = 0; i < count; i++)
                {
                    if (dict.Contains(i.ToString())) continue;
                    var xrec = new Xrecord();
                    dict.SetAt(i.ToString(), xrec);
                    tr.AddNewlyCreatedDBObject(xrec, true);
                }
                tr.Commit();
            }
        }

        /// <summary>
        /// Creates the text style or resets an existing one: its font, a height of the text size
        /// times the annotation scale, the width factor; returns its id.
        /// </summary>
        public static ObjectId SetObjectTextStyle(this Database db, string name, string font, double textSize, double annoScale, double widthFactor, bool bold, bool italic)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var tst = (TextStyleTable)tr.GetObject(db.TextStyleTableId, OpenMode.ForWrite);
                TextStyleTableRecord style;
                if (tst.Has(name))
                    style = (TextStyleTableRecord)tr.GetObject(tst[name], OpenMode.ForWrite);
                else
                {
                    style = new TextStyleTableRecord { Name = name };
                    tst.Add(style);
                    tr.AddNewlyCreatedDBObject(style, true);
                }
                style.Font = new Teigha.GraphicsInterface.FontDescriptor(font, bold, italic, 0, 0);
                style.TextSize = textSize * annoScale;
                style.XScale = widthFactor;
                tr.Commit();
                return style.ObjectId;
            }
        }
    }
}
