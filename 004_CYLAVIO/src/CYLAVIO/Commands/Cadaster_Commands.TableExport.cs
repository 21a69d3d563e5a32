/*
 * Builds a lot table in model space from the cadaster's lots. It first runs the demo check, loads
 * the lots and looks for the drawing's cadaster ROOTDIR XData entry. It then asks the user for one
 * of three layouts and turns each lot into a row of strings. Finally it asks for two corner points
 * and passes the rows and corners to Functions.createTable. The linear unit from defineProjection
 * and the area unit from LotTable.GetUnitAPU feed the column headers and the area conversion. The
 * entities that come back are appended to model space in one transaction, and the screen is
 * redrawn afterwards.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using System.Collections.Generic;
using System.Linq;
using Teigha.Core;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using IcadApp = LanlaZa.ApplicationServices.Application;
using CYLAVIO.Models;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Settings;
using CYLAVIO.Extensions;
using Singletons;
using System.Windows;
using System;
using System.Windows.Interop;

namespace CYLAVIO.Commands
{
    public partial class Cadaster_Commands
    {
        /// <summary>
        /// Registered as the modal command XLTABLE_SP in the CYLAVIO group.
        /// </summary>
        [CommandMethod("CYLAVIO", "XLTABLE_SP", null, CommandFlags.Modal, null,
            "https://help.example/cylavio/docs/spcadhelp/cadester/xltable/", "Import Raster Image")]
        public static void exportLotToDwgTable()
        {
            Document activeDoc = IcadApp.DocumentManager.MdiActiveDocument;
            Database db = activeDoc.Database;
            Editor ed = activeDoc.Editor;

            // The command is refused only when both hold: the job check returns the customer
            // module value and the demo has expired. Any other job result goes on.
            if (isDRANENIAJobActive("xltable_sp") == (int)ATL.CustomerModule && isDRANENIADemoExpired())
            {
                ed.WriteMessage(LangSupport.strArray.CrsActNoPres + "\n" + LangSupport.strArray.CrsTerOr);
                return;
            }

            // An empty list ends the command before any XData read or prompt, so nothing is drawn.
            List<LOT> choice = PolylineCutter.LoadLotList();
            if (choice.Count == 0)
            {
                ed.WriteMessage(LangSupport.strArray.LotNC + "\n");
                return;
            }
            else
            {
                // The ResultBuffer is disposed on leaving this using block, including through the
                // early returns inside it.
                using (ResultBuffer temp_xData = getXData(activeDoc, RegAppNames.CADASTER, XDataCodes.ROOTDIR))
                {
                    // Without the ROOTDIR XData entry, the command prints a message, starts
                    // RasterImportCommands.RunAcsCommand instead and stops.
                    if (temp_xData == null)
                    {
                        ed.WriteMessage("Dispose/// XLTable///");
                        RasterImportCommands.RunAcsCommand();
                        return;
                    }
                    else
                    {
                        // unitLANNODEX is the linear unit shown in the edge and coordinate
                        // headers, and its factor is squared in every area conversion. projection
                        // is not read further here.
                        var (projection, unitLANNODEX) = defineProjection(activeDoc);

                        string measureToDo = unitLANNODEX.ToString();
                        PromptKeywordOptions psrSeparateByWindow = new PromptKeywordOptions(LangSupport.strArray.SepW);
                        List<string> lstOptions = new List<string>();
                        lstOptions.Add(LangSupport.strArray.NtS);
                        lstOptions.Add(LangSupport.strArray.All);
                        lstOptions.Add(LangSupport.strArray.SepW);
                        // A null answer ends the command. Otherwise the returned string is
                        // compared with the same three localized option texts below, so the list
                        // and the comparisons must use identical strings.
                        string strChoise = ed.getKeywordSelection(LangSupport.strArray.SepW, lstOptions, xltKeywordIndex);
                        if (strChoise == null) return;

                        bool driveWInd = strChoise.Equals(LangSupport.strArray.All) ? true : false;

                        int lineType = LotTable.getPlineType();

                        System.Data.DataTable dataTable = LotExcel.PreCreatedStyles.getStyle();

                        UnitAPU unitAPU = LotTable.GetUnitAPU(dataTable, lineType);
                        // measureToDo is reassigned so that the area header shows the area unit
                        // rather than the linear unit set earlier.
                        measureToDo = unitAPU.ToString();

                        List<List<string>> listOfLines = new List<List<string>>();

                        // Each header must match the row shape built below: four columns for the
                        // per-window layout, area and lot count for the grouped layout, and
                        // reference and area otherwise.
                        if (strChoise.Equals(LangSupport.strArray.SepW))
                        {
                            List<string> header = new List<string>();
                            header.Add(LangSupport.strArray.RefS);
                            header.Add(LangSupport.strArray.LOTa + " (" + measureToDo + ")");
                            header.Add("Edges" + " (" + unitLANNODEX.ToString() + ")");
                            header.Add("X Y" + " (" + unitLANNODEX.ToString() + ")");
                            listOfLines.Add(header);
                        }
                        else if (strChoise.Equals(LangSupport.strArray.All))
                        {
                            List<string> header = new List<string>();
                            header.Add(LangSupport.strArray.LOTa + " (" + measureToDo + ")");
                            header.Add(LangSupport.strArray.NoLots);
                            listOfLines.Add(header);
                        }
                        else
                        {
                            List<string> header = new List<string>();
                            header.Add(LangSupport.strArray.RefS);
                            header.Add(LangSupport.strArray.LOTa + " (" + measureToDo + ")");
                            listOfLines.Add(header);
                        }

                        double startStep, endStep;
                        Point3d startPoint, endPoint;
                        // order by pk-lot
                        if (strChoise.Equals(LangSupport.strArray.NtS))
                        {
                            // Sorting uses the lotID string, so with the default string comparison
                            // "10" sorts before "2".
                            choice = choice.OrderBy(d => d.lotID).ToList();
                            foreach (LOT two_lot in choice)
                            {
                                // The area is multiplied by the square of the linear factor and
                                // divided by the area factor. For example, with SType() values of
                                // 1 and 10000, an area of 25000 becomes 2.5, which is then shown
                                // with nodArea decimals.
                                double area = two_lot.area * (unitLANNODEX.SType() * unitLANNODEX.SType()) / unitAPU.SType();

                                List<string> line = new List<string>();
                                line.Add(two_lot.lotID);
                                line.Add(Math.Round(area, Cadaster_Settings.nodArea).ToString("n" + Cadaster_Settings.nodArea));
                                listOfLines.Add(line);
                            }
                        }
                        else if (strChoise.Equals(LangSupport.strArray.SepW))
                        {
                            // Rows in this layout keep the order returned by LoadLotList.
                            foreach (LOT two_lot in choice)
                            {
                                string onePClt = "";
                                string onePRot = "";

                                // The polyline is cloned from the lot's object id, and all
                                // vertices and segments are read from the clone, which is disposed
                                // at the end of the using block.
                                using (Polyline pline = two_lot.oid.getEntity().Clone() as Polyline)
                                {
                                    for (int segmentIndex = 0; segmentIndex < pline.NumberOfVertices; segmentIndex++)
                                    {
                                        Point2d p2d = pline.GetPoint2dAt(segmentIndex);

                                        // Each vertex appends "X Y," with nodArea decimals, so the
                                        // cell ends in a trailing comma; three vertices give three
                                        // pairs and three commas.
                                        string[] arrPClt = { onePClt, p2d.X.ToString("n" + Cadaster_Settings.nodArea), " ",
                                                            (p2d.Y).ToString("n" + Cadaster_Settings.nodArea), "," };
                                        onePClt = string.Concat(arrPClt);
                                    }

                                    // A closed polyline has as many segments as vertices,
                                    // including the closing one, while an open one has one fewer.
                                    // For four vertices that gives four or three edge lengths.
                                    for (int segmentIndex = 0; segmentIndex < (pline.Closed ? pline.NumberOfVertices : pline.NumberOfVertices - 1); segmentIndex++)
                                    {
                                        // Only line and arc segments add a length. Any other
                                        // segment type is skipped without a placeholder, so the
                                        // edge list can be shorter than the segment count.
                                        SegmentType sType = pline.GetSegmentType(segmentIndex);

                                        if (sType == SegmentType.Line)
                                        {
                                            LineSegment2d lineSeg = pline.GetLineSegment2dAt(segmentIndex);

                                            onePRot += (Math.Round(lineSeg.Length, Cadaster_Settings.nodEdge)).ToString("n" + Cadaster_Settings.nodEdge) + ",";
                                        }
                                        else if (sType == SegmentType.Arc)
                                        {
                                            CircularArc2d arc = pline.GetArcSegment2dAt(segmentIndex);

                                            // The arc length is measured between the parameters of
                                            // the arc's own start and end points.
                                            double arcLength = arc.GetLength(arc.GetParameterOf(arc.StartPoint), arc.GetParameterOf(arc.EndPoint));

                                            onePRot += (Math.Round(arcLength, Cadaster_Settings.nodEdge)).ToString("n" + Cadaster_Settings.nodEdge) + ",";
                                        }
                                    }

                                    double area2d = two_lot.area * (unitLANNODEX.SType() * unitLANNODEX.SType()) / unitAPU.SType();

                                    List<string> line = new List<string>();

                                    line.Add(two_lot.lotID);
                                    // This value is not passed through Math.Round first; the "n"
                                    // format string rounds it to nodArea decimals.
                                    line.Add(area2d.ToString("n" + Cadaster_Settings.nodArea));
                                    line.Add(onePRot);
                                    line.Add(onePClt);
                                    listOfLines.Add(line);
                                }
                            }
                        }
                        else
                        {
                            // Lots are grouped on the exact double area, so areas differing only
                            // in the last bits form separate rows. One lot per group is kept, and
                            // the groups are sorted largest first.
                            List<IGrouping<double, LOT>> area = choice.GroupBy(d => d.area).ToList();
                            List<LOT> one_lot = area.Select(d => d.FirstOrDefault()).ToList();
                            one_lot = one_lot.OrderByDescending(d => d.area).ToList();
                            foreach (LOT two_lot in one_lot)
                            {
                                // The count scans all lots again for the same exact area. For
                                // areas 500, 300 and 500, the rows are 500 with a count of 2 and
                                // 300 with a count of 1.
                                List<LOT> sameArea = choice.Where(d => d.area == two_lot.area).ToList();
                                double area_TWO = two_lot.area * (unitLANNODEX.SType() * unitLANNODEX.SType()) / unitAPU.SType();

                                List<string> line = new List<string>();

                                line.Add(Math.Round(area_TWO, Cadaster_Settings.nodArea).ToString("n" + Cadaster_Settings.nodArea));
                                line.Add(sameArea.Count.ToString());
                                listOfLines.Add(line);
                            }
                        }


                        startStep = 0;
                        endStep = 2;
                        startPoint = new Point3d();
                        endPoint = new Point3d();
                        PromptPointOptions promPointOp = new PromptPointOptions(LangSupport.strArray.FstP);
                        PromptPointResult promPointRes = ed.GetPoint(promPointOp);
                        // Cancel or an empty reply ends the command before anything is created.
                        if (promPointRes.Status == PromptStatus.Cancel || promPointRes.Status == PromptStatus.None) return;
                        startPoint = promPointRes.Value;
                        // The corner prompt drags a rectangle from the first point.
                        PromptCornerOptions promPoitOpCrn = new PromptCornerOptions(LangSupport.strArray.SecP, startPoint);
                        PromptPointResult promPtRes = ed.GetCorner(promPoitOpCrn);
                        if (promPtRes.Status == PromptStatus.Cancel || promPtRes.Status == PromptStatus.None) return;
                        endPoint = promPtRes.Value;

                        // Equal X or equal Y values would give a zero-width or zero-height
                        // rectangle, so the command stops with a message.
                        if (startPoint.X == endPoint.X || startPoint.Y == endPoint.Y)
                        {
                            ed.WriteMessage(LangSupport.strArray.Fst2pD + "\n");
                            return;
                        }

                        // The rows and both corners are passed on, and the returned entities are
                        // not yet in the database.
                        List<Entity> listOfTables = Functions.createTable(listOfLines, startPoint, endPoint);

                        using (Transaction acTrans = db.TransactionManager.StartTransaction())
                        {
                            BlockTable acBlkTbl;
                            acBlkTbl = acTrans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;

                            BlockTableRecord acBlkTblRec;
                            // Model space is opened for write because each table entity is
                            // appended to it.
                            acBlkTblRec = acTrans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace],
                                                            OpenMode.ForWrite) as BlockTableRecord;

                            foreach (Entity one_table in listOfTables)
                            {
                                // Each entity is appended and registered with the transaction
                                // before its wrapper is disposed. The commit after the loop is
                                // what makes the additions permanent.
                                acBlkTblRec.AppendEntity(one_table);
                                acTrans.AddNewlyCreatedDBObject(one_table, true);
                                one_table.Dispose();
                            }
                            acTrans.Commit();
                        }
                        // Redraws the view so the committed table is shown.
                        IcadApp.UpdateScreen();
                    }
                }
            }
        }
    }
}
