/*
 * Builds survey labels for polylines in a Teigha drawing: a coordinates table, aligned and arc
 * dimensions, and the dimension styles they need. GetSegmnets splits a polyline into consecutive
 * point pairs, and ConvertToDMS formats a decimal angle as degrees, minutes and seconds text.
 * LBLUTM_AssureSettings reads the view-model options, ensures the label layers exist and stores
 * fresh text-style ids in the shared TextStyleIds. The table and dimension builders read those ids
 * later, so it has to run before them. The static DsId is shared state that CreateDimension uses
 * as its dimension style. Methods that write dimensions or styles open and commit their own
 * transaction on the active document.
 */
using LanlaZa.ApplicationServices;
using CYLAVIO.Models;
using CYLAVIO.Repositories;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Cartography_VMs;
using System;
using System.Linq;
using System.Collections.Generic;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.GraphicsInterface;

namespace CYLAVIO.Helpers
{
    public static class PolylineTableHelper
    {
        #region --- Attributes

        /// <summary>
        /// Dimension style applied by CreateDimension to every aligned dimension. It starts as Null
        /// and is never assigned in this class, so a caller has to set it before CreateDimension is
        /// used.
        /// </summary>
        public static ObjectId DsId = ObjectId.Null;
        public static ObjectId AngDsId = ObjectId.Null;

        #endregion --- Attributes

        #region --- Methods

