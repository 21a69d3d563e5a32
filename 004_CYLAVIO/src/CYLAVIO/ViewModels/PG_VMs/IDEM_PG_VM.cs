using System;
using System.Collections.Generic;
using CYLAVIO.Models.PointGroup;
using CYLAVIO.Models.Raster;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.ViewModels.PG_VMs
{
    public class IDEM_PG_VM
    {
        public IDEM_PG_VM(Dictionary<string, object> attributes, string layer)
        {
        }
        public IDEM_PG_VM(Dictionary<string, object> attributes, PointGroup pointGroup)
        {
        }
        public ObjectId BoundaryId { get; set; }
        public Action Close { get; set; }
        public double Dem_Z { get; set; }
        public double FieldSpacing { get; set; }
        public Point3d MaxPoint { get; set; }
        public Point3d MinPoint { get; set; }
        public double[,] RasterDataSetGrid { get; set; }
        public ObjectId Select_Boundary { get; set; }
        public string SelectedCoordSystem { get; set; }
        public string Title { get; set; }
        public bool UseBoundary { get; set; }
        public int ZoomLevelMeters { get; set; }
        public Action buttonCloseForm { get; set; }
        public string filePath { get; set; }
        public void saveRasterToDatabase()
        {
        }
        public List<TiffPoint> tpts { get; set; }
        public double upper_left_X { get; set; }
        public double upper_left_Y { get; set; }
    }
}
