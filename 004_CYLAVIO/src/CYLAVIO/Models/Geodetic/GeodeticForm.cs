/*
 * Models image files for a selectable list, along with their geographic positions. ImageFile keeps
 * a path and raises PropertyChanged only when IsSelected is set, so a bound view can follow
 * selection changes. ImageLocation reads latitude and longitude from the image file through
 * BlockExporter while it is being constructed. Its three-argument constructor also projects that
 * position to easting and northing on the WGS84 ellipsoid. LatLon is the plain coordinate carrier
 * passed between these steps, with an optional height.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using OSGeo.OSR;
using Singletons;

namespace CYLAVIO.Models.Geodetic
{
    public class ImageFile : INotifyPropertyChanged
    {
        #region Fields

        bool isSelected;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string fileName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string fullPath;

        #endregion
        #region Construct:
        public ImageFile(string filename)
        {
            fileName = filename;
            // The relative path is resolved against the process's current directory at
            // construction time, while FileName keeps the string exactly as it was given.
            FullPath = Path.GetFullPath(filename);
        }

        #endregion
        #region Properties:

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                // The event fires on every assignment, even when the value has not changed.
                RaiseProperyChanged(nameof(IsSelected));
            }
        }
        public string FileName
        {
            get => fileName;
            set => fileName = value;
        }
        public string FullPath
        {
            get => fullPath;
            set => fullPath = value;
        }

        #endregion
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaiseProperyChanged([CallerMemberName] string propName = "")
        {
            // Copying the handler to a local first means a subscriber removed between the null
            // check and the call cannot cause a null dereference.
            PropertyChangedEventHandler eh = PropertyChanged;

            if (eh == null) return;

            eh(this, new PropertyChangedEventArgs(propName));
        }

        #endregion
    }

    /// <summary>
    /// Unlike ImageFile, this class raises no change notifications, so bindings see no updates when
    /// its IsSelected or its coordinates change.
    /// </summary>
    public class ImageLocation
    {
        #region Fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool isSelected;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string fileName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double longitude;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double latitude;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double easting;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double northing;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string fullPath;

        #endregion
        #region Construct:

        public ImageLocation(string filename)
        {
            fileName = filename;
            FullPath = Path.GetFullPath(filename);
            // This call must come after FullPath is assigned, because readLatLon reads the file
            // through FullPath.
            readLatLon();
        }
        public ImageLocation(string filename, Projection prj, UnitLANNODEX lannodex)
        {
            fileName = filename;
            FullPath = Path.GetFullPath(filename);
            readLatLon();
            // The two-argument LatLon constructor is used here, so the height passed to the
            // projection is 0.0.
            var ll = new LatLon(Latitude, Longitude);
            getProjCoords(ll, prj, lannodex);
        }

        #endregion
        #region Properties:

        public bool IsSelected
        {
            get => isSelected;
            set => isSelected = value;
        }
        public string FileName
        {
            get => fileName;
            set => fileName = value;
        }
        public double Latitude
        {
            get => latitude;
            set => latitude = value;
        }
        public double Longitude
        {
            get => longitude;
            set => longitude = value;
        }
        public double Easting
        {
            get => easting;
            set => easting = value;
        }
        public double Northing
        {
            get => northing;
            set => northing = value;
        }
        public string FullPath
        {
            get => fullPath;
            set => fullPath = value;
        }

        #endregion
        #region Method:

        /// <summary>
        /// The method can be called again later to refresh Latitude and Longitude from whatever
        /// file FullPath names at that time.
        /// </summary>
        public void readLatLon()
        {
            var ll = BlockExporter.ReadImageLatLon(FullPath);

            Latitude = ll.lat;
            Longitude = ll.lon;
        }
        /// <summary>
        /// The ll argument is used only for the conversion, and Latitude and Longitude are not
        /// updated from it. Easting takes the result's x and Northing takes its y.
        /// </summary>
        public void getProjCoords(LatLon ll, Projection prj, UnitLANNODEX lannodex)
        {
            TRF trf = new TRF(0, 0, 0, 0, 0, 0, 0);
            var xy = ll.convertLatLonToProj(new Ellipsoid(Ellipsoid.Models.WGS84), trf, prj, lannodex);

            Easting = xy.x;
            Northing = xy.y;
        }

        #endregion
    }
    public class LatLon
    {
        public double lat;
        public double lon;
        public double Height;

        /// <summary>
        /// Height is set to 0.0 whenever only latitude and longitude are given.
        /// </summary>
        public LatLon(double latt, double lonn)
        {
            lat = latt;
            lon = lonn;
            Height = 0.0;
        }
        public LatLon(double latt, double lonn, double hh)
        {
            lat = latt;
            lon = lonn;
            Height = hh;
        }
    }
}