        /// <summary>
        /// Each tuple is one vertex, holding its point, the length of the side that starts there
        /// (rounded to 2 places) and preformatted bearing text. The table has Count + 2 rows: a
        /// title row, a header row, Count - 1 rows for sides i to i+1, and a final row for the side
        /// that closes back to point 1. For example, 4 points give 6 rows, with sides 1-2, 2-3 and
        /// 3-4 in rows 2 to 4 and side 4-1 in row 5. An empty list fails at tableData.Last() with
        /// InvalidOperationException.
        /// </summary>
        public static void CreatePolylineDimensionTable(List<Tuple<Point3d, double, string>> tableData, Point3d p, double tableScale, int cordPres)
        {
            var doc = AcadHelper.ActiveDocument;
            var db = doc.Database;
            var ed = doc.Editor;
            var s = tableScale;

            var table = new Table();
            table.TableStyle = db.Tablestyle;
            // Six columns: point, side, distance, bearing, X and Y. The extra two rows hold the
            // title and the headers.
            table.SetSize(tableData.Count + 2, 6);
            table.SetRowHeight(.5 * s);
            table.SetColumnWidth(2 * s);
            table.Position = p;

            // Row 0 is the title and row 1 the header; data rows, where present, keep the 0.5 * s
            // height set above.
            table.Rows[0].Height = 2 * s;
            table.Rows[1].Height = 1.5 * s;
            if (table.Rows.Count > 2) table.Rows[2].Height = .5 * s;
            if (table.Rows.Count > 3) table.Rows[3].Height = .5 * s;
            if (table.Rows.Count > 4) table.Rows[4].Height = .5 * s;

            // The fixed widths sum to 53.5 * s and replace the uniform 2 * s width set just above.
            // Every size scales linearly with tableScale.
            table.Columns[0].Width = 4.5 * s;
            table.Columns[1].Width = 8 * s;
            table.Columns[2].Width = 8 * s;
            table.Columns[3].Width = 11 * s;
            table.Columns[4].Width = 11 * s;
            table.Columns[5].Width = 11 * s;

            // title and column headers
            table.Cells[0, 0].TextHeight = 1 * s;
            table.Cells[0, 0].Value = "Coordinates Table";
            table.Cells[0, 0].Alignment = CellAlignment.MiddleCenter;
            table.Cells[0, 0].BackgroundColor = Color.FromColorIndex(ColorMethod.ByAci, 30);

            table.Cells[1, 0].TextHeight = 1 * s;
            table.Cells[1, 0].Value = "Point";
            table.Cells[1, 0].Alignment = CellAlignment.MiddleCenter;
            table.Cells[1, 0].BackgroundColor = Color.FromColorIndex(ColorMethod.ByAci, 30);

            table.Cells[1, 1].TextHeight = 1 * s;
            table.Cells[1, 1].Value = "Side";
            table.Cells[1, 1].Alignment = CellAlignment.MiddleCenter;
            table.Cells[1, 1].BackgroundColor = Color.FromColorIndex(ColorMethod.ByAci, 30);

            table.Cells[1, 2].TextHeight = 1 * s;
            table.Cells[1, 2].Value = "Distance";
            table.Cells[1, 2].Alignment = CellAlignment.MiddleCenter;
            table.Cells[1, 2].BackgroundColor = Color.FromColorIndex(ColorMethod.ByAci, 30);

            table.Cells[1, 3].TextHeight = 1 * s;
            table.Cells[1, 3].Value = "Bearing";
            table.Cells[1, 3].Alignment = CellAlignment.MiddleCenter;
            table.Cells[1, 3].BackgroundColor = Color.FromColorIndex(ColorMethod.ByAci, 30);

            table.Cells[1, 4].TextHeight = 1 * s;
            table.Cells[1, 4].Value = "X";
            table.Cells[1, 4].Alignment = CellAlignment.MiddleCenter;
            table.Cells[1, 4].BackgroundColor = Color.FromColorIndex(ColorMethod.ByAci, 30);

            table.Cells[1, 5].TextHeight = 1 * s;
            table.Cells[1, 5].Value = "Y";
            table.Cells[1, 5].Alignment = CellAlignment.MiddleCenter;
            table.Cells[1, 5].BackgroundColor = Color.FromColorIndex(ColorMethod.ByAci, 30);

            // Data rows start below the title and header rows. rowIndx is still in use after the
            // loop, where it indexes the closing row.
            var rowIndx = 2;
            // The loop stops one short of Count because the last vertex's side wraps to point 1
            // and needs its own "n-1" label, which is written after the loop.
            for (int i = 0; i < tableData.Count - 1; i++)
            {
                // point number
                table.Cells[rowIndx, 0].TextHeight = 1 * s;
                table.Cells[rowIndx, 0].Value = string.Format("{0}", i + 1);
                table.Cells[rowIndx, 0].Alignment = CellAlignment.MiddleCenter;

                // side
                table.Cells[rowIndx, 1].TextHeight = 1 * s;
                table.Cells[rowIndx, 1].Value = string.Format("{0}-{1}", i + 1, i + 2);
                table.Cells[rowIndx, 1].Alignment = CellAlignment.MiddleCenter;

                // distance
                table.Cells[rowIndx, 2].TextHeight = 1 * s;
                Cell cell = table.Cells[rowIndx, 2];
                // Distances are always rounded to 2 decimals. Only the coordinates use cordPres.
                var ss = Math.Round(tableData[i].Item2, 2);
                cell.Value = ss;
                table.Cells[rowIndx, 2].Alignment = CellAlignment.MiddleCenter;

                // bearing
                table.Cells[rowIndx, 3].TextHeight = 1 * s;
                table.Cells[rowIndx, 3].Value = tableData[i].Item3;
                table.Cells[rowIndx, 3].Alignment = CellAlignment.MiddleCenter;

                // coordinates
                table.Cells[rowIndx, 4].TextHeight = 1 * s;
                Cell cellX = table.Cells[rowIndx, 4];
                var p1 = tableData[i].Item1;
                // cordPres must be between 0 and 15, or Math.Round throws
                // ArgumentOutOfRangeException.
                var x = Math.Round(p1.X, cordPres);
                cellX.Value = x;
                table.Cells[rowIndx, 4].Alignment = CellAlignment.MiddleCenter;

                table.Cells[rowIndx, 5].TextHeight = 1 * s;
                Cell cellY = table.Cells[rowIndx, 5];
                var p2 = tableData[i].Item1;
                var y = Math.Round(p2.Y, cordPres);
                cellY.Value = y;
                table.Cells[rowIndx, 5].Alignment = CellAlignment.MiddleCenter;

                rowIndx++;
            }

            // closing side
            var last = tableData.Last();

            table.Cells[rowIndx, 0].TextHeight = 1 * s;
            table.Cells[rowIndx, 0].Value = string.Format("{0}", tableData.Count);
            table.Cells[rowIndx, 0].Alignment = CellAlignment.MiddleCenter;

            table.Cells[rowIndx, 1].TextHeight = 1 * s;
            // The closing side is labelled from the last point back to point 1, for example "4-1"
            // for four points.
            table.Cells[rowIndx, 1].Value = string.Format("{0}-1", tableData.Count);
            table.Cells[rowIndx, 1].Alignment = CellAlignment.MiddleCenter;

            table.Cells[rowIndx, 2].TextHeight = 1 * s;
            Cell lastCell = table.Cells[rowIndx, 2];
            var lastDist = Math.Round(last.Item2, 2);
            lastCell.Value = lastDist;
            table.Cells[rowIndx, 2].Alignment = CellAlignment.MiddleCenter;

            table.Cells[rowIndx, 3].TextHeight = 1 * s;
            table.Cells[rowIndx, 3].Value = last.Item3;
            table.Cells[rowIndx, 3].Alignment = CellAlignment.MiddleCenter;

            table.Cells[rowIndx, 4].TextHeight = 1 * s;
            Cell lastCellX = table.Cells[rowIndx, 4];
            var lastX = Math.Round(last.Item1.X, cordPres);
            lastCellX.Value = lastX;
            table.Cells[rowIndx, 4].Alignment = CellAlignment.MiddleCenter;

            table.Cells[rowIndx, 5].TextHeight = 1 * s;
            Cell lastCellY = table.Cells[rowIndx, 5];
            var lastY = Math.Round(last.Item1.Y, cordPres);
            lastCellY.Value = lastY;
            table.Cells[rowIndx, 5].Alignment = CellAlignment.MiddleCenter;

            // The text style is applied to all cells at once after they are filled. It comes from
            // the id set by LBLUTM_AssureSettings, so that method must have run first.
            table.Cells.TextStyleId = TextStyleIds.LBL_TABLE_TSId;
            // The layout is generated before the table is added to model space, so the row heights
            // and column widths set above take effect.
            table.GenerateLayout();
            table.AddToModelSpace(Layers.LYR_LBL_TABLE, null);
        }

