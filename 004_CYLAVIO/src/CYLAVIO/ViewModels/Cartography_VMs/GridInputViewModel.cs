/*
 * Backs a WPF dialog that sets up a map grid for the rectangle between two picked drawing corners.
 * The constructor takes most defaults from saved application settings and converts both corners to
 * latitude/longitude through the supplied projection. From the rectangle's size and aspect ratio
 * it proposes axis spacing, a row/column count and per-interval latitude and longitude splits. The
 * three style flags IsGraticule, IsMeasured and IsReference are derived from SelectedOption and
 * are announced from its setter. ClickDDCommand runs CreateGridCommand, which converts units,
 * checks the target block against model space, defines the grid and marks the dialog confirmed.
 */
using CommandHandler = Singletons.RelayCommand;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.Eventing.Reader;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Newtonsoft.Json;
using CYLAVIO;
using CYLAVIO.Models;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.ViewModels.Cartography_VMs;
using CYLAVIO.Views;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;


namespace CYLAVIO.ViewModels.Cartography_VMs
{
    public partial class GridInputViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Filled once in the constructor with three entries, one each for IsGraticule, IsMeasured
        /// and IsReference, and exposed only through the read-only Options property.
        /// </summary>
        private ObservableCollection<GridOption> _options;
        /// <summary>
        /// Both corners are expected in the drawing units of prj, and
        /// HostApplicationServices.WorkingDatabase must be available. Properties set here raise
        /// PropertyChanged before any view can have subscribed, so those events reach no one.
        /// </summary>
        public GridInputViewModel(Point3d firstCorner, Point3d secondCorner, Projection prj, UnitLANNODEX lannodex)
        {
            // The grid target defaults to the model-space block of the working database.
            // CreateGridCommand later passes this Id and a fresh model-space id to
            // CheckDimensions.
            _id = SymbolUtilityServices.GetBlockModelSpaceId(HostApplicationServices.WorkingDatabase);
            _isAlphaInColumns = Properties.Settings.Default.IsAlphaColumns;
            _isAppearanceGridAndLabels = Properties.Settings.Default.IsAppearanceGridAndLabels;
            _isAppearanceLabelsOnly = Properties.Settings.Default.IsAppearanceLabelsOnly;
            _isAppearanceTicksAndLabels = Properties.Settings.Default.IsAppearanceTicksAndLabels;
            _isIndexTabsOnly = Properties.Settings.Default.IsIndexTabsOnly;
            _isGridAndTabs = Properties.Settings.Default.IsGridAndTabs;
            _easting = Properties.Settings.Default.Easting;
            // Unlike the prefixes, both suffixes always start empty rather than coming from
            // settings.
            _eastingSuffix = "";
            _northing = Properties.Settings.Default.Northing;
            _northingSuffix = "";
            // The four saved grid styles become PrecisionOptions in this fixed order.
            // DecimalPrecision comes from a separate setting.
            var tempStyles = new List<int>();
            tempStyles.Add(Properties.Settings.Default.GridStyle1);
            tempStyles.Add(Properties.Settings.Default.GridStyle2);
            tempStyles.Add(Properties.Settings.Default.GridStyle3);
            tempStyles.Add(Properties.Settings.Default.GridStyle4);
            _precisionOptions = tempStyles;
            _decimalPrecision = Properties.Settings.Default.NumGridSpots;
            _textHeight = Properties.Settings.Default.SpotHeight;
            _isConfirmed = false;
            FirstCorner = firstCorner;
            SecondCorner = secondCorner;
            // Lat/lon is computed from the parameters before _projection and _lannodex are stored.
            // Choosing the first option in SelectedOption repeats the same conversion through the
            // Projection and LANNODEX properties.
            projXY firstCornerXY = new projXY(firstCorner.X, firstCorner.Y);
            projXY secondCornerXY = new projXY(secondCorner.X, secondCorner.Y);
            LatLon1 = firstCornerXY.getLatLon(prj, lannodex);
            LatLon2 = secondCornerXY.getLatLon(prj, lannodex);
            _projection = prj;
            _lannodex = lannodex;

            // Appearance and Style get the same localized text. The Is* flags match on Appearance
            // against the same keys, so changing a key here changes which flag an entry turns on.
            // The image paths are appended to AssetsFolder and loaded by getImage.
            var tempOptions = new ObservableCollection<GridOption>();
            tempOptions.Add(new GridOption() { Appearance = LanguageManager.GetString("os52"), Style = LanguageManager.GetString("os52"), Image = getImage(AssetsFolder + "GridStyles\\GeodeticGrid.PNG")});
            tempOptions.Add(new GridOption() { Appearance = LanguageManager.GetString("os53"), Style = LanguageManager.GetString("os53"), Image = getImage(AssetsFolder + "GridStyles\\Measured.PNG") });
            tempOptions.Add(new GridOption() { Appearance = LanguageManager.GetString("os54"), Style = LanguageManager.GetString("os54"), Image = getImage(AssetsFolder + "GridStyles\\ReferenceGrid.PNG") });
            _options = tempOptions;

            // The saved parallel and meridian degree/minute/second values are copied as they are.
            // Their setters raise no change notification.
            ParallelDeg = Properties.Settings.Default.ParallelDeg;
            ParallelMin = Properties.Settings.Default.ParallelMin;
            ParallelSec = Properties.Settings.Default.ParallelSec;
            MeridianDeg = Properties.Settings.Default.MeridianDeg;
            MeridianMin = Properties.Settings.Default.MeridianMin;
            MeridianSec = Properties.Settings.Default.MeridianSec;

            // Spacing is measured between the two picked corners, so the proposed axis spacing and
            // the ratio below follow the rectangle the grid is drawn in.
            double xSpacing = Math.Abs(secondCorner.X - firstCorner.X);
            double ySpacing = Math.Abs(secondCorner.Y - firstCorner.Y);
            // Each axis is split into MajorGridSize parts. For example, corners (0,0) and
            // (300,200) with a MajorGridSize of 10 give XAxisSpacing 30 and YAxisSpacing 20.
            XAxisSpacing = xSpacing / Properties.Settings.Default.MajorGridSize;
            YAxisSpacing = ySpacing / Properties.Settings.Default.MajorGridSize;

            // Width over height picks the layout. For the corners above the ratio is 1.5. A
            // zero-height rectangle gives positive infinity, and two coincident corners give NaN.
            var ratio = xSpacing / ySpacing;
            if (ratio < Properties.Settings.Default.MinRatio || ratio > Properties.Settings.Default.MaxRatio)
            {
                // A ratio outside MinRatio..MaxRatio falls back to the square layout. This
                // includes infinity from a zero height when MaxRatio is finite.
                NumColumns = Properties.Settings.Default.SquareCols;
                NumRows = Properties.Settings.Default.SquareRows;
            }
            else if (ratio > Properties.Settings.Default.WideMinRatio)
            {
                // Wide is tested before tall, so if the WideMinRatio and TallMaxRatio settings
                // overlap, the wide layout wins.
                NumColumns = Properties.Settings.Default.WideRatioCols;
                NumRows = Properties.Settings.Default.WideRatioRows;
            }
            else if (ratio < Properties.Settings.Default.TallMaxRatio)
            {
                NumColumns = Properties.Settings.Default.TallRatioCols;
                NumRows = Properties.Settings.Default.TallRatioRows;
            }
            else
            {
                // Ratios between TallMaxRatio and WideMinRatio land here. So does NaN, because
                // every comparison with NaN is false and none of the branches above can match.
                NumColumns = Properties.Settings.Default.SquareCols;
                NumRows = Properties.Settings.Default.SquareRows;
            }

            // The same MajorGridSize divides the angular extent. For example, latitudes 40.5 and
            // 40.0 give a latDif of 0.5 and, with 10 parts, a latIntervals of 0.05 handed to
            // DecimalConvert.
            var latDif = Convert.ToDouble(Math.Abs(LatLon1.lat - LatLon2.lat));
            var lonDif = Convert.ToDouble(Math.Abs(LatLon1.lon - LatLon2.lon));
            var latIntervals = latDif / Properties.Settings.Default.MajorGridSize;
            var lonIntervals = lonDif / Properties.Settings.Default.MajorGridSize;

            (int, int, int) latVals = DecimalConvert(latIntervals);
            // The three tuple items from DecimalConvert are stored in order as degrees, minutes
            // and seconds.
            LatParallelDeg = latVals.Item1;
            LatParallelMin = latVals.Item2;
            LatParallelSec = latVals.Item3;

            // The tuple variable is reused for the longitude split, and its items fill the Lon*
            // properties.
            latVals = DecimalConvert(lonIntervals);
            LonParallelDeg = latVals.Item1;
            LonParallelMin = latVals.Item2;
            LonParallelSec = latVals.Item3;
        }



