using System;
using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace CYLAVIO.ViewModels.Export_VMs
{
    public class Export_Geotiff_VM
    {
        public Export_Geotiff_VM(List<TinDataset> tins)
        {
        }
        public Action OpenWindowCommand { get; set; }
        public double _Cell_Size { get; set; }
        public double _Line_Spacing { get; set; }
        public string _Raw_Data_Layer_Name { get; set; }
        public string _Raw_Data_Path { get; set; }
        public bool _Use_Boundary { get; set; }
        public bool _Use_Extents { get; set; }
        public bool _Use_Window { get; set; }
        public bool IsGeoTiff { get; set; }
        public string SurfaceName { get; set; }
    }
}