        /// <summary>
        /// Draws an arc-length dimension about center, from p1 to p2, with the arc passing through
        /// dimArcPt and the given text. The document is locked because the entity is written to the
        /// active drawing's model space. The text style comes from TextStyleIds.LBL_ANGDIM_TSId, as
        /// refreshed by LBLUTM_AssureSettings.
        /// </summary>
        public static void CreateAngularDimension(Point3d p1, Point3d p2, Point3d center, Point3d dimArcPt, ObjectId DimStyle, string text, string layer = "0")
        {
            var doc = AcadHelper.ActiveDocument;
            var db = doc.Database;
            using (doc.LockDocument())
            using (var trans = db.TransactionManager.StartTransaction())
            {
                var blockTable = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                var modelSpace = trans.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                var dim = new ArcDimension(center, p1, p2, dimArcPt, text, DimStyle);
                dim.TextStyleId = TextStyleIds.LBL_ANGDIM_TSId;
                dim.SetToLayer(layer);
                modelSpace.AppendEntity(dim);
                // The new entity has to be registered with the transaction after it is appended,
                // or it will not be committed with the drawing.
                trans.AddNewlyCreatedDBObject(dim, true);
                trans.Commit();
            }
        }

        /// <summary>
        /// Splits the angle by truncation. For example, 30.5125 gives degrees 30, then 0.5125 * 60
        /// = 30.75 gives minutes 30, then 0.75 * 60 = 45 gives "30::30::45.00". Seconds are always
        /// shown to two decimals, and the separators are the literal "::" text.
        /// </summary>
        public static string ConvertToDMS(double angle)
        {
            int degrees = (int)angle;
            double fractionalMinutes = (angle - degrees) * 60;
            int minutes = (int)fractionalMinutes;
            double seconds = (fractionalMinutes - minutes) * 60;
            return $"{degrees}::{minutes}::{seconds:F2}";
        }

        /// <summary>
        /// Pairs each vertex with the next, so n vertices give n - 1 segments, plus one wrap-around
        /// segment from the last vertex to the first when the polyline is closed. A closed polyline
        /// with a single vertex yields one segment from that vertex to itself.
        /// </summary>
        public static List<SPLine> GetSegmnets(Polyline pl)
        {
            var ls = new List<SPLine>();
            var p1 = pl.GetPoint3dAt(0);
            for (int i = 1; i < pl.NumberOfVertices; i += 1)
            {
                var p2 = pl.GetPoint3dAt(i);
                var l = new SPLine(p1, p2);
                ls.Add(l);
                // The end point of each segment becomes the start of the next, so consecutive
                // segments share endpoints.
                p1 = p2;
            }
            if (pl.Closed) ls.Add(new SPLine(pl.GetPoint3dAt(pl.NumberOfVertices - 1), pl.GetPoint3dAt(0)));
            return ls;
        }