        // Property Declarations

        public ObservableCollection<GridOption> Options
        {
            get => _options;
        }
        /// <summary>
        /// Holds the chosen GridOption, or null before anything is picked. The Is* flags read it.
        /// </summary>
        private GridOption _selectedOption;
        public GridOption SelectedOption
        {
            get => _selectedOption;
            set
            {
                // Assigning the same option again does nothing, so no lat/lon recompute and no
                // notifications.
                if (_selectedOption != value)
                {
                    _selectedOption = value;
                    OnPropertyChanged();
                    // The three flags have no backing fields and compute from SelectedOption, so
                    // they are announced here or bound views would keep stale values.
                    OnPropertyChanged("IsReference");
                    OnPropertyChanged("IsMeasured");
                    OnPropertyChanged("IsGraticule");
                    // A null selection yields a null option, which matches no localized string and
                    // skips the recompute.
                    var option = _selectedOption?.Appearance;
                    if (option == LanguageManager.GetString("os52"))
                    {
                        // Only the first option, the one IsGraticule matches, refreshes LatLon1
                        // and LatLon2 from the current corners. Changing FirstCorner or
                        // SecondCorner alone does not recompute them.
                        projXY geodetic = new projXY(FirstCorner.X, FirstCorner.Y);
                        projXY projective = new projXY(SecondCorner.X, SecondCorner.Y);
                        LatLon1 = geodetic.getLatLon(Projection, LANNODEX);
                        LatLon2 = projective.getLatLon(Projection, LANNODEX);
                    }
                }
            }
        }

