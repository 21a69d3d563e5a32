/*
 * Backs a settings dialog for labelling parcels in the active drawing. It holds label flags, text
 * styles, size values, layer names, APU and LANNODEX unit choices and a highlight colour. The
 * constructor first loads the unit tables. It then fills each property from the drawing's
 * LSM_SETTINGS/LABELS record or from the user settings, and it substitutes defaults where a stored
 * value is zero or empty. The view binds to the properties, and each setter raises
 * PropertyChanged. On OK, commandOK closes the window, copies the choices into Cadaster_Settings,
 * writes the label record back into the drawing and saves the rest to the user settings.
 */
using LanlaZa.ApplicationServices;
using CYLAVIO.Extensions;
using CYLAVIO.Models;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.Properties;
using CYLAVIO.Settings;
using Singletons;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows.Media;
using Teigha.Colors;
using Teigha.DatabaseServices;
using DataTable = System.Data.DataTable;
using DataRow = System.Data.DataRow;
using Color = Teigha.Colors.Color;


namespace CYLAVIO.ViewModels.Cadaster_VMs
{
    /// <summary>
    /// View model bound by the settings window; it expects the window to assign CloseAction before
    /// the OK command runs.
    /// </summary>
    public class LSM_Settings_VM : INotifyPropertyChanged
    {
        #region MetaData

        /// <summary>
        /// Filled by fillUnits and read by the constructor and the selApuIndex setter to resolve
        /// the selected APU unit.
        /// </summary>
        private DataTable tableAPU;
        /// <summary>
        /// Filled by fillUnits and read once by the constructor to resolve the edge LANNODEX unit
        /// from the stored code.
        /// </summary>
        private DataTable tableLANNODEX;

