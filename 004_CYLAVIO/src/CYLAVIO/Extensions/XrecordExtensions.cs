using System.Globalization;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;

namespace CYLAVIO.Extensions
{
    /// <summary>
    /// Records kept in dictionaries of the drawing's named objects dictionary, the writing half
    /// of DocumentExtensions.GetXrecord.
    /// </summary>
    public static class XrecordExtensions
    {
        public static void addXrecordData(this Document doc, string dictName, string key, ResultBuffer data)
        {
            Database db = doc.Database;
            using (doc.LockDocument())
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
                var xrec = new Xrecord { Data = data };
                dict.SetAt(key, xrec);
                tr.AddNewlyCreatedDBObject(xrec, true);
                tr.Commit();
            }
        }

        /// <summary>The named record of the drawing's dictionary of that name, or null.</summary>
        public static ResultBuffer GetStringVariable(this Document doc, string sysvarName, string sysvarType)
        {
            return doc.GetXrecord(sysvarName, sysvarType);
        }

        public static void invokeCommand(this Document doc, string command)
        {
            doc.SendStringToExecute(command + " ", true, false, false);
        }

        public static string StrValue(this TypedValue value) => value.Value?.ToString();

        public static double DoubleValue(this string value) => double.Parse(value, CultureInfo.InvariantCulture);
    }
}
