using System.Collections.Generic;
using CYLAVIO.Models.Topography;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.ViewModels.Topography_VMs
{
    public class CompareTIN_VM
    {
        public Point3d CenterPoint { get; set; }
        public double ClipTolerance { get; set; }
        public System.Drawing.Color CutColor { get; set; }
        public TinDataset DesignSurface { get; set; }
        public double DistanceBetweenTriFaces { get; set; }
        public bool DrawPoints { get; set; }
        public TinDataset ExistingSurface { get; set; }
        public System.Windows.Media.Color FillColor { get; set; }
        public TinDataset FirstSurface { get; set; }
        public List<TriFace> IntersectingTriFaces1 { get; set; }
        public Polyline IntersectionPoly { get; set; }
        public bool IsCompare { get; set; }
        public string ReportFilePath { get; set; }
        public TinDataset SecondSurface { get; set; }
        public bool ShowProgress { get; set; }
        public TinDataset Surface1SlopeArea { get; set; }
        public TinDataset Surface2SlopeArea { get; set; }
        public bool SurfaceComparison { get; set; }
        public double TableWidth { get; set; }
        public bool drawVolumeSurfaceBGReport { get; set; }
        public CutFillVolumeRecord volumeResult { get; set; }
    }
}
