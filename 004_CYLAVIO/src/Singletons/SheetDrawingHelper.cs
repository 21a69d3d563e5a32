using System.Collections.Generic;
using System.Linq;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    /// <summary>
    /// The atlas sheets in model space: the frames whose xdata under an atlas application holds,
    /// after the application name, the atlas name.
    /// </summary>
    internal static class SheetDrawingHelper
    {
        /// <summary>The names of the sheet atlases in the drawing, each once.</summary>
        public static List<string> GetSheetNames() => AtlasNames(CYLAVIO.Settings.XdataApps.AtlasAppName);

        /// <summary>Erases the sheet frames of the named atlas.</summary>
        public static void RemoveSheets(string atlasName) => EraseFrames(CYLAVIO.Settings.XdataApps.AtlasAppName, atlasName);

        internal static List<string> AtlasNames(string appName)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            List<string> names = new List<string>();
            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
            {
                foreach (var frame in Frames(tr, doc.Database, appName, OpenMode.ForRead))
                    if (!names.Contains(frame.Item2)) names.Add(frame.Item2);
                tr.Commit();
            }
            return names;
        }

        internal static void EraseFrames(string appName, string atlasName)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            using (doc.LockDocument())
            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
            {
                foreach (var frame in Frames(tr, doc.Database, appName, OpenMode.ForWrite).Where(f => f.Item2 == atlasName).ToList())
                    frame.Item1.Erase();
                tr.Commit();
            }
        }

        private static IEnumerable<(Entity, string)> Frames(Transaction tr, Database db, string appName, OpenMode mode)
        {
            BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
            BlockTableRecord ms = (BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead);
            foreach (ObjectId id in ms)
            {
                Entity ent = (Entity)tr.GetObject(id, mode);
                ResultBuffer xdata = ent.GetXDataForApplication(appName);
                if (xdata == null) continue;
                TypedValue[] values = xdata.AsArray();
                if (values.Length > 1) yield return (ent, System.Convert.ToString(values[1].Value));
            }
        }
    }
}
