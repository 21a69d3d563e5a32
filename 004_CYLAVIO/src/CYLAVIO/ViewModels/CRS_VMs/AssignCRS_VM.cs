/*
 * Picks a coordinate reference system by country and name from a lookup table, parses its WKT into
 * a Projection, and exposes the datum, projection and WGS84 transform parameters as three bound
 * dictionaries. The setters form a chain in which each one triggers the next: selectedCountry
 * fills the CRS list, selectedCRS queries wktString and EPSGCode, LoadDatum builds prj and
 * toWGS84, and setDatumInfo rebuilds the dictionaries. The tables must be loaded before
 * selectedCountry is assigned, and a projection must exist before selLANNODEX is assigned, because
 * that setter rescales prj's false easting and northing from actualFE and actualFN. On OK the
 * command closes the dialog and passes the selection to BlockExporter, and when justSelect is set
 * it also saves the country and name to the settings.
 */
using R = CYLAVIO.Resources.Language;
using CYLAVIO.Models;
using CYLAVIO.Models.Geodetic;
using Singletons;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Input;

namespace CYLAVIO.ViewModels.CRS_VMs
{
    public class AssignCRS_VM : INotifyPropertyChanged
    {
        /// <summary>
        /// Each distinct country is filled in upper case by fillContries. The list is only appended
        /// to, never cleared.
        /// </summary>
        public ObservableCollection<string> Countries = new ObservableCollection<string>();
        /// <summary>
        /// _db is the CRS lookup table that the country and CRS setters query, and _lannodex is the
        /// unit table that fillUnits reads.
        /// </summary>
        DataTable _db, _lannodex;
        Action _closeAction;
        /// <summary>
        /// The false easting and northing are kept in the WKT's own unit, so prj can be rescaled
        /// from them whenever the unit changes.
        /// </summary>
        double _actualLANNODEX, _actualFE, _actualFN;
        bool _isForTarget;
        bool _justSelect;
        TOWGS84 _toWGS84;
        string _currentCRS, _selectedCountry, _selectedCRS, _wktString;
        int _epsgCode;
        ObservableCollection<string> _crsList;
        ObservableCollection<UnitLANNODEX> _lannodexList;
        UnitLANNODEX _selLANNODEX;
        Projection _prj;
        /// <summary>
        /// The three dictionaries are replaced as a whole by setDatumInfo, never edited in place.
        /// </summary>
        Dictionary<string, object> prjinfo, datuminfo, trfinfo;
        ICommand _cmdOK;

