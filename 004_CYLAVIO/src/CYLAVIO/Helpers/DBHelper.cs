using Teigha.DatabaseServices;

namespace CYLAVIO.Helpers
{
    /// <summary>
    /// Text style lookups of a drawing database, as the annotation helper calls them.
    /// </summary>
    public static class DBHelper
    {
        /// <summary>The id of the named text style, or the null id when the drawing has none.</summary>
        public static ObjectId GetTextStyleID(Database db, string textStyleName)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var table = (TextStyleTable)tr.GetObject(db.TextStyleTableId, OpenMode.ForRead);
                ObjectId id = table.Has(textStyleName) ? table[textStyleName] : ObjectId.Null;
                tr.Commit();
                return id;
            }
        }

        /// <summary>
        /// Gives the current dimension style the named text style, when the drawing has it; with
        /// makeCurrent the text style also becomes the current one.
        /// </summary>
        public static void SetDimStyleTextProperties(Database db, string textStyleName, bool makeCurrent)
        {
            ObjectId styleId = GetTextStyleID(db, textStyleName);
            if (styleId.IsNull)
                return;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var dim = (DimStyleTableRecord)tr.GetObject(db.Dimstyle, OpenMode.ForWrite);
                dim.Dimtxsty = styleId;
                if (makeCurrent)
                    db.Textstyle = styleId;
                tr.Commit();
            }
        }
    }
}
