using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CYLAVIO.Models.Carto;

namespace CYLAVIO.ViewModels.Cartography_VMs
{
    public class CreateAlignAtlasSheets_VM
    {
        public CreateAlignAtlasSheets_VM(List<string> atlasNames)
        {
        }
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
    }
}
