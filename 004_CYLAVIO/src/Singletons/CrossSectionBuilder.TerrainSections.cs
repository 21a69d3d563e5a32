/*
 * Cuts terrain cross sections for every line in an XSEC_Cont_VM and plots them as profiles. After
 * the user picks an insertion point, each long enough section line becomes a wide polyline whose
 * outline is used as a crossing polygon to select 3D polylines on the chosen surface layers.
 * Offset/elevation points are taken from those polylines, sorted, consolidated and named. The
 * sections that pass the final check are collected for BuildProfile and for an optional elevation
 * report. All selection and object opening happens inside one transaction, which is committed
 * after the loop.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using CYLAVIO;
using CYLAVIO.Models.Topography;
using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal partial class CrossSectionBuilder
    {
        public static void DrawCrossSections(XSEC_Cont_VM xSEC_CONT, double space = 1)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var dbCurrent = doc.Database;
            var ed = doc.Editor;
            string searchSTR = String.Empty;
            // Joins the surface layer names into one comma-separated pattern for the layer filter,
            // so layers "A" and "B" give "A,B,".
            for (int i = 0; i < xSEC_CONT.Surface_Layers.Count; i++)
            {
                searchSTR = searchSTR + xSEC_CONT.Surface_Layers[i] + ",";
            }

            // Restricts selection to POLYLINE entities whose group code 70 flag is 8, the DXF mark
            // of a 3D polyline, which the cast to Polyline3d below depends on.
            TypedValue[] typedValues = new TypedValue[3];
            typedValues[0] = new TypedValue((int)DxfCode.Start, "POLYLINE");
            typedValues[1] = new TypedValue((int)DxfCode.Int16, 8);
            typedValues[2] = new TypedValue((int)DxfCode.LayerName, searchSTR);
            PromptPointOptions ppo = new PromptPointOptions("\n" + App.PropertyManager.GetCommand("addprofilepoint"));
            PromptPointResult pointResult = ed.GetPoint(ppo);

            // Only a cancel ends the command here.
            if (pointResult.Status == PromptStatus.Cancel) { return; }

            Point3d pr_point = pointResult.Value;

            SelectionFilter seFil = new SelectionFilter(typedValues);
            var xsecLINES = new List<Line>();
            var selectedLines = new List<XSECLINE>();
            selectedLines = xSEC_CONT.XSEC_LINES.ToList();

            string message = App.PropertyManager.GetCommand("doingpolylines");
            int cnt = xSEC_CONT.XSEC_LINES.Count;
            int prog = 0;
            var progMtr = new ProgressMeter();
            progMtr.Start(message);
            progMtr.SetLimit(selectedLines.Count);

            var sections_to_remove = new List<XSection>();

            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
            {
                foreach (var line in selectedLines)
                {
                    // Each XSECLINE in the container is treated as an XSection.
                    var secSect = (XSection)line;
                    var pline = new Polyline();


                    Point3d chainStart = secSect.xsec_Line.StartPoint;
                    double st_xCo_rd = chainStart.X;
                    chainStart = secSect.xsec_Line.StartPoint;
                    var startPoint = new Point2d(st_xCo_rd, chainStart.Y);
                    Point3d chainEnd = secSect.xsec_Line.EndPoint;
                    double ed_xCo_rd = chainEnd.X;
                    chainEnd = secSect.xsec_Line.EndPoint;
                    var endPoint = new Point2d(ed_xCo_rd, chainEnd.Y);


                    // Section lines shorter than 105 drawing units are skipped and do not advance
                    // the progress counters.
                    if (endPoint.GetDistanceTo(startPoint) < 105) { continue; }


                    // A constant width of 150 makes the two-vertex polyline a band around the
                    // section line, and its points become the crossing polygon.
                    pline.AddVertexAt(0, startPoint, 0, 150, 150);
                    pline.AddVertexAt(1, endPoint, 0, 150, 150);


                    var plineObj = pline.ScaleEntity(1, 0, false);



                    var point3ds = plineObj.GetPoints();
                    var promptSelectionResult = ed.SelectCrossingPolygon(point3ds, seFil);


                    List<Polyline3d> polyline3Ds = new List<Polyline3d>();
                    // Value is null when nothing crosses the polygon, which leaves the list empty.
                    if (promptSelectionResult.Value != null)
                    {
                        foreach (SelectedObject selectedObject in promptSelectionResult.Value)
                        {
                            // Opened for write within the shared transaction, so the objects stay
                            // valid until the commit below.
                            var pline3d = (Polyline3d)tr.GetObject(selectedObject.ObjectId, OpenMode.ForWrite);
                            polyline3Ds.Add(pline3d);
                        }
                    }

                    secSect.xtract_CHAIN_OFF_RD(polyline3Ds);

                    // At least two points are needed before sorting, naming and consolidation run.
                    if (secSect.Off_elv_pts.Count > 1)
                    {
                        // Points are sorted by ascending offset before add_Offset_OffelvPt and
                        // consolidateSameOffsets use them.
                        secSect.Off_elv_pts = secSect.Off_elv_pts.OrderBy(x => x.Offset).ToList();


                        // The chainage is rounded to a whole number first, so 1234.6 is passed to
                        // formatChainage as 1235 and wrapped with the prefix and suffix.
                        secSect.Sect_Name = String.Concat(xSEC_CONT.Name_Prefix, XSection.formatChainage((long)Math.Round(secSect.Chainage, 0), xSEC_CONT.Chain_Digits), xSEC_CONT.Name_Suffix);

                        secSect.add_Offset_OffelvPt();
                        secSect.consolidateSameOffsets();
                        if (secSect.Chain_Offs_cnt == 1)
                        {
                            secSect.removeOrphanPoint(0.150, 2);
                            sections_to_remove.Add(secSect);
                        }
                    }

                    prog = prog + 1;
                    // cnt is the full line count, so 5 processed lines out of 20 report 25
                    // percent.
                    double progress = (Convert.ToDouble(prog) / Convert.ToDouble(cnt)) * 100;
                    App.PropertyManager.SetCommand(message, progress);
                    progMtr.MeterProgress();
                    App.DoEvents();
                    Application.UpdateScreen();
                }

                progMtr.Stop();
                tr.Commit();
            }

            // When no section was collected, only the prompt text is written and nothing is drawn.
            if (sections_to_remove.Count == 0)
            {
                App.WriteMessage("\n" + App.PropertyManager.GetCommand("addprofilepoint"));
            }
            else
            {
                BuildProfile(sections_to_remove, pr_point, xSEC_CONT.Plot_Direction, xSEC_CONT.Hor_Scale, xSEC_CONT.Ver_Scale, xSEC_CONT.Draw_Grid, xSEC_CONT.Profile_Title);
                // The report is written only when it is enabled and a report path is set.
                if (xSEC_CONT.Write_Report && !String.IsNullOrEmpty(xSEC_CONT.Report_Path))
                {
                    WriteElevationReportWithOption(xSEC_CONT, sections_to_remove, xSEC_CONT.Report_Option);
                }
            }
        }
    }
}
