/*
 * Draws cross-section lines across an alignment polyline in the active drawing, and offers two
 * helpers: one reads a polyline's length and one derives a line's angle from its end points.
 * DrawSectionLines first calls RemoveExistingSections for the polyline, tag and alignment name,
 * ensures the line and text layers exist, then writes model space inside one transaction under a
 * document lock. It takes its section list from one of two sampling methods, then appends a Line
 * for each entry, with an optional chainage label, both carrying extended data that links them to
 * the tag, alignment and source polyline. Progress is reported to a meter and the status bar
 * during the loop, and all entities are committed together at the end.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Acap = LanlaZa.ApplicationServices.Application;


namespace Singletons
{
    internal partial class CrossSectionDrawer
    {
        public static void DrawSectionLines(AlignmentViewModel viewModel)
        {
            Document doc = Acap.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            ObjectId polylineId = viewModel.getPolygonId;
            string xsecTag = viewModel.xlnGroup;
            double offset = viewModel.startChainage;

            // RemoveExistingSections runs before any layer or entity is created, and outside the
            // lock and transaction used below.
            RemoveExistingSections(polylineId, xsecTag, viewModel.selAlignementName);
            // Each layer's flag is a stored constant compared with zero, while its colour comes
            // from the view model.
            ColoredLayerCreator.CreateLayer(db, viewModel.xlineLayer, ResourceConstants.ReadInt32(137396) != 0, viewModel.acColor);
            ColoredLayerCreator.CreateLayer(db, viewModel.xlineTextLayer, ResourceConstants.ReadInt32(137400) != 0, viewModel.acTextColor);

            List<XSECLINE> xseclines = new List<XSECLINE>();

            // The document is locked before the transaction starts so that model space can be
            // written from this method.
            using (DocumentLock documentLock = doc.LockDocument())
            {     
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    BlockTable bt = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    // Model space is opened for write because every new line and label is appended
                    // to it.
                    BlockTableRecord btr = trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                    // The direct cast throws if polylineId does not refer to a Polyline.
                    Polyline pl = (Polyline)trans.GetObject(polylineId, OpenMode.ForRead);

                    // The lines fall every interval from the start chainage, reaching either one
                    // half width or separate left and right widths to the sides. Both ways return
                    // the list that the loop draws.
                    if (viewModel.bFix)
                    {
                        double Interval = viewModel.Interval;
                        xseclines = SampleSectionsByCount(pl, Interval, viewModel.CorrdorWidth, offset);
                    }
                    else
                    {
                        double einterval = viewModel.RightWidth;
                        double winterval = viewModel.LeftWidth;
                        xseclines = SampleSectionsByRange(pl, viewModel.Interval, winterval, einterval, offset);
                    }


                    ProgressMeter pm = new ProgressMeter();
                    string lb1 = String.Format(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(161447)));
                    // count is fixed before the loop and skipped entries never advance counter, so
                    // the reported percent can finish below 100.
                    int count = xseclines.Count;
                    int counter = 0;

                    pm.SetLimit(xseclines.Count);
                    pm.Start(lb1);
                    foreach (XSECLINE xsecline in xseclines)
                    {
                        // The comparison is exact equality with a stored constant; a matching
                        // entry produces no line, no label and no progress step.
                        if (xsecline.chainage == ResourceConstants.ReadDouble(137420))
                        {
                            continue;
                        }
                        
                        // The line's seven xdata values follow a fixed order. The tag and
                        // alignment name are the same pair given to RemoveExistingSections, and
                        // the last value is the source polyline's handle.
                        TypedValue[] xdat_xln = new TypedValue[7] {
                            new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.xdataXLNapp),
                            new TypedValue((int)DxfCode.ExtendedDataAsciiString, xsecTag),
                            new TypedValue((int)DxfCode.ExtendedDataAsciiString, viewModel.selAlignementName),
                            new TypedValue((int)DxfCode.ExtendedDataAsciiString, xsecline.chainage.ToString()),
                            new TypedValue((int)DxfCode.ExtendedDataAsciiString, pl.Layer.ToString()),
                            new TypedValue((int)DxfCode.ExtendedDataAsciiString, xsecline.leftOff.ToString()),
                            new TypedValue((int)DxfCode.ExtendedDataAsciiString, polylineId.Handle.ToString())
                        };

                        ResultBuffer rb = new ResultBuffer(xdat_xln);

                        using (Line xsectionLine = new Line(xsecline.sp, xsecline.ep))
                        {
                            xsectionLine.Layer = viewModel.xlineLayer;

                            xsectionLine.XData = rb;

                            if (viewModel.annotate)
                            {
                                DBText t = new DBText();

                                t.TextStyleId = db.Textstyle;
                                t.Layer = viewModel.xlineTextLayer;
                                // Label text is the chainage rounded to a stored number of
                                // decimals; for example, 125.4567 with 2 decimals prints 125.46.
                                t.TextString = Math.Round(xsecline.chainage, ResourceConstants.ReadInt32(137488)).ToString();
                                // The label is rotated to the line's angle and justified
                                // bottom-centre on the section's end point, so it reads along the
                                // line at its far end.
                                t.Rotation = xsectionLine.Angle;
                                t.Justify = AttachmentPoint.BottomCenter;
                                t.AlignmentPoint = xsecline.ep;

                                // The label's six xdata values repeat the line's first five, but
                                // the sixth is the section centre's Z instead of the left offset
                                // and handle.
                                var xdat = new TypedValue[6] {
                                    new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.xdataXLNapp),
                                    new TypedValue((int)DxfCode.ExtendedDataAsciiString, xsecTag),
                                    new TypedValue((int)DxfCode.ExtendedDataAsciiString, viewModel.selAlignementName),
                                    new TypedValue((int)DxfCode.ExtendedDataAsciiString, xsecline.chainage.ToString()),
                                    new TypedValue((int)DxfCode.ExtendedDataAsciiString, pl.Layer.ToString()),
                                    new TypedValue((int)DxfCode.ExtendedDataAsciiString, xsecline.center.Z.ToString())
                                    };

                                var rbb = new ResultBuffer(xdat);
                                t.XData = rbb;
                                btr.AppendEntity(t);
                                trans.AddNewlyCreatedDBObject(t, true);
                                // AdjustAlignment is called only after the text has been appended
                                // to model space and registered with the transaction.
                                t.AdjustAlignment(db);
                            }

                            btr.AppendEntity(xsectionLine);
                            trans.AddNewlyCreatedDBObject(xsectionLine, true);
                            pm.MeterProgress();
                            counter += 1;
                            // For example, the 3rd drawn line out of 40 gives 3 / 40 × 100 = 7.5
                            // percent.
                            var percent = (((double)counter) / ((double)count)) * 100;
                            StatusBarProgressReporter.ReportProgress(lb1, percent);
                            // UI events and window messages are pumped on every iteration so the
                            // progress display keeps refreshing during a long loop.
                            PendingUiEventsProcessor.UpdateStatus();
                            WinFormsEventPump.ProcessMessages();
                        }
                    }
                    pm.Stop();
                    // The single commit after the loop makes all lines and labels appear together.
                    // If anything throws earlier, the transaction is disposed without a commit.
                    trans.Commit();
                }
            }
        }

        /// <summary>
        /// Opens the polyline in its own short transaction on the active database and returns its
        /// Length. The initial constant is always overwritten when the open succeeds, and a
        /// non-Polyline id throws at the cast.
        /// </summary>
        public static double GetPolylineLength(ObjectId polyline)
        {
            Document doc = Acap.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            ObjectId xlineID = polyline;

            double len = ResourceConstants.ReadDouble(137568);

            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                Polyline xline = (Polyline)trans.GetObject(xlineID, OpenMode.ForRead);
                len = xline.Length;
                trans.Commit();
            }
            return len;
        }

        /// <summary>
        /// Takes dx and dy from the start point to the end point and compares each with stored
        /// constants to pick a branch. Each branch turns an arctangent into an angle by adding or
        /// subtracting stored constants. If no branch matches, angle keeps its stored default.
        /// </summary>
        public static double GetLineBearing(Line line)
        {
            double angle = ResourceConstants.ReadDouble(137644);
            double dx, dy, tany;

            Point3d t = line.EndPoint;
            var sx = t.X;
            t = line.StartPoint;
            dx = sx - t.X;
            t = line.EndPoint;
            var sy = t.Y;
            t = line.StartPoint;
            dy = sy - t.Y;

            // Branches are tried in order and the first match sets angle, so a vector that meets
            // two tests takes the earlier branch.
            if(dx > ResourceConstants.ReadDouble(137652) && dy > ResourceConstants.ReadDouble(137660)) //QUAD1
            {
                tany = dy / dx;
                var r = Math.Atan(tany);
                angle = r - ResourceConstants.ReadDouble(137668);
            }
            else if(dx < ResourceConstants.ReadDouble(137676) && dy < ResourceConstants.ReadDouble(137684)) //QUAD3
            {
                // Unlike the other branches, the tangent here is the tangent of a stored constant
                // minus dy/dx, and only then is the arctangent taken.
                tany = Math.Tan(ResourceConstants.ReadDouble(137692)) - dy / dx;
                var r = AbsoluteValueCalculator.Compute(Math.Atan(tany)) + ResourceConstants.ReadDouble(137700);
                angle = r - ResourceConstants.ReadDouble(137708);
            }
            else if(dx > ResourceConstants.ReadDouble(137716) && dy < ResourceConstants.ReadDouble(137724)) //QUAD2
            {
                tany = dy / dx;
                var r = ResourceConstants.ReadDouble(137732) - AbsoluteValueCalculator.Compute(Math.Atan(tany));
                angle = r - ResourceConstants.ReadDouble(137740);
            }
            else if(dx < ResourceConstants.ReadDouble(137748) && dy > ResourceConstants.ReadDouble(137756)) //QUAD4
            {
                tany = dy / dx;
                var r = ResourceConstants.ReadDouble(137764) - AbsoluteValueCalculator.Compute(Math.Atan(tany));
                angle = r - ResourceConstants.ReadDouble(137772);
            }
            else if(dx == ResourceConstants.ReadDouble(137780))
            {
                if(dy > ResourceConstants.ReadDouble(137788))
                {
                    angle = ResourceConstants.ReadDouble(137812);
                }
                if(dy < ResourceConstants.ReadDouble(137820))
                {
                    angle = ResourceConstants.ReadDouble(137844);
                }
            }
            else if(dy == ResourceConstants.ReadDouble(137852))
            {
                if(dx > ResourceConstants.ReadDouble(137860))
                {
                    angle = ResourceConstants.ReadDouble(137884);
                }
                if(dx < ResourceConstants.ReadDouble(137892))
                {
                    angle = ResourceConstants.ReadDouble(137916);
                }
            }

            return angle;
        }
    }
}
