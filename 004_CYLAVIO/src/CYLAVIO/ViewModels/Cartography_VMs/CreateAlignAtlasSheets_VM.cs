using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CYLAVIO.Models.Carto;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;

namespace CYLAVIO.ViewModels.Cartography_VMs
{
    public class CreateAlignAtlasSheets_VM
    {
        private string _SelectedAtlas;

        /// <summary>The align atlases of the drawing; the sheets of the first are listed.</summary>
        public CreateAlignAtlasSheets_VM(List<string> atlasNames)
        {
            AtlasNames = atlasNames;
            AlignSheets = new ObservableCollection<CartoAlignSheet>();
            SelectedAtlas = atlasNames[0];
        }
        public List<string> AtlasNames { get; }
        /// <summary>Choosing an atlas lists its sheets.</summary>
        public string SelectedAtlas
        {
            get => _SelectedAtlas;
            set { _SelectedAtlas = value; readSheets(); }
        }
        public ICommand CreateCommand => new Singletons.RelayCommand(Create);
        public ObservableCollection<CartoAlignSheet> AlignSheets { get; set; }
        public double AtlasSheetHeight { get; set; }
        public double AtlasSheetWidth { get; set; }
        public double DataDrivenScale { get; set; }
        public bool HasIndexPlan { get; set; }
        public double IndexPlanHeight { get; set; }
        public double IndexPlanWidth { get; set; }
        public double IndexPlanX { get; set; }
        public double IndexPlanY { get; set; }
        public string LayoutName { get; set; }
        public NorthArrowVM NorthArrow { get; set; }
        public double NorthArrowX { get; set; }
        public double NorthArrowY { get; set; }
        public double QRCodeLocationSize { get; set; }
        public double QRCodeLocationX { get; set; }
        public double QRCodeLocationY { get; set; }
        public ScaleBarVM ScaleBar { get; set; }
        public ScaleBarVM ScaleBarSettings { get; set; }
        public double ScaleBarX { get; set; }
        public double ScaleBarY { get; set; }
        public double SheetNumberX { get; set; }
        public double SheetNumberY { get; set; }
        public Action ViewCallback { get; set; }

        /// <summary>
        /// The sheet frames the align command laid out for the chosen atlas (their xdata: align
        /// atlas app, atlas name), numbered in drawing order; the sheet numbers are texts, not
        /// frames.
        /// </summary>
        private void readSheets()
        {
            AlignSheets.Clear();
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead);
                foreach (ObjectId id in ms)
                {
                    var frame = tr.GetObject(id, OpenMode.ForRead) as Polyline;
                    TypedValue[] values = frame?.GetXDataForApplication(Settings.XdataApps.AlignAtlasAppName)?.AsArray();
                    if (values == null || values.Length < 2 || Convert.ToString(values[1].Value) != SelectedAtlas) continue;
                    AlignSheets.Add(new CartoAlignSheet((AlignSheets.Count + 1).ToString(), frame));
                }
                tr.Commit();
            }
        }

        /// <summary>
        /// Create: gives every checked sheet its layout, named after the atlas and the sheet
        /// number, with the page the sheet fills at the map scale (1000 / scale paper units per
        /// drawing unit), as the atlas sheets' Apply does; each layout carries the align atlas app
        /// and name, by which the PDF export and the atlas removal find it. Then closes the window.
        /// </summary>
        public void Create(object message)
        {
            double scaleFactor = 1000 / DataDrivenScale;
            Document doc = Application.DocumentManager.MdiActiveDocument;
            foreach (CartoAlignSheet sheet in AlignSheets.Where(s => s.isSelected).ToList())
            {
                DdAtlasVM page = new DdAtlasVM { pageWidth = sheet.width * scaleFactor, pageHeight = sheet.height * scaleFactor };
                LabelSettings lbl = new LabelSettings { pageWidth = page.pageWidth, pageHeight = page.pageHeight };
                string layoutName = SelectedAtlas + "_" + sheet.sheetID;
                CartoSheet cartoSheet = new CartoSheet { basePolyline = sheet.basePolyline, Width = sheet.width, Center = sheet.center, SheetNumber = sheet.sheetID };
                Singletons.SheetGridBuilder.newLayout(scaleFactor, layoutName, lbl, cartoSheet, page);
                using (doc.LockDocument())
                using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
                {
                    var layout = (Layout)tr.GetObject(LayoutManager.Current.GetLayoutId(layoutName), OpenMode.ForWrite);
                    layout.XData = new ResultBuffer(new TypedValue((int)DxfCode.ExtendedDataRegAppName, Settings.XdataApps.AlignAtlasAppName), new TypedValue((int)DxfCode.ExtendedDataAsciiString, SelectedAtlas));
                    tr.Commit();
                }
            }
            ViewCallback();
        }
    }
}