        /// <summary>
        /// Each flag in the view model enables one label kind. For an enabled kind, the method
        /// ensures its layer, passing a status value (true when non-zero) and an ACI color cast to
        /// short. For the table and both dimension kinds, it rebuilds a text style with the default
        /// font and the chosen size, bold and italic settings. The returned ids go into the shared
        /// TextStyleIds, where the create methods in this class read them.
        /// </summary>
        public static void LBLUTM_AssureSettings(PolylineDimensionTable_VM vm)
        {
            var database = AcadHelper.CurrentDatabase;

            // The table flag covers both the table layer and the table text style used by
            // CreatePolylineDimensionTable.
            if (vm.ContourTable)
            {
                database.AssureLayer(Layers.LYR_LBL_TABLE, vm.TableStatus != 0, (short)vm.TableColor);

                TextStyleIds.LBL_TABLE_TSId = TextStyleManager.UpdateTextStyle
                (
                    ObjectsNMethods.GetStyle(TextStyles.LBL_TABLE_TS), StringLibrary.DEFAULT_FONT_NAME,
                    vm.LBTableBold != 0, vm.LBTableItalic != 0, 1, vm.TableTextSize
                );
            }

            if (vm.ContourDim)
            {
                database.AssureLayer(Layers.LYR_LBL_ANGDIM, vm.AngDimStatus != 0, (short)vm.AngDimColor);
                TextStyleIds.LBL_ANGDIM_TSId = TextStyleManager.UpdateTextStyle
                (
                    ObjectsNMethods.GetStyle(TextStyles.LBL_LINDIM_TS), StringLibrary.DEFAULT_FONT_NAME,
                    vm.LBAngDimBold != 0, vm.LBAngDimItalic != 0, 1, vm.AngDimTextSize
                );
            }

            if (vm.LineDim)
            {
                database.AssureLayer(Layers.LYR_LBL_LINDIM, vm.LinDimStatus != 0, (short)vm.LinDimColor);
                TextStyleIds.LBL_LINDIM_TSId = TextStyleManager.UpdateTextStyle
               (
                   ObjectsNMethods.GetStyle(TextStyles.LBL_ANGDIM_TS), StringLibrary.DEFAULT_FONT_NAME,
                   vm.LBLinDimBold != 0, vm.LBLinDimItalic != 0, 1, vm.LinDimTextSize
               );
            }

            // Vertex labels only need a layer here. No text style is refreshed for them.
            if (vm.ContourVertex) database.AssureLayer(Layers.LYR_LBL_VERTEX, vm.CVertexStatus != 0, (short)vm.CVertexColor);
        }

        /// <summary>
        /// Looks up a dimension style by name and creates it with fixed settings only when it is
        /// missing. An existing style is returned unchanged, so the settings below apply only on
        /// the first creation for a given drawing.
        /// </summary>
        public static ObjectId GetAngDimStyle(string dimStyleName)
        {
            var doc = AcadHelper.ActiveDocument;
            var db = doc.Database;
            var ed = doc.Editor;
            using (doc.LockDocument())
            using (var trans = db.TransactionManager.StartTransaction())
            {
                var dimStyle = (DimStyleTable)trans.GetObject(db.DimStyleTableId, OpenMode.ForRead);
                // The lookup path returns without committing. The transaction only read the table,
                // so nothing is lost.
                if (dimStyle.Has(dimStyleName)) return dimStyle[dimStyleName];
                else
                {
                    // The table was opened for read and has to be upgraded before a record can be
                    // added.
                    dimStyle.UpgradeOpen();
                    var dstr = new DimStyleTableRecord();
                    dstr.Name = dimStyleName;
                    dstr.Dimpost = "";
                    dstr.Dimclrd = Color.FromColorIndex(ColorMethod.ByAci, 1);
                    dstr.Dimclre = Color.FromColorIndex(ColorMethod.ByAci, 1);
                    dstr.Dimclrt = Color.FromColorIndex(ColorMethod.ByAci, 1);

                    dstr.Dimasz = 3;
                    dstr.Dimgap = 3;
                    dstr.Dimscale = 0.4;
                    dstr.Dimtad = 5;
                    dstr.Dimalt = false;
                    dstr.Dimtih = true;
                    dstr.Dimtix = true;
                    dstr.Dimtoh = true;

                    dstr.Dimadec = 0;
                    dstr.Dimsah = true;
                    dstr.Dimsd1 = true;
                    dstr.Dimse2 = true;
                    dstr.Dimtfill = 0;
                    dstr.Dimtix = true;
                    dstr.Dimtmove = 0;
                    dstr.Dimzin = 9;

                    // The record is added to the table first, and then registered with the
                    // transaction so that the commit persists it.
                    var ddt = dimStyle.Add(dstr);
                    trans.AddNewlyCreatedDBObject(dstr, true);
                    trans.Commit();
                    return ddt;
                }
            }
        }

