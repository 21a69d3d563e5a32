/*
 * Edits a profile style through a dialog: each selection property holds a string or number for the
 * view and writes the converted value straight into the wrapped ProfileStyle. Four NamedRecord
 * rows mirror the style's chainage, elevation, intermediate-distance and slope label settings.
 * Toggling a row's visibility reorders the rows and can switch the matching show flag on. The OK
 * command runs the close action, copies every row's visibility and width into the style, then
 * calls SaveSettings.
 */
using CYLAVIO.Enums;
using CYLAVIO.Models.Topography;
using Singletons;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace CYLAVIO.ViewModels.Topography_VMs
{
    public class Profile_Style_VM : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Builds a new ProfileStyle from the given name and wraps it through the ProfileStyle
        /// constructor.
        /// </summary>
        public Profile_Style_VM(string Name) : this(new ProfileStyle(Name))
        {
        }

        public Profile_Style_VM() : this(new ProfileStyle())
        {
        }

        public Profile_Style_VM(ProfileStyle ps)
        {
            // The style must be set first, because every Selected setter below writes into it.
            cps = ps;

            // These assignments go through the setters, so each value is parsed or mapped and
            // stored back into the style it came from.
            SelectedTitleLocation = this.cps.titleLocation.ToString();
            SelectedChainageFormat = this.cps.ChainageFormat.ToString();
            // Full maps to "Gridline" and every other style maps to "Tick"; the setter maps any
            // string other than "Gridline" to Half.
            SelectedVertGridStyle = cps.VGRID_Style == VGridStyle.Full ? "Gridline" : "Tick";
            SelectedHNOD = cps.HLabelNOD;
            SelectedVNOD = cps.VLabelNOD;

            // The rows are built in a fixed order, and each starts with the style's current flag,
            // width and colour.
            ObservableCollection<NamedRecord> recs = new ObservableCollection<NamedRecord>();
            recs.Add(new NamedRecord { RecordName = Enums.RecordName.Chainages, Visible = cps.showRDLabels, Width = cps.CHNGWdth, Colour = cps.CHNGClr });
            recs.Add(new NamedRecord { RecordName = Enums.RecordName.Elevations, Visible = cps.showElevationLabels, Width = cps.LVLWdth, Colour = cps.LVLClr });
            recs.Add(new NamedRecord { RecordName = Enums.RecordName.IntermediateDistances, Visible = cps.showIntDist, Width = cps.FALLWdth, Colour = cps.FALLClr });
            recs.Add(new NamedRecord { RecordName = Enums.RecordName.Slopes, Visible = cps.showSlope, Width = cps.SLOPWdth, Colour = cps.SLOPClr });

            Records = recs;

            // Handlers are attached only to these four rows, so only they trigger reordering.
            foreach (NamedRecord r in Records)
            {
                r.PropertyChanged += NamedRecord_PropertyChanged;
            }
        }

        /// <summary>
        /// NamedRecord raises PropertyChanged only from Visible, so in practice this runs on each
        /// visibility toggle.
        /// </summary>
        private void NamedRecord_PropertyChanged(object sender, EventArgs e)
        {
            var namedRecord = sender as NamedRecord;
            if (namedRecord != null)
            {
                //Define what do do when any item that belongs to names records are changed.
                MoveRecordItemInOrder();
            }
        }

        /// <summary>
        /// Sorts visible rows before hidden ones, then by the enum's numeric value. For example,
        /// hiding Elevations moves it after all three visible rows.
        /// </summary>
        private void MoveRecordItemInOrder()
        {
            //visible records come first, hidden ones move to the end
            var Visible = from r in Records
                          orderby r.Visible descending
                          select r;

            // The lazy query reads Records, so it is copied into a list before Records is cleared;
            // clearing first would leave nothing to re-add.
            var sortedRecords = new List<NamedRecord>(Visible.ThenBy(x => (int)x.RecordName));

            //clear the Records and add them in new order
            Records.Clear();
            // The same row objects are re-added, so their handlers stay attached.
            foreach (var record in sortedRecords)
            {
                Records.Add(record);

                //Fill in ProfileStyle with new value
                if ((int)record.RecordName == (int)RecordName.Chainages)
                {
                    // Only a visible row changes the style here, and it sets the flag to true; a
                    // hidden row leaves the flag as it was until OK copies Visible.
                    if (record.Visible)
                        cps.showRDLabels = true;

                }
                if ((int)record.RecordName == (int)RecordName.Elevations)
                {
                    if (record.Visible)
                        cps.showElevationLabels = true;
                }
                if (record.RecordName == RecordName.IntermediateDistances)
                {
                    if (record.Visible == true)
                        cps.showIntDist = true;
                }
                if ((int)record.RecordName == (int)RecordName.Slopes)
                {
                    if (record.Visible)
                        cps.showSlope = true;
                }
            }
        }

        /// <summary>
        /// Returns null when no row has that name.
        /// </summary>
        public NamedRecord GetRecordByName(RecordName name)
        {
            return Records.FirstOrDefault(r => r.RecordName == name);
        }

        public ObservableCollection<NamedRecord> Records { get; set; }
        /// <summary>
        /// Another name for the same collection, not a copy.
        /// </summary>
        public ObservableCollection<NamedRecord> NamedRecords => Records;

        public ProfileStyle cps
        {
            get { return _ps; }
            set
            {
                _ps = value;
                OnPropertyChanged();
            }
        }

        public string SelectedTitleLocation
        {
            get { return _st; }
            set
            {
                _st = value;
                OnPropertyChanged();
                // Enum.Parse throws if the string is not a TitleLocation name.
                cps.titleLocation = (TitleLocation)System.Enum.Parse(typeof(TitleLocation), _st);
            }
        }

        public string SelectedChainageFormat
        {
            get { return _scf; }
            set
            {
                _scf = value;
                OnPropertyChanged();
                cps.ChainageFormat = _scf;
            }
        }

        public string SelectedVertGridStyle
        {
            get { return _svgs; }
            set
            {
                _svgs = value;

                OnPropertyChanged();

                cps.VGRID_Style = _svgs == "Gridline" ? Enums.VGridStyle.Full : Enums.VGridStyle.Half;
            }
        }
        public int SelectedHNOD
        {
            get { return _shnod; }
            set
            {
                _shnod = value;

                OnPropertyChanged();

                cps.HLabelNOD = _shnod;
            }

        }

        public int SelectedVNOD
        {
            get { return _svnod; }
            set
            {
                _svnod = value;

                OnPropertyChanged();
                cps.VLabelNOD = _svnod;

            }

        }

        /// <summary>
        /// Stored and announced only; no style field is written from it.
        /// </summary>
        public double selectedVerticalScale
        {
            get { return _sv; }
            set
            {
                _sv = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Copies Visible and Width for each row by name. Colour is not written back here.
        /// </summary>
        public void commandOK(object message)
        {
            CloseAction();

            foreach (NamedRecord r in Records)
            {
                if (r.RecordName == RecordName.Chainages)
                {
                    cps.showRDLabels = r.Visible;
                    cps.CHNGWdth = r.Width;
                } else if (r.RecordName == RecordName.Elevations)
                {
                    cps.showElevationLabels = r.Visible;
                    cps.LVLWdth = r.Width;
                }
                else if (r.RecordName == RecordName.IntermediateDistances)
                {
                    cps.showIntDist = r.Visible;
                    cps.FALLWdth= r.Width;
                }
                else if (r.RecordName == RecordName.Slopes)
                {
                    cps.showSlope = r.Visible;
                    cps.SLOPWdth = r.Width;
                }

            }

            SaveSettings();
        }
        public void SaveSettings()
        {
        }
        private ProfileStyle _ps;
        private string _st, _scf, _svgs;
        private int _shnod, _svnod;
        private double _sv;

        private ICommand _CMDOK;
        /// <summary>
        /// The RelayCommand is created on first read and reused after that.
        /// </summary>
        public ICommand cmdOK
        {
            get
            {
                if (_CMDOK == null)
                    _CMDOK = new RelayCommand(commandOK);
                return _CMDOK;
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public Action CloseAction { get; set; }
        /// <summary>
        /// Reads and writes the same delegate as CloseAction.
        /// </summary>
        public Action Close { get => CloseAction; set => CloseAction = value; }
    }

    /// <summary>One row of the profile's data table: which record, shown or not, its width and colour.</summary>
    public class NamedRecord : System.ComponentModel.INotifyPropertyChanged
    {
        private bool _visible;
        public RecordName RecordName { get; set; }
        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the value is unchanged, so setting
        /// the same value still reorders the rows.
        /// </summary>
        public bool Visible { get { return _visible; } set { _visible = value; PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Visible))); } }
        public double Width { get; set; }
        public int Colour { get; set; }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
