/*
 * Opens a dialog model that finds the WKT definition of a named projection in a lookup table and
 * reports the grid, elevation and combined scale factors at a chosen point. The constructor loads
 * the lookup and unit tables first, then parses the matched WKT into a Projection and computes the
 * factors. The coordinate setters recompute the factor that depends on them once a projection
 * exists. The OK command closes the view and exports a drawing scaled by the current factors at
 * the current point.
 */
using CYLAVIO.Models.Geodetic;
using CYLAVIO.Models;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Teigha.Geometry;

namespace Singletons
{
    internal class ProjectionViewModel2 : INotifyPropertyChanged
    {
        /// <summary>
        /// Filled by LoadMpus; column 0 holds the unit name and column 1 its numeric value.
        /// </summary>
        private DataTable tableData;
        /// <summary>
        /// Filled by LoadUniqueValues; the constructor searches its WKT_COLUMN and EPSG_COLUMN.
        /// </summary>
        private DataTable projData;
        public event PropertyChangedEventHandler PropertyChanged;

        private double _ProjSF;
        private double _ElevationSF;
        private double _CombinedSF;
        private double _locX;
        private double _locY;
        private double _locZ;
        private int _EPSGCode;
        private string _Country;
        private UnitLANNODEX _selSourceLANNODEX;
        private UnitLANNODEX _selTargetLANNODEX;

        private ObservableCollection<UnitLANNODEX> _lannodexList;
        private Action _CloseAction;
        private string _currentCRS;
        private string _wktString;
        private Projection _prj;
        private System.Windows.Input.ICommand _cmdOK;

        /// <summary>
        /// Not cleared before loading, so a second LoadUniqueValues call appends the countries
        /// again.
        /// </summary>
        public ObservableCollection<string> uniqueValues = new ObservableCollection<string>();

