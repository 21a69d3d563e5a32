using CYLAVIO.Models;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ObjectIdResolver
    {
        internal static ObjectId GetId(TextStyleData style) => CYLAVIO.Drawing.createTextStyle(style);
        internal static ObjectId GetObjectId(TextStyleData style) => CYLAVIO.Drawing.createTextStyle(style);
        internal static ObjectId GetStyleId(TextStyleData style) => CYLAVIO.Drawing.createTextStyle(style);
        internal static ObjectId GetTextStyleId(TextStyleData style) => CYLAVIO.Drawing.createTextStyle(style);
        // A handle written as hexadecimal text, looked up in the working drawing.
        /// <summary>The first layer of the drawing drawn in that colour; ObjectId.Null when there is none.</summary>
        internal static ObjectId GetObjectId(System.Drawing.Color color)
        {
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = db.TransactionManager.StartTransaction())
                foreach (ObjectId id in (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead))
                    if (((LayerTableRecord)tr.GetObject(id, OpenMode.ForRead)).Color.ColorValue.ToArgb() == color.ToArgb()) return id;
            return ObjectId.Null;
        }
        internal static ObjectId GetObjectId(string handle) => HostApplicationServices.WorkingDatabase.GetObjectId(false, new Handle(System.Convert.ToInt64(handle, 16)), 0);
    }
}
