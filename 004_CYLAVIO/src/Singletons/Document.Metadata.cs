using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DocumentMetadata
    {
        /// <summary>Removes the record stored under key in the drawing's named dictionary dictName, if there is one.</summary>
        public static void RemoveMetadata(this Document doc, string dictName, string key)
        {
            Database db = doc.Database;
            using (doc.LockDocument())
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var root = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                if (root.Contains(dictName))
                {
                    var dict = (DBDictionary)tr.GetObject(root.GetAt(dictName), OpenMode.ForWrite);
                    if (dict.Contains(key)) tr.GetObject(dict.Remove(key), OpenMode.ForWrite).Erase();
                }
                tr.Commit();
            }
        }
    }
}
