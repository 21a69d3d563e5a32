using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace CYLAVIO.ViewModels
{
    /// <summary>Text styles of a drawing, for the labelling dialog's style list.</summary>
    public static class TsTableManager
    {
        /// <summary>The names of the drawing's text styles, in table order.</summary>
        public static List<string> ListTs(Database db)
        {
            List<string> names = new List<string>();
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in (TextStyleTable)tr.GetObject(db.TextStyleTableId, OpenMode.ForRead))
                    names.Add(((TextStyleTableRecord)tr.GetObject(id, OpenMode.ForRead)).Name);
            }
            return names;
        }
    }
}
