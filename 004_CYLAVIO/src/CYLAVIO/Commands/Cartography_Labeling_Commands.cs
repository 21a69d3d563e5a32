/*
 * Registers drawing commands that open grid, coordinate-label and polyline-dimension dialogs, plus
 * a helper that writes elevation and coordinate text from a spreadsheet. Each command checks the
 * license through SecurityManager and stops with a message when the result converts to zero. The
 * two grid commands also need a projection from ProjectionTool and call CheckDataingXData with the
 * grid XData application name. They then either read attributes from a selected grid block or take
 * two corner points, and pass the result to GridInputWindow. The polyline command shows its dialog
 * and then runs LBLUTM_Analysis. The static LBLUTM_ fields take their starting values from the
 * settings classes when this type is initialized.
 */
using System;
using System.Collections.Generic;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using LanlaZa.EditorInput;
using Teigha.Geometry;
using CYLAVIO.Settings;
using CYLAVIO.Views.Cartography_Views;
using Drawing = System.Drawing;
using System.Windows;
using Microsoft.VisualBasic;
using OpenMode = Teigha.DatabaseServices.OpenMode;
using Point3d = Teigha.Geometry.Point3d;
using Vector3d = Teigha.Geometry.Vector3d;
using FreeImageAPI.Plugins;

#pragma warning disable 1591
namespace CYLAVIO.Commands
{
    #region Art
    public class Cartography_Labeling_Commands
    {
        /// <summary>
        /// Static initializers copy the setting values as they are at type initialization, so a
        /// later change to LBLUTM_Data reaches these fields only if something assigns them again.
        /// </summary>
        public static double LBLUTM_dimRad = LBLUTM_Data.dimRad;
        public static double LBLUTM_circleRad = LBLUTM_Data.circleRad;
        public static double LBLUTM_textHeight = LBLUTM_Data.textHeight;
        public static double LBLUTM_TableScale = LBLUTM_Data.TableScale;
        public static int LBLUTM_CoordinatesPrecision = LBLUTM_PrecisionData.CoordinatesPrecision;
        public static int LBLUTM_DimensionPrecision = LBLUTM_PrecisionData.DimensionPrecision;
        public static bool LBLUTM_CreateDimensions = LBLUTM_CheckData.CreateDimensions;
        public static bool LBLUTM_CreateAngularDimensions = LBLUTM_CheckData.CreateAngularDimensions;
        public static bool LBLUTM_ShowArea = LBLUTM_CheckData.ShowArea;
        public static bool LBLUTM_ShowPerimeter = LBLUTM_CheckData.ShowPerimeter;
        public static bool LBLUTM_bVertex = LBLUTM_CheckData.bVertex;
        public static bool LBLUTM_bLinearDim = LBLUTM_CheckData.bLinearDim;
        public static bool LBLUTM_bAngularDim = LBLUTM_CheckData.bAngularDim;
        public static bool LBLUTM_bInsertTable = LBLUTM_CheckData.bInsertTable;

        #region Cartography commands
        #region Modify Grid
        /// <summary>
        /// Edits an existing grid: it reads the selected grid block's XData into a dictionary and
        /// opens GridInputWindow on it.
        /// </summary>
        [CommandMethod("CYLAVIO", "MGRID_SP", null, CommandFlags.UsePickSet, null, "https://help.example/cylavio/docs/spcadhelp/cartography/cgrid/", "Modify Grid")]
        public void ModifyGridInput()
        {
            Document doc = Session.CurrentDocument;
            Editor ed = doc.Editor;
            var db = doc.Database;
            // The license check comes before any prompt, so an invalid license ends the command
            // without touching the drawing.
            if (Convert.ToInt32(SecurityManager.Validity(EntryPoint.LicenseKey)) == DefaultValues.Zero) { ed.WriteMessage(EntryPoint.readLangValue("Invalid License")); return; }

            var (projection, lannodex) = ProjectionTool.GetProjectionAndUnit(doc);
            // Without a projection no grid coordinates can be worked out, so the user is told why
            // and the command ends.
            if (projection == null) { MessageBox.Show(EntryPoint.readLangValue(" No OverlayLANNODEX/map/wms/wmts/wfs layer") + "\r\n" + EntryPoint.readLangValue("Message")); return; }

            // Prompt for grid handle
            ObjectId gridRef = ProjectionTool.SelectGrid(ed);
            // ObjectId.Null means the selection gave no grid, and the command ends here.
            if (gridRef == ObjectId.Null) return;
            ProjectionTool.CheckDataingXData(XdataApps.carto_GRID_XDataAppName);
            Dictionary<string, string> dicAttribute = new Dictionary<string, string>();
            // The transaction only reads the block; the dictionary it fills stays valid after
            // Commit ends the transaction.
            using (Transaction blkTree = db.TransactionManager.StartTransaction())
            {
                BlockReference br = blkTree.GetObject(gridRef, OpenMode.ForRead) as BlockReference;
                dicAttribute = ProjectionTool.getXdatainDetail(br);
                blkTree.Commit();

            }
            // The window gets gridRef along with the attributes, so it can act on the same block
            // that was read.
            GridInputWindow input = new GridInputWindow(dicAttribute, projection, lannodex, gridRef);
            bool? isWork = input.ShowDialog();
        }
        /// <summary>
        /// Creates a new grid: the user picks a map area as two corners, and GridInputWindow opens
        /// with those points.
        /// </summary>
        [CommandMethod("CYLAVIO", "CGRID_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/cartography/cgrid/", "Modify Grid")]
        public void ShowGridInput()
        {
            Document doc = Session.CurrentDocument;
            Editor ed = doc.Editor;
            var db = doc.Database;
            if (Convert.ToInt32(SecurityManager.Validity(EntryPoint.LicenseKey)) == DefaultValues.Zero) { ed.WriteMessage(EntryPoint.readLangValue("Invalid License")); return; }

            var (projection, lannodex) = ProjectionTool.GetProjectionAndUnit(doc);
            if (projection == null) { MessageBox.Show(EntryPoint.readLangValue(" No OverlayLANNODEX/map/wms/wmts/wfs layer") + "\r\n" + EntryPoint.readLangValue("Message")); return; }
            ProjectionTool.CheckDataingXData(XdataApps.carto_GRID_XDataAppName);
            // Get start point
            var getStart = new PromptPointOptions(EntryPoint.readLangValue("Select start point of map area on your model:"));
            var startPt = ed.GetPoint(getStart);
            if (startPt.Status != PromptStatus.OK)
                return;

            // Get end point
            var getEnd = new PromptCornerOptions(EntryPoint.readLangValue("Select other corner point:"), startPt.Value);
            var endPt = ed.GetPoint(getEnd);
            if (endPt.Status != PromptStatus.OK)
                return;
            var start = startPt.Value;
            var end = endPt.Value;

            // This constructor takes two corner points, while the edit command uses the one that
            // takes attributes and a grid ObjectId.
            var input = new GridInputWindow(start, end, projection, lannodex);
            bool? execDialog = input.ShowDialog();
        }
        #endregion

