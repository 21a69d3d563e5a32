using System.Windows.Forms;
using CYLAVIO.Models.PointGroup;
using CYLAVIO.ViewModels;
using CYLAVIO.Settings;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Document = LanlaZa.ApplicationServices.Document;

namespace CYLAVIO.Helpers
{
    public static partial class PointGroupHelper
    {
        /// <summary>
        /// The drawing's point groups, as DeletePointGroup and UpdatePointGroupNameAndDescription
        /// keep them: the group ids are the text values of the named-objects record under the
        /// point-group entry name; the record under id + suffix holds the description first and the
        /// name fourth; the points are the model-space blocks whose extension record under the entry
        /// name holds the id (those GetObjectidCollection finds), at their positions.
        /// </summary>
        public static List<PointGroup> GetPointGroups(Document doc)
        {
            var groups = new List<PointGroup>();
            Database db = doc.Database;
            string entryName = PointGroupSettings.PointGroupEntryName;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var nod = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                if (!nod.Contains(entryName))
                    return groups;
                foreach (string id in TextValues(tr, nod.GetAt(entryName)))
                {
                    var pg = new PointGroup(id, "");
                    if (nod.Contains(id + PointGroupSettings.PointGroupSuffix))
                    {
                        TypedValue[] record = ((Xrecord)tr.GetObject(nod.GetAt(id + PointGroupSettings.PointGroupSuffix), OpenMode.ForRead)).Data?.AsArray() ?? new TypedValue[0];
                        if (record.Length >= 4)
                        {
                            pg.Description = record[0].Value as string;
                            pg.DisplayName = record[3].Value as string;
                        }
                    }
                    groups.Add(pg);
                }
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead);
                foreach (ObjectId entityId in ms)
                {
                    if (!(tr.GetObject(entityId, OpenMode.ForRead) is BlockReference br) || br.ExtensionDictionary.IsNull)
                        continue;
                    var dict = (DBDictionary)tr.GetObject(br.ExtensionDictionary, OpenMode.ForRead);
                    if (!dict.Contains(entryName))
                        continue;
                    foreach (string id in TextValues(tr, dict.GetAt(entryName)))
                        foreach (PointGroup pg in groups.Where(g => g.ID == id))
                            pg.addPoint(new CogoPoint(br.Position.X, br.Position.Y, br.Position.Z));
                }
                tr.Commit();
            }
            return groups;
        }

        private static IEnumerable<string> TextValues(Transaction tr, ObjectId xrecordId)
        {
            ResultBuffer data = ((Xrecord)tr.GetObject(xrecordId, OpenMode.ForRead)).Data;
            return (data?.AsArray() ?? new TypedValue[0]).Where(tv => tv.TypeCode == (int)DxfCode.Text).Select(tv => tv.Value as string).Where(s => s != null).ToList();
        }
    }
}
