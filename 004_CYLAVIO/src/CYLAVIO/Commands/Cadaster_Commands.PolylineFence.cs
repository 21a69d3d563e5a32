/*
 * Lets the user sketch a fence polyline and turns the closed regions it cuts into plot boundaries
 * tagged with a lot designator. After license and current-layer checks, the fence from the jig
 * serves as a crossing polygon for selecting lightweight polylines. Each selected polyline that
 * the fence cuts at two or more points starts a boundary trace near each cut. The traced outlines
 * are cloned into plot objects, duplicates are removed, and each plot gets the same extended data
 * before layers are purged and the view is regenerated.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Extensions;
using CYLAVIO.JIGS;

namespace CYLAVIO.Commands
{
    public partial class Cadaster_Commands
    {
        [CommandMethod("CYLAVIO", "DPPF_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/cadester/dppf/", "Import Raster Image")]
        public static void TracePolygonsPolylineFence()
        {
            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            Database thisDb = acDoc.Database;
            Editor acEd = acDoc.Editor;

            string licenseType = EntryPoint.LicenseKey.LicenseStatus(Settings.XdataApps.LOT_SD_XDataAppName);
            // If the license status contains the edition marker, the command ends and shows that
            // status without its prefix.
            if (licenseType.Contains("Student Edition"))
            {
                acEd.WriteMessage(licenseType.Replace("Student Edition -", string.Empty));
                return;
            }

            // Both layer names go through the same name normalization before they are compared.
            if (((LayerTableRecord)thisDb.Clayer.GetObject(OpenMode.ForRead)).Name == CommandsCAD.Commands.MakeValidCadName("Streets_Centerline"))
            {
                acEd.WriteMessage(CommandsCAD.Commands.MakeValidCadName("\nTransfering locations into plotted building footprints is not allowed in the Public Streets Layer"));
                return;
            }
            
            CheckUpdateCadasterXData.CheckUpdate();
            CheckPreviewCadasterLayers.CheckPreview();
            Matrix3d currentUserCoordinateSystem = acEd.CurrentUserCoordinateSystem;
            PlineJig myDirectionJig = new PlineJig(currentUserCoordinateSystem);
            Polyline plineJigin = null;
            plineJigin = myDirectionJig.StartJig(true) as Polyline;
            // A cancelled jig gives null and a fence with no vertices has no points, so either
            // case ends the command before anything is selected.
            if (plineJigin == null) return;
            if (plineJigin.NumberOfVertices == 0) return;
            Point3dCollection pnts3dLastLine = new Point3dCollection();
            pnts3dLastLine = plineJigin.get3DPointCollection();
            TypedValue[] typedValue = new TypedValue[1];
            // Only lightweight polylines pass the filter, and any that lie inside or touch the
            // fence polygon are selected.
            typedValue.SetValue(new TypedValue((int)DxfCode.Start, "LWPOLYLINE"), 0);
            SelectionFilter selectedLayer = new SelectionFilter(typedValue);
            PromptSelectionResult selRes = acEd.SelectCrossingPolygon(pnts3dLastLine, selectedLayer);
            SelectionSet selSet = selRes.Value;
            // A failed or empty selection leaves Value null.
            if (selSet is null)
            {
                return;
            }
            List<plot> plots = new List<plot>();
            using (Transaction tr = thisDb.TransactionManager.StartTransaction())
            {
                foreach (SelectedObject so in selSet)
                {
                    Entity en = (Entity)tr.GetObject(so.ObjectId, OpenMode.ForRead);

                    Point3dCollection pnt3ds = new Point3dCollection();
                    en.IntersectWith(plineJigin, Intersect.OnBothOperands, pnt3ds, IntPtr.Zero, IntPtr.Zero);

                    if (pnt3ds.Count == 1) pnts3dLastLine.Add(pnt3ds[0]);

                    var param = 0.0;

                    // Only polylines that the fence crosses at two or more points produce plots,
                    // with one trace attempt for each crossing point.
                    if (pnt3ds.Count > 1)
                    {
                        foreach (Point3d p3d in pnt3ds)
                        {
                            try
                            {
                                param = plineJigin.GetParameterAtPoint(p3d);
                                // The seed point sits just before the next fence vertex. A
                                // parameter of 2.3 rounds up to 3, so tracing starts at 2.999999.
                                // A whole parameter such as 3 stays 3, which puts the seed on the
                                // previous segment.
                                var maxParam = Math.Ceiling(param);

                                var ip = plineJigin.GetPointAtParameter(maxParam - .000001);

                                // Only the first traced object is kept, and only if it is a
                                // polyline. It is cloned because the traced object is disposed at
                                // the end of the using block.
                                using (var intersections = acEd.TraceBoundary(ip, false).Cast<DBObject>().FirstOrDefault() as Polyline)
                                {
                                    if (intersections != null)
                                    {
                                        var plotIntersection = new plot(intersections.Clone() as Polyline);
                                        plots.Add(plotIntersection);
                                    }
                                }

                            }
                            catch (Teigha.Runtime.Exception failure)
                            {
                                // A geometry failure on one point is logged, and the loop moves on
                                // to the next point.
                                Logger.Log(failure.ToString());
                            }
                        }
                    }
                }

                tr.Commit();
            }
            
            // Several crossings can seed the same region, so duplicate plots are removed with the
            // plot comparer.
            var plotstr = plots.Distinct(new PlotEqualityComparer()).ToList();

            // The application name (1001) comes first, then the designator string (1000), and
            // every plot shares this one buffer.
            ResultBuffer rb = new ResultBuffer();
            rb.Add(new TypedValue(1001, Settings.XdataApps.LOT_SD_XDataAppName));
            rb.Add(new TypedValue(1000, Settings.Cadaster_Settings.LOT_DESIGNATOR_PPF));
            var rbResult = rb;
            foreach (var p in plotstr)
            {
                p.Polyline.AppendXData(Settings.Cadaster_Settings.PLOT_BOUNDARY, rbResult);
            }

            PurgeLayers.Purge();
            acEd.Regen();
            acEd.WriteMessage("Finished executing.");
        }
    }
}
