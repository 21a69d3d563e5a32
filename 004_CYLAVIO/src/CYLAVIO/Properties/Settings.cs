namespace CYLAVIO.Properties {
    /// <summary>
    /// The settings the program keeps between sessions, with their defaults; Save() writes the
    /// user's values to the user configuration file.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get { return defaultInstance; }
        }

        // Text colour of the views; not a stored setting.
        public global::System.Windows.Media.Brush Theme_Font {
            get { return global::System.Windows.Media.Brushes.Black; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int IsOpen {
            get { return ((int)(this["IsOpen"])); }
            set { this["IsOpen"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int IsWasOpen {
            get { return ((int)(this["IsWasOpen"])); }
            set { this["IsWasOpen"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("En")]
        public string Language {
            get { return ((string)(this["Language"])); }
            set { this["Language"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CRSCountry {
            get { return ((string)(this["CRSCountry"])); }
            set { this["CRSCountry"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CRSName {
            get { return ((string)(this["CRSName"])); }
            set { this["CRSName"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool placeAreaLabels {
            get { return ((bool)(this["placeAreaLabels"])); }
            set { this["placeAreaLabels"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool placeEdgeLabels {
            get { return ((bool)(this["placeEdgeLabels"])); }
            set { this["placeEdgeLabels"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool placeParcelIdLabels {
            get { return ((bool)(this["placeParcelIdLabels"])); }
            set { this["placeParcelIdLabels"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double thID {
            get { return ((double)(this["thID"])); }
            set { this["thID"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double thArea {
            get { return ((double)(this["thArea"])); }
            set { this["thArea"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double thEdge {
            get { return ((double)(this["thEdge"])); }
            set { this["thEdge"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double pointOffset {
            get { return ((double)(this["pointOffset"])); }
            set { this["pointOffset"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string lypIdLayer {
            get { return ((string)(this["lypIdLayer"])); }
            set { this["lypIdLayer"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string lypAreaLayer {
            get { return ((string)(this["lypAreaLayer"])); }
            set { this["lypAreaLayer"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string lypEdgeLayer {
            get { return ((string)(this["lypEdgeLayer"])); }
            set { this["lypEdgeLayer"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string edgeLannodexCode {
            get { return ((string)(this["edgeLannodexCode"])); }
            set { this["edgeLannodexCode"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int apuIndex {
            get { return ((int)(this["apuIndex"])); }
            set { this["apuIndex"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string areaSuffix {
            get { return ((string)(this["areaSuffix"])); }
            set { this["areaSuffix"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string edgeSuffix {
            get { return ((string)(this["edgeSuffix"])); }
            set { this["edgeSuffix"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int nodArea {
            get { return ((int)(this["nodArea"])); }
            set { this["nodArea"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int nodEdge {
            get { return ((int)(this["nodEdge"])); }
            set { this["nodEdge"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool squareSC {
            get { return ((bool)(this["squareSC"])); }
            set { this["squareSC"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool arcRadius {
            get { return ((bool)(this["arcRadius"])); }
            set { this["arcRadius"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool highlightParcel {
            get { return ((bool)(this["highlightParcel"])); }
            set { this["highlightParcel"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public double hltLimit {
            get { return ((double)(this["hltLimit"])); }
            set { this["hltLimit"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public short colorIndexHighlight {
            get { return ((short)(this["colorIndexHighlight"])); }
            set { this["colorIndexHighlight"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsAlphaColumns {
            get { return ((bool)(this["IsAlphaColumns"])); }
            set { this["IsAlphaColumns"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsAppearanceGridAndLabels {
            get { return ((bool)(this["IsAppearanceGridAndLabels"])); }
            set { this["IsAppearanceGridAndLabels"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsAppearanceLabelsOnly {
            get { return ((bool)(this["IsAppearanceLabelsOnly"])); }
            set { this["IsAppearanceLabelsOnly"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsAppearanceTicksAndLabels {
            get { return ((bool)(this["IsAppearanceTicksAndLabels"])); }
            set { this["IsAppearanceTicksAndLabels"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsIndexTabsOnly {
            get { return ((bool)(this["IsIndexTabsOnly"])); }
            set { this["IsIndexTabsOnly"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsGridAndTabs {
            get { return ((bool)(this["IsGridAndTabs"])); }
            set { this["IsGridAndTabs"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public string Easting {
            get { return ((string)(this["Easting"])); }
            set { this["Easting"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public string Northing {
            get { return ((string)(this["Northing"])); }
            set { this["Northing"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int GridStyle1 {
            get { return ((int)(this["GridStyle1"])); }
            set { this["GridStyle1"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int GridStyle2 {
            get { return ((int)(this["GridStyle2"])); }
            set { this["GridStyle2"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int GridStyle3 {
            get { return ((int)(this["GridStyle3"])); }
            set { this["GridStyle3"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4")]
        public int GridStyle4 {
            get { return ((int)(this["GridStyle4"])); }
            set { this["GridStyle4"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int NumGridSpots {
            get { return ((int)(this["NumGridSpots"])); }
            set { this["NumGridSpots"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2.5")]
        public double SpotHeight {
            get { return ((double)(this["SpotHeight"])); }
            set { this["SpotHeight"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ParallelDeg {
            get { return ((int)(this["ParallelDeg"])); }
            set { this["ParallelDeg"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ParallelMin {
            get { return ((int)(this["ParallelMin"])); }
            set { this["ParallelMin"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ParallelSec {
            get { return ((int)(this["ParallelSec"])); }
            set { this["ParallelSec"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MeridianDeg {
            get { return ((int)(this["MeridianDeg"])); }
            set { this["MeridianDeg"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MeridianMin {
            get { return ((int)(this["MeridianMin"])); }
            set { this["MeridianMin"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MeridianSec {
            get { return ((int)(this["MeridianSec"])); }
            set { this["MeridianSec"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public double MajorGridSize {
            get { return ((double)(this["MajorGridSize"])); }
            set { this["MajorGridSize"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.8")]
        public double MinRatio {
            get { return ((double)(this["MinRatio"])); }
            set { this["MinRatio"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1.25")]
        public double MaxRatio {
            get { return ((double)(this["MaxRatio"])); }
            set { this["MaxRatio"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1.25")]
        public double WideMinRatio {
            get { return ((double)(this["WideMinRatio"])); }
            set { this["WideMinRatio"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.8")]
        public double TallMaxRatio {
            get { return ((double)(this["TallMaxRatio"])); }
            set { this["TallMaxRatio"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4")]
        public int SquareCols {
            get { return ((int)(this["SquareCols"])); }
            set { this["SquareCols"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4")]
        public int SquareRows {
            get { return ((int)(this["SquareRows"])); }
            set { this["SquareRows"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("6")]
        public int WideRatioCols {
            get { return ((int)(this["WideRatioCols"])); }
            set { this["WideRatioCols"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4")]
        public int WideRatioRows {
            get { return ((int)(this["WideRatioRows"])); }
            set { this["WideRatioRows"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4")]
        public int TallRatioCols {
            get { return ((int)(this["TallRatioCols"])); }
            set { this["TallRatioCols"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("6")]
        public int TallRatioRows {
            get { return ((int)(this["TallRatioRows"])); }
            set { this["TallRatioRows"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string resx_selectvp {
            get { return ((string)(this["resx_selectvp"])); }
            set { this["resx_selectvp"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string resx_notvp {
            get { return ((string)(this["resx_notvp"])); }
            set { this["resx_notvp"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CC_inCRS {
            get { return ((string)(this["CC_inCRS"])); }
            set { this["CC_inCRS"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CC_inCRS_Def {
            get { return ((string)(this["CC_inCRS_Def"])); }
            set { this["CC_inCRS_Def"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int CC_inCRS_Cmpnt {
            get { return ((int)(this["CC_inCRS_Cmpnt"])); }
            set { this["CC_inCRS_Cmpnt"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CC_fromXCoord_Unit {
            get { return ((string)(this["CC_fromXCoord_Unit"])); }
            set { this["CC_fromXCoord_Unit"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CC_outCRS {
            get { return ((string)(this["CC_outCRS"])); }
            set { this["CC_outCRS"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CC_outCRS_Def {
            get { return ((string)(this["CC_outCRS_Def"])); }
            set { this["CC_outCRS_Def"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int CC_outCRS_Cmpnt {
            get { return ((int)(this["CC_outCRS_Cmpnt"])); }
            set { this["CC_outCRS_Cmpnt"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CC_toXCoord_Unit {
            get { return ((string)(this["CC_toXCoord_Unit"])); }
            set { this["CC_toXCoord_Unit"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string bingKey {
            get { return ((string)(this["bingKey"])); }
            set { this["bingKey"] = value; }
        }
    }
}
