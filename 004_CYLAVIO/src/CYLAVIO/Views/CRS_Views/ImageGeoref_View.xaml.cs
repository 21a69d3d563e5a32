/*
 * Runs a WPF dialog that collects ground control points (DatumPoint objects) for one raster image,
 * fits a transform to them, and either previews the georeferenced image in model space or keeps
 * the fitted parameters. The points live in the view model's images collection; picking,
 * repicking, deleting, importing and exporting all edit that collection, and the view re-binds
 * itself afterwards by setting DataContext to null and back. Every temporary marker drawn in the
 * drawing is added both to the transient manager and to transCollec, so ClearTransients can erase
 * and dispose them together. The extents and the two pixel-size values, set only by the
 * constructor that takes an image path, feed every conversion between picked points and stored
 * coordinates.
 */
using Resource = CYLAVIO.Resources.Language;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.ViewModels.CRS_VMs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.GraphicsInterface;
using Teigha.Geometry;
using CYLAVIO.ViewModels;
using System.Windows.Controls;
using CYLAVIO.Models.Geodetic;
using Singletons;
using CYLAVIO.Extensions;
using Application = LanlaZa.ApplicationServices.Application;

namespace CYLAVIO.Views.CRS_Views
{
    /// <summary>
    /// Interaction logic for ImageGeoref_View.xaml
    /// </summary>
    public partial class ImageGeoref_View : Window
    {
        /// <summary>
        /// Owns the control point list, image path and last fitted transform parameters that every
        /// handler reads and writes.
        /// </summary>
        ImageGeoref_VM ImageViewModel;
        /// <summary>
        /// Captured once at construction; every AddTransient and EraseTransient call in this window
        /// goes through this one manager.
        /// </summary>
        TransientManager tm = TransientManager.CurrentTransientManager;
        /// <summary>
        /// The same empty collection is passed to every AddTransient and EraseTransient call, so
        /// erasing matches the way each marker was added.
        /// </summary>
        IntegerCollection iCol = new IntegerCollection();
        /// <summary>
        /// Stays an empty default extent unless the path-and-extents constructor supplies one; the
        /// scaled-offset and interpolation helpers use it to convert picked points.
        /// </summary>
        Extents3d _Ext = new Extents3d();
        /// <summary>
        /// This value and the height below stay 1.0 when the list-of-images constructor is used,
        /// because only the other constructor asks the document for the image's pixel size.
        /// </summary>
        double icad_pUnits_per_m = 1.0;
        double icad_height_in_meter = 1.0;

