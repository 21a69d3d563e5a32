/*
 * A WPF view model for the segment-labelling dialog. Its constructor reads defaults from the
 * shared Settings.defaultLblpSettings object and the text style names of the working drawing, and
 * exposes them as bindable properties that raise PropertyChanged. Changing the label content type
 * or bearing type recalculates a set of visibility flags that show or hide the matching inputs.
 * Display strings chosen in combo boxes are turned into TextOrientation, LabelPosition and
 * ArcLabelPosition values. The OK command writes the chosen values back to the shared settings,
 * closes the dialog and starts labelling with this object as input.
 */
using Singletons;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows.Media;
using CYLAVIO.Enums;
using Teigha.Colors;
using Teigha.DatabaseServices;

namespace CYLAVIO.ViewModels
{
    /// <summary>
    /// Bindings refresh through INotifyPropertyChanged, but ColorIndex, SelectedLabelPosition and
    /// SelectedArcLabelPosition change without raising the event, so a view bound to them is not
    /// updated when they change.
    /// </summary>
    public class LabelSegments_VM : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string _selectedTsName;

        /// <summary>
        /// The constructor makes this one of the tsList entries: the saved style if the drawing has
        /// it, otherwise the first style listed. commandOK stores it as the default TextStyle.
        /// </summary>
        public string SelectedTsName
        {
            get { return _selectedTsName; }
            set
            {
                _selectedTsName = value;
                OnPropertyChanged();
            }
        }

        private ObservableCollection<string> _tsList;

