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
            this.imagePath = imagePath;
        }
        public Action CloseAction { get; set; }
        /// <summary>The picture file the window georeferences.</summary>
        public string imagePath { get; set; }
        /// <summary>The control points picked or read so far.</summary>
        public ObservableCollection<DatumPoint> images { get; set; } = new ObservableCollection<DatumPoint>();
        public double[] transformParameters { get; set; }
    }
}
