/*
 * Cuts cross-section lines across a polyline centerline and draws them into model space of the
 * active drawing. RunCrossSection reads the polyline and its settings from an AlignmentViewModel,
 * then calls either SampleSectionsByCount, which uses one half width on both sides, or
 * SampleSectionsByRange, which uses separate left and right widths. Both samplers walk the
 * polyline at a fixed spacing and build each section through CreateOffsetLine. They return
 * XSECLINE records that hold the end points, the station point and a chainage offset by the start
 * chainage. RunCrossSection then turns each record into a Line on the chosen layer inside one
 * transaction.
 */
using System;
using System.Collections.Generic;
using CYLAVIO.Models;
using Teigha.DatabaseServices;
using LanlaZa.EditorInput;
using LanlaZa.ApplicationServices;
using CYLAVIO.Models.Topography;


namespace Singletons
{

    using System.Windows.Media.Animation;

    using Microsoft.VisualBasic;
    internal partial class CrossSectionDrawer

    {
        /// <summary>
        /// Needs an active document and a polyline id in the view model. All drawing runs in a
        /// single transaction, so the section lines are stored only when Commit is reached.
        /// </summary>
        public static void RunCrossSection(AlignmentViewModel viewModel)
        {
            LanlaZa.ApplicationServices.Document doc = Application.DocumentManager.MdiActiveDocument;

            Database database = doc.Database;
            LanlaZa.EditorInput.Editor editor = doc.Editor;

            ObjectId polObjectId = viewModel.getPolygonId;
            double XDE = viewModel.Interval;
            bool XSAVETP = viewModel.annotate;

            try
            {
                List<XSECLINE> reyuur = new List<XSECLINE>();
                using (Teigha.DatabaseServices.Transaction transaction = database.TransactionManager.StartTransaction())
                {
                    Teigha.DatabaseServices.BlockTable blockTable = transaction.GetObject(database.BlockTableId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.BlockTable;
                    // Model space is opened for write because every new section line is appended
                    // to it.
                    Teigha.DatabaseServices.BlockTableRecord blockTableRecord = transaction.GetObject(blockTable[Teigha.DatabaseServices.BlockTableRecord.ModelSpace], Teigha.DatabaseServices.OpenMode.ForWrite) as Teigha.DatabaseServices.BlockTableRecord;

                    Polyline polyline = (Polyline)transaction.GetObject(polObjectId, Teigha.DatabaseServices.OpenMode.ForRead);

                    // bFix selects a symmetric corridor of CorrdorWidth on each side; otherwise
                    // the left and right widths are passed separately.
                    if (viewModel.bFix)
                    {
                        double halfwidth = viewModel.CorrdorWidth;
                        reyuur = SampleSectionsByCount(polyline, XDE, halfwidth, viewModel.startChainage);
                    }
                    else
                    {
                        double rightside = viewModel.RightWidth;
                        double leftside = viewModel.LeftWidth;
                        reyuur = SampleSectionsByRange(polyline, XDE, leftside, rightside, viewModel.startChainage);
                    }
                    foreach (var line in reyuur)
                    {
                        // Each XSECLINE is disposed once its end points have been copied into the
                        // new Line.
                        using (line)
                        {
                            using (Teigha.DatabaseServices.Line newLine = new Teigha.DatabaseServices.Line(line.sp, line.ep))
                            {
                                newLine.Layer = viewModel.xlineLayer;

                                blockTableRecord.AppendEntity(newLine);

                                transaction.AddNewlyCreatedDBObject(newLine, true);
                            }
                        }
                    }

                    transaction.Commit();

                    // Shown after Commit, so the message appears once the sections are already
                    // stored.
                    PromptKeywordOptions pko =
                        new PromptKeywordOptions("Completed!New Cross Section have been Created:\n" + "");
                    PromptResult kwr = editor.GetKeywords(pko);

                    transaction.Abort();
                }
            }
            catch (Teigha.Runtime.Exception ex)
            {

            }
        }

       

        /// <summary>
        /// Returns one section for each multiple of space below the polyline length, plus a final
        /// section at the end; center is added to every chainage. If the length is shorter than
        /// space, num is 0 and only the end section comes back.
        /// </summary>
        public static List<XSECLINE> SampleSectionsByCount(Polyline poly, double space, double halfwidth, double center = 0)
        {
            List<XSECLINE> lineuuur = new List<XSECLINE>();
            // Floor drops any remainder: length 101 and space 2 give num 50, so the last loop
            // station is 98 and the end section at 101 follows 3 units later.
            int num = (int)Math.Floor(poly.Length / space);

            Teigha.Geometry.Point3d pt;
            Teigha.Geometry.Point3d pt1;
            Teigha.Geometry.Point3d pt2;
            Teigha.Geometry.Point3d pt3;
            // Sections fall every space along the centerline, starting at 0. Example: length 100
            // and space 2 give num 50, and sections at 0, 2, 4 … 98.
            for (int i = 0; i < num; i++)
            {
                double xpt = i * space;
                try
                {
                    // No curve lies behind the start, so the first point is the start itself,
                    // paired with a point 0.01 ahead.
                    if (xpt == 0)
                    {
                        pt = poly.GetPointAtDist(0);
                        pt1 = poly.GetPointAtDist(xpt + 0.01);
                    }
                    else
                    {
                        pt = poly.GetPointAtDist(xpt - 0.1);
                        pt1 = poly.GetPointAtDist((xpt < poly.Length) ? xpt + 0.01 : xpt);
                    }

                    // pt2 is the station itself; pt lies 0.1 behind it and pt1 0.01 ahead, and
                    // CreateOffsetLine receives all three with the half width.
                    pt2 = poly.GetPointAtDist(xpt);

                    using (Teigha.DatabaseServices.Line newLineEdit = CreateOffsetLine(pt2, halfwidth, pt, pt1))
                    {
                        XSECLINE xsec = new XSECLINE(newLineEdit.StartPoint, newLineEdit.EndPoint);
                        // Example: with start chainage 1000 and space 20, the station at i = 2
                        // lies 40 along the polyline and gets chainage 1040.
                        xsec.chainage = xpt + center;
                        xsec.center = pt2;
                        lineuuur.Add(xsec);
                    }

                }

                catch (Teigha.Runtime.Exception e)
                {
                    // A station whose point lookup throws is dropped, and sampling goes on with
                    // the next one.
                    continue;
                }
            }

            // The end section sits outside the try, so a failure here reaches the caller instead
            // of being skipped.
            pt3 = poly.GetPointAtDist(poly.Length);


            // The behind point is taken 0.05 before the end, because nothing lies past the end of
            // the polyline.
            pt = poly.GetPointAtDist(poly.Length - 0.05);
            pt1 = poly.GetPointAtDist(poly.Length);

            using (Teigha.DatabaseServices.Line newline = CreateOffsetLine(pt3, halfwidth, pt, pt1))
            {
                XSECLINE exec = new XSECLINE(newline.StartPoint, newline.EndPoint);
                exec.chainage = poly.Length + center;
                exec.center = pt3;
                lineuuur.Add(exec);
            }


            return lineuuur;
        }

        /// <summary>
        /// Produces the same stations and chainages as SampleSectionsByCount, but builds each
        /// section from separate left and right widths, and the record also receives the station
        /// point through its constructor.
        /// </summary>
        public static List<XSECLINE> SampleSectionsByRange(Polyline poly, double space, double leftside, double rightside, double center = 0)
        {
            List<XSECLINE> lineuuur = new List<XSECLINE>();
            int num = (int)Math.Floor(poly.Length / space);

            Teigha.Geometry.Point3d pt;
            Teigha.Geometry.Point3d pt1;
            Teigha.Geometry.Point3d pt2;
            Teigha.Geometry.Point3d pt3;
            for (int i = 0; i < num; i++)
            {
                double xpt = i * space;
                try
                {
                    if (xpt == 0)
                    {
                        pt = poly.GetPointAtDist(0);
                        pt1 = poly.GetPointAtDist(xpt + 0.01);
                    }
                    else
                    {
                        pt = poly.GetPointAtDist(xpt - 0.1);
                        // Unlike the symmetric sampler, the ahead point is always taken 0.01 past
                        // the station, with no check against the length.
                        pt1 = poly.GetPointAtDist(xpt + 0.01);
                    }

                    pt2 = poly.GetPointAtDist(xpt);

                    using (Teigha.DatabaseServices.Line newLineEdit = CreateOffsetLine(pt2, leftside, rightside, pt, pt1))
                    {
                        XSECLINE xsec = new XSECLINE(newLineEdit.StartPoint, newLineEdit.EndPoint, pt2);
                        xsec.chainage = xpt + center;
                        xsec.center = pt2;
                        lineuuur.Add(xsec);
                    }

                }

                catch (Teigha.Runtime.Exception e)
                {
                    continue;
                }
            }

            // As above, the closing section at the polyline end lies outside the try, so its
            // failure propagates to the caller.
            pt3 = poly.GetPointAtDist(poly.Length);


            pt = poly.GetPointAtDist(poly.Length - 0.05);
            pt1 = poly.GetPointAtDist(poly.Length);

            using (Teigha.DatabaseServices.Line newline = CreateOffsetLine(pt3, leftside, rightside, pt, pt1))
            {
                XSECLINE exec = new XSECLINE(newline.StartPoint, newline.EndPoint, pt3);
                exec.chainage = poly.Length + center;
                exec.center = pt3;
                lineuuur.Add(exec);
            }


            return lineuuur;
        }
    }
}
