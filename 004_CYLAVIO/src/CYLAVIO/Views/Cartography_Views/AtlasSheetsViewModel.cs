using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CYLAVIO.Models.Carto;
using CYLAVIO.ViewModels.Cartography_VMs;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Views.Cartography_Views
{
    public class AtlasSheetsViewModel
    {
        private string _selAtlasName;
        private double mapScale;

        /// <summary>The atlases of the drawing; the sheets of the first are listed.</summary>
        public AtlasSheetsViewModel(List<string> atlasNames)
        {
            this.atlasNames = atlasNames;
            cartoSheets = new ObservableCollection<CartoSheet>();
            selAtlasName = atlasNames[0];
        }
        public List<string> atlasNames { get; }
        /// <summary>Choosing an atlas lists its sheets.</summary>
        public string selAtlasName
        {
            get => _selAtlasName;
            set { _selAtlasName = value; readSheets(); }
        }
        public ICommand ApplyCommand => new Singletons.RelayCommand(Apply);
        public double AtlasFrame_Height { get; set; }
        public double AtlasFrame_Width { get; set; }
        public Action CloseAction { get; set; }
        public double ScaleBarX { get; set; }
        public double ScaleBarY { get; set; }
        public double TextSizeOnSheet { get; set; }
        public ObservableCollection<CartoSheet> cartoSheets { get; set; }
        public ScaleBarVM cartographyViewModel { get; set; }
        public bool indexPlan { get; set; }
        public double indexPlanHeight { get; set; }
        public double indexPlanWidth { get; set; }
        public double indexPlanX { get; set; }
        public double indexPlanY { get; set; }
        public string mainWindowTitle { get; set; }
        public double qrCodeWidth { get; set; }
        public double qrCodeX { get; set; }
        public double qrCodeY { get; set; }
        public ScaleBarVM scaleBarVM { get; set; }
        public double sheetNumberX { get; set; }
        public double sheetNumberY { get; set; }

        /// <summary>
        /// The sheet frames the atlas command drew for the chosen atlas, numbered in drawing order,
        /// and the map scale their xdata carries (atlas app, atlas name, map scale, layout).
        /// </summary>
        private void readSheets()
        {
            cartoSheets.Clear();
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead);
                foreach (ObjectId id in ms)
                {
                    var frame = tr.GetObject(id, OpenMode.ForRead) as Polyline;
                    TypedValue[] values = frame?.GetXDataForApplication(Settings.XdataApps.AtlasAppName)?.AsArray();
                    if (values == null || values.Length < 4 || Convert.ToString(values[1].Value) != selAtlasName) continue;
                    mapScale = Convert.ToDouble(values[2].Value);
                    cartoSheets.Add(new CartoSheet((cartoSheets.Count + 1).ToString(), frame) { Handle = frame.Handle.ToString() });
                }
                tr.Commit();
            }
        }

        /// <summary>
        /// Apply: closes the dialog and gives every checked sheet its layout, named after the atlas
        /// and the sheet number, with the page the sheet fills at the map scale (1000 / scale paper
        /// units per drawing unit, as the atlas dialog's layout preview); each layout carries the
        /// atlas app and name, by which the PDF export finds the atlas's pages.
        /// </summary>
        public void Apply(object message)
        {
            CloseAction();
            double scaleFactor = 1000 / mapScale;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            foreach (CartoSheet sheet in cartoSheets.Where(s => s.IsChecked).ToList())
            {
                Extents3d extents = new Extents3d(sheet.basePolyline[0], sheet.basePolyline[0]);
                foreach (Point3d corner in sheet.basePolyline) extents.AddPoint(corner);
                DdAtlasVM page = new DdAtlasVM();
                page.pageWidth = (extents.MaxPoint.X - extents.MinPoint.X) * scaleFactor;
                page.pageHeight = (extents.MaxPoint.Y - extents.MinPoint.Y) * scaleFactor;
                LabelSettings lbl = new LabelSettings();
                lbl.pageWidth = page.pageWidth;
                lbl.pageHeight = page.pageHeight;
                string layoutName = selAtlasName + "_" + sheet.SheetNumber;
                Singletons.SheetGridBuilder.newLayout(scaleFactor, layoutName, lbl, sheet, page);
                using (doc.LockDocument())
                using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
                {
                    var layout = (Layout)tr.GetObject(LayoutManager.Current.GetLayoutId(layoutName), OpenMode.ForWrite);
                    layout.XData = new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, Settings.XdataApps.AtlasAppName), new TypedValue((int)DxfCode.ExtendedDataAsciiString, selAtlasName));
                    tr.Commit();
                }
            }
        }
    }
}