        /// <summary>
        /// Null until a picking, repicking or zoom handler runs; each of those replaces it with a
        /// fresh collection holding that session's markers, which ClearTransients later erases and
        /// disposes.
        /// </summary>
        DBObjectCollection transCollec = null;
        /// <summary>
        /// Create an Link Image Window from List of Images
        /// </summary>
        /// <param name="images"></param>
        public ImageGeoref_View(List<string> images)
        {
            InitializeComponent();

            ShowGcpCheckBox.Content = Resource.ShowGCPs;
            StatusLabel.Content = Resource.ImageName;
            HintLabel.Content = Resource.GroundControlPoints;

            //Dialog Title
            this.Title = Resource.ImageRegistration_Title;

            // The view model receives the whole list here, while the other constructor passes a
            // single path.
            ImageViewModel = new ImageGeoref_VM(images);
            this.DataContext = ImageViewModel;

            // A close action that the view model already set is kept; otherwise it is wired to
            // this window's Close so the view model can shut the dialog.
            if (ImageViewModel.CloseAction == null)
                ImageViewModel.CloseAction = new Action(Close);
        }
        /// <summary>
        /// Opens the dialog for one image placed at the given extents and reads the image's pixel
        /// size from the active document, so points picked later can be converted against the real
        /// placement.
        /// </summary>
        public ImageGeoref_View(string imagePath, Extents3d ext)
        {
            InitializeComponent();

            ShowGcpCheckBox.Content = Resource.ShowGCPs;
            StatusLabel.Content = Resource.ImageName;
            HintLabel.Content = Resource.GroundControlPoints;

            //Dialog Title
            this.Title = Resource.ImageRegistration_Title;

            _Ext = ext;
            // GetImagePixelSize returns a pair that overwrites both field defaults of 1.0.
            Document acCadDoc = Application.DocumentManager.MdiActiveDocument;
            (icad_pUnits_per_m, icad_height_in_meter) = DocumentExtensions.GetImagePixelSize(acCadDoc, imagePath);
            ImageViewModel = new ImageGeoref_VM(imagePath);
            this.DataContext = ImageViewModel;

            if (ImageViewModel.CloseAction == null)
                ImageViewModel.CloseAction = new Action(Close);
        }
        private void click_close(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// As Preview, but the stretched image is kept: it is attached where the fit of the
        /// control points puts it, and the window closes.
        /// </summary>
        private void click_ok(object sender, RoutedEventArgs e)
        {
            // With fewer than six active points the click does nothing and the window stays open;
            // otherwise the window closes at the end whether or not the fit succeeds.
            if (ImageViewModel.images.Count(d => d.IsActive) < 6) { return; }
            // ChangeExtension adds a dot before an extension that lacks one, so "C:\maps\site.png"
            // becomes "C:\maps\site._georef.tif".
            string output_img = Path.ChangeExtension(ImageViewModel.imagePath, "_georef.tif");
            // Fits against the stored parameters and the current point list and returns a success
            // flag plus the fitted parameters; the list is copied with ToList before the call.
            var (okay, p) = GeometryHelpers.RunGeodeticTransform(ImageViewModel.imagePath, output_img, ImageViewModel.transformParameters, ImageViewModel.images.ToList());
            // Runs before the result is checked, so markers left by an earlier picking or zoom
            // session are removed on both paths.
            ClearTransients();
            // Only a successful fit replaces the stored parameters and triggers the reference
            // computation; on failure the earlier parameters remain. Unlike Preview, this handler
            // does not delete the output file.
            if (okay)
            {
                ImageViewModel.transformParameters = p;
                GeometryHelpers.ComputeImageReference(ImageViewModel.imagePath, output_img, p.ToList());
            }
            Close();
        }

        private void getGCPsOnScreen(object sender, RoutedEventArgs e)
        {
            Document acCurDoc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = acCurDoc.Editor;
            Database db = acCurDoc.Database;

            // Hides the dialog's interaction so the user can pick in the drawing; End is called on
            // the normal path and Dispose in finally on every path.
            EditorUserInteraction acDocEdIntr = ed.StartUserInteraction(this);
            try
            {
                // Set before any picking starts, here and in the other interactive handlers.
                Application.SetSystemVariable("CMDACTIVE", 24217);

                transCollec = new DBObjectCollection();

                bool picking = true;
                // New ids continue from the count, not from the highest existing id: with three
                // points in the list the next picks get ids 4, 5 and so on.
                int index = ImageViewModel.images.Count + 1;
                double pointSize = 1.0;

                // Shows every existing point as a red circle at its x,y, a blue circle at its
                // imgX,imgY, a line joining them and its id as text. Here x,y are drawn as stored,
                // whereas Repick and ZoomTo first convert them with InterpolateExtentPoint.
                foreach (DatumPoint p in ImageViewModel.images)
                {
                    Line line = new Line(new Point3d(p.x, p.y, 0.0), new Point3d(p.imgX, p.imgY, 0.0));

                    Circle current = new Circle(line.StartPoint, Vector3d.ZAxis, pointSize);
                    current.Color = Color.FromRgb(255, 0, 0);
                    transCollec.Add(current);

                    Circle currentImg = new Circle(line.EndPoint, Vector3d.ZAxis, pointSize);
                    currentImg.Color = Color.FromRgb(50, 50, 255);
                    transCollec.Add(currentImg);

                    transCollec.Add(line);

                    DBText t = new DBText();
                    t.Position = line.StartPoint;
                    t.Height = pointSize / 2.0;
                    t.TextString = p.id.ToString();
                    t.ColorIndex = 7;
                    transCollec.Add(t);

                    tm.AddTransient(current, TransientDrawingMode.DirectTopmost, 128, iCol);
                    tm.AddTransient(currentImg, TransientDrawingMode.DirectTopmost, 128, iCol);
                    tm.AddTransient(line, TransientDrawingMode.DirectTopmost, 128, iCol);
                    tm.AddTransient(t, TransientDrawingMode.DirectTopmost, 128, iCol);
                }

                // Each pass takes one picked line; the loop only leaves through the break when the
                // jig returns null, because picking never turns false otherwise.
                do
                {
                    // A picked line pairs a start point, which is converted and stored as x,y,
                    // with an end point, which is stored unchanged as imgX,imgY.
                    Line ln = CYLAVIO.JIGS.LineJigger.Jig();
                    if (ln == null)
                    {
                        picking = false;
                        break;
                    }

                    Circle cd = new Circle(ln.StartPoint, Vector3d.ZAxis, pointSize);
                    cd.Color = Color.FromRgb(0, 255, 0);
                    transCollec.Add(cd);

                    Circle csrc = new Circle(ln.EndPoint, Vector3d.ZAxis, pointSize);
                    csrc.Color = Color.FromRgb(0, 255, 0);
                    transCollec.Add(csrc);

                    ln.ColorIndex = 7;
                    transCollec.Add(ln);

                    DBText t_dest = new DBText();
                    t_dest.Position = ln.StartPoint;
                    t_dest.Height = pointSize / 2.0;
                    t_dest.TextString = index.ToString();
                    t_dest.ColorIndex = 7;
                    transCollec.Add(t_dest);

                    tm.AddTransient(cd, TransientDrawingMode.DirectTopmost, 128, iCol);
                    tm.AddTransient(csrc, TransientDrawingMode.DirectTopmost, 128, iCol);
                    tm.AddTransient(ln, TransientDrawingMode.DirectTopmost, 128, iCol);
                    tm.AddTransient(t_dest, TransientDrawingMode.DirectTopmost, 128, iCol);

                    // ComputeScaledOffsets converts the drawing start point into stored
                    // coordinates using the extents and pixel sizes; Repick and ZoomTo reverse it
                    // with InterpolateExtentPoint when they draw.
                    double xN;
                    double yN;
                    (xN, yN) = GeometryHelpers.ComputeScaledOffsets(_Ext, icad_pUnits_per_m, icad_height_in_meter, ln.StartPoint);

                    // New points are created active, so they count toward the six that Preview and
                    // OK require.
                    DatumPoint point = new DatumPoint(index, xN, yN, ln.EndPoint.X, ln.EndPoint.Y, true);
                    // Only this handler records the raw drawing position of the pick; Repick
                    // builds its replacement point without it.
                    point.screenX = ln.StartPoint.X;
                    point.screenY = ln.StartPoint.Y;
                    ImageViewModel.images.Add(point);

                    index += 1;
                } while (picking);

                { DataContext = null; DataContext = ImageViewModel; }

                // The markers stay visible through the whole picking session and are removed only
                // after the user cancels the jig.
                ClearTransients();

                ed.Regen();
                acDocEdIntr.End();
            }
            finally{if (acDocEdIntr != null)acDocEdIntr.Dispose();}
        }

        /// <summary>
        /// Erases every marker of the current session from the transient manager and disposes it.
        /// The collection itself is not reset, so it still holds the disposed objects until the
        /// next session replaces it.
        /// </summary>
        private void ClearTransients()
        {
            if(transCollec != null)
                foreach (DBObject obj in transCollec)
                {
                    // The result of EraseTransient is not checked; the object is disposed either
                    // way.
                    bool wasRemoved = tm.EraseTransient(obj, iCol);
                    obj.Dispose();
                }
        }

        /// <summary>
        /// Checking or unchecking the show-GCPs box does nothing but re-bind, so any binding that
        /// depends on it re-reads its value.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            { DataContext = null; DataContext = ImageViewModel; }
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            { DataContext = null; DataContext = ImageViewModel; }
        }