        /// <summary>
        /// Holds every text style name in the drawing and serves as the choice list for all three
        /// style selections, not just the parcel ID one.
        /// </summary>
        public ObservableCollection<string> tsList_ParcelID
        {
            get => _tsList_ParcelID;
            set
            {
                _tsList_ParcelID = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Stored as text in entry 3 of the drawing's label record and also copied to
        /// Cadaster_Settings.TS_PARCEL on OK.
        /// </summary>
        public string selTsParcelID
        {
            get => _selTsParcelID;
            set
            {
                _selTsParcelID = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Stored in entry 4 of the drawing's label record.
        /// </summary>
        public string selTsArea
        {
            get => _selTsArea;
            set
            {
                _selTsArea = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Stored in entry 5 of the drawing's label record.
        /// </summary>
        public string selTsEdge
        {
            get => _selTsEdge;
            set
            {
                _selTsEdge = value;
                OnPropertyChanged();
            }
        }

        //
        private ObservableCollection<string> _tsList_ParcelID;
        private string _selTsParcelID;
        private string _selTsArea;
        private string _selTsEdge;

        //
        public LSM_Settings_VM()
        {
            // Must run first. GetUnitLANNODEX, GetUnitAPU and the selApuIndex setter below all read
            // tableAPU and tableLANNODEX, which only this call fills.
            fillUnits();

            tsList_ParcelID = new ObservableCollection<string>();
            // The active drawing is the source of both the text style list and the label record,
            // so the dialog reflects whichever drawing is active when it opens.
            Document activeDoc = Application.DocumentManager.MdiActiveDocument;
            Database acCurDb = activeDoc.Database;
            foreach (var item in PolylineCommands2.GetTextStyleNames())
            {
                tsList_ParcelID.Add(item);
            }

            //NADPIS LOTU
            ResultBuffer labelData = activeDoc.GetXrecord("LSM_SETTINGS", "LABELS");
            // With no record in the drawing, the label flags come from the user settings and each
            // style falls back to the first style name.
            if (labelData != null)
            {
                TypedValue[] values = labelData.AsArray();
                // Reads six entries by position, so a record with fewer than six entries throws.
                // The flags were written with bool.ToString, so only the exact text "True" reads
                // as true; "true" or any other text reads as false.
                LabelParcelID = values[0].Value.ToString() == "True";
                LabelArea = values[1].Value.ToString() == "True";
                LabelEdges = values[2].Value.ToString() == "True";
                selTsParcelID = values[3].Value.ToString();
                selTsArea = values[4].Value.ToString();
                selTsEdge = values[5].Value.ToString();
            }
            else
            {
                LabelArea = Properties.Settings.Default.placeAreaLabels;
                LabelEdges = Properties.Settings.Default.placeEdgeLabels;
                LabelParcelID = Properties.Settings.Default.placeParcelIdLabels;
                // First throws InvalidOperationException if the drawing returned no text style
                // names.
                selTsParcelID = tsList_ParcelID.First();
                selTsArea = tsList_ParcelID.First();
                selTsEdge = tsList_ParcelID.First();
            }

            //LSM A PT SCANER
            ThID = Properties.Settings.Default.thID == 0.0 ? 2.0 : Properties.Settings.Default.thID;
            ThArea = Properties.Settings.Default.thArea == 0.0 ? 2.0 : Properties.Settings.Default.thArea;
            ThEdges = Properties.Settings.Default.thEdge == 0.0 ? 2.0 : Properties.Settings.Default.thEdge;
            // Relies on ThID having been set on the previous lines. A ThID of 2.0 gives an offset
            // of 1.0, and a ThID of 3.0 gives 1.5.
            EdgeOffset = Properties.Settings.Default.pointOffset == 0.0 ? ThID / 2.0 : Properties.Settings.Default.pointOffset;

            //VRSTVY
            LayerParcelID = Properties.Settings.Default.lypIdLayer == "" ? "SP_PARCEL_NAMES" : Properties.Settings.Default.lypIdLayer;
            LayerArea = Properties.Settings.Default.lypAreaLayer == "" ? "SP_PARCEL_NAMES" : Properties.Settings.Default.lypAreaLayer;
            LayerEdges = Properties.Settings.Default.lypEdgeLayer == "" ? "SP_PARCEL_NAMES" : Properties.Settings.Default.lypEdgeLayer;

            // "0" is the code looked up in the LANNODEX table when no code is stored.
            string edgeLannodexCode = Properties.Settings.Default.edgeLannodexCode == "" ? "0" : Properties.Settings.Default.edgeLannodexCode;

            //VYBRANA APU
            selApuIndex = Properties.Settings.Default.apuIndex;

            //LANNODEX TRANSPARENTNOSTI
            selEdgeLANNODEX = tableLANNODEX.getLANNODEX(edgeLannodexCode);

            //APU
            selAPU = tableAPU.getAPU(selApuIndex);

            // These values load as stored, with no default substitution, so zero or empty values
            // remain as they are.
            SuffixArea = Properties.Settings.Default.areaSuffix;
            SuffixEdges = Properties.Settings.Default.edgeSuffix;
            NodArea = Properties.Settings.Default.nodArea;
            NodEdges = Properties.Settings.Default.nodEdge;
            SquareSC = Properties.Settings.Default.squareSC;
            ArcRadius = Properties.Settings.Default.arcRadius;
            HighLightParcel = Properties.Settings.Default.highlightParcel;
            // A stored limit of 0.0 loads as 1.0.
            HLT = Properties.Settings.Default.hltLimit == 0.0 ? 1.0 : Properties.Settings.Default.hltLimit;

            // A stored index of 0 becomes 1, and the int setting is narrowed to short for the ACI
            // colour.
            acColorIndexHighlight = (short)(Properties.Settings.Default.colorIndexHighlight == 0 ? 1 : Properties.Settings.Default.colorIndexHighlight);

            // Builds the drawing colour from the ACI index, so an index of 1 gives ACI colour 1.
            Color acColor = Color.FromColorIndex(ColorMethod.ByAci, acColorIndexHighlight);

            // The brush is the WPF form shown in the window, and the drawing colour is kept next
            // to it. Only the index is saved on OK.
            colorHighlight = TeighaColorConverter.ToSolidColorBrush(acColor);
            acColorHighlight = acColor;
        }
        /// <summary>
        /// Rebuilds both tables and their bound lists. It assigns new collection instances, so the
        /// setters notify the view, and it replaces the tables that the APU lookups read.
        /// </summary>
        public void fillUnits()
        {
            // Each APU row must have at least three columns: text, a value convertible to double,
            // and integer text.
            tableAPU = BlockExporter.LoadPointTableLenient();
            apuList = new ObservableCollection<UnitAPU>();

            foreach (DataRow row in tableAPU.Rows)
            {
                // The third column goes through an int parse and back, so "007" becomes "7", while
                // non-integer text such as "2.5" throws FormatException and stops the constructor.
                apuList.Add(
                    new UnitAPU(
                        row[0].ToString(),
                        Convert.ToDouble(row[1]),
                        Convert.ToInt32(row[2].ToString()).ToString()));
            }

            // LANNODEX rows need only a name and a number. The table comes from a different loader than
            // the APU table.
            tableLANNODEX = BlockExporter.LoadPointTable();

            // Built from the second table, with only the first two columns of each row used.
            lannodexList = new ObservableCollection<UnitLANNODEX>();

            foreach (DataRow row in tableLANNODEX.Rows)
            {
                lannodexList.Add(
                    new UnitLANNODEX(
                        row[0].ToString(),
                        Convert.ToDouble(row[1])));
            }

        }
        #endregion MetaData

        #region Labels

        public bool LabelParcelID
        {
            get => _LabelParcelID;
            set
            {
                _LabelParcelID = value;
                OnPropertyChanged();
            }
        }
        public bool LabelArea
        {
            get => _LabelArea;
            set
            {
                _LabelArea = value;
                OnPropertyChanged();
            }
        }
        public bool LabelEdges
        {
            get => _LabelEdges;
            set
            {
                _LabelEdges = value;
                OnPropertyChanged();
            }
        }
        public bool HighLightParcel
        {
            get => _HighLightParcel;
            set
            {
                _HighLightParcel = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Also sets the default edge offset: when no offset is stored, it is half of this value.
        /// </summary>
        public double ThID
        {
            get => _ThID;
            set
            {
                _ThID = value;
                OnPropertyChanged();
            }
        }
        public double ThArea
        {
            get => _ThArea;
            set
            {
                _ThArea = value;
                OnPropertyChanged();
            }
        }
        public double ThEdges
        {
            get => _ThEdges;
            set
            {
                _ThEdges = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Saved as pointOffset. A stored 0.0 means the offset is derived again from ThID on the
        /// next load.
        /// </summary>
        public double EdgeOffset
        {
            get => _EdgeOffset;
            set
            {
                _EdgeOffset = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Saved as hltLimit; a stored value of zero loads as 1.0.
        /// </summary>
        public double HLT
        {
            get => _HLT;
            set
            {
                _HLT = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Copied to Cadaster_Settings.nodArea on OK and also saved to the user settings.
        /// </summary>
        public int NodArea
        {
            get => _NodArea;
            set
            {
                _NodArea = value;
                OnPropertyChanged();
            }
        }
        public int NodEdges
        {
            get => _NodEdges;
            set
            {
                _NodEdges = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Backed by the field _SufixArea and saved as areaSuffix.
        /// </summary>
        public string SuffixArea
        {
            get => _SufixArea;
            set
            {
                _SufixArea = value;
                OnPropertyChanged();
            }
        }
        public string SuffixEdges
        {
            get => _SuffixEdges;
            set
            {
                _SuffixEdges = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// SquareSC and ArcRadius are saved only to the user settings, not to Cadaster_Settings.
        /// </summary>
        public bool SquareSC
        {
            get => _SquareSC;
            set
            {
                _SquareSC = value;
                OnPropertyChanged();
            }
        }
        public bool ArcRadius
        {
            get => _ArcRadius;
            set
            {
                _ArcRadius = value;
                OnPropertyChanged();
            }
        }

        //
        private bool _LabelParcelID;
        private bool _LabelArea;
        private bool _LabelEdges;
        private bool _HighLightParcel;
        private double _ThID;
        private double _ThArea;
        private double _ThEdges;
        private double _EdgeOffset;
        private double _HLT;
        private int _NodArea;
        private int _NodEdges;
        private string _SufixArea;
        private string _SuffixEdges;
        private bool _SquareSC;
        private bool _ArcRadius;

        #endregion Labels

        #region Layers

        public string LayerParcelID
        {
            get => _layerParcelID;
            set
            {
                _layerParcelID = value;
                OnPropertyChanged();
            }
        }
        public string LayerArea
        {
            get => _layerArea;
            set
            {
                _layerArea = value;
                OnPropertyChanged();
            }
        }
        public string LayerEdges
        {
            get => _layerEdges;
            set
            {
                _layerEdges = value;
                OnPropertyChanged();
            }
        }

        //

        private string _layerParcelID;
        private string _layerArea;
        private string _layerEdges;

        #endregion Layers

        #region APU

        /// <summary>
        /// Choice list for the edge LANNODEX unit; fillUnits replaces it as a whole.
        /// </summary>
        public ObservableCollection<UnitLANNODEX> lannodexList
        {
            get => _lannodexList;
            set
            {
                _lannodexList = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Choice list for the APU unit, in the row order of tableAPU.
        /// </summary>
        public ObservableCollection<UnitAPU> apuList
        {
            get => _apuList;
            set
            {
                _apuList = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Normally set through selApuIndex, which looks the unit up again in tableAPU.
        /// </summary>
        public UnitAPU selAPU
        {
            get => _selAPU;
            set
            {
                _selAPU = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// The index is what gets saved. Each change resolves selAPU from tableAPU again, so
        /// tableAPU must exist before the first assignment.
        /// </summary>
        public int selApuIndex
        {
            get => _selApuIndex;
            set
            {
                _selApuIndex = value;
                OnPropertyChanged();

                // The selAPU setter already raises its own notification, and the next line raises
                // it a second time.
                selAPU = tableAPU.getAPU(_selApuIndex);
                OnPropertyChanged(nameof(selAPU));
            }
        }
        /// <summary>
        /// Resolved at load from the stored edge code; on OK its UnitCode is saved back as that
        /// code.
        /// </summary>
        public UnitLANNODEX selEdgeLANNODEX
        {
            get => _selEdgeLANNODEX;
            set
            {
                _selEdgeLANNODEX = value;
                OnPropertyChanged();
            }
        }


        //
        private ObservableCollection<UnitLANNODEX> _lannodexList;
        private ObservableCollection<UnitAPU> _apuList;
        private UnitAPU _selAPU;
        private int _selApuIndex;
        private UnitLANNODEX _selEdgeLANNODEX;

        #endregion APU

        #region Colors

        /// <summary>
        /// WPF brush counterpart of acColorHighlight, built from the same ACI index at load.
        /// </summary>
        public SolidColorBrush colorHighlight
        {
            get => _colorHighlight;
            set
            {
                _colorHighlight = value;
                OnPropertyChanged();
            }
        }
        public Color acColorHighlight
        {
            get => _acColorHighlight;
            set
            {
                _acColorHighlight = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// The only colour value written to the user settings on OK, as colorIndexHighlight.
        /// </summary>
        public short acColorIndexHighlight
        {
            get => _acColorIndexHighlight;
            set
            {
                _acColorIndexHighlight = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Each brush here pairs with the drawing colour property that follows it, in the same way
        /// as the highlight pair.
        /// </summary>
        public SolidColorBrush colorParcelIDBrush
        {
            get => _colorParcelIDBrush;
            set
            {
                _colorParcelIDBrush = value;
                OnPropertyChanged();
            }
        }
        public Color acColorParcelID
        {
            get => _acColorParcelID;
            set
            {
                _acColorParcelID = value;
                OnPropertyChanged();
            }
        }
        public SolidColorBrush colorEdgesBrush
        {
            get => _colorEdgesBrush;
            set
            {
                _colorEdgesBrush = value;
                OnPropertyChanged();
            }
        }
        public Color acColorEdges
        {
            get => _acColorEdges;
            set
            {
                _acColorEdges = value;
                OnPropertyChanged();
            }
        }
        public SolidColorBrush colorAreaBrush
        {
            get => _colorAreaBrush;
            set
            {
                _colorAreaBrush = value;
                OnPropertyChanged();
            }
        }
        public Color acColorArea
        {
            get => _acColorArea;
            set
            {
                _acColorArea = value;
                OnPropertyChanged();
            }
        }

        //
        private SolidColorBrush _colorHighlight;
        private Color _acColorHighlight;
        private short _acColorIndexHighlight;
        private SolidColorBrush _colorParcelIDBrush;
        private Color _acColorParcelID;
        private SolidColorBrush _colorEdgesBrush;
        private Color _acColorEdges;
        private SolidColorBrush _colorAreaBrush;
        private Color _acColorArea;

        #endregion Colors

        #region Command

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        private ICommand _cmdOK;
        public ICommand cmdOK => _cmdOK ?? (_cmdOK = new RelayCommand(commandOK));
        /// <summary>
        /// Order matters: the window closes first, then Cadaster_Settings is updated, then the
        /// drawing record is written, and the user settings are saved last.
        /// </summary>
        public void commandOK(object message)
        {
            // Invoked before anything is stored, so an unassigned CloseAction throws and none of
            // the settings are kept.
            CloseAction();
            // Text styles go only to Cadaster_Settings and the drawing record here. At startup they
            // are read from the drawing record, or the style falls back to the first style in the
            // list; the label flags are also kept in the user settings below.
            Cadaster_Settings.TS_PARCEL = selTsParcelID;
            Cadaster_Settings.TS_AREA = selTsArea;
            Cadaster_Settings.TS_EDGE = selTsEdge;

            //label identification
            Cadaster_Settings.placeParcelIdLabels = LabelParcelID;
            Cadaster_Settings.placeAreaLabels = LabelArea;
            Cadaster_Settings.placeEdgeLabels = LabelEdges;

            //
            Cadaster_Settings.nodArea = NodArea;
            Cadaster_Settings.nodEdge = NodEdges;

            //apu
            Cadaster_Settings.apu = selAPU;
            // Cadaster_Settings receives the unit objects themselves, while the user settings
            // below keep only the APU index and the LANNODEX code.
            Cadaster_Settings.edgeLANNODEX = selEdgeLANNODEX;

            // Writes the label flags and styles into the active drawing before the user settings
            // are saved.
            ProcessOpenProject();

            //settings file
            Properties.Settings.Default.placeParcelIdLabels = LabelParcelID;
            Properties.Settings.Default.placeAreaLabels = LabelArea;
            Properties.Settings.Default.placeEdgeLabels = LabelEdges;
            Properties.Settings.Default.thID = ThID;
            Properties.Settings.Default.thArea = ThArea;
            Properties.Settings.Default.thEdge = ThEdges;
            Properties.Settings.Default.pointOffset = EdgeOffset;
            Properties.Settings.Default.lypIdLayer = LayerParcelID;
            Properties.Settings.Default.lypAreaLayer = LayerArea;
            Properties.Settings.Default.lypEdgeLayer = LayerEdges;
            // Saving the index means the next load selects the APU row at the same position in the
            // table.
            Properties.Settings.Default.apuIndex = selApuIndex;
            // selEdgeLANNODEX must not be null at this point, or reading UnitCode throws.
            Properties.Settings.Default.edgeLannodexCode = selEdgeLANNODEX.UnitCode;
            Properties.Settings.Default.areaSuffix = SuffixArea;
            Properties.Settings.Default.edgeSuffix = SuffixEdges;
            Properties.Settings.Default.nodArea = NodArea;
            Properties.Settings.Default.nodEdge = NodEdges;
            Properties.Settings.Default.squareSC = SquareSC;
            Properties.Settings.Default.arcRadius = ArcRadius;
            Properties.Settings.Default.highlightParcel = HighLightParcel;
            Properties.Settings.Default.hltLimit = HLT;
            Properties.Settings.Default.colorIndexHighlight = acColorIndexHighlight;
            // Persists all values set above. Until this call, the changes exist only in memory.
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Keeps the label choices in the open drawing's LSM_SETTINGS record, in the order and form
        /// the constructor reads them back.
        /// </summary>
        private void ProcessOpenProject()
        {
            // Every entry is stored as DxfCode.Text. The flags become "True" or "False" through
            // bool.ToString, which the constructor's text comparison depends on.
            ResultBuffer labels = new ResultBuffer(
                new TypedValue((int)DxfCode.Text, LabelParcelID.ToString()),
                new TypedValue((int)DxfCode.Text, LabelArea.ToString()),
                new TypedValue((int)DxfCode.Text, LabelEdges.ToString()),
                new TypedValue((int)DxfCode.Text, selTsParcelID),
                new TypedValue((int)DxfCode.Text, selTsArea),
                new TypedValue((int)DxfCode.Text, selTsEdge));
            // Uses the same dictionary and record names that the constructor reads with
            // GetXrecord.
            Application.DocumentManager.MdiActiveDocument.addXrecordData("LSM_SETTINGS", "LABELS", labels);
        }

        #endregion Command

        #region Property changed event handler
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Assigned by the window so that commandOK can close it.
        /// </summary>
        public Action CloseAction { get; set; }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters call this without
        /// arguments; the selApuIndex setter passes the name of selAPU explicitly.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copies the delegate to a local first, so a handler removed between the null check
            // and the call cannot make the call fail.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion Property changed event handler
    }
}
