/*
 * Writes two colored text labels in model space for each point of a point group, both at the
 * point's XY with zero Z, on a layer that is created first if it is missing. The larger label
 * shows the absolute elevation, and the half-height label shows the first digit after the decimal
 * point of the elevation rounded to two places. All entities are added in one transaction under a
 * document lock and committed only after the loop ends, while a progress window reports status and
 * can cancel the run.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.DatabaseServices;
using LanlaZa.EditorInput;
using Newtonsoft.Json.Linq;
using Singletons;
using CYLAVIO.Helpers;
using CYLAVIO.Models.General;
using CYLAVIO.Models.PointGroup;
using CYLAVIO.Models.Raster;
using CYLAVIO.SPCommands;
using CYLAVIO.ViewModels.PG_VMs;
using CYLAVIO.Views;
using CYLAVIO.Views.PG_Windows;
using System;
using System.Linq;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;


namespace CYLAVIO.Helpers
{
    public static partial class PointGroupHelper
    {
        #region CIVIL3D_POINTGROUPS_
        public static void PlotAsMarinePoints(PointGroup pg)
        {
            Document doc = AcApp.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            Editor ed = doc.Editor;

            string layerName = LC.getResValue(150583);
            LayerHelper.CreateLayerIfNotExists(layerName, true, 7);


            // Get Min and Max
            string propName = LC.getResValue(150626);
            // Materialized once so that the min/max scans, the indexed loop and Count all work on
            // the same points.
            var pts = pg.ToList();
            var min = pts.Min(x => x.ElevationComputed);
            var max = pts.Max(x => x.ElevationComputed);
            var diff = max - min;


            // ABS Height
            double height = SP.DBTXT_HEIGHT_ABS;


            // WORKER
            using ProgressWindowService pws = new();
            pws.StartProgress(LC.getResValue(150508));
            try
                {
                using (doc.LockDocument())
                using (var tr = db.TransactionManager.StartTransaction())
                    {
                    // GET_TABLES
                    var btblock = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                    // Opened for write because every label is appended to model space.
                    var space = (BlockTableRecord)tr.GetObject(btblock[BlockTableRecord.ModelSpace], OpenMode.ForWrite);


                    int ptCount = pts.Count;

                    for (int i = 0; i < ptCount; i++)
                        {
                        // Returning here leaves the transaction uncommitted, so disposing it
                        // discards every label appended so far.
                        if (pws.HWND_CANCEL()) { pws.UpdateStatus(LC.getResValue(135476)); return; }

                        // CREATE ELEMENT
                        var pt = pts[i];
                        // The color depends on where this elevation falls between the group's
                        // minimum and maximum, so both labels of a point share it.
                        var colorE = TerrainCadExporter.CreateElevationColor(min, max, pt.ElevationComputed);
                        // The sign is dropped, so -3.25 and 3.25 produce the same label text
                        // "3.25".
                        var abs = Math.Abs(pt.ElevationComputed);


                        // TEXT
                        #region TEXT
                        using (var txt = new DBText())
                            {
                            txt.Justify = AttachmentPoint.BaseLeft;
                            txt.Position = new Point3d(pt.X, pt.Y, 0);
                            txt.TextString = abs.ToString();
                            txt.Height = height;
                            // Rotation is in radians, so 1 tilts the text about 57.3 degrees.
                            txt.Rotation = 1;
                            txt.Color = Color.FromRgb(colorE.R, colorE.G, colorE.B);
                            txt.Layer = layerName;
                            space.AppendEntity(txt);
                            tr.AddNewlyCreatedDBObject(txt, true);
                            }
                        #endregion TEXT


                        // TEXT_ELEVPROP
                        #region TEXT
                        double roundedElevation = Math.Round(pt.ElevationComputed, 2);
                        string elevationText = roundedElevation.ToString(LC.getResValue(150687));
                        // For example, 12.348 rounds to 12.35, and the character after '.' gives
                        // "3"; if the formatted text has no '.', IndexOf returns -1 and the first
                        // character is taken instead.
                        string propString = elevationText.Substring(elevationText.IndexOf('.') + 1, 1);
                        using (var txtProp = new DBText())
                            {
                            txtProp.Justify = AttachmentPoint.BaseLeft;
                            txtProp.Position = new Point3d(pt.X, pt.Y, 0);
                            txtProp.TextString = propString;
                            txtProp.Height = height * 0.5;
                            txtProp.Rotation = 1;
                            txtProp.Color = Color.FromRgb(colorE.R, colorE.G, colorE.B);
                            txtProp.Layer = layerName;

                            ObjectId objId = space.AppendEntity(txtProp);
                            tr.AddNewlyCreatedDBObject(txtProp, true);
                            }
                        #endregion TEXT



                        // PROGRESS
                        if (i % SP.MOD_1000 == 0 || i == ptCount - SP.MOD_1)
                            {
                            // Uses i rather than i + 1, so for 2000 points the last update shows
                            // 99 percent, while the status text counts from 1.
                            var progress = (int)(100.0 * i / ptCount);
                            pws.UpdateProgressBar(progress);
                            pws.UpdateStatus(string.Format(LC.getResValue(150519), i + 1, ptCount));
                            }
                        }

                    // Reached only when the loop finishes without a cancel, so labels are saved
                    // all at once or not at all.
                    tr.Commit();
                    pws.UpdateStatus(LC.getResValue(150574));
                    }
                }
            finally
                {
                pws.Dispose();
                }
            }

        #endregion CIVIL3D_POINTGROUPS_
        }
}
