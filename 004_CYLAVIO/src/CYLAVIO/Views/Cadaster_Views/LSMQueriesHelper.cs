using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using CYLAVIO.Extensions;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Settings;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Singletons;
using Teigha.DatabaseServices;

namespace CYLAVIO.Views.Cadaster_Views
{
    /// <summary>
    /// What the lot panel asks of the drawing. A lot is a closed polyline carrying the parcel
    /// xdata (app name, lot id, area, area property) that setXdataForParcel writes. The utilized
    /// lots are those whose id another lot repeats (as the panel shows them); their handles are
    /// kept in an XML file beside the drawing.
    /// </summary>
    public static class LSMQueriesHelper
    {
        private static readonly List<ObjectId> utilizedLots = new List<ObjectId>();
        private static Document watched;

        private static Document ActiveDocument => Application.DocumentManager.MdiActiveDocument;

        /// <summary>The file the utilized lots are kept in: beside the drawing, or in the temporary folder for an unsaved one.</summary>
        public static string UtilizedLotsFile(Database db)
        {
            string name = string.IsNullOrEmpty(db.Filename) ? Path.Combine(Path.GetTempPath(), "Drawing") : db.Filename;
            return Path.ChangeExtension(name, ".lsm.xml");
        }

        public static void ZoomToLot(ObjectId id, double factor) => Zoom.ZoomObjects(new ObjectIdCollection { id }, factor);
        public static void ZoomToObjects(ObjectIdCollection ids) => Zoom.ZoomObjects(ids);
        public static void HighlightLot(ObjectId id) => id.HighlightEntity();
        public static bool IsLotBoundary(ObjectId id) => id.isClosedPolyline();

        /// <summary>Makes the polyline a lot: its parcel xdata with its area under the given property.</summary>
        public static void AddLot(ObjectId id, string areaProperty, string lotId) => id.setXdataForParcel(areaProperty, lotId);

        public static SelectionSet SelectObjects(string prompt)
        {
            PromptSelectionResult res = ActiveDocument.Editor.GetSelection(new PromptSelectionOptions { MessageForAdding = prompt });
            return res.Status == PromptStatus.OK ? res.Value : null;
        }

        public static ObjectId PickEntity(string prompt)
        {
            PromptEntityResult res = ActiveDocument.Editor.GetEntity(prompt);
            return res.Status == PromptStatus.OK ? res.ObjectId : ObjectId.Null;
        }

        /// <summary>Finds the lots whose id repeats and keeps their handles in the drawing's lot file.</summary>
        public static void RefreshUtilizedLots()
        {
            List<Lot> lots = PolylineCutter.LoadLotList();
            var repeated = lots.GroupBy(l => l.lotID).Where(g => g.Count() > 1).SelectMany(g => g).Select(l => l.oid).ToList();
            var file = new XElement("UtilizedLots", repeated.Select(id => new XElement("Lot", new XAttribute("Handle", id.Handle.ToString()))));
            file.Save(UtilizedLotsFile(ActiveDocument.Database));
            ClearUtilizedLots();
            utilizedLots.AddRange(repeated);
        }

        public static void ClearUtilizedLots() => utilizedLots.Clear();

        /// <summary>Adds the lots named in the drawing's lot file; handles no longer in the drawing are skipped.</summary>
        public static void ReadXMLAndAddToLIst()
        {
            Database db = ActiveDocument.Database;
            string path = UtilizedLotsFile(db);
            if (!File.Exists(path)) return;
            foreach (XElement lot in XElement.Load(path).Elements("Lot"))
            {
                var handle = new Handle(System.Convert.ToInt64((string)lot.Attribute("Handle"), 16));
                if (db.TryGetObjectId(handle, out ObjectId id) && !id.IsErased && !utilizedLots.Contains(id))
                    utilizedLots.Add(id);
            }
        }

        public static ObjectIdCollection GetAllUtilizedLotsObjectIds() => new ObjectIdCollection(utilizedLots.ToArray());

        /// <summary>The lot's id, area and area property, written to the command line.</summary>
        public static void ShowLotInfo(ObjectId id)
        {
            var (name, area, units) = id.GetParcelNameAndPosition();
            ActiveDocument.Editor.WriteMessage("\n" + string.Join(" ", name, area, units));
        }

        public static void ExportLotToGeoJson(ObjectId id)
        {
            ActiveDocument.Editor.SetImpliedSelection(new[] { id });
            ExchangeCommands.ExportGeoJson();
        }

        public static void ExportLotToKml(ObjectId id)
        {
            ActiveDocument.Editor.SetImpliedSelection(new[] { id });
            ExchangeCommands.ExportKml();
        }

        /// <summary>Writes the edited area into the lot's parcel xdata under the area property.</summary>
        public static void SetAreaPropertyToDatabase(ObjectId id, string area, string areaProperty)
        {
            var (name, _, _) = id.GetParcelNameAndPosition();
            Document doc = ActiveDocument;
            using (doc.LockDocument())
            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
            {
                Entity lot = (Entity)tr.GetObject(id, OpenMode.ForWrite);
                lot.XData = new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.LOT_SD_XDataAppName), new TypedValue((int)DxfCode.ExtendedDataAsciiString, name ?? ""),
                    new TypedValue((int)DxfCode.ExtendedDataAsciiString, area), new TypedValue((int)DxfCode.ExtendedDataAsciiString, areaProperty));
                tr.Commit();
            }
        }

        /// <summary>Sets the text of the labels linked to the lot (their parcel xdata holds the lot's id).</summary>
        public static void SetAreaTextToLot(ObjectId id, string area)
        {
            Document doc = ActiveDocument;
            Database db = doc.Database;
            using (doc.LockDocument())
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var space = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead);
                foreach (ObjectId textId in space)
                {
                    if (!(tr.GetObject(textId, OpenMode.ForRead) is DBText text)) continue;
                    TypedValue[] link = text.GetXDataForApplication(XdataApps.LOT_SD_XDataAppName)?.AsArray();
                    if (link != null && link.Length == 1 && link[0].Value.ToString() == id.ToString())
                    {
                        text.UpgradeOpen();
                        text.TextString = area;
                    }
                }
                tr.Commit();
            }
        }

        /// <summary>While watching, the lot panel reloads after each command run in the drawing.</summary>
        public static void StartWatching()
        {
            StopWatching();
            watched = ActiveDocument;
            watched.CommandEnded += Watched_CommandEnded;
        }

        public static void StopWatching()
        {
            if (watched != null) watched.CommandEnded -= Watched_CommandEnded;
            watched = null;
        }

        private static void Watched_CommandEnded(object sender, CommandEventArgs e) => EntryPoint.palette?.ContentForm?.refreshView();
    }
}
