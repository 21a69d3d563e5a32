using System;
using System.Collections.Generic;

namespace CYLAVIO.Models.Topography
{
    /// <summary>
    /// The contour dialog's model: the surfaces to contour and the colours picked for the major,
    /// minor, label, ramp and single contours, each as a display colour and as the drawing colour.
    /// </summary>
    public class ContoursModel
    {
        public ContoursModel(List<TinDataset> tds)
        {
            TinDatasets = tds;
        }

        public List<TinDataset> TinDatasets { get; set; }
        public Action CloseAction { get; set; }

        public System.Drawing.Color ContourMajorColor { get; set; }
        public Teigha.Colors.Color ContourMajorTeighaColor { get; set; }
        public System.Drawing.Color ContourMinorColor { get; set; }
        public Teigha.Colors.Color ContourMinorTeighaColor { get; set; }
        public System.Drawing.Color ContourLabelColor { get; set; }
        public Teigha.Colors.Color ContourLabelTeighaColor { get; set; }
        public System.Drawing.Color ContourRampColor { get; set; }
        public Teigha.Colors.Color ContourRampTeighaColor { get; set; }
        public System.Drawing.Color ContourSingleColor { get; set; }
        public Teigha.Colors.Color ContourSingleTeighaColor { get; set; }
    }
}