        /// <summary>
        /// Filled once in the constructor from TsTableManager.ListTs for the working database,
        /// before SelectedTsName is chosen from it.
        /// </summary>
        public ObservableCollection<string> tsList
        {
            get { return _tsList; }
            set
            {
                _tsList = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set only as a side effect of assigning ButtonColor; no change notification is raised for
        /// it.
        /// </summary>
        public int ColorIndex { get; set; }

        private SolidColorBrush _buttonColor;

        /// <summary>
        /// Assigning a brush recomputes ColorIndex right away, so the two always match; a null
        /// brush throws inside SnapColorToACI before either value is usable.
        /// </summary>
        public SolidColorBrush ButtonColor
        {
            get => _buttonColor;
            set
            {
                _buttonColor = value;
                ColorIndex = SnapColorToACI(_buttonColor);
            }
        }

        /// <summary>
        /// Passes only the red, green and blue channels of the brush to the Teigha
        /// EntityColor.LookUpAci lookup and returns its index; the alpha channel plays no part.
        /// </summary>
        private int SnapColorToACI(SolidColorBrush brush)
        {
            var color = brush.Color;
            var r = color.R;
            var g = color.G;
            var b = color.B;
            int aci = EntityColor.LookUpAci(r, g, b);
            return aci;
        }

        private string _imageSource;

        public string ImageSource
        {
            get { return _imageSource; }
            set
            {
                _imageSource = value;
                OnPropertyChanged();
            }
        }

        private LabelContentType _selectedLabelContentType;
        /// <summary>
        /// The setter works in two passes. It first derives every visibility flag from the content
        /// type alone, then adjusts some flags in the type-specific branches below. For example,
        /// IncrementUpperLower first gives StartNumVisible false and PrecisionVisible false; the
        /// branch then sets StartNumVisible to true and clears DistanceUnit.
        /// </summary>
        public LabelContentType SelectedLabelContentType
        {
            get => _selectedLabelContentType;
            set
            {
                _selectedLabelContentType = value;
                OnPropertyChanged();
                // Prefix and Suffix visibility reflect only whether those strings are non-null at
                // the moment the content type is set; an empty string still counts as visible, and
                // later edits to Prefix or Suffix do not refresh these flags.
                PrefixVisible = Prefix != null;
                SuffixVisible = Suffix != null;
                BearingOptionsVisible = SelectedLabelContentType == LabelContentType.Bearing;
                BearingFormatVisible = SelectedLabelContentType == LabelContentType.Bearing;
                ReducedBearingFormatVisible = SelectedLabelContentType == LabelContentType.Bearing;
                // True for Bearing, Distance, String and any other type that is not one of the
                // three increment types.
                PrecisionVisible = SelectedLabelContentType != LabelContentType.IncrementNumber &&
                                   SelectedLabelContentType != LabelContentType.IncrementUpperLower &&
                                   SelectedLabelContentType != LabelContentType.IncrementLowerLower;
                StartCharVisible = SelectedLabelContentType == LabelContentType.IncrementUpperLower ||
                                   SelectedLabelContentType == LabelContentType.IncrementLowerLower;
                StartNumVisible = SelectedLabelContentType == LabelContentType.IncrementNumber;
                DistanceUnitVisible = SelectedLabelContentType == LabelContentType.Distance;
                DelimiterVisible = SelectedLabelContentType == LabelContentType.Bearing;
                IncrementVisible = SelectedLabelContentType == LabelContentType.IncrementNumber ||
                                   SelectedLabelContentType == LabelContentType.IncrementUpperLower ||
                                   SelectedLabelContentType == LabelContentType.IncrementLowerLower;
                if (SelectedLabelContentType == LabelContentType.IncrementUpperLower)
                {
                    StartCharVisible = true;
                    StartNumVisible = true;
                    IncrementVisible = true;
                    DistanceUnit = "";
                }
                else if (SelectedLabelContentType == LabelContentType.IncrementNumber)
                {
                    StartCharVisible = false;
                    StartNumVisible = true;
                    // This depends on the bearing type already being set. In the constructor the
                    // content type is assigned before the bearing type, so the SelectedBearingType
                    // setter repeats this adjustment.
                    if (SelectedBearingType == BearingType.UnitOnly)
                    {
                        PrecisionVisible = true;
                    }
                    else if (SelectedBearingType == BearingType.BearingOnly)
                    {
                        DelimiterVisible = true;
                    }

                    DistanceUnit = "";
                }
                else if (SelectedLabelContentType == LabelContentType.IncrementLowerLower)
                {
                    StartCharVisible = true;
                    StartNumVisible = false;
                    IncrementVisible = true;
                    DistanceUnit = "";
                }
                else if (SelectedLabelContentType == LabelContentType.String)
                {
                    StartCharVisible = false;
                    StartNumVisible = false;
                    BearingFormatVisible = false;
                    IncrementVisible = false;
                    ReducedBearingFormatVisible = false;
                    DistanceUnit = "";
                }
                else
                {
                    PrecisionVisible = true;
                }
            }
        }

        private BearingFormat _selectedBearingFormat;

        /// <summary>
        /// Notification is raised only when the value actually changes, so assigning the current
        /// value does nothing.
        /// </summary>
        public BearingFormat SelectedBearingFormat
        {
            get => _selectedBearingFormat;
            set
            {
                if (_selectedBearingFormat != value)
                {
                    _selectedBearingFormat = value;
                    OnPropertyChanged();
                }
            }
        }

        private BearingType _selectedBearingType;

        /// <summary>
        /// Only a real change runs the body. Assigning the enum's current value, including its
        /// default during construction, leaves the visibility flags as the content type setter left
        /// them.
        /// </summary>
        public BearingType SelectedBearingType
        {
            get => _selectedBearingType;
            set
            {
                if (_selectedBearingType != value)
                {
                    _selectedBearingType = value;
                    OnPropertyChanged();
                    // These two lines override what the content type setter set. Both format flags
                    // follow only whether the bearing type is BearingOnly, whatever the content
                    // type is.
                    BearingFormatVisible = _selectedBearingType == BearingType.BearingOnly;
                    ReducedBearingFormatVisible = _selectedBearingType == BearingType.BearingOnly;
                    // This mirrors the IncrementNumber branch of the content type setter. Flags
                    // are only turned on here; switching to another bearing type does not turn
                    // PrecisionVisible or DelimiterVisible off again.
                    if (SelectedLabelContentType == LabelContentType.IncrementNumber)
                    {
                        if (_selectedBearingType == BearingType.UnitOnly)
                        {
                            PrecisionVisible = true;
                        }
                        else if (_selectedBearingType == BearingType.BearingOnly)
                        {
                            DelimiterVisible = true;
                        }
                    }
                }
            }
        }

        private TextOrientation _selectedTextOrientation;

        /// <summary>
        /// Keeps the enum and its combo-box string in step. Any value other than LineOfSegment is
        /// shown as "Tangent to Curve".
        /// </summary>
        public TextOrientation SelectedTextOrientation
        {
            get
            {
                return _selectedTextOrientation;
            }
            set
            {
                _selectedTextOrientation = value;
                OnPropertyChanged("SelectedTextOrientation");

                string _textOrientationsR2 = "Tangent to Curve";
                string _textOrientationsR3 = "Line of Segment";

                // This writes the backing field rather than the selTextOrientation property. The
                // property setter assigns SelectedTextOrientation again, so going through it would
                // make the two setters call each other without end.
                _selTextOrientation = value == TextOrientation.LineOfSegment ? _textOrientationsR3 : _textOrientationsR2;

                OnPropertyChanged("selTextOrientation");
            }
        }

        private ObservableCollection<string> _textOrientations;

        public ObservableCollection<string> textOrientations
        {
            get { return _textOrientations; }
            set
            {
                _textOrientations = value;
                OnPropertyChanged();
            }
        }

        private string _selTextOrientation;

        /// <summary>
        /// Turns the chosen display string back into the enum. A string that matches neither entry
        /// leaves SelectedTextOrientation unchanged, but both notifications are still raised.
        /// </summary>
        public string selTextOrientation
        {
            get { return _selTextOrientation; }
            set
            {
                _selTextOrientation = value;
                OnPropertyChanged();
                if (_selTextOrientation == ("Tangent to Curve"))
                {
                    SelectedTextOrientation = TextOrientation.Tangential;
                }
                else if (_selTextOrientation == "Line of Segment")
                {
                    SelectedTextOrientation = TextOrientation.LineOfSegment;
                }

                OnPropertyChanged("SelectedTextOrientation");
            }
        }
        /// <summary>
        /// A plain public field that selLabelPosition writes; it keeps the enum default until a
        /// known string is selected.
        /// </summary>
        public LabelPosition SelectedLabelPosition;

        private ObservableCollection<string> _labelPositions;

        public ObservableCollection<string> labelPositions
        {
            get { return _labelPositions; }
            set
            {
                _labelPositions = value;
                OnPropertyChanged();
            }
        }

        private string _selLabelPosition;

        /// <summary>
        /// Only "Top Center", "Middle Center" and "Bottom Center" are mapped; any other string, or
        /// null, leaves SelectedLabelPosition as it was.
        /// </summary>
        public string selLabelPosition
        {
            get { return _selLabelPosition; }
            set
            {
                _selLabelPosition = value;
                OnPropertyChanged();
                if (_selLabelPosition == ("Top Center"))
                {
                    SelectedLabelPosition = LabelPosition.TopCenter;
                }
                else if (_selLabelPosition == "Middle Center")
                {
                    SelectedLabelPosition = LabelPosition.MiddleCenter;
                }
                else if (_selLabelPosition == "Bottom Center")
                {
                    SelectedLabelPosition = LabelPosition.BottomCenter;
                }
            }
        }

        /// <summary>
        /// A plain public field written by selArcLabelPosition and copied into the settings by
        /// commandOK.
        /// </summary>
        public ArcLabelPosition SelectedArcLabelPosition;

        private ObservableCollection<string> _arcLabelPositions;

        public ObservableCollection<string> arcLabelPositions
        {
            get { return _arcLabelPositions; }
            set
            {
                _arcLabelPositions = value;
                OnPropertyChanged();
            }
        }

        private string _selArcLabelPosition;

        /// <summary>
        /// Only the two listed chord-alignment strings are mapped; any other value leaves
        /// SelectedArcLabelPosition unchanged.
        /// </summary>
        public string selArcLabelPosition
        {
            get { return _selArcLabelPosition; }
            set
            {
                _selArcLabelPosition = value;
                OnPropertyChanged();

                if (_selArcLabelPosition == ("2-Point Alignment of Arc Chord"))
                {
                    SelectedArcLabelPosition = ArcLabelPosition.TwoPointArcChordAlignment;
                }
                else if (_selArcLabelPosition == "BC-EC Alignment of Arc Chord")
                {
                    SelectedArcLabelPosition = ArcLabelPosition.BCECArcChordAlignment;
                }
            }
        }

        private bool _prefixVisible;

        /// <summary>
        /// Computed only inside the SelectedLabelContentType setter, from whether Prefix is
        /// non-null.
        /// </summary>
        public bool PrefixVisible
        {
            get { return _prefixVisible; }
            set
            {
                _prefixVisible = value;
                OnPropertyChanged();
            }
        }

        private bool _suffixVisible;

        public bool SuffixVisible
        {
            get { return _suffixVisible; }
            set
            {
                _suffixVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// This and the visibility flags that follow are raw switches. Their values come from the
        /// SelectedLabelContentType and SelectedBearingType setters and from the constructor, and
        /// each assignment raises notification even when the value is the same.
        /// </summary>
        private bool _bearingOptionsVisible ;

        public bool BearingOptionsVisible
        {
            get { return _bearingOptionsVisible; }
            set
            {
                _bearingOptionsVisible = value;
                OnPropertyChanged();
            }
        }

        private bool _bearingFormatVisible ;

        public bool BearingFormatVisible
        {
            get { return _bearingFormatVisible; }
            set
            {
                _bearingFormatVisible = value;
                OnPropertyChanged();
            }
        }

        private bool _reducedBearingFormatVisible ;

        public bool ReducedBearingFormatVisible
        {
            get { return _reducedBearingFormatVisible; }
            set
            {
                _reducedBearingFormatVisible = value;
                OnPropertyChanged();
            }
        }

        private bool _precisionVisible ;

        public bool PrecisionVisible
        {
            get { return _precisionVisible; }
            set
            {
                _precisionVisible = value;
                OnPropertyChanged();
            }
        }

        private bool _startCharVisible;

        public bool StartCharVisible
        {
            get { return _startCharVisible; }
            set
            {
                _startCharVisible = value;
                OnPropertyChanged();
            }
        }

        private bool _startNumVisible ;

        public bool StartNumVisible
        {
            get { return _startNumVisible; }
            set
            {
                _startNumVisible = value;
                OnPropertyChanged();
            }
        }

        private bool _distanceUnitVisible;

        public bool DistanceUnitVisible
        {
            get { return _distanceUnitVisible; }
            set
            {
                _distanceUnitVisible = value;
                OnPropertyChanged();
            }
        }

        private bool _delimiterVisible;

        public bool DelimiterVisible
        {
            get { return _delimiterVisible; }
            set
            {
                _delimiterVisible = value;
                OnPropertyChanged();
            }
        }

        private bool _incrementVisible ;

        public bool IncrementVisible
        {
            get { return _incrementVisible; }
            set
            {
                _incrementVisible = value;
                OnPropertyChanged();
            }
        }

        private ObservableCollection<string> _distanceUnits;

        public ObservableCollection<string> DistanceUnits
        {
            get { return _distanceUnits; }
            set
            {
                _distanceUnits = value;
                OnPropertyChanged();
            }
        }

        private string _distanceUnit;

        /// <summary>
        /// Reset to an empty string whenever the content type becomes an increment type or String.
        /// </summary>
        public string DistanceUnit
        {
            get { return _distanceUnit; }
            set
            {
                _distanceUnit = value;
                OnPropertyChanged();
            }
        }

        private string _prefix;

        public string Prefix
        {
            get { return _prefix; }
            set
            {
                _prefix = value;
                OnPropertyChanged();
            }
        }

        private string _suffix;

        public string Suffix
        {
            get { return _suffix; }
            set
            {
                _suffix = value;
                OnPropertyChanged();
            }
        }

        private double _scaleFactor;

        public double ScaleFactor
        {
            get { return _scaleFactor; }
            set
            {
                _scaleFactor = value;
                OnPropertyChanged();
            }
        }

        private string _delimiter;

        public string Delimiter
        {
            get { return _delimiter; }
            set
            {
                _delimiter = value;
                OnPropertyChanged();
            }
        }

        private double _textHeight;

        public double textHeight
        {
            get => _textHeight;
            set
            {
                _textHeight = value;
                OnPropertyChanged();
            }
        }

        private ObservableCollection<string> _precisionStrings;

        public ObservableCollection<string> precisionStrings
        {
            get { return _precisionStrings; }
            set
            {
                _precisionStrings = value;
                OnPropertyChanged();
            }
        }

        private string _precisionStr;

        /// <summary>
        /// Setting the display string also stores its position in precisionStrings as the number of
        /// decimal places. For example, "0.00" gives 2. A string not in the list gives -1, so the
        /// list must be filled before this is assigned.
        /// </summary>
        public string precisionStr
        {
            get { return _precisionStr; }
            set
            {
                _precisionStr = value;
                OnPropertyChanged();
                precision = precisionStrings.IndexOf(_precisionStr);
            }
        }

        private int _precision;

        /// <summary>
        /// Derived from precisionStr; commandOK saves the string, not this index.
        /// </summary>
        public int precision
        {
            get { return _precision; }
            set
            {
                _precision = value;
                OnPropertyChanged();
            }
        }

        private int _startNum;

        public int startNum
        {
            get { return _startNum; }
            set
            {
                _startNum = value;
                OnPropertyChanged();
            }
        }

        private int _increment;

        public int Increment
        {
            get { return _increment; }
            set
            {
                _increment = value;
                OnPropertyChanged();
            }
        }

        private string _startChar;

        public string startChar
        {
            get { return _startChar; }
            set
            {
                _startChar = value;
                OnPropertyChanged();
            }
        }

        private string _selectedLayer;

        public string SelectedLayer
        {
            get { return _selectedLayer; }
            set
            {
                _selectedLayer = value;
                OnPropertyChanged();
            }
        }

         private ICommand _cmdOK;
        public ICommand cmdOK
        {
            get 
            {
                // Created on first access and reused for every later binding.
                return _cmdOK ?? (_cmdOK = new RelayCommand(commandOK));
            }
        }
        /// <summary>
        /// Runs when OK is chosen and copies every dialog value into the shared default settings.
        /// The constructor reads those same values, so the next dialog opens with them.
        /// </summary>
        public void commandOK(object message)
        {
            Console.WriteLine(ImageSource);
            Settings.defaultLblpSettings.TextStyle = SelectedTsName;
            Settings.defaultLblpSettings.textHeight = textHeight;
            Settings.defaultLblpSettings.increment = Increment;
            Settings.defaultLblpSettings.prefix = Prefix;
            Settings.defaultLblpSettings.ScaleFactor = ScaleFactor;
            // The settings keep the precision format string, such as "0.000", rather than the
            // decimal count.
            Settings.defaultLblpSettings.precision = precisionStr;
            Settings.defaultLblpSettings.startChar = startChar;
            Settings.defaultLblpSettings.arclabelPosition = SelectedArcLabelPosition;
            Settings.defaultLblpSettings.BBearingFormat = SelectedBearingFormat;
            Settings.defaultLblpSettings.BearingType = SelectedBearingType;
            Settings.defaultLblpSettings.contentType = SelectedLabelContentType;
            Settings.defaultLblpSettings.delimeter = Delimiter;
            Settings.defaultLblpSettings.labelLayer = SelectedLayer;
            Settings.defaultLblpSettings.labelPosition = SelectedLabelPosition;
            Settings.defaultLblpSettings.startChar = startChar;
            Settings.defaultLblpSettings.startNum = startNum;
            Settings.defaultLblpSettings.suffix = Suffix;
            Settings.defaultLblpSettings.textOrientation = SelectedTextOrientation;
            // The dialog closes only after all settings have been written; the segments the user
            // picks are then labelled with them.
            CloseAction();
            // The view model itself is passed on, so the labelling code reads the current property
            // values, including ones not copied into the settings.
            Helpers.Annotation_Helper.LabelEntities(this);
        }

        /// <summary>
        /// Must be set by the view before OK is used; commandOK invokes it directly, so a null
        /// value throws.
        /// </summary>
        public Action CloseAction { get; set; }

        /// <summary>
        /// Every step here loads a value or builds a list that a later step needs. Lists are filled
        /// before their selections are assigned, and the content type is set before the bearing
        /// type.
        /// </summary>
        public LabelSegments_VM()
        {

            // Writing the fields directly creates these lists without raising notifications;
            // precisionStrings must exist before precisionStr is assigned.
            _distanceUnits = new ObservableCollection<string>();
            _precisionStrings = new ObservableCollection<string>();
            // Text style names come from the drawing that is current in the host application at
            // the moment the dialog is built.
            var db = HostApplicationServices.WorkingDatabase;
            var items = TsTableManager.ListTs(db);
            tsList = new ObservableCollection<string>();
            foreach (var t in items)
            {
                tsList.Add(t);
            }

            // If the drawing has no text styles, First throws InvalidOperationException and the
            // dialog cannot be built.
            SelectedTsName = tsList.Contains(Settings.defaultLblpSettings.TextStyle)
        ? Settings.defaultLblpSettings.TextStyle
        : tsList.First();
    
            // Entry n has n decimal places, so a saved format string maps straight to a decimal
            // count through the precisionStr setter.
            precisionStrings.Add("0");
            precisionStrings.Add("0.0");
            precisionStrings.Add("0.00");
            precisionStrings.Add("0.000");
            precisionStrings.Add("0.0000");
            precisionStrings.Add("0.00000");
            precisionStrings.Add("0.000000");
            precisionStrings.Add("0.0000000");
            precisionStrings.Add("0.00000000");
            precisionStr = Settings.defaultLblpSettings.precision;
            ScaleFactor = Settings.defaultLblpSettings.ScaleFactor;
            Suffix = Settings.defaultLblpSettings.suffix;
            Prefix = Settings.defaultLblpSettings.prefix;
            Delimiter = Settings.defaultLblpSettings.delimeter;
            // Prefix and Suffix are already loaded, so the prefix and suffix visibility flags
            // reflect the saved values.
            SelectedLabelContentType = Settings.defaultLblpSettings.contentType;
            SelectedBearingFormat = Settings.defaultLblpSettings.BBearingFormat;
            // Set after the content type so that the IncrementNumber adjustments in its setter see
            // a content type already loaded from the settings.
            SelectedBearingType = Settings.defaultLblpSettings.BearingType;
            textOrientations = new ObservableCollection<string>();

            textOrientations.Add(("Tangent to Curve"));
            textOrientations.Add(("Line of Segment"));

            if (textOrientations.Count > 1)
            {
                // Selects "Line of Segment" for now; the saved orientation replaces it at the end
                // of the constructor.
                selTextOrientation = textOrientations[1];
            }

            labelPositions = new ObservableCollection<string>();

            labelPositions.Add(("Top Center"));
            labelPositions.Add(("Middle Center"));
            labelPositions.Add(("Bottom Center"));

            if (labelPositions.Count > 1)
            {
                // Defaults to "Middle Center"; no saved label position is read back, so this
                // choice applies each time the dialog opens.
                selLabelPosition = labelPositions[1];
            }
            arcLabelPositions = new ObservableCollection<string>();

            arcLabelPositions.Add(("2-Point Alignment of Arc Chord"));
            arcLabelPositions.Add(("BC-EC Alignment of Arc Chord"));

            if (arcLabelPositions.Count > 1)
            {
                // Defaults to "BC-EC Alignment of Arc Chord"; as with label position, no saved
                // value is read back.
                selArcLabelPosition = arcLabelPositions[1];
            }
            textHeight = Settings.defaultLblpSettings.textHeight;
            startNum = Settings.defaultLblpSettings.startNum;
            SelectedLayer = Settings.defaultLblpSettings.labelLayer;
            Increment = Settings.defaultLblpSettings.increment;
            startChar = Settings.defaultLblpSettings.startChar;
            // BearingOptionsVisible is true only for the Bearing content type. In that case the
            // format flags are switched back on, even if the bearing type setter turned them off.
            if (BearingOptionsVisible)
            {
                BearingOptionsVisible = true;
                BearingFormatVisible = true;
                ReducedBearingFormatVisible = true;
            }

            // Assigned last, so the saved orientation replaces the list default chosen above and
            // also updates selTextOrientation.
            SelectedTextOrientation = Settings.defaultLblpSettings.textOrientation;
        }
        /// <summary>
        /// CallerMemberName supplies the calling property's name when none is given. When no
        /// handler is attached, the null-conditional call skips the event.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
