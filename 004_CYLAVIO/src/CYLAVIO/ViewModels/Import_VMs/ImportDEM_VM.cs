using System;
using System.Collections.Generic;
using CYLAVIO.Models.Raster;
using Singletons;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.ViewModels.Import_VMs
{
    public class ImportDEM_VM
    {
        public ImportDEM_VM(Dictionary<string, object> attributes)
        {
        }
        public bool AutoDetectTiff { get; set; }
        public bool ColourPoints { get; set; }
        public void DoOK() => ContourImporter.ImportDem(this);
        public double InputNoDataValue { get; set; }
        public double InputPixelSizeX { get; set; }
        public double InputPixelSizeY { get; set; }
        public double MaxEdgeLength { get; set; }
        public double MinEdgeLength { get; set; }
        public string NameOnly { get; set; }
        public bool PlaceRaster { get; set; }
        public Extents3d SurfaceExtents { get; set; }
        public List<TiffPoint> TiffPoints { get; set; }
        public bool UseTriangulation { get; set; }
        public List<TiffPoint> _tiffPoints { get; set; }
        public bool blnCreateContours { get; set; }
        public bool blnLabelContours { get; set; }
        public bool blnMinorContours { get; set; }
        public Point3d bottomRight { get; set; }
        public Action buttonCloseForm { get; set; }
        public int cols { get; set; }
        public List<Polyline> contourPolylines { get; set; }
        public string currentLayerSPLocID { get; set; }
        public int labelPrecision { get; set; }
        public double labelSpacing { get; set; }
        public double labelTextHeight { get; set; }
        public string labelTextStyle { get; set; }
        public double majorInterval { get; set; }
        public void makeGridSizeSquare(double size)
        {
            xSize = size;
            ySize = size;
        }

        public double ySize { get; set; }
        public double maxTiffZ { get; set; }
        public double maxZ { get; set; }
        public double minTiffZ { get; set; }
        public double minZ { get; set; }
        public double minorInterval { get; set; }
        public bool removeOldContours { get; set; }
        public int rows { get; set; }
        public ObjectId selectedPoly { get; set; }
        public Point3d topLeft { get; set; }
        public bool useBoundary { get; set; }
        public double xSize { get; set; }
    }
}
