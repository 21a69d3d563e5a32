/*
 * Cuts cross sections through the selected TIN surfaces and plots them around a point the user
 * picks. ExportCrossSections takes each section line in turn: CreateSectionPolyline turns it into
 * an extended polyline, the TIN faces that polyline crosses are collected, and the line becomes an
 * XSection with sorted offset points and a formatted station name. Sections with zero volume are
 * dropped. A progress window tracks the loop and allows cancelling, and the kept sections go to
 * BuildProfile and, if requested, to an elevation report.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Models;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Topography_VMs;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal partial class CrossSectionBuilder
    {
        /// <summary>
        /// Returns a new two-vertex polyline that runs from the right point to the left point, with
        /// each end pushed outward along the line by Width / 143.786. For example, Width 287.572
        /// gives an extension of 2, so Left (0,0) and Right (10,0) become (12,0) then (-2,0).
        /// </summary>
        public static Polyline CreateSectionPolyline(XSECLINE _xSECLINE)
        {
            // Length by which the section line is extended at both ends
            var length = _xSECLINE.Width / 143.786;

            // Create a polyline based on the main line points
            Polyline _polyline = new Polyline();

            // Add main line vertices
            _polyline.AddVertexAt(0, new Point2d(_xSECLINE.LeftPoint.X, _xSECLINE.LeftPoint.Y), 0, 0, 0);
            _polyline.AddVertexAt(1, new Point2d(_xSECLINE.RightPoint.X, _xSECLINE.RightPoint.Y), 0, 0, 0);

            // Extend the line beyond its end point
            Point3d center = _polyline.GetPointAtParameter(_polyline.EndParam);
            Point3d p2 = _polyline.GetPointAtParameter(_polyline.EndParam - 1.0);
            // The angle points from the end vertex back toward the other vertex, so subtracting
            // its cosine and sine moves the point outward, away from the line.
            double angle = Math.Atan2(p2.Y - center.Y, p2.X - center.X);

            var dEndOffsetX = center.X - (length * Math.Cos(angle));
            var dEndOffsetY = center.Y - (length * Math.Sin(angle));

            // Extend the line beyond its start point
            center = _polyline.GetPointAtParameter(0.0);
            p2 = _polyline.GetPointAtParameter(1.0);
            angle = Math.Atan2(p2.Y - center.Y, p2.X - center.X);

            var dStartOffsetX = center.X - (length * Math.Cos(angle));
            var dStartOffsetY = center.Y - (length * Math.Sin(angle));

            // A fresh polyline holds the extended ends, with the extended right end placed first.
            _polyline = new Polyline();

            // Add polyline vertices
            _polyline.AddVertexAt(0, new Point2d(dEndOffsetX, dEndOffsetY), 0, 0, 0);
            _polyline.AddVertexAt(1, new Point2d(dStartOffsetX, dStartOffsetY), 0, 0, 0);

            return _polyline;
        }

        public static void ExportCrossSections(XSEC_From_TIN_VM vm, double _xSecHSpacing = 1.0)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var ed = doc.Editor;

            ED.RegApp(XdataApps.xdataXLSECapp);

            PromptPointOptions _options = new PromptPointOptions("\n" + Gen._3dDoubleString("Select a point for the center of the Xsections"));

            Point3d workingCenter = new Point3d();
            var pointResult = ed.GetPoint(_options);

            // A cancelled or failed pick exits before any progress window opens or any layer is
            // changed.
            if (pointResult.Status != PromptStatus.OK) return;

            workingCenter = pointResult.Value;

            var localTIN = _3dSurface_BLL.GetTINMeshList();
            var xSecTin = new ObjectIdCollection(vm._TINIds.ToArray());
            var xSectionLIst = new List<XSection>();

            using (ProgressWindowService progressWindowService = new ProgressWindowService())
            {
                progressWindowService.BeginProgressWindow(Gen._3dDoubleString("Progress"));

                var totalLines = vm._XSECLINEs.Count;
                var processedLines = 0;

                // Command echo is turned off while the layer commands run and the sections are
                // built.
                Application.SetSystemVariable("CMDECHO", 0);

                ED.Layer(Layers.TinLayer);

                foreach (XSECLINE item in vm._XSECLINEs)
                {
                    // The cancel request is checked before each line. The method then returns at
                    // once, so sections already built in this run are neither plotted nor
                    // reported.
                    if (progressWindowService.IsCancellationPending)
                    {
                        progressWindowService.CloseProgressWindow();
                        Application.ShowAlertDialog("Cross section creation was cancelled.");
                        return;
                    }

                    using (Polyline cusvePolyline = CreateSectionPolyline(item))
                    {
                        // All faces of the selected surfaces are fetched again for every line and
                        // then narrowed to those the extended polyline crosses.
                        var faces = _3dSurface_BLL.GetTINFaces(xSecTin, 30.0);
                        var facesPlusTine = _3dSurface_BLL.GetTINFaces(cusvePolyline, faces);

                        // A line must cross at least two faces to become a section.
                        if (facesPlusTine.Count > 1)
                        {
                            XSection newXSec = item.CastToXSection();

                            newXSec.CreateTriFaceList(facesPlusTine);
                            newXSec.UpdateCreateOffsetPointArray(available: vm.TXTNameOffset);

                            // A section needs more than two offset points. Sorting them by offset
                            // puts them in order across the section.
                            if (newXSec._offPoints.Count > 2)
                            {
                                newXSec._offPoints = newXSec._offPoints
                                    .OrderBy(_ => _.Offset)
                                    .ToList();

                                // The station is rounded to the nearest whole number before
                                // formatting, so 1234.6 is formatted as 1235 and then wrapped in
                                // the prefix and suffix.
                                newXSec.StationName = vm.StationPrefix + Gen.FormatStation((long)Math.Round(newXSec.Station, 0), vm.StationFormat) + vm.StationSuffix;

                                if (newXSec.XSVolume != 0.0) xSectionLIst.Add(newXSec);
                            }
                        }

                        processedLines += 1;
                        // The percentage is truncated, so 3 of 8 lines done reports 37.
                        var _per = (int)(((double)processedLines / totalLines) * 100);

                        progressWindowService.ProgressStep(_per);
                    }
                }
                progressWindowService.CloseProgressWindow();
            }

            if (xSectionLIst.Count == 0)
            {
                Application.ShowAlertDialog(Gen._3dDoubleString("No cross sections were created."));
            }
            else
            {
                BuildProfile(xSectionLIst, workingCenter, vm.PlotDirection, vm.HorizontalScale, vm.VerticalScale, vm.DrawGrid, vm.TextStyle);

                // The report covers the same kept sections that were plotted.
                if (vm.isNormalExtents && !string.IsNullOrEmpty(vm.ReportFilePath))
                    WriteElevationReportWithOption(vm.ReportFilePath, xSectionLIst, true);

                Application.SetSystemVariable("CMDECHO", 1);
                ED.Layer(Layers.TinLayer);
            }
        }
    }
}
