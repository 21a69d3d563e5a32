/*
 * Holds the settings for drawing a profile (layers, text heights, grid and label switches, scales
 * and margins) as properties that each raise PropertyChanged when set. There are two ways to fill
 * them. InitializeDefaults may first write a fresh settings XML document of fixed keys to the
 * session's typeset path, then reads every key back through Session.Read_TypeSet and parses it
 * into a property. Defaults assigns built-in constants and strings and touches no file. The named
 * constructor runs InitializeDefaults and then sets Name. FromEntity reads an entity's layer in a
 * short transaction and picks the loaded style whose profile line layer matches it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CYLAVIO.Enums;
using System.Xml.Linq;
using System.Drawing;
using System.IO;
using System.Globalization;
using Singletons;

namespace CYLAVIO.Models.Topography
{
    /// <summary>
    /// Every backed property follows one pattern: store the value, then call OnPropertyChanged.
    /// There is no equality check, so assigning the value already held still notifies. The option
    /// lists (TitleLocStrings, vGridStyleStrings, ChainageFormatStrings, LabelNODList,
    /// VertScaleList) are filled only by InitializeDefaults. A style made with the parameterless
    /// constructor and then Defaults therefore has them all null.
    /// </summary>
    public class ProfileStyle : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the notifying properties below. Assign through the property, not the
        /// field, or listeners never hear of the change.
        /// </summary>
        private bool _hclip;
        private bool _vclip;
        private string _diasHeader;
        private string _elevHeader;
        private string _name;
        private string _description;
        private string _borderLayer;
        private string _title;
        private string _titleLayer;
        private double _titlehtx;
        private bool _title_Enabled; 
        private TitleLocation _titleLocation;
        private List<string> _titleLocStrings;
        private string _profileLineLayer;
        private double _profileLineThickness;
        private string _hgridLayer;
        private double _hgridInterval;
        private bool _hgridEnabled;
        private List<string> _vGridStyle;
        private string _vgridLayer;
        private double _vgridInterval;
        private bool _vgridEnabled;
        private VGridStyle _vgridStyle;
        private double _vTickSize;
        private double _hTickSize;
        private List<int> _labelNODList;
        private List<string> _chainageFormatStrings;
        private string _chainageFormat;
        private double _rowHeight;
        private int _rdLabelIndex;
        private string _rdlabelLayer;
        private string _rdlabelHeader;
        private int _elevationLabelIndex;
        private string _ElevationLabelHeader;
        private string _elevationLabelLayer;
        private string _slopelabelLayer;
        private string _slopelabelHeader;
        private bool _showRDLabels;
        private bool _showElevationLabels;
        private double _rdLabel_TH;
        private double _elevationLabel_TH;
        private double _slopeLabel_TH;
        private bool _showSlope;
        private int _slopeLabelIndex;
        private double _intDistLabelTH;
        private bool _showIntDist;
        private string _intDistLabelLayer;
        private string _intDistHeader;
        private int _intDistLabelIndex;
        private bool _vertAxisLabel;
        private bool _vertAxisHeaderEnabled;
        private string _vertAxisHeader;
        private double _vHeader_TH;
        private double _vLabel_Interval;
        private double _vLabel_TH;
        private string _vLabelLayer;
        private int _vLabelNOD;
        private double _hHeader_TH;
        private bool _showHeaders;
        private bool _showDataTable;
        private bool _horizAxisLabel;
        private double _hLabel_Interval;
        private double _hLabel_TH;
        private string _hLabelLayer;
        private int _hLabelNOD;
        private double _verticalScale;
        private double _verticalExag;
        private double _annoScale;
        private List<double> _vertScaleList;
        private double _leftPadding;
        private double _rightPadding;
        private double _belowDatum;
        private double _aboveMaxElevation;

        /// <summary>
        /// InitializeDefaults does file input and output and strict parsing, and any exception it
        /// throws leaves this constructor, so no object is produced. Name is assigned last.
        /// InitializeDefaults never sets Name, so the order only decides which notification comes
        /// last.
        /// </summary>
        public ProfileStyle(string Name)
        {
            InitializeDefaults();
            this.Name= Name;
        }

        /// <summary>
        /// Leaves every field at its default value: null strings and lists, false flags, zero
        /// numbers and the zero value of each enum. Call Defaults or InitializeDefaults afterwards
        /// for usable values.
        /// </summary>
        public ProfileStyle()
        {
        }

        /// <summary>
        /// Works in two phases: an optional seeding of the settings file, then a read of each key
        /// into its property that always runs. Each key written in the seeding phase is read back
        /// in the second phase, so a freshly seeded file supplies every value read here. Properties
        /// are assigned in order and each assignment notifies. If a parse throws partway, the
        /// properties before it keep their new values and the rest keep their old ones.
        /// </summary>
        public void InitializeDefaults()
        {
            // ColorTranslator.ToWin32 packs the colour as 0x00BBGGRR. White is 0x00FFFFFF, so bkgr
            // is 16777215.
            int bkgr =System.Drawing.ColorTranslator.ToWin32( System.Drawing.Color.White);

            // File.Exists gives 1 or 0 here, and it returns false rather than throwing for a null,
            // empty or malformed path. The seeding block runs only when that number equals the
            // stored constant. When it runs, Save replaces whatever file is at that path, and any
            // edits in it are lost.
            if ((File.Exists(Session.Get_TYPESET_LOC()) ? 1 : 0) == ResourceConstants.ReadInt32(156184))
            {
                // The array length and the slot that receives the root element both come from
                // stored constants. A slot at or past the length throws IndexOutOfRangeException.
                // Unfilled slots stay null, and XDocument skips null content, so they add nothing.
                object[] InitDataArray = new object[ResourceConstants.ReadInt32(156188)];
                // Builds one root element whose children are key and value pairs. Each child's
                // name is the same string id that Read_TypeSet is given below, and its text is the
                // seed value. Several keys share one seed string id. Two children carry doubles,
                // which XElement writes in invariant form, so the invariant double.Parse below
                // reads them back exactly.
                InitDataArray[ResourceConstants.ReadInt32(156192)] = new XElement(XName.Get(StringTable.ReadInternedString(1975)),
                    new XElement(StringTable.ReadInternedString(97713), StringTable.ReadInternedString(72846)),
                    new XElement(StringTable.ReadInternedString(97734), StringTable.ReadInternedString(58189)),
                    new XElement(StringTable.ReadInternedString(95819), StringTable.ReadInternedString(36583)),
                    new XElement(StringTable.ReadInternedString(97749), StringTable.ReadInternedString(109242)),
                    new XElement(StringTable.ReadInternedString(97776), StringTable.ReadInternedString(163455)),
                    new XElement(StringTable.ReadInternedString(97799), StringTable.ReadInternedString(151054)),
                    new XElement(StringTable.ReadInternedString(97832), StringTable.ReadInternedString(163484)),
                    new XElement(StringTable.ReadInternedString(97873), StringTable.ReadInternedString(109242)),
                    new XElement(StringTable.ReadInternedString(97900), StringTable.ReadInternedString(163493)),
                    new XElement(StringTable.ReadInternedString(97923), StringTable.ReadInternedString(29082)),
                    new XElement(StringTable.ReadInternedString(97952), StringTable.ReadInternedString(109242)),
                    new XElement(StringTable.ReadInternedString(97979), StringTable.ReadInternedString(163520)),
                    new XElement(StringTable.ReadInternedString(98002), StringTable.ReadInternedString(96488)),
                    new XElement(StringTable.ReadInternedString(98025), StringTable.ReadInternedString(29082)),
                    new XElement(StringTable.ReadInternedString(98054), StringTable.ReadInternedString(163547)),
                    new XElement(StringTable.ReadInternedString(98073), StringTable.ReadInternedString(109242)),
                    new XElement(StringTable.ReadInternedString(95734), StringTable.ReadInternedString(58189)),
                    new XElement(StringTable.ReadInternedString(95765), StringTable.ReadInternedString(29082)),
                    new XElement(StringTable.ReadInternedString(98100), StringTable.ReadInternedString(72902)),
                    new XElement(StringTable.ReadInternedString(98123), StringTable.ReadInternedString(109242)),
                    new XElement(StringTable.ReadInternedString(98152), StringTable.ReadInternedString(86288)),
                    new XElement(StringTable.ReadInternedString(98179), StringTable.ReadInternedString(72933)),
                    new XElement(StringTable.ReadInternedString(98202), StringTable.ReadInternedString(29082)),
                    new XElement(StringTable.ReadInternedString(98233), StringTable.ReadInternedString(163547)),
                    new XElement(StringTable.ReadInternedString(98252), StringTable.ReadInternedString(163547)),
                    new XElement(StringTable.ReadInternedString(98271), StringTable.ReadInternedString(58189)),
                    new XElement(StringTable.ReadInternedString(96040), StringTable.ReadInternedString(24639)),
                    new XElement(StringTable.ReadInternedString(98290), StringTable.ReadInternedString(58192)),
                    new XElement(StringTable.ReadInternedString(96155), StringTable.ReadInternedString(29082)),
                    new XElement(StringTable.ReadInternedString(98309), ResourceConstants.ReadDouble(156624)),
                    new XElement(StringTable.ReadInternedString(96207), ResourceConstants.ReadDouble(156632)),
                    new XElement(StringTable.ReadInternedString(98334), StringTable.ReadInternedString(109242)),
                    new XElement(StringTable.ReadInternedString(98359), StringTable.ReadInternedString(163554)),
                    new XElement(StringTable.ReadInternedString(98386), StringTable.ReadInternedString(163547)),
                    new XElement(StringTable.ReadInternedString(98407), StringTable.ReadInternedString(29082)),
                    new XElement(StringTable.ReadInternedString(98432), StringTable.ReadInternedString(109242)),
                    new XElement(StringTable.ReadInternedString(98471), StringTable.ReadInternedString(163577)),
                    new XElement(StringTable.ReadInternedString(98512), StringTable.ReadInternedString(163547)),
                    new XElement(StringTable.ReadInternedString(98547), StringTable.ReadInternedString(24620)),
                    new XElement(StringTable.ReadInternedString(98586), StringTable.ReadInternedString(109242)),
                    new XElement(StringTable.ReadInternedString(98609), StringTable.ReadInternedString(58189)),
                    new XElement(StringTable.ReadInternedString(98644), StringTable.ReadInternedString(163610)),
                    new XElement(StringTable.ReadInternedString(98679), StringTable.ReadInternedString(163547)),
                    new XElement(StringTable.ReadInternedString(98708), StringTable.ReadInternedString(109242)),
                    new XElement(StringTable.ReadInternedString(98727), StringTable.ReadInternedString(58192)),
                    new XElement(StringTable.ReadInternedString(98758), StringTable.ReadInternedString(163631)),
                    new XElement(StringTable.ReadInternedString(98791), StringTable.ReadInternedString(163547)),
                    new XElement(StringTable.ReadInternedString(98818), StringTable.ReadInternedString(163660)),
                    new XElement(StringTable.ReadInternedString(98841), StringTable.ReadInternedString(163660)),
                    new XElement(StringTable.ReadInternedString(98866), StringTable.ReadInternedString(163667)),
                    new XElement(StringTable.ReadInternedString(98901), StringTable.ReadInternedString(163667)));
                // Only the root element is placed in the array, so it becomes the document's
                // single element.
                XDocument cf = new XDocument(InitDataArray);
                // Writes to the same path that File.Exists tested, creating or overwriting the
                // file. It throws if the folder is missing or the path cannot be written, and then
                // no key below is read.
                cf.Save(Session.Get_TYPESET_LOC());
                // This call comes after the file is saved and before any key is read below.
                Session.Write_TypeSetFromFile(StringTable.ReadInternedString(163674));
            }

            // Each key is now read and parsed strictly. bool.Parse accepts only True or False in
            // any case, with surrounding whitespace allowed. It throws on anything else, including
            // null, so a hand-edited value such as 1 or yes stops the whole load at this line.
            Title_Enabled = bool.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(97749)));
            // Layer names are taken exactly as Read_TypeSet returns them, with no trimming or
            // check, so an empty name passes straight through.
            TitleLayer = Session.Read_TypeSet(StringTable.ReadInternedString(97713));
            // double.Parse here uses the invariant culture, so a value stored with a decimal point
            // reads the same on every machine. int.Parse uses the current culture.
            TitleTH = double.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(97734)), CultureInfo.InvariantCulture);
            // The stored text is the location's enum name (as ToString gives it); an exact,
            // case-sensitive name selects that location. Any other text, including an unknown one,
            // falls through to the second value, so a bad file entry never throws here.
            titleLocation = Enum.TryParse(Session.Read_TypeSet(StringTable.ReadInternedString(95819)), out TitleLocation storedTitleLocation) ? storedTitleLocation : (TitleLocation)ResourceConstants.ReadInt32(156404);
            BorderLayer = Session.Read_TypeSet(StringTable.ReadInternedString(97776));
            ProfileLineLayer = Session.Read_TypeSet(StringTable.ReadInternedString(97799));
            // With the invariant culture a comma is a thousands separator, not a decimal mark. For
            // example, text written as 0,25 is read as 25, not as a quarter.
            ProfileLineThickness = double.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(97832)), CultureInfo.InvariantCulture);
            HGRID_Enabled = bool.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(97873)));
            VGRID_Enabled = bool.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(97952)));
            HGRID_Layer = Session.Read_TypeSet(StringTable.ReadInternedString(97900));
            VGRID_Layer = Session.Read_TypeSet(StringTable.ReadInternedString(97979));
            // No range check is made, so a zero or negative grid interval is stored exactly as
            // read.
            HGRID_Interval = double.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(97923)), CultureInfo.InvariantCulture);
            VGRID_Interval = double.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98025)), CultureInfo.InvariantCulture);
            // An exact match gives one VGridStyle, and any other text gives the other.
            VGRID_Style = (VGridStyle)(Session.Read_TypeSet(StringTable.ReadInternedString(98002)) == StringTable.ReadInternedString(96488) ? ResourceConstants.ReadInt32(156416) : ResourceConstants.ReadInt32(156412));
            VTickSize = double.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98054)), CultureInfo.InvariantCulture);
            VertAxisLabel = bool.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98073)));
            VLabel_Interval = double.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(95734)), CultureInfo.InvariantCulture);
            VLabel_TH = double.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(95765)), CultureInfo.InvariantCulture);
            VLabelLayer = Session.Read_TypeSet(StringTable.ReadInternedString(98100));
            HorizAxisLabel = bool.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98123)));
            ShowDataTable = bool.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98152)));
            HLabelLayer = Session.Read_TypeSet(StringTable.ReadInternedString(98179));
            HLabel_Interval = double.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98202)), CultureInfo.InvariantCulture);
            HLabel_TH = double.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98233)), CultureInfo.InvariantCulture);
            HTickSize = double.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98252)), CultureInfo.InvariantCulture);
            // int.Parse allows only an optional sign and surrounding whitespace around the digits.
            // Text such as 2.0 throws FormatException.
            HLabelNOD = int.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98271)));
            // Stored with no check against ChainageFormatStrings. On a freshly seeded file it is
            // that list's last entry, the same string id that Defaults assigns.
            ChainageFormat = Session.Read_TypeSet(StringTable.ReadInternedString(96040));
            // The key already read into HLabel_Interval above is parsed again, so the property is
            // assigned twice and raises two notifications with the same value.
            HLabel_Interval = double.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98202)), CultureInfo.InvariantCulture);
            RowHeight = double.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98290)), CultureInfo.InvariantCulture);
            // Each of the four label groups (RD, elevation, intermediate distance, slope) reads a
            // show flag, a layer, a text height and an index. Their header properties are not read
            // here and keep whatever they held.
            showRDLabels = bool.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98334)));
            RDLabel_Layer = Session.Read_TypeSet(StringTable.ReadInternedString(98359));
            RDLabel_TH = double.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98386)), CultureInfo.InvariantCulture);
            // Index values go through the current-culture int.Parse and are not checked against
            // any list length.
            RDLabelIndex = int.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98407)));
            showElevationLabels = bool.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98432)));
            ElevationLabel_Layer = Session.Read_TypeSet(StringTable.ReadInternedString(98471));
            ElevationLabel_TH = double.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98512)), CultureInfo.InvariantCulture);
            ElevationLabelIndex = int.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98547)));
            showIntDist = bool.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98586)));
            IntDistLabelIndex = int.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98609)));
            IntDistLabelLayer = Session.Read_TypeSet(StringTable.ReadInternedString(98644));
            IntDistLabelTH = double.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98679)), CultureInfo.InvariantCulture);
            showSlope = bool.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98708)));
            slopeLabelIndex = int.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98727)));
            SlopeLabel_Layer = Session.Read_TypeSet(StringTable.ReadInternedString(98758));
            SlopeLabel_TH = double.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98791)), CultureInfo.InvariantCulture);
            // This key is seeded with a string id, not with the constant that Defaults gives
            // VerticalScale. Nothing here checks the parsed value against VertScaleList.
            VerticalScale = double.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(96155)), CultureInfo.InvariantCulture);
            // On a fresh file this key holds the same constant that Defaults uses for
            // VerticalExag. XElement stores doubles in invariant format.
            VerticalExag = double.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98309)), CultureInfo.InvariantCulture);
            // On a fresh file this key holds the same constant that Defaults uses for annoScale.
            annoScale = double.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(96207)), CultureInfo.InvariantCulture);
            // LeftPadding and RightPadding share one seed string id, as do BelowDatum and
            // AboveMaxElevation, so a freshly seeded file gives each pair equal values.
            LeftPadding = double.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98818)), CultureInfo.InvariantCulture);
            RightPadding = double.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98841)), CultureInfo.InvariantCulture);
            AboveMaxElevation = double.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98901)), CultureInfo.InvariantCulture);
            BelowDatum = double.Parse(Session.Read_TypeSet(StringTable.ReadInternedString(98866)), CultureInfo.InvariantCulture);
            // The option lists are built new on each call and replace any earlier list object. A
            // view bound to the old list is told through PropertyChanged to pick up the new one.
            // The first entry here is the seed text for the title location key.
            TitleLocStrings = new List<string> { StringTable.ReadInternedString(36583), StringTable.ReadInternedString(36590), StringTable.ReadInternedString(71066), StringTable.ReadInternedString(71075) };
            vGridStyleStrings = new List<string> { StringTable.ReadInternedString(96479), StringTable.ReadInternedString(96488) };
            ChainageFormatStrings = new List<string> { StringTable.ReadInternedString(24620), StringTable.ReadInternedString(24623), StringTable.ReadInternedString(24630), StringTable.ReadInternedString(24639) };
            // Four whole-number choices and, on the next line, eight scale choices, all taken from
            // stored constants.
            LabelNODList = new List<int> { ResourceConstants.ReadInt32(156420), ResourceConstants.ReadInt32(156424), ResourceConstants.ReadInt32(156428), ResourceConstants.ReadInt32(156432) };
            VertScaleList = new List<double> { ResourceConstants.ReadDouble(156436), ResourceConstants.ReadDouble(156444), ResourceConstants.ReadDouble(156452), ResourceConstants.ReadDouble(156460), ResourceConstants.ReadDouble(156468), ResourceConstants.ReadDouble(156476), ResourceConstants.ReadDouble(156484), ResourceConstants.ReadDouble(156492) };
        }

        /// <summary>
        /// Assigns fixed values without reading or writing any file, so it cannot fail on a missing
        /// or malformed settings file. It also sets Name and Description, overwriting a name given
        /// to the constructor. It leaves untouched the option lists, titleLocation, VGRID_Style,
        /// Title, Hclip, Vclip, the headers, VLabelNOD, VHeader_TH, Hheader_TH and ShowHeaders.
        /// </summary>
        public void Defaults()
        {
            Name = StringTable.ReadInternedString(163759);
            // Description becomes empty rather than null, so string calls on it do not throw after
            // this method.
            Description = "";
            BorderLayer = StringTable.ReadInternedString(163794);
            TitleLayer = StringTable.ReadInternedString(163819);
            TitleTH = ResourceConstants.ReadDouble(156500);
            // Flags are stored as whole numbers, and any nonzero constant gives true.
            Title_Enabled = ResourceConstants.ReadInt32(156508) != 0;
            ProfileLineLayer = StringTable.ReadInternedString(163856);
            ProfileLineThickness = ResourceConstants.ReadDouble(156512);
            HGRID_Enabled = ResourceConstants.ReadInt32(156520) != 0;
            HGRID_Layer = StringTable.ReadInternedString(163905);
            HGRID_Interval = ResourceConstants.ReadDouble(156524);
            VGRID_Enabled = ResourceConstants.ReadInt32(156532) != 0;
            VGRID_Layer = StringTable.ReadInternedString(163932);
            VGRID_Interval = ResourceConstants.ReadDouble(156536);
            VTickSize = ResourceConstants.ReadDouble(156544);
            VertAxisLabel = ResourceConstants.ReadInt32(156552) != 0;
            VLabel_Interval = ResourceConstants.ReadDouble(156556);
            VLabel_TH = ResourceConstants.ReadDouble(156564);
            VLabelLayer = StringTable.ReadInternedString(163959);
            HorizAxisLabel = ResourceConstants.ReadInt32(156572) != 0;
            ShowDataTable = ResourceConstants.ReadInt32(156576) != 0;
            HLabelLayer = StringTable.ReadInternedString(163998);
            HLabel_Interval = ResourceConstants.ReadDouble(156580);
            HLabel_TH = ResourceConstants.ReadDouble(156588);
            HLabelNOD = ResourceConstants.ReadInt32(156596);
            HTickSize = ResourceConstants.ReadDouble(156600);
            // Uses the same string id as the last entry of ChainageFormatStrings and the seed of
            // the chainage format key, so both default paths agree on this value.
            ChainageFormat = StringTable.ReadInternedString(24639);
            RowHeight = ResourceConstants.ReadDouble(156608);
            // VerticalScale, VerticalExag and annoScale come from constants here. In
            // InitializeDefaults, the last two come from two keys seeded with these same constants,
            // so on a fresh file both default paths give the same values.
            VerticalScale = ResourceConstants.ReadDouble(156616);
            VerticalExag = ResourceConstants.ReadDouble(156624);
            annoScale = ResourceConstants.ReadDouble(156632);
            showRDLabels = ResourceConstants.ReadInt32(156640) != 0;
            RDLabel_Layer = StringTable.ReadInternedString(164037);
            RDLabel_TH = ResourceConstants.ReadDouble(156644);
            // Label indexes come from stored constants with no check against list lengths, as in
            // InitializeDefaults.
            RDLabelIndex = ResourceConstants.ReadInt32(156652);
            showElevationLabels = ResourceConstants.ReadInt32(156656) != 0;
            ElevationLabel_Layer = StringTable.ReadInternedString(164078);
            ElevationLabel_TH = ResourceConstants.ReadDouble(156660);
            ElevationLabelIndex = ResourceConstants.ReadInt32(156668);
            showIntDist = ResourceConstants.ReadInt32(156672) != 0;
            IntDistLabelIndex = ResourceConstants.ReadInt32(156676);
            IntDistLabelLayer = StringTable.ReadInternedString(164133);
            IntDistLabelTH = ResourceConstants.ReadDouble(156680);
            showSlope = ResourceConstants.ReadInt32(156688) != 0;
            slopeLabelIndex = ResourceConstants.ReadInt32(156692);
            SlopeLabel_Layer = StringTable.ReadInternedString(164184);
            SlopeLabel_TH = ResourceConstants.ReadDouble(156696);
            // The margins come from four separate constants here, while a freshly seeded file
            // pairs them through two shared seed strings.
            LeftPadding = ResourceConstants.ReadDouble(156704);
            RightPadding = ResourceConstants.ReadDouble(156712);
            BelowDatum = ResourceConstants.ReadDouble(156720);
            AboveMaxElevation = ResourceConstants.ReadDouble(156728);
        }

        /// <summary>
        /// Hclip and Vclip are set by neither default method, so they start false.
        /// </summary>
        public Boolean Hclip { get { return _hclip; } set { _hclip = value; OnPropertyChanged(); } }
        public Boolean Vclip { get { return _vclip; } set { _vclip = value; OnPropertyChanged(); } }
        /// <summary>
        /// DistanceHeader and ElevationHeader are likewise never set by either default method and
        /// start null.
        /// </summary>
        public string DistanceHeader { get { return _diasHeader; } set { _diasHeader = value; OnPropertyChanged(); } }
        public string ElevationHeader { get { return _elevHeader; } set { _elevHeader = value; OnPropertyChanged(); } }
        /// <summary>
        /// Only the named constructor and Defaults assign Name. InitializeDefaults leaves it alone,
        /// so a name given to the constructor survives loading.
        /// </summary>
        public string Name { get { return _name; } set { _name = value; OnPropertyChanged(); } }
        public string Description { get { return _description; } set { _description = value; OnPropertyChanged(); } }
        public string BorderLayer { get { return _borderLayer; } set { _borderLayer = value; OnPropertyChanged(); } }
        public string Title { get { return _title; } set { _title = value; OnPropertyChanged(); } }
        public string TitleLayer { get { return _titleLayer; } set { _titleLayer = value; OnPropertyChanged(); } }
        public double TitleTH { get { return _titlehtx; } set { _titlehtx = value; OnPropertyChanged(); } }
        public bool Title_Enabled { get { return _title_Enabled; } set { _title_Enabled = value; OnPropertyChanged(); } }
        

        /// <summary>
        /// Neither the parameterless constructor nor Defaults assigns this, so there it keeps the
        /// enum's zero value. Only InitializeDefaults reads it from the file.
        /// </summary>
        public TitleLocation titleLocation { get { return _titleLocation; } set { _titleLocation = value; OnPropertyChanged(); } }
        /// <summary>
        /// Replacing the list notifies. Adding or removing items in place does not, because
        /// List&lt;T&gt; raises no change events.
        /// </summary>
        public List<string> TitleLocStrings { get { return _titleLocStrings; } set { _titleLocStrings = value; OnPropertyChanged(); } }

        public string ProfileLineLayer { get { return _profileLineLayer; } set { _profileLineLayer = value; OnPropertyChanged(); } }
        public double ProfileLineThickness { get { return _profileLineThickness; } set { _profileLineThickness = value; OnPropertyChanged(); } }
        public string HGRID_Layer { get { return _hgridLayer; } set { _hgridLayer = value; OnPropertyChanged(); } }
        public double HGRID_Interval { get { return _hgridInterval; } set { _hgridInterval = value; OnPropertyChanged(); } }
        public bool HGRID_Enabled { get { return _hgridEnabled; } set { _hgridEnabled = value; OnPropertyChanged(); } }
        public List<string> vGridStyleStrings { get { return _vGridStyle; } set { _vGridStyle = value; OnPropertyChanged(); } }
        public string VGRID_Layer { get { return _vgridLayer; } set { _vgridLayer = value; OnPropertyChanged(); } }
        public double VGRID_Interval { get { return _vgridInterval; } set { _vgridInterval = value; OnPropertyChanged(); } }
        public bool VGRID_Enabled { get { return _vgridEnabled; } set { _vgridEnabled = value; OnPropertyChanged(); } }
        /// <summary>
        /// Like titleLocation, this is set only from the file in InitializeDefaults and keeps the
        /// enum's zero value otherwise.
        /// </summary>
        public VGridStyle VGRID_Style { get { return _vgridStyle; } set { _vgridStyle = value; OnPropertyChanged(); } }
        public double VTickSize { get { return _vTickSize; } set { _vTickSize = value; OnPropertyChanged(); } }
        public double HTickSize { get { return _hTickSize; } set { _hTickSize = value; OnPropertyChanged(); } }
        public List<int> LabelNODList { get { return _labelNODList; } set { _labelNODList = value; OnPropertyChanged(); } }
        public List<string> ChainageFormatStrings { get { return _chainageFormatStrings; } set { _chainageFormatStrings = value; OnPropertyChanged(); } }
        public string ChainageFormat { get { return _chainageFormat; } set { _chainageFormat = value; OnPropertyChanged(); } }
        public double RowHeight { get { return _rowHeight; } set { _rowHeight = value; OnPropertyChanged(); } }
        public int RDLabelIndex { get { return _rdLabelIndex; } set { _rdLabelIndex = value; OnPropertyChanged(); } }
        public string RDLabel_Layer { get { return _rdlabelLayer; } set { _rdlabelLayer = value; OnPropertyChanged(); } }
        /// <summary>
        /// The RD, elevation, slope and intermediate distance header properties are filled by
        /// neither default method and start null.
        /// </summary>
        public string RDLabel_Header { get { return _rdlabelHeader; } set { _rdlabelHeader = value; OnPropertyChanged(); } }
        public int ElevationLabelIndex { get { return _elevationLabelIndex; } set { _elevationLabelIndex = value; OnPropertyChanged(); } }
        public string ElevationLabel_Header { get { return _ElevationLabelHeader; } set { _ElevationLabelHeader = value; OnPropertyChanged(); } }
        public string ElevationLabel_Layer { get { return _elevationLabelLayer; } set { _elevationLabelLayer = value; OnPropertyChanged(); } }
        public string SlopeLabel_Layer { get { return _slopelabelLayer; } set { _slopelabelLayer = value; OnPropertyChanged(); } }
        public string SlopeLabel_Header { get { return _slopelabelHeader; } set { _slopelabelHeader = value; OnPropertyChanged(); } }
        public bool showRDLabels { get { return _showRDLabels; } set { _showRDLabels = value; OnPropertyChanged(); } }
        public bool showElevationLabels { get { return _showElevationLabels; } set { _showElevationLabels = value; OnPropertyChanged(); } }
        public double RDLabel_TH { get { return _rdLabel_TH; } set { _rdLabel_TH = value; OnPropertyChanged(); } }
        public double ElevationLabel_TH { get { return _elevationLabel_TH; } set { _elevationLabel_TH = value; OnPropertyChanged(); } }
        public double SlopeLabel_TH { get { return _slopeLabel_TH; } set { _slopeLabel_TH = value; OnPropertyChanged(); } }
        public bool showSlope { get { return _showSlope; } set { _showSlope = value; OnPropertyChanged(); } }
        public int slopeLabelIndex { get { return _slopeLabelIndex; } set { _slopeLabelIndex = value; OnPropertyChanged(); } }

        public double IntDistLabelTH { get { return _intDistLabelTH; } set { _intDistLabelTH = value; OnPropertyChanged(); } }
        public bool showIntDist { get { return _showIntDist; } set { _showIntDist = value; OnPropertyChanged(); } }
        public string IntDistLabelLayer { get { return _intDistLabelLayer; }set { _intDistLabelLayer =value; OnPropertyChanged(); } }
        public string IntDistLabelHeader { get { return _intDistHeader; } set { _intDistHeader = value; OnPropertyChanged(); } }
        public int IntDistLabelIndex { get { return _intDistLabelIndex; } set { _intDistLabelIndex = value; OnPropertyChanged(); } }
        

        public bool VertAxisLabel { get { return _vertAxisLabel; } set { _vertAxisLabel = value; OnPropertyChanged(); } }

        /// <summary>
        /// VerticalAxisHeaderEnabled, VerticalAxisHeader and VHeader_TH are filled by neither
        /// default method and start false, null and zero.
        /// </summary>
        public bool VerticalAxisHeaderEnabled { get { return _vertAxisHeaderEnabled; } set { _vertAxisHeaderEnabled = value; OnPropertyChanged(); } }
        public string VerticalAxisHeader { get { return _vertAxisHeader; } set { _vertAxisHeader = value; OnPropertyChanged(); } }
        public double VHeader_TH { get { return _vHeader_TH; } set { _vHeader_TH = value; OnPropertyChanged(); } }
        public double VLabel_Interval { get { return _vLabel_Interval; } set { _vLabel_Interval = value; OnPropertyChanged(); } }
        public double VLabel_TH { get { return _vLabel_TH; } set { _vLabel_TH = value; OnPropertyChanged(); } }
        public string VLabelLayer { get { return _vLabelLayer; } set { _vLabelLayer = value; OnPropertyChanged(); } }
        /// <summary>
        /// Unlike HLabelNOD, VLabelNOD is set by neither default method, so it stays zero until
        /// assigned.
        /// </summary>
        public int VLabelNOD { get { return _vLabelNOD; } set { _vLabelNOD = value; OnPropertyChanged(); } }
        public double Hheader_TH { get { return _hHeader_TH; } set { _hHeader_TH = value; OnPropertyChanged(); } }
        /// <summary>
        /// ShowHeaders and Hheader_TH are also left at false and zero by both default methods.
        /// </summary>
        public bool ShowHeaders { get { return _showHeaders; } set { _showHeaders = value; OnPropertyChanged(); } }
        public bool ShowDataTable { get { return _showDataTable; } set { _showDataTable = value; OnPropertyChanged(); } }
        public bool HorizAxisLabel { get { return _horizAxisLabel; } set { _horizAxisLabel = value; OnPropertyChanged(); } }
        public double HLabel_Interval { get { return _hLabel_Interval; } set { _hLabel_Interval = value; OnPropertyChanged(); } }
        public double HLabel_TH { get { return _hLabel_TH; } set { _hLabel_TH = value; OnPropertyChanged(); } }
        public string HLabelLayer { get { return _hLabelLayer; } set { _hLabelLayer = value; OnPropertyChanged(); } }
        public int HLabelNOD { get { return _hLabelNOD; } set { _hLabelNOD = value; OnPropertyChanged(); } }
        public double VerticalScale { get { return _verticalScale; } set { _verticalScale = value; OnPropertyChanged(); } }
        public double VerticalExag { get { return _verticalExag; } set { _verticalExag = value; OnPropertyChanged(); } }
        public double annoScale { get { return _annoScale; } set { _annoScale = value; OnPropertyChanged(); } }
        /// <summary>
        /// Nothing here checks that VerticalScale is one of these entries.
        /// </summary>
        public List<double> VertScaleList { get { return _vertScaleList; } set { _vertScaleList = value; OnPropertyChanged(); } }
        public double LeftPadding { get { return _leftPadding; } set { _leftPadding = value; OnPropertyChanged(); } }
        public double RightPadding { get { return _rightPadding; } set { _rightPadding = value; OnPropertyChanged(); } }
        public double BelowDatum { get { return _belowDatum; } set { _belowDatum = value; OnPropertyChanged(); } }
        public double AboveMaxElevation { get { return _aboveMaxElevation; } set { _aboveMaxElevation = value; OnPropertyChanged(); } }

        /// <summary>
        /// Raised on the thread that assigns the property. Handlers run before the setter returns,
        /// so a slow handler slows every assignment in InitializeDefaults.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so each setter passes no
        /// argument. Called from an ordinary method it would report that method's name, so pass a
        /// name explicitly there. The ?. reads the delegate once, so an unsubscribe between the
        /// test and the call cannot cause a NullReferenceException.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public Action CloseAction { get; set; }

        // Read from the style file by Style_Helper.LoadProfileStyles; no key of InitializeDefaults holds them.
        public string DrawingLayer { get; set; }
        /// <summary>
        /// These automatic properties, unlike the backed ones above, raise no PropertyChanged when
        /// set, so a bound view does not see changes made to them in code.
        /// </summary>
        public string BarrowLayer { get; set; }
        public bool ShowHatch { get; set; }
        public double MajorVGridSpacing { get; set; }
        public int OffsetLabelPrecision { get; set; }
        public bool ShowCenterLine { get; set; }
        public string CenterLineLayer { get; set; }
        public double CenterLineWeight { get; set; }
        public string LeaderLayer { get; set; }
        public string FontFamily { get; set; }
        public string PointStyle { get; set; }

        // Width and colour of the data-table rows, set by the profile style dialog (Profile_Style_VM).
        public double CHNGWdth { get; set; }
        public double LVLWdth { get; set; }
        public double FALLWdth { get; set; }
        public double SLOPWdth { get; set; }
        /// <summary>
        /// Colours are held as plain whole numbers, and nothing here checks their range. Like the
        /// widths above, they raise no change notification.
        /// </summary>
        public int CHNGClr { get; set; }
        public int LVLClr { get; set; }
        public int FALLClr { get; set; }
        public int SLOPClr { get; set; }

        // Colour and linetype of the profile line and the colour, interval and size of its
        // height points, reported by the profile style query of TopographyCommands.ProfileStyles.
        public int Line_Colour { get; set; }
        /// <summary>
        /// Plain automatic properties that, like the ones above, raise no change notification when
        /// set.
        /// </summary>
        public string Line_Type { get; set; }
        public int HPPT_Colour { get; set; }
        public double HPPT_Intervals { get; set; }
        public double HPPT_Size { get; set; }

        // The style of the style file whose profile line layer is the entity's layer, or null.
        public static ProfileStyle FromEntity(Teigha.DatabaseServices.ObjectId id)
        {
            // Declared outside the using block so that the value outlives the transaction.
            string layer;
            // Opens a transaction on the entity's own database. Leaving the using block disposes
            // it even when GetObject or the cast throws.
            using (var tr = id.Database.TransactionManager.StartTransaction())
            {
                // The cast throws InvalidCastException when the object is not an Entity, and
                // GetObject throws for an invalid or erased id. Either exception leaves through
                // the using block, which disposes the transaction.
                layer = ((Teigha.DatabaseServices.Entity)tr.GetObject(id, Teigha.DatabaseServices.OpenMode.ForRead)).Layer;
                // Nothing was opened for writing, so committing only ends the transaction
                // normally.
                tr.Commit();
            }
            // The style file is loaded again on each call, after the transaction has ended. Find
            // keeps the first style whose ProfileLineLayer equals the layer under ordinal,
            // case-sensitive ==. Layer names that differ only in case do not match, and when two
            // styles share a layer the earlier one in the list wins.
            return CYLAVIO.Helpers.Style_Helper.LoadProfileStyles(Session.Get_TYPESET_LOC()).Find(s => s.ProfileLineLayer == layer);
        }
    }
}
