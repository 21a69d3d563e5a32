/*
 * Provides two editor commands for cross sections: CXC_SP turns points and block inserts on the
 * XSEC layer into an offset/elevation profile, measured along the base line, and draws it at a
 * picked point, while V3CX_SP opens a dialog over the alignments that CrossSectionDrawer returns.
 * Both pass the same gate before any drawing work: an empty license key ends with a message, and a
 * value from SlotHolder114.GetEntityId equal to the paper-space TILEMODE value ends with an error.
 * Only then is the xdata application registered. In CXC_SP each step feeds the next: selection,
 * base line, reading positions, distances, sort, then XSection setup.
 */
using LanlaZa.EditorInput;
using CYLAVIO;
using CYLAVIO.Extensions;
using CYLAVIO.Models;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using CYLAVIO.Views.Topography_Views;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using IcApp = LanlaZa.ApplicationServices.Application;

namespace Singletons
{

    internal partial class TopographyCommands
    {
        
        /// <summary>
        /// Each failed check ends the command without building or drawing anything, so the
        /// transaction and the drawing are reached only with a valid selection and a base line of
        /// non-zero length.
        /// </summary>
        [CommandMethod("CYLAVIO", "CXC_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/topography/cxc/", "Import Raster Image")]
        public static void CXC_SP()
        {
            LanlaZa.ApplicationServices.Document doc = IcApp.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            if (string.IsNullOrEmpty(EntryPoint.LicenseKey))
            {

                ed.WriteMessage("\n" + SlotHolder076.FormatValue(cmdNames.cxc_SP + " must be entered in layout tab. " + cmdNames.cvonb + " " + cmdNames.layouttab + " " + cmdNames.entertocont));
            }
            else
            
            {
            // The long result is compared against the enum value cast to int, so the check holds
            // only on an exact match.
            long dwgYpos = SlotHolder114.GetEntityId(db);
            if (dwgYpos == (int)TILEMODEvalues.Paperspace)
            {
                SlotHolder046.ReportError(SlotHolder076.FormatValue(cmdNames.layouttab));
            }
            else
            {                
                // Registration happens before any prompt, so it takes place even when the user
                // later cancels the selection.
                XdataApps.RegisterApplication(XdataApps.xdataXLSECapp);
                PromptSelectionOptions prSLoption = new PromptSelectionOptions();

                // A single LayerName entry lets the selection return only entities on the XSEC
                // layer, whatever their type.
                TypedValue[] filterlist = new TypedValue[1];
                filterlist[0] = new TypedValue((int)DxfCode.LayerName, TopoLayers.XSEC);
                SelectionFilter filter = new SelectionFilter(filterlist);
                PromptSelectionResult prSLResult = ed.GetSelection(prSLoption, filter);
                // Any status other than OK ends the command, so a cancelled or empty selection
                // stops here.
                if (prSLResult.Status != PromptStatus.OK) { return; }
                SelectionSet pLset = prSLResult.Value;

                // A null result ends the command quietly, while a zero-length line gets a message,
                // because no direction can be taken from it.
                Line bLine = doc.CheckedSetBaseLine();
                if (bLine == null) { return; }
                if (bLine.Length == 0)
                {
                    ed.WriteMessage("\n" + SlotHolder076.FormatValue(cmdNames.centerline + " is 0 Length. Set centerline then launch " + cmdNames.cxc_SP));
                }
                else
                {
                    if (bLine == null) return;
                    // Rotating a copy by a quarter turn about the start point gives a line through
                    // that point at right angles to the base line; the base line itself is left
                    // unchanged.
                    Point3d stSt = bLine.StartPoint;
                    Line l = bLine.Clone() as Line;
                    l.TransformBy(Matrix3d.Rotation(Math.PI / 2, Vector3d.ZAxis, stSt));

                    Point3d lStart = l.StartPoint;
                    Point3d endEnd = l.EndPoint;
                    ModelPoint stPnt = GeoTGL.calcPnt(lStart.X, lStart.Y);
                    ModelPoint endPnt = GeoTGL.calcPnt(endEnd.X, endEnd.Y);

                    // The coefficients of this perpendicular line are later used as a line Ax + By
                    // + C = 0 to measure how far along the base line each point lies.
                    baseline lPoints = GeoTGL.fitline_2(stPnt, endPnt);

                    List<ModelPoint> expData = new List<ModelPoint>();

                    Transaction tr = db.TransactionManager.StartTransaction();
                    using (tr)
                    {
                        BlockTable bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);

                        BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                        // Only DBPoint and BlockReference entities add data; any other entity on
                        // the layer is skipped. Z is taken from the point position or the insert
                        // position.
                        foreach (SelectedObject sO in pLset)
                        {
                            Entity selEnt = (Entity)tr.GetObject(sO.ObjectId, OpenMode.ForRead);
                            if (selEnt is DBPoint)
                            {

                                DBPoint pt = selEnt as DBPoint;
                                expData.Add(GeoTGL.calcPnt(pt.Position.X, pt.Position.Y, pt.Position.Z));
                            }
                            else if (selEnt is BlockReference)
                            {
                                BlockReference br = selEnt as BlockReference;
                                expData.Add(GeoTGL.calcPnt(br.Position.X, br.Position.Y, br.Position.Z));
                            }
                        }
                        tr.Commit();
                    }

                    foreach (ModelPoint p in expData)
                    {
                            double x = p.x, y = p.y;
                        // Signed distance from the perpendicular line, which equals the position
                        // along the base line. Example: a base line from (0,0) to (10,0) gives a
                        // perpendicular x = 0, so a point at (4,2) gets a distance of magnitude 4,
                        // with the sign set by the coefficients.
                        p.Distance = (lPoints.CoeffA * x + lPoints.CoeffB * y + lPoints.CoeffC) / Math.Sqrt(lPoints.CoeffA * lPoints.CoeffA + lPoints.CoeffB * lPoints.CoeffB);

                    }
                    // Sorting by distance puts the profile in order along the base line. List.Sort
                    // is not stable, so points with equal distance may change order.
                    expData.Sort(delegate (ModelPoint p1, ModelPoint p2)
                    {
                        return p1.Distance.CompareTo(p2.Distance);
                    });


                    List<offElv> offsetElevationPoints = new List<offElv>();
                    foreach (ModelPoint p in expData)
                    {
                        // The offset is the along-line distance and the elevation is the Z
                        // coordinate, so the lateral offset from the base line is dropped.
                        offElv o = new offElv(p.Distance, p.ZCoordinate);
                        offsetElevationPoints.Add(o);
                    }

                    List<ProfileStyle> profileStyles = doc.GetProfileStyles();
                    // This yields null when no style has that name, and the value is passed to
                    // setStyle as it is.
                    ProfileStyle profStyle = profileStyles.Where(x => x.Name == defaultStyles.ProfStyleName).FirstOrDefault() as ProfileStyle;

                    List<XSection> cSections = new List<XSection>();
                    XSection xs = XSection.getStyleProfile(styleConstants.ProfileStyle);
                    xs.setAlignmentStyle(TopoAlignmentAY.PNUMHOR);
                    xs.setData(offsetElevationPoints);
                    xs.alignToTGL();

                    // An empty offset list ends the command before the area step and the
                    // base-point prompt.
                    if (!xs.getOffsets().Any()) return;
                    double maxE = xs.getOffsets().Max(o => o.Elevation);
                    double minE = Math.Round(xs.getOffsets().Min(o => o.Elevation));

                    xs.calculateArea();

                    xs.setStyle(profStyle);

                    xs.setHorizScale(scaleConstants.styledHoriz, scaleConstants.styledHoriz);

                    xs.styleProfileBase = scaleConstants.styleProfileBase;

                    cSections.Add(xs);

                    // Only an explicit Cancel stops here. The picked point becomes the insertion
                    // point of the drawn profile, with the configured vertical exaggeration.
                    var ptOptions = new PromptPointOptions(SlotHolder076.FormatValue(entryConstants.XSEC_basePoint));
                    var prPointRes = ed.GetPoint(ptOptions);
                    if (prPointRes.Status == PromptStatus.Cancel) return;

                    Point3d insPt = prPointRes.Value;


                    ObjectId XSecXIdRef = CrossSectionBuilder.DrawProfile(xs, insPt, "", scaleConstants.styledVExag);
                    IcApp.UpdateScreen();
                }
            }

             }
        }

