/*
 * Provides cadaster commands that work on the lot list returned by PolylineCutter.LoadLotList and
 * return early unless EntryPoint.LicenseKey equals 1. The GML export reads projection and unit
 * settings from a project XRecord, writes the lots to an intermediate shapefile and passes that
 * file to ContourImporter.RunToolChecked with the chosen GML path. The locked-parcel search reads
 * each lot's edges inside a transaction, counts how often each edge occurs across all lots, and
 * marks and recolours the lots whose every edge occurs at least twice. Transient graphics kept in
 * a shared static list are erased by ClearTransientAreas.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput; 
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MessageBox = System.Windows.Forms.MessageBox;

using CYLAVIO.Models.Cadaster;
using Transaction = Teigha.DatabaseServices.Transaction;
using Drawable = Teigha.GraphicsInterface.Drawable;
using LanlaZaApplication = LanlaZa.ApplicationServices.Application;
using CYLAVIO.Models;
using CYLAVIO.Extensions;
using Singletons;

using System.Linq;


namespace CYLAVIO.Commands
{
    public partial class Cadaster3_Commands
    {
        /// <summary>
        /// Fetched once, when the type is first used; ClearTransientAreas erases every drawable in
        /// it and then empties the list in place.
        /// </summary>
        private static List<Drawable> _transientList = CanvasModelUtility.getTransientList();
        public Cadaster3_Commands()
        {
        }
        // Clear all transient areas
        public static void ClearTransientAreas()
        {
            foreach (var drawable in _transientList)
            {
                // The erase result is not inspected, so the list is emptied below whatever each
                // erase returned.
                var result = Teigha.GraphicsInterface.TransientManager.CurrentTransientManager.EraseTransient(drawable, new IntegerCollection());
            }
            _transientList.Clear();
            // Refresh the viewport
            LanlaZaApplication.DocumentManager.MdiActiveDocument.Editor.UpdateScreen();
        }
        /// <summary>
        /// Uses the midpoint of the bounding box rather than an area centroid, with Z forced to 0:
        /// extents (0,0)-(10,4) give (5,2,0). If reading the extents throws, the polyline's start
        /// point is returned instead.
        /// </summary>
        private Point3d getCentroid(Polyline polyline)
        {
            try
            {
                // Get the bounding box of the polyline (extents)
                Extents3d extents = polyline.GeometricExtents;
                
                // Get min and max points from extents
                Point3d minPoint = extents.MinPoint;
                double minX = minPoint.X;
                Point3d maxPoint = extents.MaxPoint;
                double maxX = maxPoint.X;
                minPoint = extents.MinPoint;
                double minY = minPoint.Y;
                maxPoint = extents.MaxPoint;
                double maxY = maxPoint.Y;
                
                // Calculate the midpoint for X and Y coordinates
                var centroidX = (minX + maxX) / 2;
                var centroidY = (minY + maxY) / 2;

                return new Point3d(centroidX, centroidY, 0);
            }
            catch
            {
                
                return polyline.StartPoint;
            }
        }

        /// <summary>
        /// Registers the XLGML_SP command as modal in the CYLAVIO group.
        /// </summary>
        [CommandMethod("CYLAVIO", "XLGML_SP", null, CommandFlags.Modal, null, "https://help.landtools.example/cylavio/docs/spcadhelp/cadester/xlgml/", "Export to GML")]
        public static void exportLotsToGML()
        {
            Document doc = LanlaZaApplication.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            Database db = doc.Database;

            if (EntryPoint.LicenseKey != 1)
            {
                ed.WriteMessage(ERR_LSCAL + WRR_CPRI);
                
                return;
            }

            // Project settings record: slot 1 holds comma-separated projection ids, and only the
            // first one is used; slots 2 and 3, when present, hold the unit name and unit factor.
            ResultBuffer rb = XRecordUtility.readXRecord(doc, PROJ_DICT_NAME, PROJ_XREC_KEY);

            if (rb == null)
            {
                MessageBox.Show(MSG_NUSSD);
            }
            else
            {
                TypedValue[] rbArray = rb.AsArray();
                string[] selectedIds = rbArray[1].Value.ToString().Split(',');
                string selectedId = selectedIds[0];

                CYLAVIO.Models.UnitLANNODEX upmk = new UnitLANNODEX();

                // More than three values means unit data is stored; otherwise a default unit with
                // factor 1 is used.
                if (rbArray.Length > 3)
                {
                    string unitName = rbArray[2].Value.ToString().Split(',')[0];
                    // double.Parse uses the current culture and throws if the first comma item is
                    // not a number.
                    double unitFactor = double.Parse(rbArray[3].Value.ToString().Split(',')[0]);
                    upmk = new UnitLANNODEX(unitName, unitFactor);
                }
                else
                {
                    upmk = new UnitLANNODEX(OCM_LNCA + MSG_PIO, 1);
                }
                
                Projection proj = BlockExporter.ParseProjection(selectedId);

                List<Lot> lots = PolylineCutter.LoadLotList();

                if (lots.Count()==0)
                {
                    MessageBox.Show("You have not selected any lots.");
                    return;
                }
                else
                {
                    // The shapefile always has the same name in the exports folder and is only an
                    // intermediate step before GML conversion.
                    string shapefilePath = System.IO.Path.Combine(CadasterProject.ExportsFolder, LOTS_SHP_NAME);

                    SaveFileDialog saveDialog = new SaveFileDialog();
                    saveDialog.Filter = GML_FILTER;
                    saveDialog.Title = GML_SAVE_TITLE;
                    saveDialog.DefaultExt = GML_EXT;

                    // Cancelling the dialog returns before any file is written.
                    if (saveDialog.ShowDialog() != DialogResult.OK)
                        return;

                    string gmlPath = saveDialog.FileName;

                    PolylineCutter.ExportLotsToShapeFile(shapefilePath, lots, selectedId, upmk);
                    bool converted = ContourImporter.RunToolChecked(shapefilePath, gmlPath);
                }
            }
        }

        /// <summary>
        /// Marks a lot as locked when every one of its edges also occurs in some lot's edge list,
        /// then recolours those lots. No CommandMethod attribute is applied here.
        /// </summary>
        public static void locateLockedParcels()
        {
            Document doc = LanlaZaApplication.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            Database db = doc.Database;

            if (EntryPoint.LicenseKey != 1)
            {
                ed.WriteMessage(ERR_LSCAL + WRR_CPRI);
                return;
            }

            List<Lot> lots = PolylineCutter.LoadLotList();

            if (lots.Count == 0)
            {
                MessageBox.Show(ERR_NDLF);
                return;
            }

            // Each polyline is opened for write, so the document is locked for the whole pass.
            using (DocumentLock lck = doc.LockDocument())
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    foreach (var lot in lots)
                    {
                        var poly = tr.GetObject(lot.oid, OpenMode.ForWrite) as Polyline;
                        var edges = poly.getAllLotEdges();
                        lot.edges = edges;
                        lot.centroid = Centroid.Create().getPolyCentroid(poly);
                    }
                    // The edges and centroids are stored on the in-memory Lot objects, which the
                    // counting below relies on after the transaction ends.
                    tr.Commit();
                }
            }

            // Keys are endpoint pairs ordered by edgeKey, so an edge read in either direction maps
            // to one entry.
            var sharedEdges = new Dictionary<(Point3d, Point3d), int>();

            //Get the shared edges
            foreach (var lot in lots)
            {
                foreach (var edge in lot.edges)
                {
                    (Point3d, Point3d) edgeKeys = edgeKey(edge.startPoint, edge.endPoint);

                    // An edge counts as shared only when another lot has the same two endpoints, in
                    // either order, with exactly equal coordinates; an edge off by rounding gets its
                    // own key and stays at 1.
                    if (sharedEdges.ContainsKey(edgeKeys))
                    {
                        var count = sharedEdges[edgeKeys];
                        sharedEdges[edgeKeys] = count + 1;
                    }
                    else
                        sharedEdges[edgeKeys] = 1;
                }
            }

            // Two squares sharing one side: that side counts 2 and every other side counts 1, so
            // neither square is locked. A lot with no edges keeps the initial true.
            foreach (var lot in lots)
            {
                var isLockedParcel = true;
                //If all the edges are not shared
                foreach (var edge in lot.edges)
                {
                    if (sharedEdges[edgeKey(edge.startPoint, edge.endPoint)] < 2)
                    {
                        isLockedParcel = false;
                        break;   
                    }
                }

                lot.Locked = isLockedParcel;
            }

            HighlightLockedLots(lots);
        }

        /// <summary>
        /// Orders the two points by X, then Y, then Z: (5,0,0) and (1,2,0) give ((1,2,0),(5,0,0)).
        /// Two equal points are returned as (a, b).
        /// </summary>
        private static (Point3d, Point3d) edgeKey(Point3d a, Point3d b)
        {
            bool aFirst = a.X < b.X || (a.X == b.X && (a.Y < b.Y || (a.Y == b.Y && a.Z <= b.Z)));
            return aFirst ? (a, b) : (b, a);
        }

        /// <summary>
        /// Opens only the locked lots and sets them to the ACI colour Demo.sgreen. Any exception
        /// for a single lot is swallowed, so the remaining lots are still coloured.
        /// </summary>
        public static void HighlightLockedLots(List<Lot> lots)
        {
            Document doc = LanlaZaApplication.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;

            Transaction tr = db.TransactionManager.StartTransaction();

            foreach (var lot in lots)
            {
                if (lot.Locked)
                {
                    try
                    {
                        var poly = tr.GetObject(lot.oid,OpenMode.ForWrite) as Entity;

                        if (poly != null)
                        {
                            //Set the color of the locked lot to green
                            poly.Color = Color.FromColorIndex(ColorMethod.ByAci, Demo.sgreen);
                        }
                    }
                    catch { }
                }
            }

            // The colour changes are kept only through this commit. The transaction is then
            // disposed explicitly because it is not in a using block.
            tr.Commit();
            tr.Dispose();
        }

    }
}
