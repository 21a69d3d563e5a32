/*
 * Builds the bindable state for choosing a coordinate system and unit pair, then exports the
 * drawing with it. The constructor loads a lookup table and a table of units. It picks a default
 * target unit, finds the lookup row matching the given CRS and country, and reads its WKT text and
 * EPSG code. It then parses the WKT into a Projection. The OK command invokes CloseAction, exports
 * the drawing scaled by the ratio of the two units' strip distances, and adds a projection label
 * built from the stored values.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using CYLAVIO.ViewModels;
using CYLAVIO.Models;
using Teigha.Geometry;
using Xceed.Wpf.Toolkit;

namespace Singletons {
    internal class ProjectionViewModel : INotifyPropertyChanged {
        public ObservableCollection<string> DistinctValues = new ObservableCollection<string>();

        /// <summary>
        /// Both loaders must run first: the target lookup below reads lannodexList built by
        /// LoadUnits, and the filter runs against lookupTable set by LoadDistinctValues.
        /// </summary>
        public ProjectionViewModel(string crs, string country, UnitLANNODEX sourceUnit) {
            LoadDistinctValues();
            LoadUnits();

            Country = country;
            selSourceLANNODEX = sourceUnit;
            // FirstOrDefault leaves the target null when no unit's strip() equals the looked-up
            // string.
            selTargetLANNODEX = lannodexList.Where(unit => unit.strip() == StringTable.ReadInternedString(76348)).FirstOrDefault();
            var filterParts = new string[ResourceConstants.ReadInt32(55408)];
            filterParts[ResourceConstants.ReadInt32(55412)] = StringTable.ReadInternedString(89906);
            filterParts[ResourceConstants.ReadInt32(55416)] = crs?.Replace("'", "''");
            filterParts[ResourceConstants.ReadInt32(55420)] = StringTable.ReadInternedString(89929);
            filterParts[ResourceConstants.ReadInt32(55424)] = Country?.Replace("'", "''");
            filterParts[ResourceConstants.ReadInt32(55428)] = StringTable.ReadInternedString(89958);
            // The filter is the two literal pieces joined around crs and Country; a quote inside
            // either value is doubled so it stays part of the DataTable string literal.
            var filter = string.Concat(filterParts);
            currentCRS = crs;
            // Select returns the matching rows; if none match, indexing the empty array throws and
            // construction fails.
            wktString = lookupTable.Select(filter)[ResourceConstants.ReadInt32(55432)][StringTable.ReadInternedString(89961)].ToString();
            EPSGCode = Convert.ToInt32(lookupTable.Select(filter)[ResourceConstants.ReadInt32(55436)][StringTable.ReadInternedString(89968)]);
            prj = BlockExporter.ParseProjection(wktString);
        }

        public void LoadDistinctValues() {
            lookupTable = BlockExporter.LoadLookupTable();
            // Distinct compares the column's boxed values with their own Equals; values are
            // appended without clearing, so a second call adds them again.
            foreach (var value in lookupTable.Rows.Cast<DataRow>().Select(row => row[StringTable.ReadInternedString(27515)]).Distinct()) DistinctValues.Add(value.ToString());
        }

        public void LoadUnits() {
            pointTable = BlockExporter.LoadPointTable();
            lannodexList = new ObservableCollection<UnitLANNODEX>();
            foreach (var row in pointTable.Rows.Cast<DataRow>()) lannodexList.Add(new UnitLANNODEX(row[ResourceConstants.ReadInt32(55396)].ToString(), Convert.ToDouble(row[ResourceConstants.ReadInt32(55400)])));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the calling property's name, so each setter raises the event
        /// for itself, even when the new value equals the old one.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        public int EPSGCode { get { return epsgCode; } set { epsgCode = value; OnPropertyChanged(); } }
        public string Country { get { return countryName; } set { countryName = value; OnPropertyChanged(); } }
        public UnitLANNODEX selSourceLANNODEX { get { return sourceLannodex; } set { sourceLannodex = value; OnPropertyChanged(); } }
        public UnitLANNODEX selTargetLANNODEX { get { return targetLannodex; } set { targetLannodex = value; OnPropertyChanged(); } }
        public ObservableCollection<UnitLANNODEX> lannodexList { get { return lannodexItems; } set { lannodexItems = value; OnPropertyChanged(); } }
        public Action CloseAction { get; set; }
        public string currentCRS { get { return crsName; } set { crsName = value; OnPropertyChanged(); } }

        public string wktString { get { return wktText; } set { wktText = value; OnPropertyChanged(); } }

        public Projection prj { get { return projection; } set { projection = value; OnPropertyChanged(); } }

        public bool changeZ { get { return shouldChangeZ; } set { shouldChangeZ = value; OnPropertyChanged(); } }

        private int epsgCode;
        private string countryName;
        private UnitLANNODEX sourceLannodex;
        private UnitLANNODEX targetLannodex;
        private ObservableCollection<UnitLANNODEX> lannodexItems;
        private string crsName;
        private string wktText;
        private Projection projection;
        private bool shouldChangeZ;
        private ICommand okCommand;
        private DataTable pointTable;
        private DataTable lookupTable;
        public ICommand cmdOK {
            get {
                // The command is created on first read and the same instance is returned
                // afterwards.
                return okCommand ?? (okCommand = new RelayCommand(ExecuteOk));
            }
        }

        public void ExecuteOk(object parameter) {
            // CloseAction runs before any export work and must be assigned before the command
            // executes; a null action throws here.
            CloseAction();
            double scale, ratio;
            double distance = selTargetLANNODEX.strip_distance();
            // With a target strip distance of 2 and a source of 4, scale is 2 / 4 = 0.5; a source
            // distance of zero gives an infinite or NaN scale.
            ratio = distance / selSourceLANNODEX.strip_distance(); scale = ratio;
            // The drawing is scaled about Point3d.Origin, with changeZ passed through from the
            // bound checkbox property.
            BlockExporter.ExportScaledDrawing(scale, Point3d.Origin, changeZ, ResourceConstants.ReadInt32(55404) != 0);
            BlockExporter.AddProjectionLabelVariant(currentCRS, Country, EPSGCode, wktString, selSourceLANNODEX);
        }

    }
}