        /// <summary>
        /// Ensures the angular-dimension text style exists, creating it with the default font if
        /// needed. It then adds a dimension style under styleName when that name is absent, makes
        /// the named style the database's current dimension style, and returns its id.
        /// </summary>
        public static ObjectId defineDimStyle(string styleName)
        {
            var doc = AcadHelper.ActiveDocument;
            var db = AcadHelper.CurrentDatabase;
            var ed = AcadHelper.ActiveEditor;
            ObjectId id = ObjectId.Null;

            using (doc.LockDocument())
            using (var trans = db.TransactionManager.StartTransaction())
            {
                var textStyleTable = (TextStyleTable)trans.GetObject(db.TextStyleTableId, OpenMode.ForRead);
                ObjectId textStyleId;

                // The text style is created only once per drawing. Later calls reuse the existing
                // record by name.
                if (textStyleTable.Has(TextStyles.LBL_ANGDIM_TS) == false)
                {
                    textStyleTable.UpgradeOpen();
                    var textStyleTableRecord = new TextStyleTableRecord();
                    textStyleTableRecord.Name = TextStyles.LBL_ANGDIM_TS;
                    var fd = new FontDescriptor(StringLibrary.DEFAULT_FONT_NAME, false, false, 1, 34);
                    textStyleTableRecord.Font = fd;
                    textStyleTable.Add(textStyleTableRecord);
                    trans.AddNewlyCreatedDBObject(textStyleTableRecord, true);
                    textStyleId = textStyleTableRecord.ObjectId;
                }
                else
                {
                    textStyleId = textStyleTable[TextStyles.LBL_ANGDIM_TS];
                }

                var dimStyle = (DimStyleTable)trans.GetObject(db.DimStyleTableId, OpenMode.ForWrite);
                // These settings are filled in on every call but reach the drawing only when
                // styleName does not exist yet. An existing style keeps its own values.
                var dimStyleTableRecord = new DimStyleTableRecord();
                dimStyleTableRecord.Dimpost = "";
                dimStyleTableRecord.Dimdec = 0;
                dimStyleTableRecord.Dimadec = 0;
                dimStyleTableRecord.Dimlunit = 1;
                dimStyleTableRecord.Dimasz = 0;
                dimStyleTableRecord.Dimcen = 1.5;
                dimStyleTableRecord.Dimclrd = Color.FromColorIndex(ColorMethod.ByBlock, 0);
                dimStyleTableRecord.Dimclre = Color.FromColorIndex(ColorMethod.ByBlock, 0);
                dimStyleTableRecord.Dimclrt = Color.FromColorIndex(ColorMethod.ByBlock, 0);
                dimStyleTableRecord.Dimexo = 0.625;
                dimStyleTableRecord.Dimgap = 0.09;
                dimStyleTableRecord.Dimscale = 0;
                dimStyleTableRecord.Dimtad = 0;
                dimStyleTableRecord.Dimdsep = '.';
                dimStyleTableRecord.Dimexe = 1.25;
                dimStyleTableRecord.Dimfxlen = 1;
                dimStyleTableRecord.Dimjust = 0;
                dimStyleTableRecord.Dimlfac = 1;
                dimStyleTableRecord.Dimsd1 = false;
                dimStyleTableRecord.Dimsd2 = false;
                dimStyleTableRecord.Dimse1 = false;
                dimStyleTableRecord.Dimse2 = false;
                dimStyleTableRecord.Dimsah = false;
                dimStyleTableRecord.Dimsoxd = false;
                dimStyleTableRecord.Dimtfill = 0;
                dimStyleTableRecord.Dimtih = false;
                dimStyleTableRecord.Dimtix = false;
                dimStyleTableRecord.Dimtoh = false;
                dimStyleTableRecord.Dimzin = 43;
                dimStyleTableRecord.Dimtxt = 0.18;
                dimStyleTableRecord.Dimtvp = 0;
                dimStyleTableRecord.Dimrnd = 0;
                dimStyleTableRecord.Dimtxsty = new ObjectId(IntPtr.Zero);
                dimStyleTableRecord.Dimldrblk = new ObjectId(IntPtr.Zero);

                var dimStyleTableRecord1 = dimStyleTableRecord;
                var dimStyleTableRecordId = ObjectId.Null;

                if (dimStyle.Has(styleName) == false)
                {
                    dimStyleTableRecord1.Name = styleName;
                    dimStyleTableRecordId = dimStyle.Add(dimStyleTableRecord1);
                    // add the new style to current doc
                    trans.AddNewlyCreatedDBObject(dimStyleTableRecord1, true);
                    // A newly added style becomes current immediately.
                    db.Dimstyle = dimStyleTableRecordId;
                }
                else
                {
                    dimStyleTableRecordId = dimStyle[styleName];
                }

                using (var dimStyleTableRecord2 = ((DimStyleTableRecord)trans.GetObject(dimStyleTableRecordId, OpenMode.ForWrite)))
                {
                    // In the existing-style branch, the prepared record was never added, so its
                    // ObjectId is Null and differs from any set current style. This makes the
                    // looked-up style current.
                    if (dimStyleTableRecord1.ObjectId != db.Dimstyle)
                    {
                        db.Dimstyle = dimStyleTableRecord2.ObjectId;
                    }
                }

                id = dimStyleTableRecordId;
                trans.Commit();
            }
            return id;
        }