        //Constructors
        public AssignCRS_VM()
        {
            // fillContries has to come first, because the selectedCountry setter reads _db.
            // fillUnits has to run before the unit lookup below.
            fillContries();
            fillUnits();
            // Assigning the country also selects that country's first CRS and loads its
            // projection, all through the setters. Because selLANNODEX is still unset at this
            // point, setDatumInfo returns early.
            selectedCountry = Properties.Settings.Default.CRSCountry != "" ? Properties.Settings.Default.CRSCountry : R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_selectedCountry0;
            selLANNODEX = lannodexList.Where(u => u.Name == R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_selLANNODEX0).FirstOrDefault();
            // Reloading here replaces the prj that the setters built, so prj again holds the
            // unscaled false easting and northing read from the WKT.
            prj = LoadDatum(wktString);
            // These empty dictionaries only serve until setDatumInfo replaces them further down.
            datumInfo = new Dictionary<string, object>();
            prjInfo = new Dictionary<string, object>();
            // The currentCRS setter copies prj's current false easting and northing into actualFE
            // and actualFN, so prj has to be loaded first.
            currentCRS = R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_currentCRS0;
            actualFE = prj.falseEasting;
            actualFN = prj.falseNorthing;
            actualLANNODEX = prj.unitValue;
            setDatumInfo();
            // actualFE and actualFN keep the values in the WKT's own unit, and prj holds them
            // rescaled to the unit in selLANNODEX.
            prj.falseEasting = actualFE / (selLANNODEX.LANNODEX / prj.unitValue);
            prj.falseNorthing = actualFN / (selLANNODEX.LANNODEX / prj.unitValue);
        }
        public AssignCRS_VM(bool justSelect)
        {
            this.justSelect = justSelect;
            fillContries();
            fillUnits();
            selectedCountry = Properties.Settings.Default.CRSCountry != "" ? Properties.Settings.Default.CRSCountry : R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_selectedCountry0;
            // This overrides the first CRS that the country setter picked with the saved name,
            // when there is one. If the saved name is not listed under the selected country, the
            // selectedCRS setter falls back to its default query.
            selectedCRS = Properties.Settings.Default.CRSName != "" ? Properties.Settings.Default.CRSName : _db.AsEnumerable().FirstOrDefault(Test)?["PROJCS"]?.ToString();
            selLANNODEX = lannodexList.Where(u => u.Name == R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_selLANNODEX0).FirstOrDefault();
            prj = LoadDatum(wktString);
            datumInfo = new Dictionary<string, object>();
            prjInfo = new Dictionary<string, object>();
            currentCRS = R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_currentCRS0;
            setDatumInfo();
            actualFE = prj.falseEasting;
            actualFN = prj.falseNorthing;
            actualLANNODEX = prj.unitValue;
        }
        public AssignCRS_VM(string country, string name, UnitLANNODEX lannodex)
        {
            fillContries();
            fillUnits();
            selectedCountry = country;
            // The passed name is the one that stays selected. Each assignment reloads wktString,
            // EPSGCode and prj through the setter.
            selectedCRS = Properties.Settings.Default.CRSName != "" ? Properties.Settings.Default.CRSName : _db.AsEnumerable().FirstOrDefault(Test)?["PROJCS"]?.ToString();
            selectedCRS = name;
            currentCRS = name;
            // The setter rescales prj with the passed unit. The reload on the next line then puts
            // prj back to the WKT's own values.
            selLANNODEX = lannodex;
            prj = LoadDatum(wktString);
            setDatumInfo();
            actualFE = prj.falseEasting;
            actualFN = prj.falseNorthing;
            actualLANNODEX = prj.unitValue;
        }
        public AssignCRS_VM(string country, string name, UnitLANNODEX lannodex, bool isForTarget)
        {
            fillContries();
            fillUnits();
            selectedCountry = country;
            this.isForTarget = isForTarget;
            selectedCRS = name;
            selLANNODEX = lannodex;
            // prj is reloaded after the unit setter has scaled it, so it ends with unscaled
            // values, and actualFE, actualFN and actualLANNODEX copy those values.
            prj = LoadDatum(wktString);
            setDatumInfo();
            actualFE = prj.falseEasting;
            actualFN = prj.falseNorthing;
            actualLANNODEX = prj.unitValue;
        }
        /// <summary>
        /// The default unit is assigned after the CRS, because its setter needs the loaded projection.
        /// </summary>
        public AssignCRS_VM(string country, string name, bool isForTarget)
        {
            fillContries();
            fillUnits();
            selectedCountry = country;
            selectedCRS = name;
            // If no unit has the default name, FirstOrDefault returns the type's default value,
            // and the setter receives that value.
            selLANNODEX = lannodexList.Where(u => u.Name == R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_selLANNODEX0).FirstOrDefault();
            // isForTarget is only stored here. BindWithSettings and the settings property fill in
            // the rest for the chosen side.
            this.isForTarget = isForTarget;
            prj = LoadDatum(wktString);
            setDatumInfo();
            actualFE = prj.falseEasting;
            actualFN = prj.falseNorthing;
            actualLANNODEX = prj.unitValue;
        }
        public override string ToString()
        {
            string text = "";
            // Each line is a label from R followed by the value and a newline. The doubles are
            // formatted with ToString(), which uses the current culture.
            text = string.Concat(text, R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_txblCountry, selectedCountry, Environment.NewLine);
            text = string.Concat(text, R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_txblCRS, selectedCRS, Environment.NewLine);
            text = string.Concat(text, R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_txblDatum, prj.datum, Environment.NewLine);
            text = string.Concat(text, R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_txblEllipsoid, prj.ellipsoid, Environment.NewLine);
            text = string.Concat(text, R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_txblSemiMajorAxis, prj.semiMajorAxis.ToString(), Environment.NewLine);
            text = string.Concat(text, R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_txblFlattening, prj.flattening.ToString(), Environment.NewLine);
            // prj.falseEasting has already been rescaled by the selLANNODEX setter, and here it is
            // divided by LANNODEX once more.
            text = string.Concat(text, R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_txblFE, (prj.falseEasting / selLANNODEX.LANNODEX).ToString(), Environment.NewLine);
            text = string.Concat(text, R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_txblFN, (prj.falseNorthing / selLANNODEX.LANNODEX).ToString(), Environment.NewLine);
            // A parameter equal to zero is left out completely, so a projection with latOfOrigin 0
            // and centerMeridian 0 prints neither line. The scale factor and the unit are always
            // printed.
            text = string.Concat(text, prj.latOfOrigin == 0 ? "" : string.Concat(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_txblLatOfOrigin, prj.latOfOrigin.ToString(), Environment.NewLine));
            text = string.Concat(text, prj.centerMeridian == 0 ? "" : string.Concat(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_txblCenterMeridian, prj.centerMeridian.ToString(), Environment.NewLine));
            text = string.Concat(text, prj.standardParallel2 == 0 ? "" : string.Concat(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_txblStandardParallel2, prj.standardParallel2.ToString(), Environment.NewLine));
            text = string.Concat(text, prj.longOfOrigin == 0 ? "" : string.Concat(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_txblLongOfOrigin, prj.longOfOrigin.ToString(), Environment.NewLine));
            text = string.Concat(text, R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_txblScaleFactor, prj.scaleFactor.ToString(), Environment.NewLine);
            text = string.Concat(text, R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_txblUnit, selLANNODEX.Name, Environment.NewLine);

            return text;
        }
        /// <summary>
        /// Test is the predicate the constructors pass to FirstOrDefault. Country is upper-cased
        /// before the exact comparison, so it matches the upper-cased names in Countries, but it
        /// cannot match a selectedCountry that has any lower-case letters.
        /// </summary>
        private bool Test(DataRow c)
        {
            return c["Country"].ToString().ToUpper() == _selectedCountry;
        }
        public Action CloseAction
        {
            get { return _closeAction; }
            set { _closeAction = value; }
        }
        public double actualLANNODEX
        {
            get { return _actualLANNODEX; }
            set
            {
                _actualLANNODEX = value;
                OnPropertyChanged(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_actualLANNODEX);
            }
        }
        public double actualFE
        {
            get { return _actualFE; }
            set
            {
                _actualFE = value;
                OnPropertyChanged(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_actualFE);
            }
        }
        public double actualFN
        {
            get { return _actualFN; }
            set
            {
                _actualFN = value;
                OnPropertyChanged(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_actualFN);
            }
        }
        public bool isForTarget { get => _isForTarget; set => _isForTarget = value; }
        /// <summary>The CRS name saved for the side this dialog picks (CC_inCRS or CC_outCRS).</summary>
        public string settings { get; set; }
        /// <summary>
        /// Gives the dialog what its (country, name, isForTarget) constructor leaves unset: the
        /// saved CRS as the current one, and the unit of the side's default component.
        /// </summary>
        public void BindWithSettings(AssignCRS_VM component)
        {
            // The currentCRS setter also copies prj's false easting and northing, whatever scaling
            // prj holds at that moment, into actualFE and actualFN.
            currentCRS = settings;
            // Going through the setter rescales prj to the other component's unit and rebuilds the
            // info dictionaries.
            selLANNODEX = component.selLANNODEX;
        }
        /// <summary>
        /// The dialog stays above other windows while the focus is in it; GotFocus and LostFocus
        /// bubble up from its controls, so moving between them sets this again.
        /// </summary>
        public void GotLostFocus(System.Windows.Window window, bool focus)
        {
            window.Topmost = focus;
        }
        public bool justSelect { get => _justSelect; set => _justSelect = value; }
        public TOWGS84 toWGS84
        {
            get { return _toWGS84; }
            set
            {
                _toWGS84 = value;
                OnPropertyChanged(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_toWGS84);
            }
        }
        public string currentCRS
        {
            get { return _currentCRS; }
            set
            {
                // actualFE and actualFN are refreshed on every change of currentCRS, so any later
                // rescaling starts from prj's values at this point.
                _currentCRS = value;
                OnPropertyChanged(R.WrEditCRS_WrEditCRS_currentCRS);
                actualFE = prj.falseEasting;
                actualFN = prj.falseNorthing;
            }
        }

