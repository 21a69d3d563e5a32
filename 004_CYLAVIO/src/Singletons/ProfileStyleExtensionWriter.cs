using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ProfileStyleExtensionWriter
    {
        // The profile's style name kept in the extension dictionary of its block reference.
        internal static void Save(ObjectId id, ProfileStyle style)
        {
            using (Transaction tr = id.Database.TransactionManager.StartTransaction())
            {
                DBObject obj = tr.GetObject(id, OpenMode.ForWrite);
                obj.CreateExtensionDictionary();
                DBDictionary dict = (DBDictionary)tr.GetObject(obj.ExtensionDictionary, OpenMode.ForWrite);
                Xrecord record = new Xrecord { Data = new ResultBuffer(new TypedValue((int)DxfCode.Text, style?.Name ?? "")) };
                dict.SetAt(nameof(ProfileStyle), record);
                tr.AddNewlyCreatedDBObject(record, true);
                tr.Commit();
            }
        }
    }
}
