/*
 * Builds a ground profile along a user-selected polyline from the elevations of the contour
 * polylines it crosses. GenerateProfile clones the section and extends it at both ends by an
 * offset. It fence-selects candidate entities along that extended path, falling back to a crossing
 * polygon around an offset buffer. Each crossing with the section becomes a profilePoint holding
 * its station along the section and the crossing polyline's elevation. When the crossings stop
 * short of an end, the nearest contour on that end's extension is used to interpolate an extra
 * point, and the finished Profile is named, gridded, styled, then drawn or exported as the view
 * model asks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal partial class CrossSectionBuilder2
    {
        public static void GenerateProfile(Profile_From_Contours_VM thisPFCvm, double labelGridInterval = 1.0)
        {
            Document SPdoc = Application.DocumentManager.MdiActiveDocument;
            Database db = SPdoc.Database;
            Editor ed = SPdoc.Editor;

            ApplyTextStyles();
            // Distance by which both ends of the section are pushed outward; it sets the length of
            // startExtension, endExtension and the extra vertices of extendedSection.
            double offset = ResourceConstants.ReadDouble(108880);

            Acad.RegisterXdataApp(XdataApps.xdataXLSECapp);

            Polyline section = new Polyline();
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // The section is cloned so that changing its Elevation below does not alter the
                // drawing's entity, and the clone stays usable after this transaction commits.
                Polyline selected = (Polyline)tr.GetObject(thisPFCvm.wlSelectedSection.id, OpenMode.ForRead);
                section = selected.Clone() as Polyline;
                section.Elevation = ResourceConstants.ReadDouble(108892);
                tr.Commit();
            }
            double raise = thisPFCvm.wlRaisePro;

            Point3d sectionStartPoint = section.GetPointAtDist(ResourceConstants.ReadDouble(108900));
            Point3d sectionEndPoint = section.GetPointAtDist(ResourceConstants.ReadDouble(108908));
            // The angle runs from the first sampled point toward the second, so subtracting offset
            // along it moves backwards past the start. For example, samples at (0,0) and (1,0)
            // give angle 0 and a new point at (-offset, 0).
            double sectionAngle = Math.Atan2(sectionEndPoint.Y - sectionStartPoint.Y, sectionEndPoint.X - sectionStartPoint.X);
            double startXoffset = sectionStartPoint.X - offset * Math.Cos(sectionAngle);
            double startYoffset = sectionStartPoint.Y - offset * Math.Sin(sectionAngle);

            // A two-vertex line from the section's start out to the offset point, used later only
            // to find a contour beyond the start when the profile ends short of it.
            Polyline startExtension = new Polyline();
            startExtension.AddVertexAt(ResourceConstants.ReadInt32(108916),
                new Point2d(section.StartPoint.X, section.StartPoint.Y), 0, 0, 0);
            startExtension.AddVertexAt(ResourceConstants.ReadInt32(108944), new Point2d(startXoffset, startYoffset), 0, 0, 0);

            Polyline extendedSection = new Polyline();
            // extendedSection is the offset start point, then the section's own vertices, then the
            // offset end point, giving one path for the fence selection.
            extendedSection.AddVertexAt(ResourceConstants.ReadInt32(108972), new Point2d(startXoffset, startYoffset), 0, 0, 0);

            for (int i = ResourceConstants.ReadInt32(109000); i < section.NumberOfVertices - ResourceConstants.ReadInt32(109036); i += ResourceConstants.ReadInt32(109032))
            {
                extendedSection.AddVertexAt(i + ResourceConstants.ReadInt32(109004), section.GetPoint2dAt(i), 0, 0, 0);
            }

            // At the end, the angle is taken from the end point back toward the interior, so the
            // same subtraction now moves outward. For example, end (100,0) and back point (99,0)
            // give angle π, cos -1, and x = 100 + offset.
            sectionStartPoint = section.GetPointAtDist(section.Length);
            sectionEndPoint = section.GetPointAtDist(section.Length - ResourceConstants.ReadDouble(109040));
            sectionAngle = Math.Atan2(sectionEndPoint.Y - sectionStartPoint.Y, sectionEndPoint.X - sectionStartPoint.X);
            startXoffset = sectionStartPoint.X - offset * Math.Cos(sectionAngle);
            startYoffset = sectionStartPoint.Y - offset * Math.Sin(sectionAngle);

            Polyline endExtension = new Polyline();
            endExtension.AddVertexAt(ResourceConstants.ReadInt32(109048),
                new Point2d(section.EndPoint.X, section.EndPoint.Y), 0, 0, 0);
            endExtension.AddVertexAt(ResourceConstants.ReadInt32(109076), new Point2d(startXoffset, startYoffset), 0, 0, 0);

            extendedSection.AddVertexAt(extendedSection.NumberOfVertices, new Point2d(startXoffset, startYoffset), 0, 0, 0);

            Point3d insertionPoint = default(Point3d);
            // insertionPoint is only filled here, which is why drawing at the end also depends on
            // wlSpecifyIP.
            if (thisPFCvm.wlSpecifyIP)
            {
                PromptPointOptions ppo = new PromptPointOptions("\nSpecify insertion point for profile:");
                PromptPointResult ptResult = ed.GetPoint(ppo);
                // Cancelling the prompt ends the command before any selection or transaction has
                // started.
                if (ptResult.Status == PromptStatus.Cancel) return;
                insertionPoint = ptResult.Value;
            }

            // The selected label style names are joined with commas into a single filter value.
            string badstyles = "";
            for (int i = 0; i < thisPFCvm.wlSelectedProfileLabelStyles.Count(); i += 1)
            {
                badstyles += (i > 0 ? "," : "") + thisPFCvm.wlSelectedProfileLabelStyles[i];
            }

            double offsetDistance = ResourceConstants.ReadDouble(109144);
            Profile profile = new Profile();

            Point3dCollection fencePoints = ProfileBuilder.GetPolylinePoints(extendedSection);
            TypedValue[] filterValues = new TypedValue[ResourceConstants.ReadInt32(109156)];
            // The first filter entry limits selection to the listed entity types. The second pairs
            // the joined style names with a DXF group code read from resource constants.
            filterValues[ResourceConstants.ReadInt32(109160)] = new TypedValue((int)DxfCode.Start, "LINE,ARC,POLYLINE,LWPOLYLINE,POINT");
            filterValues[ResourceConstants.ReadInt32(109168)] = new TypedValue(ResourceConstants.ReadInt32(109172), badstyles);
            SelectionFilter sf = new SelectionFilter(filterValues);

            PromptSelectionResult res = ed.SelectFence(fencePoints, sf);
            // If the fence finds nothing, the extended section is offset into a buffer outline and
            // a crossing-polygon selection is tried instead. Only when both fail is an error
            // reported and the method left.
            if (res.Status != PromptStatus.OK)
            {
                Polyline bufferLine = ProfileBuilder.OffsetPolyline(extendedSection, offsetDistance,
                    ResourceConstants.ReadInt32(109184), ResourceConstants.ReadInt32(109188) != 0);
                Point3dCollection bufferPoints = Acad.GetVertices(bufferLine, ResourceConstants.ReadInt32(109192) != 0);
                res = ed.SelectCrossingPolygon(bufferPoints, sf);
                if (res.Status != PromptStatus.OK)
                {
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.Lookup(150742)));
                    return;
                }
            }

            var progSum = res.Value.Count;
            var progCount = 0;
            var pw = new ProgressWindowService();
            pw.Show("Creating profiles...");

            using (SPdoc.LockDocument())
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                foreach (SelectedObject item in res.Value)
                {
                    // Cancelling aborts the transaction and hides the window, so no profile is
                    // drawn or exported.
                    if (pw.wasCancelled)
                    {
                        ed.WriteMessage("\nCancelling...");
                        tr.Abort();
                        pw.Hide();
                        return;
                    }
                    Polyline pline = tr.GetObject(item.ObjectId, OpenMode.ForRead) as Polyline;
                    // Selected objects that are not Polyline are skipped but still counted, so the
                    // progress still reaches 100 percent.
                    if (pline == null) { progCount += 1; continue; }
                    Point3dCollection intPts = new Point3dCollection();
                    using (Polyline flatPline = pline.Clone() as Polyline)
                    {
                        // Intersection is computed on a flattened clone, while the height stored
                        // below comes from the original pline.Elevation. The clone is disposed by
                        // the using block.
                        flatPline.Elevation = ResourceConstants.ReadDouble(109216);
                        flatPline.IntersectWith(section, Intersect.OnBothOperands, intPts, IntPtr.Zero, IntPtr.Zero);

                        // Points are sorted only when a contour crosses more than once. A single
                        // point needs no ordering.
                        if (intPts.Count > 1) intPts = ic_PointSorter.SortPointsByDistance(intPts);

                        foreach (Point3d pt in intPts)
                        {
                            // Each crossing is projected onto the section with extension allowed,
                            // and its distance from the start becomes the station. For example, a
                            // crossing 12.5 along the section with contour elevation 104 becomes
                            // profilePoint(12.5, 104, x, y).
                            Point3d ptin = section.GetClosestPointTo(pt, true);
                            double dist = section.GetDistAtPoint(ptin);

                            profile.prfpoints.Add(new profilePoint(dist, pline.Elevation, ptin.X, ptin.Y));
                        }
                    }

                    progCount += 1;
                    // Progress is the share of processed selections. For example, 3 of 12 gives
                    // 25.
                    double prog = (double)progCount / (double)progSum * 100;
                    pw.UpdateProgress((int)prog);
                }
                tr.Commit();
            }

            pw.Hide();

            // Too few crossings to form a profile reports an error, and nothing is forced, drawn
            // or exported.
            if (profile.prfpoints.Count < ResourceConstants.ReadInt32(109248))
            {
                SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.Lookup(150841)));
            }
            else
            {
                double minStation = profile.prfpoints.Min(pp => pp.distance);
                double maxStation = profile.prfpoints.Max(pp => pp.distance);

                #region forcing

                // The start is forced only when the first real station lies beyond the resource
                // threshold, meaning the crossings begin some way into the section.
                if (minStation > ResourceConstants.ReadDouble(109252))
                {
                    fencePoints = ProfileBuilder.GetPolylinePoints(startExtension);
                    res = ed.SelectFence(fencePoints, sf);
                    if (res.Status == PromptStatus.OK)
                    {
                        List<profilePoint> startPoints = new List<profilePoint>();
                        using (Transaction tr = db.TransactionManager.StartTransaction())
                        {
                            foreach (SelectedObject item in res.Value)
                            {
                                Polyline pline = (Polyline)tr.GetObject(item.ObjectId, OpenMode.ForRead);
                                Point3dCollection intPts = new Point3dCollection();
                                using (Polyline flatPline = pline.Clone() as Polyline)
                                {
                                    flatPline.Elevation = ResourceConstants.ReadDouble(109272);
                                    flatPline.IntersectWith(startExtension, Intersect.OnBothOperands, intPts, IntPtr.Zero, IntPtr.Zero);

                                    if (intPts.Count > 1) intPts = ic_PointSorter.SortPointsByDistance(intPts);

                                    foreach (Point3d pt in intPts)
                                    {
                                        Point3d ptin = startExtension.GetClosestPointTo(pt, true);
                                        double dist = startExtension.GetDistAtPoint(ptin);

                                        startPoints.Add(new profilePoint(dist, pline.Elevation, ptin.X, ptin.Y));
                                    }
                                }
                            }
                            tr.Commit();
                        }
                        // Distances here are measured along the start extension from the section's
                        // start point outward, so the smallest one is the contour nearest the
                        // section start. If every selected object missed the extension,
                        // startPoints is empty and no point is forced.
                        if (startPoints.Count > 0)
                        {
                            var LowestPoint = startPoints.Min(pp => pp.distance);
                            var LowestProfilePoint = startPoints.Where(pp => pp.distance == LowestPoint).FirstOrDefault();
                            // LowDist is the gap from the first real point back to the extension
                            // contour: minStation plus the distance along the extension. For
                            // example, minStation 5 and extension distance 3 give 8; with LEElev
                            // 100 and contour 98, the slope is -0.25 and the forced height is 100
                            // - 1.25 = 98.75.
                            var LowDist = minStation + LowestProfilePoint.distance;
                            var LEElev = profile.prfpoints.Where(pp => pp.distance == minStation).FirstOrDefault().Height;
                            var slope = (LowestProfilePoint.Height - LEElev) / LowDist;

                            profile.prfpoints.Add(new profilePoint(ResourceConstants.ReadDouble(109292), LEElev + slope * minStation,
                                LowestProfilePoint.X, LowestProfilePoint.Y));
                        }
                    }
                }
                // The end is forced only when the last real station falls short of the section
                // length, which is the full extent the profile should cover.
                if (maxStation < section.Length)
                {
                    fencePoints = ProfileBuilder.GetPolylinePoints(endExtension);
                    res = ed.SelectFence(fencePoints, sf);
                    if (res.Status == PromptStatus.OK)
                    {
                        List<profilePoint> endPoints = new List<profilePoint>();
                        using (Transaction tr = db.TransactionManager.StartTransaction())
                        {
                            foreach (SelectedObject item in res.Value)
                            {
                                Polyline pline = (Polyline)tr.GetObject(item.ObjectId, OpenMode.ForRead);
                                Point3dCollection intPts = new Point3dCollection();
                                using (Polyline flatPline = pline.Clone() as Polyline)
                                {
                                    flatPline.Elevation = ResourceConstants.ReadDouble(109312);
                                    flatPline.IntersectWith(endExtension, Intersect.OnBothOperands, intPts, IntPtr.Zero, IntPtr.Zero);

                                    if (intPts.Count > 1) intPts = ic_PointSorter.SortPointsByDistance(intPts);

                                    foreach (Point3d pt in intPts)
                                    {
                                        Point3d ptin = endExtension.GetClosestPointTo(pt, true);
                                        double dist = endExtension.GetDistAtPoint(ptin);

                                        endPoints.Add(new profilePoint(dist, pline.Elevation, ptin.X, ptin.Y));
                                    }
                                }
                            }
                            tr.Commit();
                        }
                        if (endPoints.Count > 0)
                        {
                            var LowestPoint = endPoints.Min(pp => pp.distance);
                            var LowestProfilePoint = endPoints.Where(pp => pp.distance == LowestPoint).FirstOrDefault();
                            // LowDist spans from the last real point to the section end and on
                            // along the extension. For example, length 50, maxStation 46 and
                            // extension distance 2 give 6; with HEElev 104 and contour 101, the
                            // slope is -0.5, so the point at station 50 gets height 102.
                            var LowDist = LowestProfilePoint.distance + (section.Length - maxStation);
                            var HEElev = profile.prfpoints.Where(pp => pp.distance == maxStation).FirstOrDefault().Height;
                            var slope = (LowestProfilePoint.Height - HEElev) / LowDist;

                            // The forced point uses the section length as its station but keeps
                            // the extension contour's X and Y, not a location on the section
                            // itself.
                            profile.prfpoints.Add(new profilePoint(section.Length,
                                HEElev + slope * (section.Length - maxStation),
                                LowestProfilePoint.X, LowestProfilePoint.Y));
                        }
                    }
                }
                #endregion

                // This count includes any forced end points, so the check repeats after forcing.
                if (profile.prfpoints.Count < ResourceConstants.ReadInt32(109332))
                {
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.Lookup(150742)));
                }
                else
                {
                    // The view model's raise value is applied to the collected points before
                    // naming, gridding and styling.
                    profile.SetPoints(raise);

                    #region insertion
                    // The name combines two looked-up strings with the section name, so profiles
                    // from different sections get different names.
                    profile.name = SlotHolder076.FormatValue(StringTable.Lookup(150862)) + StringTable.Lookup(27551) + thisPFCvm.wlSectionName;
                    profile.SetGrid(ResourceConstants.ReadDouble(109336), ResourceConstants.ReadInt32(109344));

                    List<ProfileStyle> styles = ProfileStyle.LoadStyles(ProfileStyle.GetStylesPath());
                    // FirstOrDefault leaves style null when no loaded style is flagged default.
                    ProfileStyle defaultStyle = styles.Where(ps => ps.isDefault).FirstOrDefault();
                    profile.style = defaultStyle;
                    #endregion

                    // Drawing and exporting are independent, so a profile can be exported without
                    // being drawn.
                    if (thisPFCvm.wlSpecifyIP) DrawProfile(profile, insertionPoint);
                    if (thisPFCvm.wlExportPoints) ExportProfilePoints(profile, thisPFCvm.wlExportPath);
                }
            }
        }
    }
}
