using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CYLAVIO.Models.Geodetic;

namespace CYLAVIO.ViewModels.CRS_VMs
{
    public class ImageGeoref_VM
    {
        public ImageGeoref_VM(List<string> images)
        {
        }
        public ImageGeoref_VM(string imagePath)
        {
        }
        public Action CloseAction { get; set; }
        public string imagePath { get; set; }
        public ObservableCollection<DatumPoint> images { get; set; }
        public double[] transformParameters { get; set; }
    }
}
