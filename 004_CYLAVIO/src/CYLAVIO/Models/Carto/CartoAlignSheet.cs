using System;
using System.ComponentModel;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Extensions;

namespace CYLAVIO.Models.Carto
{
    public class CartoAlignSheet : INotifyPropertyChanged
    {
        public CartoAlignSheet(string sheetID, Polyline pl)
        {
            basePolyline = pl.getPoint3dCollection();
            this.sheetID = Convert.ToInt32(sheetID);
            Extents3d e = basePolyline.getExtents();
            width = Math.Abs(e.MaxPoint.X - e.MinPoint.X);
            height = Math.Abs(e.MaxPoint.Y - e.MinPoint.Y);
            Point3d _center = basePolyline.getCentroid();
            center = new Point3d(_center.X, _center.Y, 0);
            handle = pl.Handle.ToString();
        }

        public CartoAlignSheet(Polyline pl)
        {
            basePolyline = pl.getPoint3dCollection();
            Extents3d e = basePolyline.getExtents();
            width = Math.Abs(e.MaxPoint.X - e.MinPoint.X);
            height = Math.Abs(e.MaxPoint.Y - e.MinPoint.Y);
            double cx = (e.MaxPoint.X + e.MinPoint.X) / 2;
            double cy = (e.MaxPoint.Y + e.MinPoint.Y) / 2;
            center = new Point3d(cx, cy, 0);
            handle = pl.Handle.ToString();
        }

        public int sheetID { get; set; }
        public double width { get; set; }
        public double height { get; set; }
        public Point2d lowerLeft { get; set; }
        public Point2d upperRight { get; set; }
        public Point3dCollection basePolyline { get; set; }
        public Point3d center { get; set; }
        public ResultBuffer xdata { get; set; }
        public string handle { get; set; }

        public bool isSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(isSelected));
            }
        }

        bool _isSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