        /// <summary>
        /// Uses the same license and TILEMODE gate as CXC_SP, then checks that alignments exist and
        /// that CrossSectionBuilder.IsInDWG is false before it shows the dialog.
        /// </summary>
        [CommandMethod("CYLAVIO", "3VCX_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/topography/3vcx/", "Import Raster Image")]
        public static void V3CX_SP()
        {
            LanlaZa.ApplicationServices.Document doc = IcApp.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            if (string.IsNullOrEmpty(EntryPoint.LicenseKey))
            {

                ed.WriteMessage("\n" + SlotHolder076.FormatValue(cmdNames.V3cx_SP + " must be entered in layout tab. " + cmdNames.cvonb + " " + cmdNames.layouttab + " " + cmdNames.entertocont));
            }
            else

            {
                long dwgYpos = SlotHolder114.GetEntityId(db);
                if (dwgYpos == (int)TILEMODEvalues.Paperspace)
                {
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(cmdNames.layouttab));
                }
                else
                {
                    XdataApps.RegisterApplication(XdataApps.xdataXLSECapp);

                    // The names decide whether the dialog may open, while the alignment objects
                    // themselves are handed to the dialog.
                    List<string> objRefs = CrossSectionDrawer.GetTGLAlignmentNames();

                    List<Alignment> tGL_Alignments = CrossSectionDrawer.GetTGLAlignments();

                    if (objRefs.Count == 0)
                    {
                        SlotHolder046.ReportError(SlotHolder076.FormatValue(cmdNames.noTGLavail));
                    }
                    else
                    {
                        // A true result here reports an error instead of opening the dialog.
                        if (CrossSectionBuilder.IsInDWG())
                        {
                            SlotHolder046.ReportError(SlotHolder076.FormatValue(cmdNames.XSCVplayout));
                        }
                        else
                        {
                            // The dialog is shown modally and its result is not used; the screen
                            // is refreshed after it closes.
                            XSEC_Cont_View xsView = new XSEC_Cont_View(tGL_Alignments, true);
                            bool? dialRes = xsView.ShowDialog();
                            IcApp.UpdateScreen();
                        }
                    }
                }
            }
        }

    }
}
