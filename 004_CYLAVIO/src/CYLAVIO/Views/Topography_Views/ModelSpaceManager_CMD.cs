using System.Collections.Generic;
using System.Linq;
using CYLAVIO.Extensions;
using CYLAVIO.Helpers;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Topography_VMs;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Singletons;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using IApp = LanlaZa.ApplicationServices.Application;

namespace CYLAVIO.Views.Topography_Views
{
    /// <summary>
    /// The operations the TIN manager window runs on the selected surface. A surface is keyed by
    /// its drawingFile: its name, which its faces carry in their TIN extended data.
    /// </summary>
    public static class ModelSpaceManager_CMD
    {
        private static readonly Dictionary<TinManager_VM, DocumentCollectionEventHandler> handlers = new Dictionary<TinManager_VM, DocumentCollectionEventHandler>();

        /// <summary>While the window is open its list follows the drawing made active.</summary>
        public static void AddModelSpaceManagerEventHandler(TinManager_VM vm)
        {
            if (handlers.ContainsKey(vm)) return;
            DocumentCollectionEventHandler handler = (s, e) => vm.Refresh(e.Document);
            handlers[vm] = handler;
            IApp.DocumentManager.DocumentActivated += handler;
        }

        public static void RemoveModelSpaceManagerEventHandler(TinManager_VM vm)
        {
            if (!handlers.TryGetValue(vm, out var handler)) return;
            IApp.DocumentManager.DocumentActivated -= handler;
            handlers.Remove(vm);
        }

        public static List<TinDataset> GetTinDatasets() => TinCommands2.LoadTinDatasets();

        /// <summary>Erases the surface's faces and its metadata record; false when it had neither.</summary>
        public static bool DeleteTinFromModel(string tinKey)
        {
            Document doc = IApp.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            bool deleted = false;
            using (doc.LockDocument())
            {
                ObjectIdCollection faceIds = Tin_Helper.getTriangleIds(tinKey);
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    foreach (ObjectId id in faceIds)
                    {
                        tr.GetObject(id, OpenMode.ForWrite).Erase();
                        deleted = true;
                    }
                    DBDictionary nod = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                    if (nod.Contains(XdataApps.TINMetadataDictName))
                    {
                        DBDictionary tins = (DBDictionary)tr.GetObject(nod.GetAt(XdataApps.TINMetadataDictName), OpenMode.ForWrite);
                        if (tins.Contains(tinKey))
                        {
                            tr.GetObject(tins.GetAt(tinKey), OpenMode.ForWrite).Erase();
                            tins.Remove(tinKey);
                            deleted = true;
                        }
                    }
                    tr.Commit();
                }
            }
            doc.Editor.Regen();
            return deleted;
        }

        /// <summary>Faces drawn by an older release get a surface record: the faces picked are kept as they are.</summary>
        public static void ConvertOldTins() => TinCommands2.CreateTinFromSelectionDeferred();

        public static void ClipTin(TinDataset tds) => TinEditingService.ClipTin(tds);
        public static void AddPoint(TinDataset tds) => TinEditingService.AddPointToTin(tds);
        public static void AddBreakline(TinDataset tds) => TinEditingService.AddBreaklineToTin(tds);
        public static void RemovePoint(TinDataset tds) => TinEditingService.RemovePointFromTin(tds);
        public static void SwapEdges(TinDataset tds) => TinEditingService.SwapEdgeInTin(tds);
        public static List<Point3d> ExtractPoints(TinDataset tds) => TinMetadataHelper.ExtractPoints(tds);
        public static void ExportTinToFile(TinDataset tds) => TinMetadataHelper.ExportTinPointsToFile(tds);
        public static void QuickCrossSection(TinDataset tds) => TinFeatureHelper.QuickCrossSection(tds);
        public static void QuickProfile(TinDataset tds) => TinFeatureHelper.QuickProfile(tds);
        public static void ProjectToTin(TinDataset tds) => TinFeatureHelper.ProjectPolylineFromTin(tds);

