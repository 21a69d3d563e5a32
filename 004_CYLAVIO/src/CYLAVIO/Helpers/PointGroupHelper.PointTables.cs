/*
 * Builds table entities in model space that list a point group's COGO points by name, description,
 * northing, easting and elevation. The user is prompted for how many points go into each table and
 * for an insertion point. The points are cut into consecutive chunks, one table per chunk, and the
 * tables are laid out left to right. All tables are created under one document lock and one
 * transaction, committed once after the loop, while a progress window reports per table and can
 * cancel the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using E = LanlaZa.EditorInput;
using ApplicationServices = LanlaZa.ApplicationServices;
using DatabaseServices = Teigha.DatabaseServices;
using IcGeometry = Teigha.Geometry;
using System.Windows.Controls;
using System.ComponentModel.DataAnnotations;
using LanlaZa.DatabaseServices;
using LanlaZa.Geometry;
using IcGraphics = Teigha.GraphicsInterface;

using System.Linq;
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using BitMiracle.LibTiff.Classic;
using GeoJSON.Net.Geometry;
using System.Windows.Media;
using CYLAVIO.Models.PointGroup;
using CYLAVIO.Services.Kml;
using OSGeo.OGR;
using SharpKml.Dom;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.Features;
using static System.Net.Mime.MediaTypeNames;
using Application = LanlaZa.ApplicationServices.Application;
using Attribute = OSGeo.OGR.Attribute;

namespace CYLAVIO.Helpers
{
    public static partial class PointGroupHelper
    {
        public static void CreateCogoPointTables(Models.PointGroup.PointGroup pg)
        {
            E.Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            ApplicationServices.Document doc = Application.DocumentManager.MdiActiveDocument;
            DatabaseServices.Database db = doc.Database;

            List<Models.PointGroup.CogoPoint> points = pg.PointGroupCogoPoints;

            // A null or empty list returns before any prompt, so the user is never asked for input
            // that would produce no tables.
            if (points == null || points.Count == 0)
            {
                ed.WriteMessage("\nNo points in point group.");
                return;
            }

            // --- Get Tables Per Sheet
            var perSheetOptions = new E.PromptIntegerOptions("Tables Per Sheet:");
            // Entries from 0 to 1000 are accepted, and zero is allowed on purpose because it is
            // given a meaning just below.
            perSheetOptions.LowerLimit = 0;
            perSheetOptions.UpperLimit = 1000;
            perSheetOptions.AllowZero = true;
            var psPerSheet = ed.GetInteger(perSheetOptions);
            if (psPerSheet.Status != E.PromptStatus.OK)
                return;

            // The prompted value is used as the number of points per table, and zero means all
            // points in a single table; with 25 points, entering 0 gives 25 and one table.
            int tablesPerSheet = psPerSheet.Value == 0 ? points.Count : psPerSheet.Value;
            // This is true only when the points really are split over several tables, and it
            // chooses the title format for every table.
            bool combineTables = tablesPerSheet > 0 && tablesPerSheet < points.Count;

            // Prompt Insertion Point
            var ip = ed.GetPoint("Insertion Point:");
            if (ip.Status != E.PromptStatus.OK)
                return;

            IcGeometry.Point3d insertion = ip.Value;

            double cellHeight = 1;

            // The table count is rounded up so a partial last chunk still gets a table; with 25
            // points and 10 per table, ceiling of 2.5 gives 3 tables holding 10, 10 and 5 points.
            int sheetCount = (int)Math.Ceiling((double)points.Count / (double)tablesPerSheet);
            int columnCount = 5;

            var progress = new ProgressWindowService();
            try
            {
                progress.Start(Services.Resources.GetString("progress_CreatingCogoPointTables"));

                using (doc.LockDocument())
                {
                    using (var tr = db.TransactionManager.StartTransaction())
                    {
                        var bt = (DatabaseServices.BlockTable)tr.GetObject(db.BlockTableId, DatabaseServices.OpenMode.ForWrite);
                        var ms = (DatabaseServices.BlockTableRecord)tr.GetObject(bt[DatabaseServices.BlockTableRecord.ModelSpace], DatabaseServices.OpenMode.ForWrite);

                        for (int s = 0; s < sheetCount; s++)
                        {
                            // Cancelling leaves the loop but still reaches the commit below, so
                            // tables already appended stay in the drawing.
                            if (progress.WasCanceled())
                            {
                                ed.WriteMessage("\nCOGO point table creation canceled.");
                                break;
                            }

                            //-- Create Each Table
                            int startIdx = s * tablesPerSheet;
                            // The end index is exclusive and clamped to the list size; for the
                            // third table in the example above, start is 20 and end is min(30, 25)
                            // = 25.
                            int endIdx = Math.Min(startIdx + tablesPerSheet, points.Count);

                            var subPoints = points.GetRange(startIdx, endIdx - startIdx);

                            var table = new DatabaseServices.Table();
                            table.TableStyle = db.Tablestyle;

                            // Two rows are added to the point count, one for the title and one for
                            // the column headers, so point i goes into row i + 2.
                            table.SetSize(subPoints.Count + 2, columnCount);
                            table.SetRowHeight(0.1);
                            table.SetColumnWidth(1);
                            table.Cells.Alignment = DatabaseServices.CellAlignment.MiddleCenter;

                            // Chunk bounds are shown 1-based and inclusive, so the third chunk
                            // above is titled "... Point No. 21 to 25".
                            string titleText = combineTables ? $"{pg.Name} Point No. {startIdx + 1} to {endIdx}" : $"{pg.Name} Point Group";

                            // Title text row 0
                            table.Cells[0, 0].TextString = titleText;
                            table.Cells[0, 0].TextHeight = 3.0;
                            table.Cells[0, 0].ContentColor = Teigha.Colors.Color.FromColorIndex(Teigha.Colors.ColorMethod.ByAci, 2);
                            // The title row is merged across all columns so the title spans the
                            // full table width.
                            table.MergeCells(DatabaseServices.CellRange.Create(table, 0, 0, 0, columnCount - 1));

                            // Labels
                            string[] labels = new string[]
                            {
                    "", // starting empty
                    "LABELS", "NORTHING (m)", "EASTING (m)", "ELEVATION (m)"
                            };

                            // Column headers - row 1
                            for (int c = 0; c < columnCount; c++)
                            {
                                // The header for column 0 is blank because that column holds the
                                // point name, and "LABELS" sits over column 1, which holds the
                                // description.
                                table.Cells[1, c].TextString = labels[c];
                                table.Cells[1, c].TextHeight = 2.5;
                                table.Cells[1, c].ContentColor = Teigha.Colors.Color.FromColorIndex(Teigha.Colors.ColorMethod.ByAci, 2);
                            }

                            // Actual Point Data - row 2 to n
                            for (int i = 0; i < subPoints.Count; i++)
                            {
                                var pt = subPoints[i];

                                // Point Labeling
                                table.Cells[i + 2, 0].TextString = pt.Name;
                                var northingCell = table.Cells[i + 2, 2];
                                double northing = pt.Northing;
                                // Coordinates are written with three decimals using the current
                                // culture's number format.
                                northingCell.TextString = northing.ToString("F3");

                                var eastingCell = table.Cells[i + 2, 3];
                                double easting = pt.Easting;
                                eastingCell.TextString = easting.ToString("F3");

                                var elevationCell = table.Cells[i + 2, 4];
                                double elevation = pt.Elevation;
                                elevationCell.TextString = elevation.ToString("F3");

                                table.Cells[i + 2, 1].TextString = pt.Description;

                                for (int c = 0; c < columnCount; c++)
                                    table.Cells[i + 2, c].TextHeight = 2.5;
                            }

                            // Position next sheet
                            table.Position = new IcGeometry.Point3d(insertion.X + (s * (table.Width + cellHeight)), insertion.Y, insertion.Z);

                            // Each table is positioned before it is appended, shifted right by s
                            // times its own width plus cellHeight; with equal widths W, the tables
                            // start at X, X+W+1 and X+2(W+1).
                            ms.AppendEntity(table);
                            tr.AddNewlyCreatedDBObject(table, true);

                            // Progress is based on completed tables; with 3 tables it reports 33,
                            // 66 and 100.
                            int percent = (int)(((s + 1) * 100.0) / sheetCount);
                            progress.UpdateProgress(percent);
                        }

                        // If an exception is thrown before this point, the transaction is disposed
                        // without a commit and none of the tables are kept.
                        tr.Commit();
                    }
                }

                // Close is reached only on the normal path, but the finally block disposes the
                // window in either case.
                progress.Close();
            }
            finally
            {
                if (progress != null)
                    progress.Dispose();
            }

            // This message is also printed after a cancel.
            ed.WriteMessage("\nCOGO Point Table Creation Complete");
        }
    }


}
