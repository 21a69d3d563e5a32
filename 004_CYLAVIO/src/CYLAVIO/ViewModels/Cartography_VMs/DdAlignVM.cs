using System;
using System.Collections.Generic;
using Teigha.Colors;
using Teigha.DatabaseServices;

namespace CYLAVIO.ViewModels.Cartography_VMs
{
    public class DdAlignVM
    {
        public DdAlignVM(List<string> layouts, List<string> aligns)
        {
        }
        /// <summary>
        /// The paper sizes follow the viewport's orientation: the longer side is the width in
        /// landscape and the height in portrait.
        /// </summary>
        public void CalculFormats()
        {
            double longSide = Math.Max(PaperWidth, PaperHeight), shortSide = Math.Min(PaperWidth, PaperHeight);
            PaperWidth = PaperLandscape ? longSide : shortSide;
            PaperHeight = PaperLandscape ? shortSide : longSide;
            PaperRatio = PaperWidth / PaperHeight;
            IsDefined = PaperHeight > 0;
        }
        public Action CloseAction { get; set; }
        public string ColorText { get; set; }
        public bool IsDefined { get; set; }
        public double Lenght { get; set; }
        public ObjectId LineId { get; set; }
        public string Name { get; set; }
        public Teigha.Colors.Color OldColor { get; set; }
        public double PaperHeight { get; set; }
        public bool PaperLandscape { get; set; }
        public bool PaperPortrait { get; set; }
        public double PaperRatio { get; set; }
        public double PaperWidth { get; set; }
        public ObjectId PolylineId { get; set; }
        public double Scale { get; set; }
        public string SelectedPaperSize { get; set; }
        public ObjectId ViewportId { get; set; }
        public double Width { get; set; }
        public double original_H { get; set; }
        public double original_W { get; set; }
        /// <summary>The frame height the sheets are laid out with: the view stores it as Lenght.</summary>
        public double Height { get => Lenght; set => Lenght = value; }
        /// <summary>The colour of the frames and their numbers: the view stores it as OldColor.</summary>
        public Teigha.Colors.Color Color { get => OldColor; set => OldColor = value; }
        public string Label { get; set; }
        public string Setting { get; set; }
    }
}