        /// <summary>
        /// Builds an aligned dimension between two plan points, with the dimension line through p.
        /// All three points are flattened to Z = 0. SetDatabaseDefaults runs before the style and
        /// text style are assigned, so those explicit values override the defaults.
        /// </summary>
        public static void CreateAlignedDimension(Point2d pt1, Point2d pt2, Point3d p, ObjectId DimStyle, string layer = "0")
        {
            var doc = AcadHelper.ActiveDocument;
            var db = doc.Database;
            using (var trans = db.TransactionManager.StartTransaction())
            {
                var blockTable = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                var modelSpace = trans.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                var dim = new AlignedDimension();
                dim.SetDatabaseDefaults();
                dim.XLine1Point = new Point3d(pt1.X, pt1.Y, 0);
                dim.XLine2Point = new Point3d(pt2.X, pt2.Y, 0);
                dim.DimLinePoint = new Point3d(p.X, p.Y, 0);
                dim.DimensionStyle = DimStyle;
                // Linear dimension text uses the id refreshed by LBLUTM_AssureSettings under its
                // line-dimension option.
                dim.TextStyleId = TextStyleIds.LBL_LINDIM_TSId;
                dim.SetToLayer(layer);
                ObjectId dimId = modelSpace.AppendEntity(dim);
                trans.AddNewlyCreatedDBObject(dim, true);
                trans.Commit();
            }
        }

        /// <summary>
        /// Places the dimension line dist away from the segment by offsetting a temporary line and
        /// taking the offset's midpoint. For example, p1 (0,0), p2 (10,0) and dist 2 give a
        /// midpoint of (5,2) or (5,-2); the sign of dist picks the side. The style used is the
        /// shared DsId.
        /// </summary>
        public static void CreateDimension(Point3d p1, Point3d p2, double dist, string layer = "0")
        {
            var line = new Line(p1, p2).GetOffsetCurves(dist)[0] as Line;
            var pd = line.GetPointAtDist(line.Length / 2);
            CreateAlignedDimension(p1.toPoint2D(), p2.toPoint2D(), pd, DsId, layer);
            // The offset line is never added to the database, so it is disposed here once its
            // midpoint has been read.
            line.Dispose();
        }

        #endregion --- Methods
    }
}