        public string selectedCountry
        {
            get { return _selectedCountry; }
            set
            {
                _selectedCountry = value;
                OnPropertyChanged(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_selectedCountry);
                // The backing field is replaced directly rather than through CRS_List, which is
                // why the list change is raised by hand a few lines below.
                _crsList = new ObservableCollection<string>();
                foreach (DataRow c in _db.Rows)
                    if (c["Country"].ToString().ToUpper() == _selectedCountry)
                        _crsList.Add(c["PROJCS"].ToString());
                // When no row matches the country, the list is empty and selectedCRS becomes null.
                // The selectedCRS setter then queries with an empty name and relies on its
                // fallback row.
                selectedCRS = _crsList.FirstOrDefault();
                OnPropertyChanged(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_CRS_List);
                OnPropertyChanged(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_selectedCRS);
                // The projection is loaded again from the wktString that the selectedCRS setter
                // just set. After that the actual values and the dictionaries are refreshed.
                prj = LoadDatum(wktString);
                actualFE = prj.falseEasting;
                actualFN = prj.falseNorthing;
                setDatumInfo();
            }
        }
        //wkt
        public string selectedCRS
        {
            get { return _selectedCRS; }
            set
            {
                _selectedCRS = value;
                string res = "";
                OnPropertyChanged(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_selectedCRS);
                try
                {
                    // Single quotes are doubled because DataTable.Select filter expressions escape
                    // a quote inside a string literal that way. A null country or name becomes
                    // empty text, because string.Concat treats null as an empty string.
                    res = string.Concat(R.Lay_Cartog_NomenclSp_selectedCRS3, selectedCountry?.Replace("'", "''"), R.Lay_Cartog_NomenclSp_selectedCRS4, _selectedCRS?.Replace("'", "''"), R.Lay_Cartog_NomenclSp_selectedCRS5);
                    // Select returns an empty array when no row matches, and indexing it with [0]
                    // raises the IndexOutOfRangeException that the catch handles.
                    wktString = _db.Select(res)[0][R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_selectedCRS4].ToString();
                }
                catch (IndexOutOfRangeException)
                {
                    // The fallback replaces res. If it also matches nothing, the exception leaves
                    // the setter and the fields below are not updated.
                    res = R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_selectedCRS2;
                    wktString = _db.Select(res)[0][R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_selectedCRS4].ToString();
                }
                OnPropertyChanged(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_selectedCRS3);
                // The query in res is run again to read the EPSG code. This is the original query
                // on success and the fallback after a miss, so the code always comes from the same
                // row as wktString.
                EPSGCode = Convert.ToInt32(_db.Select(res)[0][R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_epsgCode]);
                OnPropertyChanged(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_selectedCRS5);
                // The CRS is loaded before setDatumInfo, because setDatumInfo reads prj, actualFE,
                // actualFN and toWGS84.
                prj = LoadDatum(wktString);
                actualFE = prj.falseEasting;
                actualFN = prj.falseNorthing;
                setDatumInfo();
            }
        }
        public string wktString
        {
            get { return _wktString; }
            set
            {
                _wktString = value;
                OnPropertyChanged(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_selectedCRS3);
            }
        }
        public int EPSGCode
        {
            get { return _epsgCode; }
            set
            {
                _epsgCode = value;
                OnPropertyChanged(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_selectedCRS5);
            }
        }
        public ObservableCollection<string> CRS_List
        {
            get { return _crsList; }
            set
            {
                _crsList = value;
                OnPropertyChanged(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_CRS_List);
            }
        }
        public ObservableCollection<UnitLANNODEX> lannodexList
        {
            get { return _lannodexList; }
            set
            {
                _lannodexList = value;
                OnPropertyChanged(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_lannodexList);
            }
        }
        /// <summary>
        /// Assigning a unit is only valid once prj is loaded, because the setter writes to prj's
        /// fields directly.
        /// </summary>
        public UnitLANNODEX selLANNODEX
        {
            get { return _selLANNODEX; }
            set
            {
                _selLANNODEX = value;

                OnPropertyChanged(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_selLANNODEX);
                // The scaled values are always worked out from actualFE and actualFN, never from
                // the current prj values, so switching units back and forth does not build up
                // error. For example, actualFE 500000 with unitValue 1 and LANNODEX 1000 gives 500000 /
                // (1000 / 1) = 500.
                prj.falseEasting = actualFE / (_selLANNODEX.LANNODEX / prj.unitValue);
                prj.falseNorthing = actualFN / (_selLANNODEX.LANNODEX / prj.unitValue);
                // The change to prj's fields raises no notification of its own. Bound panels
                // update only through the new dictionaries that setDatumInfo builds.
                setDatumInfo();
            }
        }
        /// <summary>
        /// Besides returning a new Projection, this also sets the view model's toWGS84 property as
        /// a side effect. Every call therefore replaces the transform that setDatumInfo later
        /// shows.
        /// </summary>
        public Projection LoadDatum(string wktFile)
        {
            var prj = new Projection();
            WKTReader wKTReader = new WKTReader();
            wKTReader.Read(wktFile);
            // The tag of the first node decides which of the three kinds the projection becomes
            // and which attribute provides its system name. Any tag other than the first two falls
            // into the last branch.
            if (wKTReader.Nodes[0].TagName == R.LoadProjectionFromWKTString_LoadProjectionFromWKTString0)
            {
                prj.cosmography = R.LoadProjectionFromWKTString_LoadProjectionFromWKTString1;
                prj.projectedSystem = wKTReader.GetAttribName(R.LoadProjectionFromWKTString_LoadProjectionFromWKTString0);
            }
            else if (wKTReader.Nodes[0].TagName == R.LoadProjectionFromWKTString_LoadProjectionFromWKTString5)
            {
                prj.cosmography = R.LoadProjectionFromWKTString_LoadProjectionFromWKTString9;
                prj.baseSystem = wKTReader.GetAttribName(R.LoadProjectionFromWKTString_LoadProjectionFromWKTString5);
            }
            else
            {
                prj.cosmography = R.LoadProjectionFromWKTString_LoadProjectionFromWKTString10;
                prj.baseSystem = wKTReader.GetAttribName(R.LoadProjectionFromWKTString_LoadProjectionFromWKTString6);
            }
            prj.datum = wKTReader.GetAttribName(R.LoadProjectionFromWKTString_LoadProjectionFromWKTString7);
            prj.ellipsoid = wKTReader.GetAttribName(R.LoadProjectionFromWKTString_LoadProjectionFromWKTString8);
            prj.semiMajorAxis = Convert.ToDouble(wKTReader.GetAttribValuebyName(R.LoadProjectionFromWKTString_LoadProjectionFromWKTString8, prj.ellipsoid, 1));
            prj.flattening = Convert.ToDouble(wKTReader.GetAttribValuebyName(R.LoadProjectionFromWKTString_LoadProjectionFromWKTString8, prj.ellipsoid, 2));
            prj.primeMeridian = wKTReader.GetAttribName(R.LoadProjectionFromWKTString_LoadProjectionFromWKTString11);
            prj.primeMeridianLongitude = Convert.ToDouble(wKTReader.GetAttribValuebyName(R.LoadProjectionFromWKTString_LoadProjectionFromWKTString11, prj.primeMeridian, 1));
            prj.projection = wKTReader.GetAttribName(R.LoadProjectionFromWKTString_LoadProjectionFromWKTString12);
            prj.centerMeridian = Convert.ToDouble(wKTReader.GetAttribValuebyName(R.LoadProjectionFromWKTString_LoadProjectionFromWKTString13, R.LoadProjectionFromWKTString_LoadProjectionFromWKTString14, 1));
            prj.falseEasting = Convert.ToDouble(wKTReader.GetAttribValuebyName(R.LoadProjectionFromWKTString_LoadProjectionFromWKTString13, R.LoadProjectionFromWKTString_LoadProjectionFromWKTString15, 1));
            prj.falseNorthing = Convert.ToDouble(wKTReader.GetAttribValuebyName(R.LoadProjectionFromWKTString_LoadProjectionFromWKTString13, R.LoadProjectionFromWKTString_LoadProjectionFromWKTString16, 1));
            prj.latOfOrigin = Convert.ToDouble(wKTReader.GetAttribValuebyName(R.LoadProjectionFromWKTString_LoadProjectionFromWKTString13, R.LoadProjectionFromWKTString_LoadProjectionFromWKTString17, 1));
            prj.standardParallel1 = Convert.ToDouble(wKTReader.GetAttribValuebyName(R.LoadProjectionFromWKTString_LoadProjectionFromWKTString13, R.LoadProjectionFromWKTString_LoadProjectionFromWKTString18, 1));
            prj.scaleFactor = Convert.ToDouble(wKTReader.GetAttribValuebyName(R.LoadProjectionFromWKTString_LoadProjectionFromWKTString13, R.LoadProjectionFromWKTString_LoadProjectionFromWKTString19, 1));
            // The unit name and value are looked up under the node tag from the first branch.
            // False easting and northing are stored in this unit, and the value becomes unitValue,
            // which is the divisor base for rescaling.
            prj.unitName = wKTReader.GetAttribName(R.LoadProjectionFromWKTString_LoadProjectionFromWKTString0, R.LoadProjectionFromWKTString_LoadProjectionFromWKTString20);
            prj.unitValue = Convert.ToDouble(wKTReader.GetAttribValuebyName(R.LoadProjectionFromWKTString_LoadProjectionFromWKTString0, R.LoadProjectionFromWKTString_LoadProjectionFromWKTString20, prj.unitName, 1));
            prj.standardParallel2 = Convert.ToDouble(wKTReader.GetAttribValuebyName(R.LoadProjectionFromWKTString_LoadProjectionFromWKTString13, R.LoadProjectionFromWKTString_LoadProjectionFromWKTString21, 1));
            prj.longOfOrigin = Convert.ToDouble(wKTReader.GetAttribValuebyName(R.LoadProjectionFromWKTString_LoadProjectionFromWKTString13, R.LoadProjectionFromWKTString_LoadProjectionFromWKTString22, 1));
            string transform = "";
            // A transform sub-node is only searched for when the ellipsoid name contains the
            // string from R. In every other case the default string from R is used.
            WKTNodes wTKSubNodes = prj.ellipsoid.Contains(R.LoadProjectionFromWKTString_LoadProjectionFromWKTString29) ? wKTReader.GetNodesbyName(R.LoadProjectionFromWKTString_LoadProjectionFromWKTString30) : null;
            if (wTKSubNodes != null && wTKSubNodes.Count > 0)
            {
                var strs = wTKSubNodes[0].Attributes;
                foreach (var str in strs)
                    transform = string.Concat(transform, str.ToString(), R.LoadProjectionFromWKTString_LoadProjectionFromWKTString31);
            }
            else
                transform = R.LoadProjectionFromWKTString_LoadProjectionFromWKTString32;
            // The split must give at least seven pieces, or the indexing below throws. Each piece
            // is parsed with the invariant culture, so a decimal point is read the same way on
            // every locale.
            string[] strarr = transform.Split(new[] { R.LoadProjectionFromWKTString_LoadProjectionFromWKTString33 }, StringSplitOptions.None);
            double dx = double.Parse(strarr[0], CultureInfo.InvariantCulture);
            double dy = double.Parse(strarr[1], CultureInfo.InvariantCulture);
            double dz = double.Parse(strarr[2], CultureInfo.InvariantCulture);
            double rx = double.Parse(strarr[3], CultureInfo.InvariantCulture);
            double ry = double.Parse(strarr[4], CultureInfo.InvariantCulture);
            double rz = double.Parse(strarr[5], CultureInfo.InvariantCulture);
            double sc = double.Parse(strarr[6], CultureInfo.InvariantCulture);
            toWGS84 = new TOWGS84(dx, dy, dz, rx, ry, rz, sc);
            // The raw transform text is kept on prj, while the parsed numbers only exist in the
            // TOWGS84 object.
            prj.transformToWGS84 = transform;
            return prj;
        }
        /// <summary>
        /// This loads the lookup table into _db, which the country and CRS setters query, so it
        /// must run before selectedCountry is assigned. Each distinct country is added in
        /// upper case.
        /// </summary>
        public void fillContries()
        {
            _db = BlockExporter.LoadLookupTable();
            // Distinct works on the raw column values before upper-casing, so "France" and
            // "FRANCE" are distinct and both get added as "FRANCE".
            var countries = _db.Rows.Cast<DataRow>().Select(c => c["Country"]).Distinct();
            foreach (var ch in countries)
                Countries.Add(ch.ToString().ToUpper());
        }
        /// <summary>
        /// Each unit row is turned into a UnitLANNODEX. The "name" column is parsed with the invariant
        /// culture as the numeric value, and the "code" column becomes the name.
        /// </summary>
        public void fillUnits()
        {
            _lannodex = BlockExporter.LoadPointTable();
            // A new collection replaces the old one on every call, and the setter notifies the
            // bindings.
            lannodexList = new ObservableCollection<UnitLANNODEX>();
            foreach (DataRow du in _lannodex.Rows)
                lannodexList.Add(new UnitLANNODEX(du["code"].ToString(), Convert.ToDouble(du["name"], CultureInfo.InvariantCulture)));
        }
        /// <summary>
        /// selectedCountry is only used in the null check. Every PROJCS in _db is added without
        /// filtering, and the items are appended to the existing CRS_List.
        /// </summary>
        public void fillCRS_List()
        {
            if (selectedCountry != null)
                foreach (DataRow c in _db.Rows)
                    CRS_List.Add(c["PROJCS"].ToString());
        }
        public Projection prj
        {
            get { return _prj; }
            set
            {
                // Only replacing the whole Projection raises this notification. Writes to its
                // fields from other members do not.
                _prj = value;
                OnPropertyChanged(R.WrEditCRS_WrEditCRS_prj);
            }
        }
        public Dictionary<string, object> prjInfo
        {
            get { return prjinfo; }
            set
            {
                prjinfo = value;
                OnPropertyChanged(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_prjInfo);
            }
        }
        public Dictionary<string, object> datumInfo
        {
            get { return datuminfo; }
            set
            {
                datuminfo = value;
                OnPropertyChanged(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_prg_datumInfo);
            }
        }
        public Dictionary<string, object> TrfInfo
        {
            get { return trfinfo; }
            set
            {
                trfinfo = value;
                OnPropertyChanged(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_prg_TrfInfo);
            }
        }
        /// <summary>
        /// Each dictionary is replaced rather than cleared, so repeated calls never hit duplicate
        /// keys in Add, and the property change tells the bindings that a new instance is present.
        /// Nothing is rebuilt while selLANNODEX is unset, and toWGS84 must already be set.
        /// </summary>
        public void setDatumInfo()
        {
            // Accessing selLANNODEX.Name requires a unit value to be present. While its name is
            // null, the previous dictionaries stay in place.
            if (selLANNODEX.Name == null)
                return;
            datumInfo = new Dictionary<string, object>();
            datumInfo.Add(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_lblDatum, prj.datum);
            datumInfo.Add(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_lblEllipsoid, prj.ellipsoid);
            datumInfo.Add(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_lblSemiMajorAxis, prj.semiMajorAxis);
            datumInfo.Add(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_lblFlattening, prj.flattening);
            datumInfo.Add(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_lblPrimeMeridian, prj.primeMeridianLongitude);
            prjInfo = new Dictionary<string, object>();
            prjInfo.Add(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_lblProjectionName, prj.projection);
            prjInfo.Add(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_lblCentralMeridian, prj.centerMeridian);
            // This uses the same scaling as the selLANNODEX setter, so the panel shows false easting
            // and northing in the chosen unit.
            prjInfo.Add(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_lblFE, actualFE / (selLANNODEX.LANNODEX / prj.unitValue));
            prjInfo.Add(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_lblFN, actualFN / (selLANNODEX.LANNODEX / prj.unitValue));
            prjInfo.Add(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_lblLatOfOrigin, prj.latOfOrigin);
            // Standard parallel 1, the scale factor, standard parallel 2 and the origin longitude
            // are skipped when they are zero, while the latitude of origin is always added. For
            // example, a projection with scaleFactor 0 gets no scale-factor row.
            if (prj.standardParallel1 != 0)
                prjInfo.Add(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_lblStandardParallel1, prj.standardParallel1);
            if (prj.scaleFactor != 0)
                prjInfo.Add(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_lblScaleFactor, prj.scaleFactor);
            if (prj.standardParallel2 != 0)
                prjInfo.Add(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_lblStandardParallel2, prj.standardParallel2);
            if (prj.longOfOrigin != 0)
                prjInfo.Add(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_lblOriginLongitude, prj.longOfOrigin);
            prjInfo.Add(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_lblUnit, selLANNODEX.Name);
            prjInfo.Add(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_lblLANNODEX, selLANNODEX.LANNODEX);
            TrfInfo = new Dictionary<string, object>();
            // toWGS84 is the transform from the most recent LoadDatum call on this instance, so
            // the rows show the last WKT that was loaded.
            TrfInfo.Add(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_lblDX, toWGS84.DX);
            TrfInfo.Add(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_lblDY, toWGS84.DY);
            TrfInfo.Add(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_lblDZ, toWGS84.DZ);
            TrfInfo.Add(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_lblRX, toWGS84.RX);
            TrfInfo.Add(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_lblRY, toWGS84.RY);
            TrfInfo.Add(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_lblRZ, toWGS84.RZ);
            TrfInfo.Add(R.view_WrEditCRS_Caradj_Caradj_WrEditCRS_WrEditCRS_lblSC, toWGS84.SC);
        }
        public void commandOK(object message)
        {
            // CloseAction must be assigned before the command runs, because it is invoked without
            // a null check. The dialog closes before the selection is stored.
            CloseAction();
            if (justSelect)
            {
                // Country and name are saved to the settings, and the constructors that take
                // justSelect and the unit alone read them back as the next defaults. Save persists
                // them beyond the current session.
                BlockExporter.AddProjectionLabelVariant(selectedCountry, selectedCRS, EPSGCode, wktString, selLANNODEX);
                Properties.Settings.Default.CRSCountry = selectedCountry;
                Properties.Settings.Default.CRSName = selectedCRS;
                Properties.Settings.Default.Save();
            }
            else
            {
                // prj is rebuilt from wktString, which leaves the WKT's own false easting and
                // northing on it before the label is added.
                prj = LoadDatum(wktString);
                BlockExporter.AddProjectionLabel(selectedCountry, selectedCRS, EPSGCode, wktString, selLANNODEX);
            }
        }
        public ICommand cmdOK
        {
            get
            {
                // The command is created on first access and the same instance is returned
                // afterwards. Its message argument is ignored by commandOK.
                if (_cmdOK == null)
                    _cmdOK = new RelayCommand(commandOK);
                return _cmdOK;
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local first, so an unsubscribe between the null check
            // and the call cannot leave the call with null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