        private void ExportPoints(object sender, RoutedEventArgs e)
        {
            List<DatumPoint> points = ImageViewModel.images.ToList();
            // An empty list ends the export before any file dialog is shown.
            if(points.Count() == 0) { return; }

            // Util.GetSaveFilePath is given the point-file filter and an empty default name.
            string file = Util.GetSaveFilePath(Resource.FileDialogFilter_PointImport, "");
            // A null or empty path, as when the dialog is cancelled, writes nothing.
            if (file == null || file == "") { return; }

            GeometryHelpers.WriteDatumPointsToFile(points, file);
        }

        private void ImportPoints(object sender, RoutedEventArgs e)
        {
            string file;
            using (var dialog = new System.Windows.Forms.OpenFileDialog { Title = Resource.FileDialogTitle_PointImport, Filter = Resource.FileDialogFilter_PointImport })
                file = dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.FileName : "";
            // Cancelling the dialog leaves file empty and ends the import with the list untouched.
            if (file == null || file == "") { return; }

            // A null result means the file could not be read; the error is reported and the
            // current points are kept.
            List<DatumPoint> points = BlockExporter.ReadDatumPoints(file);
            if (points == null)
            {
                SlotHolder046.ReportError(Resource.MBService_CannotReadPointFile);
                return;
            }

            // A successful read replaces the whole list rather than merging: existing points are
            // dropped even when their ids match imported ones.
            ImageViewModel.images.Clear();
            foreach (DatumPoint pt in points)
            {
                ImageViewModel.images.Add(pt);
            }

            { DataContext = null; DataContext = ImageViewModel; }
                               
            return;
        }
        /// <summary>
        /// Lets the user re-pick the selected control point; the old point is taken out of the list
        /// and a new one with the same id is added back at the end.
        /// </summary>
        private void Repick(object sender, RoutedEventArgs e)
        {
            Document acCurDoc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = acCurDoc.Editor;
            Database db = acCurDoc.Database;
            Application.SetSystemVariable("CMDACTIVE", 24217);
            // Without a list selection the handler returns before starting any interaction,
            // although CMDACTIVE has already been set.
            if(!(GcpListView.SelectedItem is DatumPoint point))
                return;

            EditorUserInteraction acDocEdIntr = ed.StartUserInteraction(this);
            try
            {
                double pointSize = 1.0;
                // Removing the point first keeps it out of the red and blue markers below, so it
                // appears only in yellow.
                ImageViewModel.images.Remove(point);
                transCollec = new DBObjectCollection();

                foreach (DatumPoint p in ImageViewModel.images)
                {
                    double xS;
                    double yS;
                    (xS, yS) = GeometryHelpers.InterpolateExtentPoint(_Ext, icad_pUnits_per_m, icad_height_in_meter, p.x, p.y);

                    Line line = new Line(new Point3d(xS, yS, 0.0), new Point3d(p.imgX, p.imgY, 0.0));
                    line.ColorIndex = 7;
                    transCollec.Add(line);

                    Circle current = new Circle(new Point3d(xS, yS, 0.0), Vector3d.ZAxis, pointSize);
                    current.Color = Color.FromRgb(255, 0, 0);
                    transCollec.Add(current);

                    Circle currentImg = new Circle(line.EndPoint, Vector3d.ZAxis, pointSize);
                    currentImg.Color = Color.FromRgb(50, 50, 255);
                    transCollec.Add(currentImg);

                    DBText t = new DBText();
                    t.Position = new Point3d(xS, yS, 0.0);
                    t.Height = pointSize / 2.0;
                    t.TextString = p.id.ToString();
                    t.ColorIndex = 7;
                    transCollec.Add(t);

                    tm.AddTransient(current, TransientDrawingMode.DirectTopmost, 128, iCol);
                    tm.AddTransient(currentImg, TransientDrawingMode.DirectTopmost, 128, iCol);
                    tm.AddTransient(line, TransientDrawingMode.DirectTopmost, 128, iCol);
                    tm.AddTransient(t, TransientDrawingMode.DirectTopmost, 128, iCol);
                }

                // The point being replaced is converted the same way as the others so that its
                // yellow markers sit next to them.
                double xP;
                double yP;
                (xP, yP) = GeometryHelpers.InterpolateExtentPoint(_Ext, icad_pUnits_per_m, icad_height_in_meter, point.x, point.y);

                Line line_sel = new Line(new Point3d(xP, yP, 0.0), new Point3d(point.imgX, point.imgY, 0.0));
                line_sel.ColorIndex = 7;
                transCollec.Add(line_sel);

                Circle c_sel = new Circle(new Point3d(xP, yP, 0.0), Vector3d.ZAxis, pointSize);
                c_sel.Color = Color.FromRgb(255, 255, 0);
                transCollec.Add(c_sel);

                Circle c_selImg = new Circle(line_sel.EndPoint, Vector3d.ZAxis, pointSize);
                c_selImg.Color = Color.FromRgb(255, 255, 0);
                transCollec.Add(c_selImg);

                DBText t_sel = new DBText();
                t_sel.Position = new Point3d(xP, yP, 0.0);
                t_sel.Height = pointSize / 2.0;
                t_sel.TextString = point.id.ToString();
                t_sel.ColorIndex = 7;
                transCollec.Add(t_sel);

                tm.AddTransient(c_sel, TransientDrawingMode.DirectTopmost, 128, iCol);
                tm.AddTransient(c_selImg, TransientDrawingMode.DirectTopmost, 128, iCol);
                tm.AddTransient(line_sel, TransientDrawingMode.DirectTopmost, 128, iCol);
                tm.AddTransient(t_sel, TransientDrawingMode.DirectTopmost, 128, iCol);

                // One line is jigged; null means the user cancelled.
                Line ln = CYLAVIO.JIGS.LineJigger.Jig();
                if (ln == null)
                {
                    // On cancel the original point is put back, but at the end of the list, so its
                    // position in the list changes.
                    ImageViewModel.images.Add(point);
                    ClearTransients();
                    return;
                }

                // Unlike getGCPsOnScreen, the green marker and its label below are drawn at the
                // converted xN,yN rather than at the picked start point.
                double xN;
                double yN;
                (xN, yN) = GeometryHelpers.ComputeScaledOffsets(_Ext, icad_pUnits_per_m, icad_height_in_meter, ln.StartPoint);

                Circle cd = new Circle(new Point3d(xN, yN, 0.0), Vector3d.ZAxis, pointSize);
                cd.Color = Color.FromRgb(0, 255, 0);
                transCollec.Add(cd);

                Circle csrc = new Circle(ln.EndPoint, Vector3d.ZAxis, pointSize);
                csrc.Color = Color.FromRgb(0, 255, 0);
                transCollec.Add(csrc);

                ln.ColorIndex = 7;
                transCollec.Add(ln);

                DBText t_dest = new DBText();
                t_dest.Position = new Point3d(xN, yN, 0.0);
                t_dest.Height = pointSize / 2.0;
                t_dest.TextString = point.id.ToString();
                t_dest.ColorIndex = 7;
                transCollec.Add(t_dest);

                tm.AddTransient(cd, TransientDrawingMode.DirectTopmost, 128, iCol);
                tm.AddTransient(csrc, TransientDrawingMode.DirectTopmost, 128, iCol);
                tm.AddTransient(ln, TransientDrawingMode.DirectTopmost, 128, iCol);
                tm.AddTransient(t_dest, TransientDrawingMode.DirectTopmost, 128, iCol);

                // The replacement keeps the old id but is created active and carries no screenX or
                // screenY, whatever the original had.
                DatumPoint newPoint = new DatumPoint(point.id, xN, yN, ln.EndPoint.X, ln.EndPoint.Y, true);
                ImageViewModel.images.Add(newPoint);
                { DataContext = null; DataContext = ImageViewModel; }

                acDocEdIntr.End();
            }
            finally { if (acDocEdIntr != null) acDocEdIntr.Dispose(); }

            // Runs only after a successful repick, because the cancel path has already cleared the
            // markers and returned.
            ClearTransients();
            ed.Regen();
        }

