using System;
using System.Collections.Generic;
using System.Linq;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Enums;
using CYLAVIO.Models;
using CYLAVIO.Models.Topography;
using CYLAVIO.Helpers;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Topography_VMs;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    // The jobs of the section windows' buttons, in plain form: the versions of these methods in
    // CrossSectionBuilder.TerrainSections, .SurfaceExport, .PlanExport and .SectionLayout are left out (they read section members this version's
    // model has not). They draw with DrawCrossSection (CrossSectionBuilder.SectionBlock) and write with the
    // reports of CrossSectionBuilder.ElevationReports.
    internal partial class CrossSectionBuilder
    {
        /// <summary>
        /// Lays the sections out from the base point, one DrawCrossSection each: side by side, one
        /// under the other, or in rows of the rounded square root of the count, 50 apart (the gap of
        /// CrossSectionBuilder.SectionLayout). plotVert is the vertical scale and plotHrz the horizontal one;
        /// drawGrid draws each section's grid, and style names the text style of its text.
        /// </summary>
        public static void BuildProfile(List<XSection> xsections, Point3d basePoint, PlotDirection direction, double plotVert, double plotHrz, bool drawGrid, string style)
        {
            if (xsections.Count == 0) return;
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            // The drawer puts its entities on these layers, which must exist.
            foreach (string layer in new[] { Layers.xSec_Table_Layer, Layers.xSec_Profile_Layer, Layers.xSec_GridLines_Layer, Layers.xSec_Border_Layer, Layers.xSec_NSL_Layer, Layers.xSec_GridText_Layer, Layers.xSec_Title_Layer })
                db.AddLayer(layer, false, 7);
            // The drawer writes its titles and grid text in these two styles, which nothing else sets.
            TextStyleIds.XSEC_TS_TITLE_id = TextStyleIds.XSEC_TS_GRID_id = DBHelper.GetTextStyleID(db, style);
            double gap = 50.0;
            int perRow = Math.Max(1, (int)Math.Round(Math.Sqrt(xsections.Count)));
            double stepX = xsections.Max(xs => xs.offElevPairs.Max(p => p.offset) - xs.offElevPairs.Min(p => p.offset)) * plotHrz + gap;
            double stepY = xsections.Max(xs => xs.offElevPairs.Max(p => p.elev) - xs.offElevPairs.Min(p => p.elev)) * plotVert + gap;
            for (int i = 0; i < xsections.Count; i++)
            {
                int column = direction == PlotDirection.Horizontal ? i : direction == PlotDirection.Vertical ? 0 : i % perRow;
                int row = direction == PlotDirection.Horizontal ? 0 : direction == PlotDirection.Vertical ? i : i / perRow;
                DrawCrossSection(xsections[i], basePoint + new Vector3d(column * stepX, -row * stepY, 0), plotVert, 1.0, true, drawGrid, xsections[i].name);
                // The drawer has no horizontal scale: its block reference, the last entity it adds,
                // is stretched along X by plotHrz about its insertion point.
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    BlockTableRecord modelSpace = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead);
                    ((BlockReference)tr.GetObject(modelSpace.Cast<ObjectId>().Last(), OpenMode.ForWrite)).ScaleFactors = new Scale3d(plotHrz, 1.0, 1.0);
                    tr.Commit();
                }
            }
        }

        /// <summary>
        /// The plan view's job: each section's offset-elevation points placed in plan as points,
        /// at the section's station along the alignment polyline (vm.ObjID), off to its right by
        /// the offset (left for a negative one), at the point's elevation.
        /// </summary>
        public static void ExportProfile(XSecPlanViewModel vm)
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                Polyline alignment = (Polyline)tr.GetObject(vm.ObjID, OpenMode.ForRead);
                BlockTableRecord modelSpace = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                foreach (XSection xsection in vm.c_XSectList)
                {
                    // A station past either end of the alignment is taken at that end.
                    Point3d station = alignment.GetPointAtDist(Math.Min(Math.Max(xsection.Offset, 0.0), alignment.Length));
                    Vector3d along = alignment.GetFirstDerivative(station).GetNormal();
                    Vector3d right = new Vector3d(along.Y, -along.X, 0.0);
                    foreach (offElv point in xsection.offElevPairs)
                    {
                        Point3d plan = station + right * point.offset;
                        DBPoint dbPoint = new DBPoint(new Point3d(plan.X, plan.Y, point.elev));
                        modelSpace.AppendEntity(dbPoint);
                        tr.AddNewlyCreatedDBObject(dbPoint, true);
                    }
                }
                tr.Commit();
            }
        }

        /// <summary>
        /// The surface window's job: one section per section line (vm._XSECLINEs) sampled on the
        /// surface's faces (vm._TINIds) as CreateCrossSectionFromTin samples one; the points go to
        /// the chosen file when asked, and the sections are laid out from a picked point.
        /// </summary>
        public static void ExportCrossSections(XSEC_From_TIN_VM vm)
        {
            List<TriFace> faces = TriFaceListBuilder.ToTriFaces(new ObjectIdCollection(vm._TINIds.ToArray()), 0.0);
            List<XSection> sections = new List<XSection>();
            foreach (XSECLINE line in vm._XSECLINEs)
            {
                using (Polyline sectionLine = LineToPolylineConverter.EntityToPolyline(Point3dLineFactory.CreateLine(line.sp, line.ep)))
                {
                    List<TriFace> crossed = PolylineTinFaceFinder.GetCommonTriangles(sectionLine, faces);
                    if (crossed.Count == 0) continue;
                    XSection section = new XSection(line);
                    section.evaluateOffElevPairsFromTinNew(crossed);
                    if (section.offElevPairs.Count < 2) continue;
                    section.name = vm.StationPrefix + line.chainage + vm.StationSuffix;
                    section.setProperties();
                    section.setCpDist();
                    sections.Add(section);
                }
            }
            if (sections.Count == 0) return;
            if (vm.ExportCSV) WriteDetailedReport(vm.CSVposPath, sections);
            PlaceSections(sections, vm.PlotDirection, vm.VerticalScale, vm.HorizontalScale, vm.DrawGrid, vm.TextStyle);
            if (vm.isNormalExtents && !string.IsNullOrEmpty(vm.ReportFilePath)) WriteElevationReportWithOption(vm.ReportFilePath, sections, true);
        }

        /// <summary>
        /// The contour window's job: one section per section line of its alignments
        /// (vm.XSEC_LINES), from the contour polylines it crosses (the drawing's polylines that are
        /// no alignment), each crossing at its distance from the line's start and the contour's
        /// elevation; the points go to the chosen file when asked, and the sections are laid out
        /// from a picked point.
        /// </summary>
        public static void DrawCrossSections(XSEC_Cont_VM vm)
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            List<XSection> sections = new List<XSection>();
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                List<Polyline> contours = new List<Polyline>();
                BlockTableRecord modelSpace = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead);
                foreach (ObjectId id in modelSpace)
                {
                    // Opened for write: the crossing search lays each contour flat and restores it.
                    if (tr.GetObject(id, OpenMode.ForWrite) is Polyline pl && pl.GetXDataForApplication(XdataApps.xdataAlignApp) == null) contours.Add(pl);
                }
                foreach (XSECLINE line in vm.XSEC_LINES)
                {
                    Point3d start = new Point3d(line.sp.X, line.sp.Y, 0.0);
                    using (Line sectionLine = new Line(start, new Point3d(line.ep.X, line.ep.Y, 0.0)))
                    {
                        List<ModelPoint> crossings = ProfileBuilder.IntersectPolylines(contours, sectionLine);
                        if (crossings.Count < 2) continue;
                        XSection section = new XSection(line);
                        section.offElevPairs = crossings.Select(p => new offElv(start.DistanceTo(new Point3d(p.x, p.y, 0.0)), p.ZCoordinate) { x = p.x, y = p.y }).OrderBy(p => p.offset).ToList();
                        section.name = vm.Name_Prefix + line.chainage + vm.Name_Suffix;
                        section.setProperties();
                        section.setCpDist();
                        sections.Add(section);
                    }
                }
                tr.Commit();
            }
            if (sections.Count == 0) return;
            if (vm.IsChecked) WriteDetailedReport(vm.SavePath, sections);
            PlaceSections(sections, vm.Plot_Direction, vm.Ver_Scale, vm.Hor_Scale, vm.Draw_Grid, vm.Profile_Title);
        }

        /// <summary>Asks for the point the sections are laid out from (the prompt CreateCrossSectionFromTin asks), then lays them out.</summary>
        static void PlaceSections(List<XSection> sections, PlotDirection direction, double verticalScale, double horizontalScale, bool drawGrid, string style)
        {
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            PromptPointResult pick = ed.GetPoint(new PromptPointOptions(StringTable.ReadInternedString(161615)));
            if (pick.Status != PromptStatus.OK) return;
            BuildProfile(sections, pick.Value, direction, verticalScale, horizontalScale, drawGrid, style);
        }
    }
}
