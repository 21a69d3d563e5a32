/*
 * Lets the user build, edit, import and export a list of control-point pairs held in the view
 * model's GeodeticTransformedPoints collection. Each pair comes from a line dragged with the line
 * jig: its start becomes the source coordinate and its end the destination. While picking,
 * re-picking or zooming, the existing pairs are drawn as transient graphics. The objects behind
 * those graphics are gathered in dBObjectCollection, so that ClearTransients can erase and dispose
 * them afterwards. After picking, repicking, importing, deleting or toggling the checkbox, the
 * view model's static GetMyLatLong is called with the view model. Screen work runs inside an
 * editor user interaction started on this window and disposed in a finally block.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.ViewModels.CRS_VMs;
using Singletons;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Extensions;
using Teigha.GraphicsInterface;
using Application = LanlaZa.ApplicationServices.Application;

namespace CYLAVIO.Views.CRS_Views
{
    /// <summary>
    /// Interaction logic for CTRANS_New_View.xaml
    /// </summary>
    public partial class CTRANS_New_View : Window
    {
        /// <summary>
        /// View model bound as DataContext; it owns the point list, Transform and CloseAction used
        /// by this window.
        /// </summary>
        private CTRANS_New_VM cRSTransToolsVM;
        /// <summary>
        /// Captured once when the window is created; every add and erase in this window goes
        /// through this same manager.
        /// </summary>
        private TransientManager tsm = TransientManager.CurrentTransientManager;
        /// <summary>
        /// Empty viewport list handed to every AddTransient and EraseTransient call, so erasing
        /// uses the same instance that adding used.
        /// </summary>
        IntegerCollection ic = new IntegerCollection();
        /// <summary>
        /// Objects currently shown as transients. It is replaced by a new collection at the start
        /// of each drawing method and read by ClearTransients; it stays null until the first
        /// drawing.
        /// </summary>
        private DBObjectCollection dBObjectCollection = null;
        /// <summary>
        /// Fills the captions from the string table, then builds the view model from the given
        /// object ids and binds it. CloseAction is set to this window's Close only when the view
        /// model has none yet, which lets the view model close the window. The OK button calls
        /// Transform directly from code rather than through a XAML handler.
        /// </summary>
        public CTRANS_New_View(ObjectIdCollection ids)
        {
            InitializeComponent();

            Title = StringTable.ReadInternedString(55404);
            xLabel.Content = StringTable.ReadInternedString(55429);
            yLabel.Content = StringTable.ReadInternedString(55452);
            showGcpsCheckBox.Content = StringTable.ReadInternedString(55475);
            okButton.Content = StringTable.ReadInternedString(33642);
            closeButton.Content = StringTable.ReadInternedString(33653);
            cRSTransToolsVM = new CTRANS_New_VM(ids);
            DataContext = cRSTransToolsVM;
            if (cRSTransToolsVM.CloseAction == null) cRSTransToolsVM.CloseAction = new Action(Close);
            okButton.Click += (s, e) => cRSTransToolsVM.Transform();
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Draws the pairs already in the list, then lets the user drag new ones until the jig is
        /// cancelled. Each new pair is appended to the view model list with the next number, and
        /// the list is then recomputed.
        /// </summary>
        private void getGCPsOnScreen(object sender, RoutedEventArgs e)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            Database db = doc.Database;
            // The interaction is ended on the normal path and always disposed in finally, even if
            // the jig or drawing throws.
            EditorUserInteraction userInteraction = ed.StartUserInteraction(this);
            try
            {
                ed.WriteMessage(StringTable.ReadInternedString(24217));
                List<DatumPoint> geodeticTransformedPoints = new List<DatumPoint>();
                dBObjectCollection = new DBObjectCollection();
                bool keepPicking = true;
                // Numbering continues after the existing count: with 3 pairs listed, the first new
                // pick is labelled 4, the next 5, and so on.
                int counter = cRSTransToolsVM.GeodeticTransformedPoints.Count + 1;
                // Fixed marker size in drawing units: circles get radius 1 and labels height 0.5
                // (s / 2.0), whatever the zoom level.
                double s = 1.0;
                // Each stored pair is redrawn with Longitude/Latitude as the start (red circle,
                // number label) and TrueLong/TrueLat as the end (green circle), joined by a line.
                foreach (var point in cRSTransToolsVM.GeodeticTransformedPoints)
                {
                    Line line = new Line(new Point3d(point.Longitude, point.Latitude, 0.0),
                        new Point3d(point.TrueLong, point.TrueLat, 0.0));
                    line.ColorIndex = 2;
                    int l = dBObjectCollection.Add(line);
                    Circle cirCoord = new Circle(line.StartPoint, Vector3d.ZAxis, s);
                    cirCoord.Color = Color.FromRgb(255, 0, 0);
                    int cx = dBObjectCollection.Add(cirCoord);
                    Circle fromCoord = new Circle(line.EndPoint, Vector3d.ZAxis, s);
                    fromCoord.Color = Color.FromRgb(0, 255, 0);
                    int fc = dBObjectCollection.Add(fromCoord);
                    DBText text = new DBText();
                    text.Position = line.StartPoint;
                    text.Height = s / 2.0;
                    text.TextString = point.GCPnumber.ToString();
                    DBText text3 = text;
                    text3.ColorIndex = 7;
                    int tp = dBObjectCollection.Add(text3);
                    // All four objects are added in Main mode with the shared ic. Because each one
                    // is also in dBObjectCollection, ClearTransients can erase them one by one.
                    tsm.AddTransient(cirCoord, TransientDrawingMode.Main, 128, ic);
                    tsm.AddTransient(fromCoord, TransientDrawingMode.Main, 128, ic);
                    tsm.AddTransient(line, TransientDrawingMode.Main, 128, ic);
                    tsm.AddTransient(text3, TransientDrawingMode.Main, 128, ic);
                }
                // Picks control points one after another. The loop stops only when
                // the line jig returns null, because keepPicking is set to false only there. Every
                // picked line is recorded, so cancelling never drops a point that was already
                // picked.
                do
                {
                    // Returns the dragged line, or null when the user ends picking.
                    Line line = CYLAVIO.JIGS.LineJigger.Jig();
                    if (line == null)
                    {
                        keepPicking = false;
                        break;
                    }
                    // New picks get the same markers as existing pairs: a red circle at the start,
                    // a green one at the end, and the number at the start.
                    Circle cirCoord = new Circle(line.StartPoint, Vector3d.ZAxis, s);
                    cirCoord.Color = Color.FromRgb(
255, 0, 0);
                    int cx = dBObjectCollection.Add(cirCoord);
                    Circle fromCoord = new Circle(line.EndPoint, Vector3d.ZAxis, s);
                    fromCoord.Color = Color.FromRgb(
0, 255, 0);
                    int fc = dBObjectCollection.Add(fromCoord);
                    line.ColorIndex = 2;
                    int l = dBObjectCollection.Add(line);
                    DBText text = new DBText();
                    text.Position = line.StartPoint;
                    text.Height = s / 2.0;
                    text.TextString = counter.ToString();
                    DBText text1 = text;
                    text1.ColorIndex = 7;
                    int t1 = dBObjectCollection.Add(text1);
                    tsm.AddTransient(cirCoord, TransientDrawingMode.Main, 128, ic);
                    tsm.AddTransient(fromCoord, TransientDrawingMode.Main, 128, ic);
                    tsm.AddTransient(line, TransientDrawingMode.Main, 128, ic);
                    tsm.AddTransient(text1, TransientDrawingMode.Main, 128, ic);
                    var gcpNum = counter;
                    // Only X and Y of the picked ends reach the DatumPoint; the Z values are not
                    // passed on.
                    var sourcePt = new Point3d(line.StartPoint.X, line.StartPoint.Y, line.StartPoint.Z);
                    var destinationPt = new Point3d(line.EndPoint.X, line.EndPoint.Y, line.EndPoint.Z);
                    var transformedPoint = new DatumPoint(gcpNum, sourcePt.X, sourcePt.Y, destinationPt.X, destinationPt.Y,
                        false);
                    geodeticTransformedPoints.Add(transformedPoint);
                    cRSTransToolsVM.GeodeticTransformedPoints.Add(transformedPoint);
                    counter++;
                } while (keepPicking);
                // Once picking stops, the view model is recomputed before the transients are
                // erased. The editor is then regenerated so no temporary graphics stay on screen.
                CTRANS_New_VM.GetMyLatLong(cRSTransToolsVM);
                ClearTransients();
                ed.Regen();
                userInteraction.End();
            }
            finally
            {
                if (userInteraction != null) userInteraction.Dispose();
            }
        }
        /// <summary>
        /// Erases each collected object from the transient display and disposes it. It does nothing
        /// when no drawing method has run yet, because the collection is still null.
        /// </summary>
        private void ClearTransients()
        {
            if (dBObjectCollection != null)
            {
                foreach (DBObject dbObject in dBObjectCollection)
                {
                    bool erase = tsm.EraseTransient(dbObject, ic);
                    dbObject.Dispose();
                }
            }
        }
        /// <summary>
        /// Writes a copy of the current list to a CSV path chosen by the user. It returns without
        /// writing when the list is empty or when the save dialog gives null or an empty path.
        /// </summary>
        private void ExportPoints(object sender, RoutedEventArgs e)
        {
            List<DatumPoint> points = cRSTransToolsVM.GeodeticTransformedPoints.ToList();
            if (points.Count == 0) return;
            string file = Util.GetSaveFilePath(Properties.Resources.CSVFilter, "");
            if (file == null || file == "") return;
            GeometryHelpers.WriteDatumPointsToFile(points, file);
        }

        /// <summary>
        /// Loads pairs from a chosen CSV file. If the reader returns null, an error is reported and
        /// the current list stays as it was. Otherwise the list is fully replaced rather than
        /// merged, then recomputed.
        /// </summary>
        private void ImportPoints(object sender, RoutedEventArgs e)
        {
            string file;
            // Cancelling the dialog yields an empty path, which the next check turns into an early
            // return.
            using (var dialog = new System.Windows.Forms.OpenFileDialog { Title = Properties.Resources.SaveFileCSV, Filter = Properties.Resources.OpenFilter })
                file = dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.FileName : "";
            if (file == null || file == "") return;
            var gcps = BlockExporter.ReadDatumPoints(file);
            if (gcps == null)
            {
                SlotHolder046.ReportError(Properties.Resources.NotValidCSV);
            }
            else
            {
                cRSTransToolsVM.GeodeticTransformedPoints.Clear();
                foreach (var item in gcps)
                {
                    cRSTransToolsVM.GeodeticTransformedPoints.Add(item);
                }
                CTRANS_New_VM.GetMyLatLong(cRSTransToolsVM);
            }
        }

        /// <summary>
        /// Replaces the selected pair with a newly dragged line that keeps the same GCP number.
        /// </summary>
        private void Repick(object sender, RoutedEventArgs e)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            Database db = doc.Database;

            // The prompt is written even when no row is selected; without a selection the method
            // does nothing more.
            ed.WriteMessage(StringTable.ReadInternedString(24217));
            DatumPoint point = gcpListView.SelectedItem as DatumPoint;
            if (point != null)
            {
                EditorUserInteraction userInteraction = ed.StartUserInteraction(this);
                try
                {
                    double s = 1.0;
                    // The old pair is removed first, so the loop below draws only the other pairs;
                    // the old one is then drawn separately so the user sees what is being
                    // replaced.
                    bool removed = cRSTransToolsVM.GeodeticTransformedPoints.Remove(point);
                    dBObjectCollection = new DBObjectCollection();
                    foreach (var p in cRSTransToolsVM.GeodeticTransformedPoints)
                    {
                        Line line = new Line(new Point3d(p.Longitude, p.Latitude, 0.0),
                            new Point3d(p.TrueLong, p.TrueLat, 0.0));
                        line.ColorIndex = 2;
                        int l = dBObjectCollection.Add(line);
                        Circle cirCoord = new Circle(line.StartPoint, Vector3d.ZAxis, s);
                        cirCoord.Color = Color.FromRgb(255, 0, 0);
                        int cx = dBObjectCollection.Add(cirCoord);
                        Circle fromCoord = new Circle(line.EndPoint, Vector3d.ZAxis, s);
                        fromCoord.Color = Color.FromRgb(0, 255, 0);
                        int fc = dBObjectCollection.Add(fromCoord);
                        DBText text = new DBText();
                        text.Position = line.StartPoint;
                        text.Height = s / 2.0;
                        text.TextString = p.GCPnumber.ToString();
                        DBText text1 = text;
                        text1.ColorIndex = 7;
                        int t1 = dBObjectCollection.Add(text1);
                        tsm.AddTransient(cirCoord, TransientDrawingMode.Main, 128, ic);
                        tsm.AddTransient(fromCoord, TransientDrawingMode.Main, 128, ic);
                        tsm.AddTransient(line, TransientDrawingMode.Main, 128, ic);
                        tsm.AddTransient(text1, TransientDrawingMode.Main, 128, ic);
                    }
                    Line oldLine = new Line(new Point3d(point.Longitude, point.Latitude, 0.0),
                        new Point3d(point.TrueLong, point.TrueLat, 0.0));
                    oldLine.ColorIndex = 2;
                    int ll = dBObjectCollection.Add(oldLine);
                    Circle cirCoord1 = new Circle(oldLine.StartPoint, Vector3d.ZAxis, s);
                    cirCoord1.Color = Color.FromRgb(255, 0, 0);
                    int c = dBObjectCollection.Add(cirCoord1);
                    Circle fromCoord1 = new Circle(oldLine.EndPoint, Vector3d.ZAxis, s);
                    fromCoord1.Color = Color.FromRgb(0, 
255, 0);
                    int f = dBObjectCollection.Add(fromCoord1);
                    DBText text2 = new DBText();
                    text2.Position = oldLine.StartPoint;
                    text2.Height = s / 2.0;
                    text2.TextString = point.GCPnumber.ToString();
                    DBText text21 = text2;
                    text21.ColorIndex = 7;
                    int t21 = dBObjectCollection.Add(text21);
                    var tran1 = tsm.AddTransient(cirCoord1, TransientDrawingMode.Main, 128, ic);
                    var tran2 = tsm.AddTransient(fromCoord1, TransientDrawingMode.Main, 
128, ic);
                    var tran3 = tsm.AddTransient(oldLine, TransientDrawingMode.Main, 128, ic);
                    tsm.AddTransient(text21, TransientDrawingMode.Main, 128, ic);
                    // On cancel, the old pair is added back unchanged and the transients are
                    // cleared. The early return still passes through finally, which disposes the
                    // interaction.
                    Line newLine = CYLAVIO.JIGS.LineJigger.Jig();
                    if (newLine == null)
                    {
                        cRSTransToolsVM.GeodeticTransformedPoints.Add(point);
                        ClearTransients();
                        return;
                    }
                    Circle cirCoord2 = new Circle(newLine.StartPoint, Vector3d.ZAxis, s);
                    cirCoord2.Color = Color.FromRgb(255, 0, 0);
                    dBObjectCollection.Add(cirCoord2);
                    Circle fromCoord2 = new Circle(newLine.EndPoint, Vector3d.ZAxis, s);
                    fromCoord2.Color = Color.FromRgb(0, 255, 0);
                    int f2 = dBObjectCollection.Add(fromCoord2);
                    newLine.ColorIndex = 2;
                    int nl = dBObjectCollection.Add(newLine);
                    DBText text3 = new DBText();
                    text3.Position = newLine.StartPoint;
                    text3.Height = s / 2.0;
                    text3.TextString = point.GCPnumber.ToString();
                    text3.ColorIndex = 7;
                    dBObjectCollection.Add(text3);
                    var tran4 = tsm.AddTransient(cirCoord2, TransientDrawingMode.Main, 128, ic);
                    var tran5 = tsm.AddTransient(fromCoord2, TransientDrawingMode.Main, 128, ic);
                    var tran6 = tsm.AddTransient(newLine, TransientDrawingMode.Main, 128, ic);
                    tsm.AddTransient(text3, TransientDrawingMode.Main, 128, ic);
                    // The replacement keeps the selected pair's number; GCPnumber is converted to
                    // int for the DatumPoint constructor.
                    int gcpnum = Convert.ToInt32(point.GCPnumber);
                    Point3d sourcePt = new Point3d(newLine.StartPoint.X, newLine.StartPoint.Y, newLine.StartPoint.Z);
                    Point3d destinationPt = new Point3d(newLine.EndPoint.X, newLine.EndPoint.Y, newLine.EndPoint.Z);
                    DatumPoint GeodeticPoint = new DatumPoint(gcpnum,
                        sourcePt.X, sourcePt.Y, 
                        destinationPt.X, destinationPt.Y,
                        false);
                    // The new pair is added only after the old one was removed, so the list holds
                    // one entry for this number, and the list is then recomputed.
                    cRSTransToolsVM.GeodeticTransformedPoints.Add(GeodeticPoint);
                    CTRANS_New_VM.GetMyLatLong(cRSTransToolsVM);
                    userInteraction.End();
                }
                finally
                {
                    if (userInteraction != null) userInteraction.Dispose();
                }
                // Runs after the interaction is disposed, on the successful path only; the cancel
                // path has already cleared inside try.
                ClearTransients();
                ed.Regen();
            }
        }
        /// <summary>
        /// Removes the selected pair; with no selection, a message box is shown instead. The
        /// recomputation runs in both cases.
        /// </summary>
        private void DeleteGCP(object sender, RoutedEventArgs e)
        {
            DatumPoint point = gcpListView.SelectedItem as DatumPoint;
            if (point != null)
            {
                cRSTransToolsVM.GeodeticTransformedPoints.Remove(point);
            }
            else
            {
                MessageBoxResult result = MessageBox.Show(Properties.Resources.Empty,
                    Properties.Resources.MessageGcpCalc, MessageBoxButton.OK, MessageBoxImage.Question);
            }
            CTRANS_New_VM.GetMyLatLong(cRSTransToolsVM);
        }

        /// <summary>
        /// Draws all pairs, zooms to the selected pair and waits on a keyword prompt so the user
        /// can inspect it, then clears the graphics.
        /// </summary>
        private void ZoomTo(object sender, RoutedEventArgs e)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;
            Database db = doc.Database;
            EditorUserInteraction userInteraction = ed.StartUserInteraction(this);
            try
            {
                // With no selection, nothing is drawn or zoomed, and the interaction is simply
                // ended.
                DatumPoint point = gcpListView.SelectedItem as DatumPoint;
                if (point != null)
                {
                    double s = 1.0;
                    dBObjectCollection = new DBObjectCollection();
                    foreach (var p in cRSTransToolsVM.GeodeticTransformedPoints)
                    {
                        Line line = new Line(new Point3d(p.Longitude, p.Latitude, 0.0),
                            new Point3d(p.TrueLong, p.TrueLat, 0.0));
                        line.ColorIndex = 2;
                        int l = dBObjectCollection.Add(line);
                        Circle cirCoord = new Circle(line.StartPoint, Vector3d.ZAxis, s);
                        cirCoord.Color = Color.FromRgb(255,
0, 0);
                        int cx = dBObjectCollection.Add(cirCoord);
                        Circle fromCoord = new Circle(line.EndPoint, Vector3d.ZAxis, s);
                        fromCoord.Color = Color.FromRgb(0,
255, 0);
                        int fc = dBObjectCollection.Add(fromCoord);
                        DBText text = new DBText();
                        text.Position = line.StartPoint;
                        text.Height = s / 2.0;
                        text.TextString = p.GCPnumber.ToString();
                        DBText text1 = text;
                        text1.ColorIndex = 7;
                        int t1 = dBObjectCollection.Add(text1);
                        tsm.AddTransient(cirCoord, TransientDrawingMode.Main, 128,
                       ic);
                        tsm.AddTransient(fromCoord, TransientDrawingMode.Main, 128,
ic);
                        tsm.AddTransient(line, TransientDrawingMode.Main, 128,
ic);
                        tsm.AddTransient(text1, TransientDrawingMode.Main, 128,
ic);
                    }
                    ed.WriteMessage(StringTable.ReadInternedString(24217));
                    // Built only for its extents; it is not shown as a transient, but it is put in
                    // the collection so ClearTransients disposes it with the rest.
                    Line selectedLine = new Line(new Point3d(point.Longitude, point.Latitude, 0.0),
                            new Point3d(point.TrueLong, point.TrueLat, 0.0));
                    selectedLine.ColorIndex = 2;
                    int ll = dBObjectCollection.Add(selectedLine);
                    // The extents are the line's bounding box: for a pair from (0,0) to (10,5),
                    // the view zooms to the box with those two corners.
                    Extents3d extents3d = selectedLine.GeometricExtents;
                    ed.Zoom(extents3d);
                    PromptKeywordOptions promptKeywordOptions = new PromptKeywordOptions(
                        StringTable.ReadInternedString(23821) +
                        StringTable.ReadInternedString(36603));
                    // Blocks until the user answers, which keeps the zoomed view and markers on
                    // screen. Whatever the answer, the graphics are cleared next.
                    PromptResult promptResult = ed.GetKeywords(promptKeywordOptions);

                    ClearTransients();
                    ed.Regen();
                }
                // Outside the if, so the interaction is ended whether or not a row was selected.
                userInteraction.End();
            }
            finally
            {
                if (userInteraction != null) userInteraction.Dispose();
            }
        }

        /// <summary>
        /// Checking and unchecking both run the same recomputation; neither handler reads the
        /// checkbox itself.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CTRANS_New_VM.GetMyLatLong(cRSTransToolsVM);
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            CTRANS_New_VM.GetMyLatLong(cRSTransToolsVM);
        }
    }
}