        private void DeleteGCP(object sender, RoutedEventArgs e)
        {
            // Removes the selected point or warns when nothing is selected; the view re-binds on
            // both paths.
            if(GcpListView.SelectedItem is DatumPoint p)
                ImageViewModel.images.Remove(p);
            else
                MessageBox.Show(Resource.MBService_SelectOnePointInList, Resource.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);

            { DataContext = null; DataContext = ImageViewModel; }
            return;

        }

        private void ZoomTo(object sender, RoutedEventArgs e)
        {
            Document acCurDoc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = acCurDoc.Editor;
            Database db = acCurDoc.Database;
            EditorUserInteraction acDocEdIntr = ed.StartUserInteraction(this);
            try
            {
                // When nothing is selected, the handler only starts and ends the interaction, with
                // nothing drawn or zoomed.
                if (GcpListView.SelectedItem is DatumPoint point)
                {
                    double pointSize = 1.0;
                    transCollec = new DBObjectCollection();

                    foreach (DatumPoint p in ImageViewModel.images)
                    {
                        double xS;
                        double yS;
                        (xS, yS) = GeometryHelpers.InterpolateExtentPoint(_Ext, icad_pUnits_per_m, icad_height_in_meter, p.x, p.y);

                        Line line = new Line(new Point3d(xS, yS, 0.0), new Point3d(p.imgX, p.imgY, 0.0));
                        line.ColorIndex = 7;
                        transCollec.Add(line);

                        Circle current = new Circle(new Point3d(xS, yS, 0.0), Vector3d.ZAxis, pointSize);
                        current.Color = Color.FromRgb(255, 0, 0);
                        transCollec.Add(current);

                        Circle currentImg = new Circle(line.EndPoint, Vector3d.ZAxis, pointSize);
                        currentImg.Color = Color.FromRgb(50, 50, 255);
                        transCollec.Add(currentImg);

                        DBText t = new DBText();
                        t.Position = new Point3d(xS, yS, 0.0);
                        t.Height = pointSize / 2.0;
                        t.TextString = p.id.ToString();
                        t.ColorIndex = 7;
                        transCollec.Add(t);

                        tm.AddTransient(current, TransientDrawingMode.DirectTopmost, 128, iCol);
                        tm.AddTransient(currentImg, TransientDrawingMode.DirectTopmost, 128, iCol);
                        tm.AddTransient(line, TransientDrawingMode.DirectTopmost, 128, iCol);
                        tm.AddTransient(t, TransientDrawingMode.DirectTopmost, 128, iCol);
                    }

                    Application.SetSystemVariable("CMDACTIVE", 24217);

                    double xP;
                    double yP;
                    (xP, yP) = GeometryHelpers.InterpolateExtentPoint(_Ext, icad_pUnits_per_m, icad_height_in_meter, point.x, point.y);

                    Line line_sel = new Line(new Point3d(xP, yP, 0.0), new Point3d(point.imgX, point.imgY, 0.0));
                    line_sel.ColorIndex = 7;
                    transCollec.Add(line_sel);
                    tm.AddTransient(line_sel, TransientDrawingMode.DirectTopmost, 128, iCol);

                    // The view is zoomed to the extents of the selected point's connecting line,
                    // so both of its ends are in view.
                    Extents3d current_ext = line_sel.GeometricExtents;
                    ed.Zoom(current_ext);

                    // Any answer to this keyword prompt, including cancel, lets the handler go on
                    // and remove the markers.
                    PromptKeywordOptions pko = new PromptKeywordOptions("\n" + Resource.CommandPromptZoomToCancel);
                    ed.GetKeywords(pko);

                    ClearTransients();
                    ed.Regen();
                }

                acDocEdIntr.End();
            }
            finally { if (acDocEdIntr != null) acDocEdIntr.Dispose(); }
        }

