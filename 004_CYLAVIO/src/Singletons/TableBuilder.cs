/*
 * Builds table geometry for the drawing from string grids read from space-separated text files,
 * and inserts a native table of image locations. DrawTable first calls ApplyTableSettings, which
 * refreshes the three table layers and stores the text style id that every DBText cell then uses.
 * It transposes the rows with TransposeTable to size each column. InsertImageTable works on its
 * own: it opens a transaction on the active document and formats headings with FormatDms.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CYLAVIO;
using CYLAVIO.Models.Geodetic;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using ModelGlobals = CYLAVIO.Models.ModelGlobals;
using Settings = CYLAVIO.Settings;

namespace Singletons
{
    internal class TableBuilder
    {
        /// <summary>
        /// Copies the rows into a rectangular array sized by the first row, swaps the indices, and
        /// rebuilds the lists. An empty outer list, or a row shorter than the first, throws
        /// ArgumentOutOfRangeException and yields null. Cells beyond the first row's width are
        /// dropped.
        /// </summary>
        public static List<List<string>> TransposeTable(List<List<string>> dataSet)
        {
            try
            {
                var dataTable = new string[dataSet.Count, dataSet[0].Count];
                string[,] dataTableT;
                List<List<string>> listTable;

                for (int i = 0; i < dataSet.Count; i += 1)
                {
                    for (int j = 0; j < dataSet[0].Count; j++)
                    {
                        dataTable[i, j] = dataSet[i][j];
                    }
                }

                // Rows and columns swap here: a 3x5 input becomes 5x3, so each output row holds
                // one input column.
                dataTableT = new string[dataTable.GetLength(1), dataTable.GetLength(0)];
                for (int i = 0; i < dataTable.GetLength(1); i += 1)
                {
                    for (int j = 0; j < dataTable.GetLength(0); j += 1)
                    {
                        dataTableT[i, j] = dataTable[j, i];
                    }
                }

                listTable = new List<List<string>>();
                for (int i = 0; i < dataTableT.GetLength(0); i += 1)
                {
                    var rowList = new List<string>();
                    for (int j = 0; j < dataTableT.GetLength(1); j += 1)
                    {
                        rowList.Add(dataTableT[i, j]);
                    }

                    listTable.Add(rowList);
                }

                return listTable;
            }
            catch (ArgumentOutOfRangeException)
            {
                return null;
            }
        }

        /// <summary>
        /// Each line becomes one row split on single spaces, so two adjacent spaces produce an
        /// empty cell. On any error the message is shown and the rows read so far are returned.
        /// </summary>
        public static List<List<string>> ReadCsvRows(string filename)
        {
            var dataSet = new List<List<string>>();
            try
            {
                using (var reader = new StreamReader(filename))
                {

                    while (reader.EndOfStream != true)
                    {
                        var inputLine = reader.ReadLine();
                        var lineElements = inputLine.Split(new char[] { ' ' }).ToList();
                        dataSet.Add(lineElements);
                    }
                }
            }
            catch (IOException occurred) { System.Windows.Forms.MessageBox.Show(occurred.Message.ToString()); }
            catch (Exception occurred) { System.Windows.Forms.MessageBox.Show(occurred.Message.ToString()); }
            return dataSet;
        }

        /// <summary>
        /// Returns unsaved entities for the caller to add. The first row of newData2 is the header;
        /// it is removed from the caller's list before the data rows are drawn. Returns null when
        /// the transpose fails or an index runs out of range.
        /// </summary>
        public static List<Entity> DrawTable(List<List<string>> newData2, Point3d A, Point3d B)
        {
            // Must run first so XSEC_TS_TabledId holds the current style id before any cell text
            // is created.
            ApplyTableSettings();
            var Objects = new List<Entity>();
            var line = new Line(A, B);
            // The extents give the lower-left and upper-right corners whichever way A and B were
            // picked.
            var lineExt = line.GeometricExtents;
            var lL = lineExt.MinPoint;
            var uR = lineExt.MaxPoint;
            var dataT = TransposeTable(newData2);
            if (dataT == null)
                return null;

            var charCount = new List<int>();
            try
            {
                // dataT holds one list per column, so charCount ends up with the longest text
                // length in each column. Every column needs at least one non-null cell for Max to
                // have a value.
                foreach (var r in dataT)
                {
                    var rowCharCount = new List<int>();
                    foreach (var data in r)
                    {
                        if (data != null)
                            rowCharCount.Add(data.Length);
                    }

                    var rowMax = rowCharCount.Max();
                    charCount.Add(rowMax);
                }

                var totalHeight = Math.Abs(A.Y - B.Y);

                // Two extra row heights are reserved beyond the row count. For example, 4 rows
                // over a 12-unit span give Height 2, charHeight 1.5 and lineHeight 3.
                var Height = totalHeight / (newData2.Count() + 2);
                var charHeight = (Height) * 0.75;
                var lineHeight = (Height) * 1.5;
                var xPadding = 0.75;

                // fullWidth reduces to charHeight * 0.75, the width allowed per character. With
                // charHeight 1.5 and columns of 5 and 8 characters, fullWidth is 1.125 and width
                // is 1.125 * (13 + 2 * 0.5) = 15.75.
                var width = charHeight * xPadding * (charCount.Sum() + charCount.Count() * 0.5);
                var fullWidth = width / (charCount.Sum() + charCount.Count * 0.5);
                // The outline runs from the lower-left corner up to the top, right by width, then
                // down by the full height, and closes back to the start.
                var outline = new Polyline();
                outline.AddVertexAt(0, new Point2d(lL.X, lL.Y), 0, 0, 0);
                outline.AddVertexAt(1, new Point2d(lL.X, uR.Y), 0, 0, 0);
                outline.AddVertexAt(2, new Point2d(lL.X, uR.Y) + new Vector2d(width, 0), 0, 0, 0);
                outline.AddVertexAt(3, new Point2d(lL.X, uR.Y) + new Vector2d(width, -totalHeight), 0, 0, 0);
                outline.Closed = true;
                outline.Layer = Settings.Layers.LYR_TableGrid;
                outline.ColorIndex = (int)ColorIndex.ByLayer;
                Objects.Add(outline);

                var T = lL;

                // Draws Count - 2 horizontal dividers, each one Height above the previous,
                // starting from the bottom edge.
                for (var i = 1; i < newData2.Count - 1; i += 1)
                {
                    T = T.Add(new Vector3d(0, Height, 1));
                    var B1 = T.Add(new Vector3d(width, 0, 1));
                    var leftLine = new Line(T, B1);

                    leftLine.Layer = Settings.Layers.LYR_TableGrid;
                    leftLine.ColorIndex = (int)ColorIndex.ByLayer;
                    Objects.Add(leftLine);
                }

                T = lL;
                // Column dividers sit at running sums of charCount[i] * fullWidth. The last column
                // gets no divider because the outline closes it.
                for (var i = 0; i < charCount.Count - 1; i += 1)
                {
                    T = T.Add(new Vector3d(charCount[i] * fullWidth, 0, 1));
                    var B2 = T.Add(new Vector3d(0, totalHeight, 1));
                    var verLine = new Line(T, B2);
                    verLine.Layer = Settings.Layers.LYR_TableGrid;
                    verLine.ColorIndex = (int)ColorIndex.ByLayer;
                    Objects.Add(verLine);
                }

                // Header text starts half a character width in from the left edge, with its
                // baseline one row height below the top.
                T = new Point3d(lL.X, uR.Y, 0).Add(new Vector3d(fullWidth / 2, -Height, 0));

                for (var i = 0; i < newData2[0].Count; i++)
                {
                    var txt = new DBText();
                    txt.TextString = newData2[0][i];
                    txt.Justify = AttachmentPoint.BaseLeft;
                    txt.Position = T;
                    txt.Height = charHeight;
                    txt.TextStyleId = Settings.TextStyleIds.XSEC_TS_TabledId;
                    var cell = txt;
                    cell.Layer = Settings.Layers.LYR_TableHeader;
                    cell.ColorIndex = (int)ColorIndex.ByLayer;
                    Objects.Add(cell);
                    // Each column advances by its character count times fullWidth, which matches
                    // the spacing of the vertical dividers.
                    T = T.Add(new Vector3d(charCount[i] * fullWidth, 0, 1));
                }

                T = new Point3d(lL.X, uR.Y, 0).Add(new Vector3d(fullWidth / 2, -Height * 2, 0));

                // After the header is removed, index 0 is the first data row. Data rows then step
                // down by Height from the second row's baseline.
                newData2.RemoveAt(0);
                for (var i = 0; i < newData2.Count; i++)
                {
                    var p = T;

                    for (var j = 0; j < newData2[i].Count; j++)
                    {
                        var txt = new DBText();
                        txt.TextString = newData2[i][j];
                        txt.Justify = AttachmentPoint.BaseLeft;
                        txt.Position = p;
                        txt.Height = charHeight;
                        txt.TextStyleId = Settings.TextStyleIds.XSEC_TS_TabledId;
                        var cell = txt;
                        cell.Layer = Settings.Layers.LYR_TableData;
                        cell.ColorIndex = (int)ColorIndex.ByLayer;
                        Objects.Add(cell);
                        // charCount[j] needs as many entries as the row has cells; a longer row
                        // throws and the whole call returns null.
                        p = p.Add(new Vector3d(charCount[j] * fullWidth, 0, 1));
                    }

                    T = T.Add(new Vector3d(0, -Height, 1));
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                return null;
            }

            return Objects;
        }

        /// <summary>
        /// Refreshes the grid, header and data layers with their configured colors. It also stores
        /// the resulting text style id in shared Settings, which DrawTable's cells read.
        /// </summary>
        public static void ApplyTableSettings()
        {
            ModelGlobals.update_layer(Settings.Layers.LYR_TableGrid, true, Settings.SpColors.GRID_COLOR);
            ModelGlobals.update_layer(Settings.Layers.LYR_TableHeader, true, Settings.SpColors.HEADER_COLOR);
            ModelGlobals.update_layer(Settings.Layers.LYR_TableData, true, Settings.SpColors.DATA_COLOR);
            Settings.TextStyleIds.XSEC_TS_TabledId = ModelGlobals.update_text_style(
                ModelGlobals.uftsi(
                    Settings.TextStyles.tsLineCount,
                    "Microsoft Sans Serif",
                    false,
                    false,
                    0.554,
                    0.8));
        }

        /// <summary>
        /// Draws an image location table at the insertion point: a header row
        /// followed by one row per image location.
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="imtbl"></param>
        /// <param name="pDbl"></param>
        public static void InsertImageTable(Point3d ip, List<ImageLocation> imtbl, double pDbl = 1)
        {
            // A null or empty list returns early, so no transaction is opened and no empty table
            // is created.
            if ((imtbl == null) || (imtbl.Count == 0))
                return;

            var doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            using (Transaction t = db.TransactionManager.StartTransaction())
            {
                var bt = t.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                // The table is appended to the current space, either model or paper, rather than
                // always to model space.
                var btr = t.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
                var imTable = new Table();
                imTable.Position = ip;
                // One header row plus one row per location. Row height is twice pDbl, so text
                // heights of pDbl and 1.25 * pDbl both fit.
                var numRow = imtbl.Count + 1;
                var numCol = 5;
                imTable.SetSize(numRow, numCol);
                imTable.SetRowHeight(pDbl * 2);
                imTable.Columns[0].Width = 15;
                imTable.Columns[1].Width = 20;
                imTable.Columns[2].Width = 20;
                imTable.Columns[3].Width = 25;
                imTable.Columns[4].Width = 25;
                var cellHdrs = new string[5] { "P/No", "Easting", "Northing", "Chainage", "Heading" };
                for (int c = 0; c < numCol; ++c)
                {
                    var hdrCell = imTable.Cells[0, c];
                    hdrCell.TextString = cellHdrs[c];
                    hdrCell.TextHeight = pDbl * 1.25;
                    hdrCell.Alignment = CellAlignment.MiddleCenter;
                    // Header cells are centered and drawn gray through their first content entry.
                    // Data cells keep their own color.
                    hdrCell.Contents[0].ContentColor = Color.FromRgb(128, 128, 128);
                }
                for (int n = 0; n < imtbl.Count; ++n)
                {
                    var loc = imtbl[n];
                    var r = n + 1;
                    imTable.Cells[r, 0].TextString = loc.ImtPointName;
                    var eastingCell = imTable.Cells[r, 1];
                    var value = loc.ImtEasting;
                    // Easting, northing and chainage are written with exactly three decimals. For
                    // example, 512345.6 becomes "512345.600".
                    eastingCell.TextString = value.ToString("0.000");
                    var northingCell = imTable.Cells[r, 2];
                    value = loc.ImtNorthing;
                    northingCell.TextString = value.ToString("0.000");
                    imTable.Cells[r, 3].TextString = loc.ImtChainage.ToString("0.000");
                    imTable.Cells[r, 4].TextString = FormatDms(loc.ImtFlightHeading);
                    for (int c = 0; c < numCol; ++c)
                    {
                        var dataCell = imTable.Cells[r, c];
                        dataCell.TextHeight = pDbl;
                        // Only the easting and northing columns are right-aligned, so their
                        // decimals line up. Name, chainage and heading are left-aligned.
                        if (c == 1 || c == 2)
                            dataCell.Alignment = CellAlignment.MiddleRight;
                        else
                            dataCell.Alignment = CellAlignment.MiddleLeft;
                    }
                }
                // The table must be appended and registered with the transaction before Commit so
                // that it is kept in the database.
                btr.AppendEntity(imTable);
                t.AddNewlyCreatedDBObject(imTable, true);
                t.Commit();
            }
        }

        /// <summary>
        /// Splits a decimal angle into whole degrees, whole minutes and seconds to two decimals,
        /// keeping the sign in front. For example, -12.5125 gives degrees 12, minutesFull 30.75,
        /// minutes 30 and seconds 45, formatted as -12° 30' 45.00".
        /// </summary>
        private static string FormatDms(double angle)
        {
            var sign = angle < 0 ? "-" : "";
            angle = Math.Abs(angle);
            var degrees = (int)Math.Floor(angle);
            var minutesFull = (angle - degrees) * 60;
            var minutes = (int)Math.Floor(minutesFull);
            var seconds = (minutesFull - minutes) * 60;
            var format = "{0}{1}\u00B0 {2}' {3:0.00}\"";
            return string.Format(format, new object[] { sign, degrees, minutes, seconds });
        }
    }
}