        public ProjectionViewModel2(string ProjDest, string country, UnitLANNODEX resultLANNODEX, double x, double y, double z)
        {
            // Must run before the WKT search because it is what assigns projData, and LoadMpus
            // must run before the "meter" lookup because it creates lannodexList;
            // selSourceLANNODEX stays null if no unit is named "meter".
            LoadUniqueValues();
            LoadMpus();
            Country = country;
            selTargetLANNODEX = resultLANNODEX;
            selSourceLANNODEX = lannodexList.Where(mbu => mbu.unit == "meter").FirstOrDefault();
            // The pieces form the opening of a WKT string, with ProjDest as the PROJCS name and
            // Country placed inside the AUTHORITY element. Rows are matched on that prefix with
            // ordinal, case-sensitive comparison.
            string[] pars = new string[] { "PROJCS[\"", ProjDest, "\",GEOGCS[\"WGS 84\",DATUM[\"WGS_1984\",SPHEROID[\"WGS 84\",6378137,298.257223563,AUTHORITY[\"EPSG\",", Country, "]],PRIMEM[\"" };
            string filter = String.Concat(pars);
            currentCRS = ProjDest;
            DataRow[] dataRows = projData.Rows.Cast<DataRow>().Where(row => Convert.ToString(row["WKT_COLUMN"]).StartsWith(filter, StringComparison.Ordinal)).ToArray();
            // Only the first match is used; if no row matches, indexing dataRows[0] throws.
            wktString = Convert.ToString(dataRows[0]["WKT_COLUMN"]);
            EPSGCode = Convert.ToInt32(dataRows[0]["EPSG_COLUMN"]);
            // These setters run while prj is still null, so they skip the recalculation, and the
            // factors are computed explicitly below.
            locX = x; locY = y; locZ = z;
            prj = BlockExporter.ParseProjection(wktString);
            ProjSF = prj.getGridScaleFactor(new projXY(x, y, z));
            ElevationSF = prj.getElevationScaleFactor(new projXY(x, y, z));
            // For example, ProjSF 0.9996 and ElevationSF 0.9999 give about 0.9995.
            CombinedSF = ElevationSF*ProjSF; 
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // The null-conditional call means nothing is raised when no view has subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void LoadUniqueValues()
        {
            projData = BlockExporter.LoadLookupTable();
            // Distinct compares the cell objects with Equals, so repeated country strings are
            // added once.
            foreach (object value in projData.Rows.Cast<DataRow>().Select(row => row["Country"]).Distinct())
            {
                uniqueValues.Add(Convert.ToString(value));
            }
        }

        public void LoadMpus()
        {
            tableData = BlockExporter.LoadPointTable();
            // A fresh collection replaces the old one, and its setter notifies bindings of the
            // swap.
            lannodexList = new ObservableCollection<UnitLANNODEX>();
            foreach (DataRow dataRow in tableData.Rows)
            {
                lannodexList.Add(new UnitLANNODEX(Convert.ToString(dataRow[0]), Convert.ToDouble(dataRow[1])));
            }
        }
 
        public double ProjSF
        {
            get { return _ProjSF; }
            set { _ProjSF = value; OnPropertyChanged(nameof(ProjSF)); }
        }

        public double ElevationSF
        {
            get { return _ElevationSF; }
            set { _ElevationSF = value; OnPropertyChanged(nameof(ElevationSF)); }
        }
        public double CombinedSF
        {
            get { return _CombinedSF; }
            set { _CombinedSF = value; OnPropertyChanged(nameof(CombinedSF)); }
        }

        public double locX
        {
            get { return _locX; }
            set
            {
                // Only the grid factor depends on the horizontal position, so a change here
                // refreshes ProjSF and leaves ElevationSF alone.
                _locX = value; OnPropertyChanged(nameof(locX));
                if (prj != null)
                {
                    ProjSF = prj.getGridScaleFactor(new projXY(locX, locY, locZ));
                    // The ProjSF setter has already raised this name; this raises it again.
                    OnPropertyChanged(nameof(ProjSF));
                }
            }
        }


        public double locY
        {
            get { return _locY; }
            set
            {
                _locY = value; OnPropertyChanged(nameof(locY));
                if (prj != null)
                {
                    ProjSF = prj.getGridScaleFactor(new projXY(locX, locY, locZ));
                    OnPropertyChanged(nameof(ProjSF));
                }
            }
        }
        public double locZ
        {
            get { return _locZ; }
            set
            {
                // Height affects only the elevation factor, so ProjSF is left unchanged here.
                _locZ = value; OnPropertyChanged(nameof(locZ));
                if (prj != null)
                {
                    ElevationSF = prj.getElevationScaleFactor(new projXY(locX, locY, locZ));
                    OnPropertyChanged(nameof(ElevationSF));
                }
            }
        }

        public int EPSGCode
        {
            get { return _EPSGCode; }
            set { _EPSGCode = value; OnPropertyChanged(nameof(EPSGCode)); }
        }
        public string Country
        {
            get { return _Country; }
            set { _Country = value; OnPropertyChanged(nameof(Country)); }
        }
        public UnitLANNODEX selSourceLANNODEX
        {
            get { return _selSourceLANNODEX; }
            set { _selSourceLANNODEX = value; OnPropertyChanged(nameof(selSourceLANNODEX)); }
        }
        public UnitLANNODEX selTargetLANNODEX
        {
            get { return _selTargetLANNODEX; }
            set { _selTargetLANNODEX = value; OnPropertyChanged(nameof(selTargetLANNODEX)); }
        }
        public ObservableCollection<UnitLANNODEX> lannodexList
        {
            get { return _lannodexList; }
            set { _lannodexList = value; OnPropertyChanged(nameof(lannodexList)); }
        }
        /// <summary>
        /// Must be assigned by the view before cmdOK runs, because ApplyProjection calls it
        /// directly.
        /// </summary>
        public Action CloseAction { get => _CloseAction; set => _CloseAction = value; }
        public string currentCRS
        {
            get { return _currentCRS; }
            set { _currentCRS = value; OnPropertyChanged(nameof(currentCRS)); }
        }
        public string wktString
        {
            get { return _wktString; }
            set { _wktString = value; OnPropertyChanged(nameof(wktString)); }
        }
        public Projection prj
        {
            get { return _prj; }
            set { _prj = value; OnPropertyChanged(nameof(prj)); }
        }
     
        public System.Windows.Input.ICommand cmdOK
        {
            get
            {
                // Created on first access and cached, so every binding shares one command
                // instance.
                return _cmdOK ?? (_cmdOK = new RelayCommand(new Action<object>(ApplyProjection)));
            }
        }

        public void ApplyProjection(object parameter)
        {
            // Closes the view before the export starts; a null CloseAction throws here and the
            // export does not run.
            CloseAction();
            // The combined factor is taken from the factors of the point as it now stands; the
            // coordinate setters refresh those two, not CombinedSF.
            double CoordinateSystemSF = ElevationSF * ProjSF;
            BlockExporter.ExportScaledDrawing(CoordinateSystemSF, new Point3d(locX, locY, locZ), true, true);
        }
    }
}