        private void Preview(object sender, RoutedEventArgs e)
        {
            Document acCurDoc = Application.DocumentManager.MdiActiveDocument;
            Database db  = acCurDoc.Database;
            Editor ed = acCurDoc.Editor;
            // Preview needs at least six active control points, the fewest the fit below takes
            // (it refits every time); the image is placed by the parameters that fit returns.
            if (ImageViewModel.images.Count(d => d.IsActive) < 6) { return; }

            // Same naming rule as in OK, with "_preview.tif": "site.png" becomes
            // "site._preview.tif", whose file name without extension, "site._preview", is the
            // image dictionary key used below.
            string output_img = Path.ChangeExtension(ImageViewModel.imagePath, "_preview.tif");
            var (okay, fitted) = GeometryHelpers.RunGeodeticTransform(ImageViewModel.imagePath, output_img, ImageViewModel.transformParameters, ImageViewModel.images.ToList());
            // Markers are cleared before the preview image is inserted, so they do not overlap it.
            ClearTransients();

            if (okay)
            {
                EditorUserInteraction acDocEdIntr = ed.StartUserInteraction(this);
                try
                {
                    Application.SetSystemVariable("CMDACTIVE", 24217);

                    // The pixel size is read again here for the image path rather than taken from
                    // the fields that the constructor filled.
                    double pUnits;
                    double heightUnits;
                    (pUnits, heightUnits) = DocumentExtensions.GetImagePixelSize(acCurDoc, ImageViewModel.imagePath);

                    double[] transformParameter = fitted;
                    double iorg_x;
                    double iorg_y;
                    (iorg_x, iorg_y) = GeometryHelpers.SolveAffineOffsets(transformParameter[0], transformParameter[1], transformParameter[2], transformParameter[3], transformParameter[4], transformParameter[5], pUnits, heightUnits);

                    double a = transformParameter[0];
                    double b = transformParameter[1];
                    double d = transformParameter[3];
                    double f = transformParameter[4];
                    // Each scale is the length of a parameter column: a = 3 and d = 4 give 5 units
                    // along the image width. Rotation in the fit is dropped because the
                    // orientation vectors below are axis-aligned and Rotation is set to 0.
                    double mod_unitconv_1 = Math.Sqrt(a * a + d * d);
                    double mod_unitconv_2 = Math.Sqrt(b * b + f * f);

                    string _imagename = Path.GetFileNameWithoutExtension(output_img);

                    using (Transaction trans = db.TransactionManager.StartTransaction())
                    {
                        RasterImageDef rif;
                        bool created = false;
                        ObjectId imgDefId;

                        ObjectId imgDictId = RasterImageDef.GetImageDictionary(db);
                        if (imgDictId.IsNull)
                            imgDictId = RasterImageDef.CreateImageDictionary(db);

                        DBDictionary imgDict = trans.GetObject(imgDictId, OpenMode.ForRead) as DBDictionary;

                        // An existing definition under this name is reused as it is; its source
                        // file is not repointed to the new output file.
                        if (imgDict.Contains(_imagename))
                        {
                            imgDefId = imgDict.GetAt(_imagename);
                            rif = trans.GetObject(imgDefId, OpenMode.ForWrite) as RasterImageDef;
                        }
                        else
                        {
                            // A new definition is pointed at the freshly written preview file,
                            // stored under the computed name and loaded before being added to the
                            // transaction.
                            RasterImageDef new_rif = new RasterImageDef();
                            new_rif.SourceFileName = output_img;
                            // The dictionary is opened for write because SetAt modifies it.
                            trans.GetObject(imgDictId, OpenMode.ForWrite);
                            imgDefId = imgDict.SetAt(_imagename, new_rif);
                            new_rif.Load();
                            trans.AddNewlyCreatedDBObject(new_rif, true);

                            rif = new_rif;
                            created = true;
                        }

                        BlockTable actualTable = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                        BlockTableRecord bt = trans.GetObject(actualTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                        using (RasterImage raster = new RasterImage())
                        {
                            raster.ImageDefId = imgDefId;

                            // The width vector is the column scale times the raster's ImageWidth,
                            // and the height vector the second scale times its ImageHeight.
                            Vector3d width = new Vector3d(mod_unitconv_1 * raster.ImageWidth, 0.0, 0.0);
                            Vector3d height = new Vector3d(0.0, mod_unitconv_2 * raster.ImageHeight, 0.0);
                            Point3d insertion = new Point3d(iorg_x, iorg_y, 0.0);

                            raster.Orientation = new CoordinateSystem3d(insertion, width, height);
                            raster.Rotation = 0.0;

                            bt.AppendEntity(raster);
                            raster.AssociateRasterDef(rif);

                            if (created)
                                rif.Dispose();
                        }

                        ed.Regen();

                        // The preview stays on screen only while this prompt waits; any answer
                        // moves on to the abort.
                        PromptKeywordOptions pko = new PromptKeywordOptions("\n" + Resource.CommandPromptZoomToCancel);
                        ed.GetKeywords(pko);

                        // Aborting rolls back the raster, and any new definition and dictionary
                        // entry, so the preview leaves the drawing unchanged; the Regen after the
                        // transaction redraws without it.
                        trans.Abort();
                    }

                    ed.Regen();
                    acDocEdIntr.End();
                }
                finally
                {
                    if (acDocEdIntr != null)
                        acDocEdIntr.Dispose();
                }
            }

            // The temporary preview file is deleted whenever it exists, including after a failed
            // fit that still wrote it.
            if (File.Exists(output_img))
            {
                File.Delete(output_img);
            }
        }
    }
}
