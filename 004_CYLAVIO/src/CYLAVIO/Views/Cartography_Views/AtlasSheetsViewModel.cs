using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CYLAVIO.Models.Carto;
using CYLAVIO.ViewModels.Cartography_VMs;

namespace CYLAVIO.Views.Cartography_Views
{
    public class AtlasSheetsViewModel
    {
        public AtlasSheetsViewModel(List<string> atlasNames)
        {
        }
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
    }
}