        /// <summary>
        /// Not registered as a command. It asks for a spreadsheet path with InputBox, and an empty
        /// answer, which is also what Cancel returns, ends it before any file is read.
        /// </summary>
        public static void ReadPointsAndCreateLabels()
        {
            Document doc = Session.CurrentDocument;
            var db = doc.Database;
            Editor ed = doc.Editor;
            string path = Interaction.InputBox("Excel file path:", "", "");
            if (path == "") { return; }
            var points = ExcelReader.ExcelReader.Get_DataFromExcel(path);
            double textheight = DefaultValues.GridTextSize;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord modelSpace = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                foreach (var pt in points)
                {
                    // Z is shown with two decimals, so 12.5 becomes "12.50"; the decimal separator
                    // follows the current culture.
                    var groundHeight = Convert.ToDouble(pt.Z);
                    string tText = groundHeight.ToString("0.00");

                    DBText txt = new DBText();
                    // Middle vertical mode centres the elevation text on the point, so the
                    // coordinate text below it hangs from one text height under the point.
                    txt.VerticalMode = TextVerticalMode.TextVerticalMid;
                    txt.Position = pt;
                    txt.TextString = tText;
                    txt.Height = textheight;
                    ObjectId Id = modelSpace.AppendEntity(txt);
                    tr.AddNewlyCreatedDBObject(txt, true);
                    //----------------------//
                    //create text coordinate//
                    string coordString = EntryPoint.readLangValue(" Coordinates ") + "(" + Math.Round(pt.X, 3) + ", " + Math.Round(pt.Y, 3) + ", " + Math.Round(pt.Z, 3) + "m";

                    // Each coordinate is rounded to three decimals before joining, so X =
                    // 500123.4567 appears as 500123.457.
                    DBText txt2 = new DBText();
                    txt2.VerticalMode = TextVerticalMode.TextTop;
                    // The coordinate text hangs from a point one elevation text height below the
                    // point, so it sits under the elevation text instead of over it.
                    txt2.Position = pt - Vector3d.YAxis * textheight;
                    txt2.TextString = coordString;
                    // The coordinate text height is the grid text size times the
                    // LBLUTM_CoordinatesTextHeight factor.
                    txt2.Height = textheight * DefaultValues.LBLUTM_CoordinatesTextHeight;
                    ObjectId Id2 = modelSpace.AppendEntity(txt2);
                    tr.AddNewlyCreatedDBObject(txt2, true);

                }

                // One commit covers every point, so if the loop throws, none of the labels are
                // added.
                tr.Commit();
            }
        }

        #region Display Coordinate
        /// <summary>
        /// Only checks the license and opens the coordinate label dialog, which does all further
        /// work.
        /// </summary>
        [CommandMethod("CYLAVIO", "COORDLABEL_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/cartography/coordlabel/", "Modify Grid")]
        public void ShowCoordinateLabelDialog()
        {
            Document doc = Session.CurrentDocument;
            Editor ed = doc.Editor;
            if (Convert.ToInt32(SecurityManager.Validity(EntryPoint.LicenseKey)) == DefaultValues.Zero) { ed.WriteMessage(EntryPoint.readLangValue("Invalid License")); return; }
            var view = new CoordinateLabel_View();
            var result = view.ShowDialog();
        }

        #endregion

        #region Dimension All Polyline
        /// <summary>
        /// LBLUTM_Analysis.Run is called after the dialog closes, whatever ShowDialog returns.
        /// </summary>
        [CommandMethod("CYLAVIO", "LBLUTM_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/cartography/lblutm/", "Modify Grid")]
        public static void DimensionPolyline()
        {
            Document doc = Session.CurrentDocument;
            var db = doc.Database;
            Editor ed = doc.Editor;
            if (Convert.ToInt32(SecurityManager.Validity(EntryPoint.LicenseKey)) == DefaultValues.Zero) { ed.WriteMessage(EntryPoint.readLangValue("Invalid License")); return; }
            var view = new PolylineDimensionTable_View();
            var result = view.ShowDialog();

            LBLUTM_Analysis.Run();

        }
        #endregion

        #endregion
    }
    #endregion
}
#pragma warning restore
