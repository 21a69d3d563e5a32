/*
 * Turns the contour polylines held by the import view model into closed 2D polylines in the active
 * drawing's model space, each placed at its contour elevation. View-model flags pick one of three
 * modes, and the mode decides the target layer. Minor mode splits contours between a major and a
 * minor layer by the major interval, create mode puts all of them on one layer, and the fallback
 * mode uses another layer and colours each contour by its elevation. Old contour entities can be
 * removed and the needed layers are made first. Then one locked-document transaction adds the
 * geometry, the extended data and optional labels, shows progress, and commits the whole batch at
 * once.
 */
using CYLAVIO.Models.Raster;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Import_VMs;
using System;
using System.Collections.Generic;
using LanlaZa.ApplicationServices;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Singletons
{
    partial class ContourImporter
    {
        public static void ImportContours(ImportDEM_VM vm)
        {
            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = acDoc.Database;
            // The app name is registered before any extended data is written, because the database
            // accepts extended data only when its leading app name is registered.
            RegisterAppHelper.RegisterApps(XdataApps.ContXDataApp);

            var polyList = vm.contourPolylines;
            // The five layer names come from vm.currentLayerSPLocID, while the delete pattern and
            // the extended data below use the active development location ID.
            string major10Layer = LayerService.GetDemContour10Major(vm.currentLayerSPLocID);
            string major5Layer = LayerService.GetDemContour5Major(vm.currentLayerSPLocID);
            string major2Layer = LayerService.GetDemContour2Major(vm.currentLayerSPLocID);
            string minorLayer = LayerService.GetDemContourMinor(vm.currentLayerSPLocID);
            string labelLayer = LayerService.GetDemContourLabels(vm.currentLayerSPLocID);

            // The leading asterisk makes the pattern match any layer name that ends in the active
            // location ID followed by "-DEM-CONT".
            string deleteMatch = "*" + LayerService.GetActiveDevelopmentLocationID() + "-DEM-CONT";

            if (vm.removeOldContours == true)
            {
                // This runs before the layers are created and outside the transaction below, so a
                // failure later in the import does not bring the deleted entities back through
                // that transaction.
                BlockHandler.DeleteByLayerWildCard(acCurDb, deleteMatch, true, false);
            }

            // Only the layer set for the chosen mode is created. The flag order here must match
            // the branch order in the loop, which checks blnMinorContours first. If both flags are
            // set, the minor layers are created, as the loop uses them.
            if (vm.blnMinorContours == true)
            {
                LayerHandler.CreateContourLayers(acCurDb, major2Layer, false, false);
                ObjectId ids1 = LayerHandler.CreateContourLayers(acCurDb, minorLayer, true, true);
            }
            else if (vm.blnCreateContours == true)
            {
                ObjectId ids = LayerHandler.CreateContourLayers(acCurDb, major10Layer, true, false);
            }
            else
            {
                LayerHandler.CreateContourLayers(acCurDb, major5Layer, false, false);
            }

            if (vm.blnLabelContours == true)
            {
                LayerHandler.CreateContourLayers(acCurDb, labelLayer, true, false);
            }

            // The fuzz factor is compared against a vertex count further down, so it acts as the
            // minimum number of points a contour needs.
            double currentFuzzFactor = LayerService.GetActiveDevelopmentLocationFuzzFacter();
            string adlID = LayerService.GetActiveDevelopmentLocationID();
            // minCount counts only the polylines actually added, and cnt holds the code that is
            // written into each polyline's extended data.
            int minCount = 0;
            int cnt = 0;

            try
            {
                // The document lock is needed to change the database when no command holds it, for
                // example from a dialog.
                using (DocumentLock documentLock = acDoc.LockDocument())
                {
                    using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
                    {
                        BlockTable acBlkTbl;
                        acBlkTbl = acTrans.GetObject(acCurDb.BlockTableId, OpenMode.ForRead) as BlockTable;

                        BlockTableRecord acBlkTblRec;
                        // Model space is opened for write because every new polyline and label is
                        // appended to it.
                        acBlkTblRec = acTrans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                        string progressMessage = "Processing contour data";
                        int ndv = polyList.Count;

                        // Variables for progress dialog box 
                        Teigha.Runtime.ProgressMeter ap = new Teigha.Runtime.ProgressMeter();
                        ap.SetLimit(polyList.Count);
                        ap.Start(progressMessage);

                        foreach (ContourPolyline cPoly in polyList)
                        {
                            // A contour with fewer points than the fuzz factor is skipped
                            // entirely, with no entity, no label and no progress tick; with a fuzz
                            // factor of 5, a 4-point contour is dropped.
                            if (cPoly.cPoints.Count >= currentFuzzFactor)
                            {
                                Teigha.DatabaseServices.Polyline acPoly = new Teigha.DatabaseServices.Polyline();

                                foreach (Point3d pt in cPoly.cPoints)
                                {
                                    // Appending at NumberOfVertices keeps the input order. Z is
                                    // dropped, bulge 0 gives straight segments, and widths are 0.
                                    acPoly.AddVertexAt(acPoly.NumberOfVertices, new Point2d(pt.X, pt.Y), 0, 0.0, 0.0);
                                }

                                acPoly.Close();
                                // The vertices are 2D, so the contour height is carried only by
                                // Elevation.
                                acPoly.Elevation = cPoly.elevation;

                                cnt = ContourBuilder.IsAlignedToInterval(acPoly.Elevation, vm.minorInterval, vm.majorInterval) ? 252 : 256;

                                if (vm.blnMinorContours == true)
                                {
                                    // The test needs an exact zero remainder: with a major
                                    // interval of 5, an elevation of 15 goes to the major layer,
                                    // while 17.5 or 15.0000001 goes to the minor layer.
                                    if ((acPoly.Elevation % vm.majorInterval) == 0.0)
                                    {
                                        acPoly.Layer = major2Layer;
                                        cnt = 252;

                                        // The extended data holds three values in this order: the
                                        // registered app name, "ELEV-" plus the code (here
                                        // "ELEV-252"), and the active location ID.
                                        ResultBuffer rBuffer = new ResultBuffer();
                                        rBuffer.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.ContXDataApp));
                                        rBuffer.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, ("ELEV-" + cnt.ToString())));
                                        rBuffer.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, adlID));

                                        acPoly.XData = rBuffer;

                                        if (vm.blnLabelContours == true)
                                        {
                                            // Labels are built from the polyline after its layer
                                            // and elevation are set, and they are appended to
                                            // model space before the polyline itself.
                                            List<DBText> texts = ContourBuilder.PlaceTextAlongPolyline(acPoly, labelLayer, vm.labelTextStyle, vm.labelTextHeight, vm.labelSpacing, vm.labelPrecision);

                                            foreach (DBText text in texts)
                                            {
                                                ObjectId textId = acBlkTblRec.AppendEntity(text);
                                                // AddNewlyCreatedDBObject hands each new text to the
                                                // transaction, so it is saved on commit and dropped
                                                // if the transaction is not committed.
                                                acTrans.AddNewlyCreatedDBObject(text, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Minor contours get neither extended data nor labels,
                                        // even when labelling is turned on.
                                        acPoly.Layer = minorLayer;
                                    }
                                }
                                else if (vm.blnCreateContours == true)
                                {
                                    acPoly.Layer = major10Layer;
                                    // In create mode every contour is tagged "ELEV-260" and
                                    // labelled when labelling is on, with no split by interval.
                                    cnt = 260;

                                    ResultBuffer rBuffer = new ResultBuffer();

                                    rBuffer.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.ContXDataApp));
                                    rBuffer.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, ("ELEV-" + cnt.ToString())));
                                    rBuffer.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, adlID));

                                    acPoly.XData = rBuffer;

                                    if (vm.blnLabelContours == true)
                                    {
                                        List<DBText> texts = ContourBuilder.PlaceTextAlongPolyline(acPoly, labelLayer, vm.labelTextStyle, vm.labelTextHeight, vm.labelSpacing, vm.labelPrecision);

                                        foreach (DBText text in texts)
                                        {
                                            ObjectId textId = acBlkTblRec.AppendEntity(text);
                                            acTrans.AddNewlyCreatedDBObject(text, true);
                                        }

                                    }
                                }
                                else
                                {
                                    acPoly.Layer = major5Layer;
                                    // The colour comes from where the elevation falls between
                                    // vm.minZ and vm.maxZ, so each contour in this mode can get
                                    // its own RGB.
                                    ElevationColor elevationColor = TerrainCadExporter.CreateElevationColor(vm.minZ, vm.maxZ, acPoly.Elevation);
                                    acPoly.Color = Color.FromRgb(elevationColor.Red, elevationColor.Green, elevationColor.Blue);
                                    cnt = 254;

                                    ResultBuffer rBuffer = new ResultBuffer();
                                    rBuffer.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.ContXDataApp));
                                    rBuffer.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, ("ELEV-" + cnt.ToString())));
                                    rBuffer.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, adlID));

                                    acPoly.XData = rBuffer;

                                    if (vm.blnLabelContours == true)
                                    {
                                        List<DBText> texts = ContourBuilder.PlaceTextAlongPolyline(acPoly, labelLayer, vm.labelTextStyle, vm.labelTextHeight, vm.labelSpacing, vm.labelPrecision);

                                        foreach (DBText text in texts)
                                        {
                                            // Each label takes the same RGB as its contour, so the
                                            // text matches the line it annotates.
                                            text.Color = Color.FromRgb(elevationColor.Red, elevationColor.Green, elevationColor.Blue);
                                            ObjectId textId = acBlkTblRec.AppendEntity(text);
                                            acTrans.AddNewlyCreatedDBObject(text, true);
                                        }
                                    }
                                }

                                // The polyline is appended only after its layer, extended data and
                                // colour are set.
                                ObjectId objPoly = acBlkTblRec.AppendEntity(acPoly);
                                acTrans.AddNewlyCreatedDBObject(acPoly, true);

                                minCount = minCount + 1;

                                // ndv counts every input contour, skipped ones included, so with
                                // 200 contours and 50 skipped the last value shown is 150/200 ×
                                // 100 = 75.
                                double pct = (((double)minCount) / ((double)ndv)) * 100.0;

                                ConsoleService.ConsoleWrite(progressMessage, pct);

                                // Update progress dialog box
                                ap.Meter();
                                System.Threading.Thread.Sleep(0);
                                // Yielding and pumping the message loop lets the progress meter
                                // and the UI redraw during a long import.
                                System.Windows.Forms.Application.DoEvents();
                            }
                        }

                        // Close progress dialog box
                        ap.Stop();

                        // A single commit saves all polylines and labels together, so an exception
                        // before this point leaves none of them in the drawing.
                        acTrans.Commit();
                    }
                }
            }
            catch (Teigha.Runtime.Exception ex)
            {
                // Only Teigha exceptions are caught and reported. The transaction is then disposed
                // without a commit, so nothing added in the loop is kept, and any other exception
                // type propagates to the caller.
                Error_Service.Error_Display_Record(ex.Message);
            }
        }
    }
}
