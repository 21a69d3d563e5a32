using System;
using System.Collections.Generic;

namespace CYLAVIO.ViewModels.Topography_VMs
{
    public class Point_Settings_VM
    {
        public Point_Settings_VM(bool isTIN)
        {
        }
        public List<int> AnnotationColorRamp { get; set; }
        public int AnnotationPrecision { get; set; }
        public Action CloseView { get; set; }
        public List<List<int>> ColorRamps { get; set; }
        public string ContourStyle { get; set; }
        public bool HasColorRamps { get; set; }
        public bool OK { get; set; }
        public string PointStyle { get; set; }
        public bool SaveUDPOnDrawing { get; set; }
        public bool ShowAnnotation { get; set; }
        public bool ShowLabelPerFace { get; set; }
        public bool ShowVolumeSummaryPoint { get; set; }
        public int SummaryPrecision { get; set; }
        public string UDPFilename { get; set; }
        public bool UDPPopulated { get; set; }
        public List<double> limits { get; set; }
        public List<int> selColorRamp { get; set; }
    }
}
