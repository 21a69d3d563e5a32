/*
 * Lets the user pick a point in the active drawing, transforms its X/Y through the form's
 * projections, prints the coordinates to the editor command line, and offers to open a map at that
 * point. The handler returns early when no source projection is set or the point prompt is not
 * accepted. With a target projection it prints source and target results; otherwise it transforms
 * the source projection onto itself. On a Yes answer, and only if a path was found, it writes a
 * query to a temp file and starts that path with the file. Dispose releases the designer
 * components.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using CYLAVIO.Models;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.Views;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Application = LanlaZa.ApplicationServices.Application;
using DialogResult = System.Windows.Forms.DialogResult;
using Point3d = Teigha.Geometry.Point3d;

namespace CYLAVIO.Views.CRS_Views;

public partial class TrackCoord_Form : UserControl
{
    private void HandleCoordinateRequest(object sender, EventArgs e)
    {
        // Without a source projection there is nothing to transform, so the handler exits before
        // prompting.
        if (sPrj == null)
        {
            return;
        }

        var activeDocument = Application.DocumentManager.MdiActiveDocument;
        var editor = activeDocument.Editor;
        PromptPointOptions promptOptions = new PromptPointOptions(CYLAVIO.Resources.Language._getPoint);
        PromptPointResult getPoint = editor.GetPoint(promptOptions);
        
        // A cancelled or otherwise non-OK prompt ends the handler with nothing printed.
        if (getPoint.Status != PromptStatus.OK)
        {
            return;
        }
        Point3d pointToTransform = getPoint.Value;
        
        // Only X and Y are passed on; the picked point's Z is dropped.
        projXY pointXY = new projXY(pointToTransform.X, pointToTransform.Y);
        var sresult = "";
        
        if (tPrj != null)
        {
            var (_, text) = Transformations.TransformPrj(sPrj, tPrj, pointXY, SourceLannodex, TargetLannodex); 
            // The text is read by position: source X/Y at 0–1, source lat/long at 2–5, target X/Y
            // at 6–7, target lat/long at 8–11.
            string[] values = text.Split(' ');
            // With DecimalCount 2, entries 1234.5678 and 98.7654 print as "1234.57 + 98.77".
            sresult = $"{sName}{Environment.NewLine}{Math.Round(double.Parse(values[0]), DecimalCount)} + {Math.Round(double.Parse(values[1]), DecimalCount)}{Environment.NewLine}";

            if (showLatLong)
            {
                // When llFormat is 0, entries 2 and 4 are printed as given; otherwise entries 3
                // and 5 are parsed and passed to ControlAdder.GetDouble with DecimalCount.
                string svalue1 = llFormat == 0 ? values[2] : ControlAdder.GetDouble(double.Parse(values[3]), DecimalCount);
                string svalue2 = llFormat == 0 ? values[4] : ControlAdder.GetDouble(double.Parse(values[5]), DecimalCount);
                sresult = $"{sresult}{svalue1}" + " + " + $"{svalue2}" + Environment.NewLine + Environment.NewLine;
            }
            
            sresult = $"{sresult}{tName}{Environment.NewLine}{Math.Round(double.Parse(values[6]), DecimalCount)} + {Math.Round(double.Parse(values[7]), DecimalCount)}{Environment.NewLine}";
            if (showLatLong)
            {
                string svalue1 = llFormat == 0 ? values[8] : ControlAdder.GetDouble(double.Parse(values[9]), DecimalCount);
                string svalue2 = llFormat == 0 ? values[10] : ControlAdder.GetDouble(double.Parse(values[11]), DecimalCount);
                sresult = $"{sresult}{svalue1}" + " + " + $"{svalue2}" + Environment.NewLine;
            }
        }
        else
        {
            // Using the source projection on both sides keeps the same layout, so indices 0–5 are
            // read as in the branch above.
            var (_, text) = Transformations.TransformPrj(sPrj, sPrj, pointXY, SourceLannodex, SourceLannodex); 
            string[] values = text.Split(' ');
            // The sName field is overwritten here, so later output uses the projection's name.
            sName = sPrj.Name;
            sresult = $"{sName} : {SourceLannodex} {Environment.NewLine}{Math.Round(double.Parse(values[0]), DecimalCount)} + {Math.Round(double.Parse(values[1]), DecimalCount)}{Environment.NewLine}";
            
            if (showLatLong)
            {
                string svalue1 = llFormat == 0 ? values[2] : ControlAdder.GetDouble(double.Parse(values[3]), DecimalCount);
                string svalue2 = llFormat == 0 ? values[4] : ControlAdder.GetDouble(double.Parse(values[5]), DecimalCount);
                sresult = $"{sresult}{svalue1}" + " + " + $"{svalue2}" + Environment.NewLine + Environment.NewLine;
            }
        }
        editor.WriteMessage("\n");
        editor.WriteMessage(sresult + "\n");
        // The path is looked up before the question, whatever the answer.
        string file = FindFirstExistingPath();
        DialogResult dialogue = MessageBox.Show(CYLAVIO.Resources.Language._openMap, @"XY:LL,LL",
            MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        if (dialogue == DialogResult.Yes)
        {
            try
            {
                // When no path is found, answering Yes does nothing further.
                if (file != null)
                {
                    LatLon latLon = Transformations.CalculateLL(pointXY, sPrj, SourceLannodex);
                    double latitude = latLon.lat;
                    double longitude = latLon.lon;
                    // The invariant culture keeps a dot as decimal separator, giving e.g.
                    // "?q=48.1,11.5".
                    var text = string.Format(CultureInfo.InvariantCulture, "?q={0},{1}", latitude, longitude);
                    // The same temp file name is reused and overwritten on each run.
                    string htmlPath = Path.Combine(Path.GetTempPath(), "html.html");
                    File.WriteAllText(htmlPath, text);
                    // The path is quoted so a temp folder with spaces stays one argument.
                    Process process = Process.Start(file, "\"" + htmlPath + "\"");
                    ControlAdder.SendMessage(CYLAVIO.Resources.Language.tracker_openMap);
                }
            }
            catch (Exception ex)
            {
                // Any failure in the calculation, file write or process start is shown with its
                // exception message.
                DialogResult dialogResult = MessageBox.Show(CYLAVIO.Resources.Language.couldNot + ex.Message, CYLAVIO.Resources.Language.files, MessageBoxButtons.OK, MessageBoxIcon.Question);
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
}