        /// <summary>The surface's legend, drawn from its stored colour settings over its faces.</summary>
        public static void InsertLegend(string tinKey)
        {
            Database db = IApp.DocumentManager.MdiActiveDocument.Database;
            ResultBuffer settings = null;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                DBDictionary nod = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                if (nod.Contains(XdataApps.TINMetadataDictName))
                {
                    DBDictionary tins = (DBDictionary)tr.GetObject(nod.GetAt(XdataApps.TINMetadataDictName), OpenMode.ForRead);
                    if (tins.Contains(tinKey))
                        settings = ((Xrecord)tr.GetObject(tins.GetAt(tinKey), OpenMode.ForRead)).Data;
                }
                tr.Commit();
            }
            if (settings == null) return;
            TinCommands2.BuildElevationLegend(settings, Tin_Helper.getTriangleIds(tinKey));
        }

        /// <summary>Draws the outline of the surface as a closed 3D polyline through its border vertices.</summary>
        public static void DeliniateTinBoundary(TinDataset tds)
        {
            Document doc = IApp.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            var triangles = new List<Point3d[]>();
            using (doc.LockDocument())
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in tds.Faces)
                {
                    if (tr.GetObject(id, OpenMode.ForRead) is Face face)
                        triangles.Add(new[] { face.GetVertexAt(0), face.GetVertexAt(1), face.GetVertexAt(2) });
                }
                List<Point3d> boundary = TinBoundaryDetection.GetBoundary(triangles);
                if (boundary.Count > 2)
                {
                    var outline = new Polyline3d(Poly3dType.SimplePoly, new Point3dCollection(boundary.ToArray()), true);
                    outline.Layer = tds.LayerName ?? outline.Layer;
                    BlockTableRecord space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                    space.AppendEntity(outline);
                    tr.AddNewlyCreatedDBObject(outline, true);
                }
                tr.Commit();
            }
            doc.Editor.Regen();
        }
    }

    /// <summary>Drawing helpers of the TIN manager window.</summary>
    public static class MSMUtils
    {
        /// <summary>The model space the manager's operations draw in.</summary>
        public static ObjectId GetBlockReference()
        {
            Database db = IApp.DocumentManager.MdiActiveDocument.Database;
            return SymbolUtilityServices.GetBlockModelSpaceId(db);
        }

        public static void CreateLayer(Database db, string layerName, bool setCurrent, short colorIndex) => db.AddLayer(layerName, setCurrent, colorIndex);

        /// <summary>Draws a point entity at each point on the layer; gives the extents of the points.</summary>
        public static Extents3d InsertPoints(List<Point3d> points, string layerName)
        {
            Document doc = IApp.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            var ext = new Extents3d();
            using (doc.LockDocument())
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTableRecord space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                foreach (Point3d p in points)
                {
                    var point = new DBPoint(p) { Layer = layerName };
                    space.AppendEntity(point);
                    tr.AddNewlyCreatedDBObject(point, true);
                    ext.AddPoint(p);
                }
                tr.Commit();
            }
            return ext;
        }

        public static void ZoomToExtents(Editor ed, Extents3d ext) => ed.Zoom(ext);
    }

    public static class TinManagerUtils
    {
        /// <summary>Surface type codes (TinDataset.TinType); a plain surface is 0.</summary>
        public const int TYPE_HYBRID = 1;
        public const int TYPE_COMBINED = 2;
        public const int TYPE_EXPANDET = 3;

        public static void PackTin(TinDataset tds) => TinEditingService.PackTin(tds);
    }

    public static class TinSettingsUtils
    {
        /// <summary>Asks for a height, proposing the start value; gives cancelValue when none is entered.</summary>
        public static double ShowElevationInputDialog(string prompt, double startValue, double cancelValue)
        {
            Editor ed = IApp.DocumentManager.MdiActiveDocument.Editor;
            PromptDoubleResult res = ed.GetDouble(new PromptDoubleOptions(prompt) { DefaultValue = startValue });
            return res.Status == PromptStatus.OK ? res.Value : cancelValue;
        }
    }

    public static class ListBoxData
    {
        public static void SelectAll<T>(System.Windows.Controls.ListView list) => list.SelectAll();
    }

    public static class ExportTinToDem
    {
        public static void ImportFromDEM() => TinImportHelper.importTinFromDEM();
    }

    public static class ExportTinToLandxml
    {
        public static void ExportToLandXML(TinDataset tds) => TinCommands.ExportTinToLandXml();
    }
}
