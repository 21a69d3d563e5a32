/*
 * Reads profile drawing styles from an XML file into ProfileStyle objects, one per matching
 * element, as part of the partial Style_Helper class. LoadProfileStyles checks that the file
 * exists, loads it with LINQ to XML, and maps each matching element's attributes and child
 * elements onto properties. Where a node is absent, it fills the property from fixed fallback
 * strings and constants. Element and attribute names, fallback texts and numeric constants all
 * come from StringTable and ResourceConstants lookups by integer key, so those tables set the file
 * layout, not literals here. A missing file yields an empty list, and any load or parse failure
 * escapes as an exception, so no partly filled list is ever returned.
 */
using CYLAVIO.Enums;
using CYLAVIO.Models.Topography;
using Singletons;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;

namespace CYLAVIO.Helpers
{
    public partial class Style_Helper
    {
        /// <summary>
        /// Each call builds a new list and rereads the file, with nothing cached between calls.
        /// filePath goes straight to File.Exists and XDocument.Load, so a relative path resolves
        /// against the process's current directory.
        /// </summary>
        public static List<ProfileStyle> LoadProfileStyles(string filePath)
        {
            // The existence check happens before XDocument.Load, so a missing file goes through
            // the application shutdown path and returns an empty list instead of reaching the parser.
            if (!System.IO.File.Exists(filePath)) { System.Windows.Forms.Application.Exit(); return new List<ProfileStyle>(); }

            // Holds results in the order the matching elements are found and stays empty when the
            // file contains none of them.
            var styles = new List<ProfileStyle>();
            // XDocument.Load reads the whole file into memory. It throws XmlException on malformed
            // XML, or an IO exception if the file cannot be opened, for example when it is locked
            // or removed after the check above; neither is caught here.
            var doc = XDocument.Load(filePath);

            // Descendants matches the looked-up name at any depth, not only among the root's
            // direct children. Nested matches are each returned, in document order. The match is
            // on the full XName, so same-named elements in another XML namespace are skipped.
            var profileElements = doc.Descendants(StringTable.ReadInternedString(1992));

            // Inside the loop, titleLocation goes through Enum.TryParse, which is case-sensitive
            // and accepts a member name or a numeric string. A missing element or unrecognised
            // text falls back to a constant cast to TitleLocation. VGRID_Style only tests the text
            // for exact equality with the second vGridStyleStrings entry: a match picks one
            // constant, and anything else, including a missing element, picks the other.
            // Iterations share nothing but the styles list, so two elements with the same Name
            // give two entries.
            foreach (var el in profileElements)
            {
                // Text properties take the raw value, or null when the node is missing. Numeric
                // and boolean properties parse either the node's text or a fixed fallback string,
                // so only a missing node gets the fallback. A present but empty or malformed value
                // such as "1,5" or "yes" throws FormatException and aborts the whole load.
                // double.Parse uses the invariant culture, so "2.5" gives 2.5 under any locale,
                // while the int.Parse calls pass no culture and follow the current one. ShowHatch
                // is read from an attribute, not a child element, and has its own fallback string.
                var style = new ProfileStyle
                {
                    Name = el.Attribute(StringTable.ReadInternedString(25709))?.Value,
                    DrawingLayer = el.Attribute(StringTable.ReadInternedString(25733))?.Value,

                    BorderLayer = el.Element(StringTable.ReadInternedString(97776))?.Value,
                    TitleLayer = el.Element(StringTable.ReadInternedString(97713))?.Value,
                    TitleTH = double.Parse(el.Element(StringTable.ReadInternedString(97734))?.Value ?? StringTable.ReadInternedString(24620), CultureInfo.InvariantCulture),
                    Title_Enabled = bool.Parse(el.Element(StringTable.ReadInternedString(97749))?.Value ?? StringTable.ReadInternedString(153067)),
                    titleLocation = Enum.TryParse(el.Element(StringTable.ReadInternedString(95819))?.Value, out TitleLocation storedTitleLocation) ? storedTitleLocation : (TitleLocation)ResourceConstants.ReadInt32(156404),

                    ProfileLineLayer = el.Element(StringTable.ReadInternedString(97799))?.Value,
                    ProfileLineThickness = double.Parse(el.Element(StringTable.ReadInternedString(97832))?.Value ?? StringTable.ReadInternedString(24620), CultureInfo.InvariantCulture),
                    HGRID_Enabled = bool.Parse(el.Element(StringTable.ReadInternedString(97873))?.Value ?? StringTable.ReadInternedString(153067)),

                    HGRID_Layer = el.Element(StringTable.ReadInternedString(97900))?.Value,
                    HGRID_Interval = double.Parse(el.Element(StringTable.ReadInternedString(97923))?.Value ?? StringTable.ReadInternedString(24620), CultureInfo.InvariantCulture),
                    VGRID_Enabled = bool.Parse(el.Element(StringTable.ReadInternedString(97952))?.Value ?? StringTable.ReadInternedString(153067)),

                    VGRID_Layer = el.Element(StringTable.ReadInternedString(97979))?.Value,
                    VGRID_Interval = double.Parse(el.Element(StringTable.ReadInternedString(98025))?.Value ?? StringTable.ReadInternedString(24620), CultureInfo.InvariantCulture),

                    VGRID_Style = (VGridStyle)(el.Element(StringTable.ReadInternedString(98002))?.Value == StringTable.ReadInternedString(96488) ? ResourceConstants.ReadInt32(156416) : ResourceConstants.ReadInt32(156412)),

                    VTickSize = double.Parse(el.Element(StringTable.ReadInternedString(98054))?.Value ?? StringTable.ReadInternedString(24620), CultureInfo.InvariantCulture),
                    VertAxisLabel = bool.Parse(el.Element(StringTable.ReadInternedString(98073))?.Value ?? StringTable.ReadInternedString(153067)),

                    BarrowLayer = el.Element(StringTable.ReadInternedString(153078))?.Value,
                    ShowHatch = bool.Parse(el.Attribute(StringTable.ReadInternedString(153115))?.Value ?? StringTable.ReadInternedString(153166)),

                    MajorVGridSpacing = double.Parse(el.Element(StringTable.ReadInternedString(95713))?.Value ?? StringTable.ReadInternedString(24620), CultureInfo.InvariantCulture),
                    VLabel_Interval = double.Parse(el.Element(StringTable.ReadInternedString(95734))?.Value ?? StringTable.ReadInternedString(24620), CultureInfo.InvariantCulture),
                    VLabel_TH = double.Parse(el.Element(StringTable.ReadInternedString(95765))?.Value ?? StringTable.ReadInternedString(24620), CultureInfo.InvariantCulture),

                    VLabelLayer = el.Element(StringTable.ReadInternedString(98100))?.Value,
                    HorizAxisLabel = bool.Parse(el.Element(StringTable.ReadInternedString(98123))?.Value ?? StringTable.ReadInternedString(153067)),
                    ShowDataTable = bool.Parse(el.Element(StringTable.ReadInternedString(98152))?.Value ?? StringTable.ReadInternedString(153067)),

                    HLabelLayer = el.Element(StringTable.ReadInternedString(98179))?.Value,
                    HLabel_Interval = double.Parse(el.Element(StringTable.ReadInternedString(98202))?.Value ?? StringTable.ReadInternedString(24620), CultureInfo.InvariantCulture),
                    HLabel_TH = double.Parse(el.Element(StringTable.ReadInternedString(98233))?.Value ?? StringTable.ReadInternedString(24620), CultureInfo.InvariantCulture),

                    HLabelNOD = int.Parse(el.Element(StringTable.ReadInternedString(98271))?.Value ?? StringTable.ReadInternedString(24620)),
                    OffsetLabelPrecision = int.Parse(el.Element(StringTable.ReadInternedString(153175))?.Value ?? StringTable.ReadInternedString(24620)),

                    HTickSize = double.Parse(el.Element(StringTable.ReadInternedString(98252))?.Value ?? StringTable.ReadInternedString(24620), CultureInfo.InvariantCulture),

                    ChainageFormat = el.Element(StringTable.ReadInternedString(96040))?.Value,
                    RowHeight = double.Parse(el.Element(StringTable.ReadInternedString(98290))?.Value ?? StringTable.ReadInternedString(24620), CultureInfo.InvariantCulture),
                    VerticalScale = double.Parse(el.Element(StringTable.ReadInternedString(96155))?.Value ?? StringTable.ReadInternedString(24620), CultureInfo.InvariantCulture),
                    VerticalExag = double.Parse(el.Element(StringTable.ReadInternedString(98309))?.Value ?? StringTable.ReadInternedString(24620), CultureInfo.InvariantCulture),
                    annoScale = double.Parse(el.Element(StringTable.ReadInternedString(96207))?.Value ?? StringTable.ReadInternedString(24620), CultureInfo.InvariantCulture),

                    showRDLabels = bool.Parse(el.Element(StringTable.ReadInternedString(98334))?.Value ?? StringTable.ReadInternedString(153067)),
                    ShowCenterLine = bool.Parse(el.Element(StringTable.ReadInternedString(153194))?.Value ?? StringTable.ReadInternedString(153067)),

                    RDLabel_Layer = el.Element(StringTable.ReadInternedString(98359))?.Value,
                    CenterLineLayer = el.Element(StringTable.ReadInternedString(153217))?.Value,
                    RDLabel_TH = double.Parse(el.Element(StringTable.ReadInternedString(98386))?.Value ?? StringTable.ReadInternedString(24620), CultureInfo.InvariantCulture),
                    CenterLineWeight = double.Parse(el.Element(StringTable.ReadInternedString(153246))?.Value ?? StringTable.ReadInternedString(24620), CultureInfo.InvariantCulture),
                    RDLabelIndex = int.Parse(el.Element(StringTable.ReadInternedString(98407))?.Value ?? StringTable.ReadInternedString(24620)),
                    showElevationLabels = bool.Parse(el.Element(StringTable.ReadInternedString(98432))?.Value ?? StringTable.ReadInternedString(153067)),

                    ElevationLabel_Layer = el.Element(StringTable.ReadInternedString(98471))?.Value,
                    LeaderLayer = el.Element(StringTable.ReadInternedString(153267))?.Value,
                    ElevationLabel_TH = double.Parse(el.Element(StringTable.ReadInternedString(98512))?.Value ?? StringTable.ReadInternedString(24620), CultureInfo.InvariantCulture),
                    ElevationLabelIndex = int.Parse(el.Element(StringTable.ReadInternedString(98547))?.Value ?? StringTable.ReadInternedString(24620)),
                    showIntDist = bool.Parse(el.Element(StringTable.ReadInternedString(98586))?.Value ?? StringTable.ReadInternedString(153067)),
                    IntDistLabelIndex = int.Parse(el.Element(StringTable.ReadInternedString(98609))?.Value ?? StringTable.ReadInternedString(24620)),

                    IntDistLabelLayer = el.Element(StringTable.ReadInternedString(98644))?.Value,
                    FontFamily = el.Element(StringTable.ReadInternedString(153310))?.Value,
                    IntDistLabelTH = double.Parse(el.Element(StringTable.ReadInternedString(98679))?.Value ?? StringTable.ReadInternedString(24620), CultureInfo.InvariantCulture),
                    showSlope = bool.Parse(el.Element(StringTable.ReadInternedString(98708))?.Value ?? StringTable.ReadInternedString(153067)),
                    slopeLabelIndex = int.Parse(el.Element(StringTable.ReadInternedString(98727))?.Value ?? StringTable.ReadInternedString(24620)),

                    SlopeLabel_Layer = el.Element(StringTable.ReadInternedString(98758))?.Value,
                    PointStyle = el.Element(StringTable.ReadInternedString(153347))?.Value,

                    SlopeLabel_TH = double.Parse(el.Element(StringTable.ReadInternedString(98791))?.Value ?? StringTable.ReadInternedString(24620), CultureInfo.InvariantCulture),
                    LeftPadding = double.Parse(el.Element(StringTable.ReadInternedString(98818))?.Value ?? StringTable.ReadInternedString(24620), CultureInfo.InvariantCulture),
                    RightPadding = double.Parse(el.Element(StringTable.ReadInternedString(98841))?.Value ?? StringTable.ReadInternedString(24620), CultureInfo.InvariantCulture),
                    BelowDatum = double.Parse(el.Element(StringTable.ReadInternedString(98866))?.Value ?? StringTable.ReadInternedString(24620), CultureInfo.InvariantCulture),
                    AboveMaxElevation = double.Parse(el.Element(StringTable.ReadInternedString(98901))?.Value ?? StringTable.ReadInternedString(24620), CultureInfo.InvariantCulture),

                    LabelNODList = new List<int>
                    {
                        ResourceConstants.ReadInt32(121064),
                        ResourceConstants.ReadInt32(121068),
                        ResourceConstants.ReadInt32(121072),
                        ResourceConstants.ReadInt32(121076)
                    },
                    TitleLocStrings = new List<string>
                    {
                        StringTable.ReadInternedString(36583),
                        StringTable.ReadInternedString(36590),
                        StringTable.ReadInternedString(71066),
                        StringTable.ReadInternedString(71075)
                    },
                    vGridStyleStrings = new List<string>
                    {
                        StringTable.ReadInternedString(96479),
                        StringTable.ReadInternedString(96488)
                    },
                    ChainageFormatStrings = new List<string>
                    {
                        StringTable.ReadInternedString(24620),
                        StringTable.ReadInternedString(24623),
                        StringTable.ReadInternedString(24630),
                        StringTable.ReadInternedString(24639)
                    },
                    VertScaleList = new List<double>
                    {
                        ResourceConstants.ReadDouble(121080),
                        ResourceConstants.ReadDouble(121088),
                        ResourceConstants.ReadDouble(121096),
                        ResourceConstants.ReadDouble(121104),
                        ResourceConstants.ReadDouble(121112),
                        ResourceConstants.ReadDouble(121120),
                        ResourceConstants.ReadDouble(121128),
                        ResourceConstants.ReadDouble(121136)
                    }
                };

                // Each style carries its own newly built option lists: four LabelNODList integers,
                // four title location strings, two grid style strings, four chainage format
                // strings and eight vertical scales. They come from the tables and are never read
                // from the file. ChainageFormat itself is stored as read and is not checked
                // against ChainageFormatStrings. The numeric fallback text is the same table entry
                // as the first chainage format string.
                styles.Add(style);
            }
            // Returns the list even when nothing matched. An empty result can therefore come from
            // a missing file or from a file with no matching elements, and callers cannot tell
            // these apart from the return value alone.
            return styles;
        }
    }
}