        private ObjectId _id;
        public ObjectId Id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged();
            }
        }
        private bool _isAlphaInColumns;
        public bool IsAlphaInColumns
        {
            get => _isAlphaInColumns;
            set
            {
                _isAlphaInColumns = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// IsAlphaInRows is the inverse view of IsAlphaInColumns. Setting it true stores false in
        /// IsAlphaInColumns. Setting it false is ignored, so only the columns side can switch the
        /// choice back. The notification goes out under the IsAlphaInColumns name.
        /// </summary>
        public bool IsAlphaInRows
        {
            get => _isAlphaInColumns == false;
            set
            {
                if (value == true)
                {
                    IsAlphaInColumns = value != true;
                }
            }
        }
        private bool _shouldFillCells;
        public bool ShouldFillCells
        {
            get => _shouldFillCells;
            set
            {
                _shouldFillCells = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// The projection and unit are assigned only in the constructor and reused by
        /// SelectedOption for later conversions.
        /// </summary>
        private readonly Projection _projection;
        public Projection Projection
        {
            get => _projection;
        }
        private readonly UnitLANNODEX _lannodex;
        public UnitLANNODEX LANNODEX
        {
            get => _lannodex;
        }
        /// <summary>
        /// Appearance, the parallel/meridian parts, the spacings, CoordinateSystem and the
        /// row/column counts are plain fields. Setting them raises no PropertyChanged.
        /// </summary>
        private string _appearance;
        public string Appearance
        {
            get => _appearance;
            set => _appearance = value;
        }
        private int _parallelDeg;
        public int ParallelDeg
        {
            get => _parallelDeg;
            set => _parallelDeg = value;
        }
        private int _parallelMin;
        public int ParallelMin
        {
            get => _parallelMin;
            set => _parallelMin = value;
        }
        private int _parallelSec;
        public int ParallelSec
        {
            get => _parallelSec;
            set => _parallelSec = value;
        }
        private int _meridianDeg;
        public int MeridianDeg
        {
            get => _meridianDeg;
            set => _meridianDeg = value;
        }
        private int _meridianMin;
        public int MeridianMin
        {
            get => _meridianMin;
            set => _meridianMin = value;
        }
        private int _meridianSec;
        public int MeridianSec
        {
            get => _meridianSec;
            set => _meridianSec = value;
        }
        private double _xAxisSpacing;
        public double XAxisSpacing
        {
            get => _xAxisSpacing;
            set => _xAxisSpacing = value;
        }
        private double _yAxisSpacing;
        public double YAxisSpacing
        {
            get => _yAxisSpacing;
            set => _yAxisSpacing = value;
        }
        private string _coordinateSystem;
        public string CoordinateSystem
        {
            get => _coordinateSystem;
            set => _coordinateSystem = value;
        }
        private int _numColumns;
        public int NumColumns
        {
            get => _numColumns;
            set => _numColumns = value;
        }
        private int _numRows;
        public int NumRows
        {
            get => _numRows;
            set => _numRows = value;
        }

        /// <summary>
        /// Each read looks up the localized string again and compares it with the selected entry's
        /// Appearance. A null selection gives false for all three flags.
        /// </summary>
        public bool IsGraticule
        {
            get
            {
                string option = SelectedOption?.Appearance;
                return option == LanguageManager.GetString("os52");
            }
        }
        public bool IsMeasured
        {
            get
            {
                string option = SelectedOption?.Appearance;
                return option == LanguageManager.GetString("os53");
            }
        }
        public bool IsReference
        {
            get
            {
                string option = SelectedOption?.Appearance;
                return option == LanguageManager.GetString("os54");
            }
        }

        private bool _placeBorderOutside;
        public bool PlaceBorderOutside
        {
            get => _placeBorderOutside;
            set
            {
                _placeBorderOutside = value;
                OnPropertyChanged();
            }
        }
        private bool _isAppearanceLabelsOnly;
        public bool IsAppearanceLabelsOnly
        {
            get => _isAppearanceLabelsOnly;
            set
            {
                _isAppearanceLabelsOnly = value;
                OnPropertyChanged();
            }
        }

        private bool _isAppearanceTicksAndLabels;
        public bool IsAppearanceTicksAndLabels
        {
            get => _isAppearanceTicksAndLabels;
            set
            {
                _isAppearanceTicksAndLabels = value;
                OnPropertyChanged();
            }
        }
        private bool _isAppearanceGridAndLabels;
        public bool IsAppearanceGridAndLabels
        {
            get => _isAppearanceGridAndLabels;
            set
            {
                _isAppearanceGridAndLabels = value;
                OnPropertyChanged();
            }
        }

        private int _ticksPerDivision;
        public int TicksPerDivision
        {
            get => _ticksPerDivision;
            set
            {
                _ticksPerDivision = value;
                OnPropertyChanged();
            }
        }
        private string _style;
        public string Style
        {
            get => _style;
            set
            {
                _style = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Wraps the given path as a relative Uri and returns a new BitmapImage from it.
        /// </summary>
        private ImageSource getImage(string img)
        {
            return new BitmapImage(new Uri(img, UriKind.Relative));
        }
        private bool _isIndexTabsOnly;
        public bool IsIndexTabsOnly
        {
            get => _isIndexTabsOnly;
            set
            {
                _isIndexTabsOnly = value;
                OnPropertyChanged();
            }
        }

        private bool _isGridAndTabs;
        public bool IsGridAndTabs
        {
            get => _isGridAndTabs;
            set
            {
                _isGridAndTabs = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// _easting backs EastingPrefix and starts from the saved Easting setting. Like the other
        /// prefix and suffix setters, it notifies only when the text actually differs.
        /// </summary>
        private string _easting;
        public string EastingPrefix
        {
            get => _easting;
            set
            {
                if (_easting != value)
                {
                    _easting = value;
                    OnPropertyChanged();
                }
            }
        }
        private string _eastingSuffix;
        public string EastingSuffix
        {
            get => _eastingSuffix;
            set
            {
                if (_eastingSuffix != value)
                {
                    _eastingSuffix = value;
                    OnPropertyChanged();
                }
            }
        }
        private string _northing;
        public string NorthingPrefix
        {
            get => _northing;
            set
            {
                if (_northing != value)
                {
                    _northing = value;
                    OnPropertyChanged();
                }
            }
        }
        private string _northingSuffix;
        public string NorthingSuffix
        {
            get => _northingSuffix;
            set
            {
                if (_northingSuffix != value)
                {
                    _northingSuffix = value;
                    OnPropertyChanged();
                }
            }
        }

        private int _llPrecision;
        public int LLPrecision
        {
            get
            {
                return _llPrecision;
            }
            set
            {
                _llPrecision = value;
                OnPropertyChanged();
            }
        }
        private readonly List<int> _precisionOptions;
        public List<int> PrecisionOptions
        {
            get => _precisionOptions;
        }
        /// <summary>
        /// DecimalPrecision starts from the NumGridSpots setting and notifies only on a real
        /// change. TextHeight follows the same pattern from SpotHeight.
        /// </summary>
        private int _decimalPrecision;
        public int DecimalPrecision
        {
            get => _decimalPrecision;
            set
            {
                if (_decimalPrecision != value)
                {
                    _decimalPrecision = value;
                    OnPropertyChanged();
                }
            }
        }
        private double _textHeight;
        public double TextHeight
        {
            get => _textHeight;
            set
            {
                if (_textHeight != value)
                {
                    _textHeight = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The first picked corner, kept in drawing coordinates. SelectedOption converts it to
        /// LatLon1 when the first option is chosen.
        /// </summary>
        private Point3d _firstCorner;
        public Point3d FirstCorner
        {
            get
            {
                return _firstCorner;
            }
            set
            {
                _firstCorner = value;
                OnPropertyChanged();
            }
        }
        private Point3d _secondCorner;
        public Point3d SecondCorner
        {
            get
            {
                return _secondCorner;
            }
            set
            {
                _secondCorner = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Compared with != before storing, so notification follows whatever equality LatLon
        /// defines.
        /// </summary>
        private LatLon _latLon1;
        public LatLon LatLon1
        {
            get
            {
                return _latLon1;
            }
            set
            {
                if (_latLon1 != value)
                {
                    _latLon1 = value;
                    OnPropertyChanged();
                }
            }
        }
        private LatLon _latLon2;
        public LatLon LatLon2
        {
            get
            {
                return _latLon2;
            }
            set
            {
                if (_latLon2 != value)
                {
                    _latLon2 = value;
                    OnPropertyChanged();
                }
            }
        }
        private ICommand _clickDD;
        public ICommand ClickDDCommand
        {
            get
            {
                // The command is created on first access and then reused through the cached
                // _clickDD.
                return _clickDD ?? (_clickDD = new CommandHandler(CreateGridCommand));
            }
        }
        /// <summary>
        /// The handler for ClickDDCommand. The message argument is not read.
        /// </summary>
        public void CreateGridCommand(object message)
        {
            // Units are converted before the dimension check, so the check and grid definition see
            // the converted values.
            UnitConversion(Units);
            // DefineNewGrid runs only when CheckDimensions returns true for the current Id against
            // the working database's model-space block.
            if (CheckDimensions(Id, SymbolUtilityServices.GetBlockModelSpaceId(HostApplicationServices.WorkingDatabase))) DefineNewGrid(Id);
            // IsConfirmed is set whether or not a grid was defined.
            this.IsConfirmed = true;
        }
        /// <summary>
        /// Starts false in the constructor and becomes true only through CreateGridCommand. It
        /// raises no change notification.
        /// </summary>
        private bool _isConfirmed;
        public bool IsConfirmed
        {
            get => _isConfirmed;
            set => _isConfirmed = value;
        }

        // INotifyPropertyChanged Declaration
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name. Explicit names are passed only
        /// for properties raised from another setter.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
                => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

        /// <summary>
        /// An Action delegate that callers can assign and read back, with no change notification.
        /// </summary>
        private Action _closeAction;
        public Action CloseAction
        {
            get => _closeAction;
            set => _closeAction = value;
        }
    }
}
