/*
 * Coordinate-system commands for the active drawing, each of which first stops with an editor
 * message when the license key is zero. ReportLineScale reads the drawing's coordinate system,
 * takes a line and prints the ratio of its planar length to the projection's averaged distance
 * value at its ends. UNCS_SP and ACS_SP share one xrecord addressed by the same two message keys:
 * UNCS_SP deletes it after a dropdown confirmation, and ACS_SP opens the assign dialog, empty or
 * pre-filled from it. CTC_SP only opens the coordinate conversion dialog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Teigha.BoundaryRepresentation;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO;
using CYLAVIO.Extensions;
using CYLAVIO.Helpers;
using CYLAVIO.Models;
using WinForm = System.Windows.Forms;

namespace Singletons
{
    internal partial class RasterImportCommands
    {
        Teigha.DatabaseServices.DBObjectCollection entities = null;

        public static void ReportLineScale()
        {
            LanlaZa.ApplicationServices.Document doc = Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = doc.Database;
            Editor ed = doc.Editor;

            // A zero key ends the command here, before the drawing is read or changed; the other
            // three commands repeat this check.
            if (EntryPoint.LicenseKey == 0)
            {
                ed.WriteMessage(MessageHandler.Get("23821") + MessageHandler.Get("23907"));
                return;
            }

            // A null projection means the drawing has no coordinate system, so the user is sent to
            // choose one and nothing is measured.
            var (proj, unitMeasure, crsName) = Misc.getCoordinateSystem(doc);
            if (proj == null)
            {
                Misc.selectcurent(MessageHandler.Get("23966"));
                return;
            }

            // A null result means no line was obtained, so the command ends without output.
            Line aa = GetCoordinates();

            if (aa == null)
                return;

            Point3d po1 = aa.StartPoint;
            Point3d po2 = aa.EndPoint;

            var dist1 = proj.CalcDistance(po1.X, po1.Y, po1.Z);
            var dist2 = proj.CalcDistance(po2.X, po2.Y, po2.Z);
            // The value is taken at both endpoints and averaged, e.g. 0.9996 and 1.0004 give 1.0.
            var dist = (dist1 + dist2) / 2;

            // Only X and Y are used, so Z differences do not lengthen the line; e.g. (0,0) to
            // (3,4) is 5, and divided by an average of 2 it prints 2.5.
            var wordDist = (new Point2d(po1.X, po1.Y).GetDistanceTo(new Point2d(po2.X, po2.Y)) / dist);
            ed.WriteMessage(@"Scale = " + wordDist + ", LANNODEX = " + unitMeasure + MessageHandler.Get("30298"));
        }

        [CommandMethod("CYLAVIO", "UNCS_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/coordinate-systems/uncs/", "Import Raster Image")]
        public static void RunUncsCommand()
        {
            LanlaZa.ApplicationServices.Document doc = Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = doc.Database;
            Editor ed = doc.Editor;

            if (EntryPoint.LicenseKey == 0)
            {
                ed.WriteMessage(MessageHandler.Get("23821") + MessageHandler.Get("23907"));
                return;
            }

            Teigha.DatabaseServices.ResultBuffer rb =
                doc.GetXrecord(MessageHandler.Get("23940"), MessageHandler.Get("23959"));
            // With no stored record there is nothing to remove, so the user is prompted to choose
            // a coordinate system instead.
            if (rb == null)
            {
                Misc.selectcurent(MessageHandler.Get("23966"));
            }
            else
            {
                bool saveconfig = false;
                var list = new List<string>();
                list.Add(MessageHandler.Get("159937"));
                list.Add(MessageHandler.Get("159950"));
                var res = Misc.askFromDropDown(ed, MessageHandler.Get("23821") + MessageHandler.Get("182577"), list, 10);

                // A null answer is a cancelled prompt, which returns before finishCommand.
                if (res == null) return;

                // Only the first option counts as confirmation; any other answer leaves the stored
                // metadata in place.
                saveconfig = (res == MessageHandler.Get("159937"));

                if (saveconfig == true)
                {
                    doc.RemoveMetadata(MessageHandler.Get("23940"),
                            MessageHandler.Get("23959"));

                    ed.WriteMessage(MessageHandler.Get("23821") + MessageHandler.Get("182600"));
                }
            }

            // Reached both when no record existed and after any answer other than cancel.
            Misc.finishCommand();
        }

        [CommandMethod("CYLAVIO", "ACS_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/coordinate-systems/acs/", "Import Raster Image")]
        public static void RunAcsCommand()
        {
            LanlaZa.ApplicationServices.Document doc = Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = doc.Database;
            Editor ed = doc.Editor;

            if (EntryPoint.LicenseKey == 0)
            {
                ed.WriteMessage(MessageHandler.Get("23821") + MessageHandler.Get("23907"));
                return;
            }

            DataTable srsData = BlockExporter.LoadLookupTable();

            Teigha.DatabaseServices.ResultBuffer rb =
                  doc.GetXrecord(MessageHandler.Get("23940"), MessageHandler.Get("23959"));
            // Without a record the dialog opens unfilled, using the constructor that takes a flag.
            if (rb == null)
            {

                var CRS_View = new CYLAVIO.Views.CRS_Views.assignCRSView(MessageHandler.Get("182623"), false);
                var resyult = CRS_View.ShowDialog();
            }
            else
            {
                var allValues = rb.AsArray();
                // Element 2 is split on hyphens, e.g. "ABC-m" gives "ABC" and "m"; a name that
                // itself contains a hyphen keeps only its first part.
                string crs = allValues[2].Value.ToString().Split(new char[] { '-' })[0];
                string lannodex = allValues[2].Value.ToString().Split(new char[] { '-' })[1];

                UnitLANNODEX unitMeasureInMeter;

                // The optional element 3 holds a unit name in segment 1 and a factor in segment 2,
                // parsed with the current culture.
                if (allValues.Length > 3)
                {
                    string rest2 = allValues[3].Value.ToString().Split(new char[] { '-' })[1];
                    double durationVal = Convert.ToDouble(allValues[3].Value.ToString().Split(new char[] { '-' })[2]);
                    unitMeasureInMeter = new UnitLANNODEX(rest2, durationVal);
                }
                else
                {
                    // Drawings without that element get a default unit with factor 1.
                    unitMeasureInMeter = new UnitLANNODEX("no", 1);
                }

                var CRS_View = new CYLAVIO.Views.CRS_Views.assignCRSView(MessageHandler.Get("182644"), crs, lannodex, unitMeasureInMeter);
                var resyult = CRS_View.ShowDialog();

            }


        }

        [CommandMethod("CYLAVIO", "CTC_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/coordinate-systems/ctc/", "Import Raster Image")]
        public static void RunCtcCommand()
        {
            LanlaZa.ApplicationServices.Document doc = Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = doc.Database;
            Editor ed = doc.Editor;

            if (EntryPoint.LicenseKey == 0)
            {
                ed.WriteMessage(MessageHandler.Get("23821") + MessageHandler.Get("23907"));
                return;
            }


            // Unlike ACS_SP this does not read the stored record; the dialog is shown modally and
            // its result is not used.
            CYLAVIO.Views.CRS_Views.CoordsConvert_View makeChange = new CYLAVIO.Views.CRS_Views.CoordsConvert_View();
            makeChange.ShowDialog();

        }

    }
}
