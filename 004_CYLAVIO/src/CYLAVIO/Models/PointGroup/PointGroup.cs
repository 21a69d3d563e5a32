/*
 * A bindable model of a named group of CogoPoint objects, with display settings, style names and
 * computed statistics. Most setters store a value and raise PropertyChanged through
 * OnPropertyChanged, which uses the caller's member name; Visible and pgStatisticsData raise it
 * only when the value changes. setStatisticsData asks PgStatistics for the group's figures, sets
 * visibility from the point count and a setting, and builds the rows a view can show. The toggle
 * command flips visibility and then passes the group to PgStatistics.TogglePointGroup. The two
 * style classes each start with the first name in their PointGroupSettings list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using CYLAVIO.Settings;
using Singletons;

namespace CYLAVIO.Models.PointGroup
{
    // MVVM Implementation
    public class PointGroup : INotifyPropertyChanged
    {
        // Private backing fields
        private List<CogoPoint> _points;
        private double _scale;
        private string _displayName;
        private bool _isVisible;
        private string _id;
        private int _index;
        private PointGroupPointStyle _pointStyle;
        private PointGroupLabelStyle _labelStyle;
        private PgStats _stats;
        private ObservableCollection<KeyValuePair<string, string>> _pgStatisticsData;
        private string _description = "";

        /// <summary>
        /// Uses the id as both ID and DisplayName. points is assigned before stats, so the list
        /// already exists when this group is passed to the PgStats constructor.
        /// </summary>
        public PointGroup(string id, string desc, double sc = 1d)
        {
            DisplayName = id;
            ID = id;
            Scale = sc;
            Description = desc;
            PointStyle = new PointGroupPointStyle();
            LabelStyle = new PointGroupLabelStyle();
            points = new List<CogoPoint>();
            stats = new PgStats(this);
            ToggleVisibilityCommand = new RelayCommand(_ => Toggle());
        }

        /// <summary>
        /// Same setup as the other constructor, except that ID and DisplayName can differ.
        /// </summary>
        public PointGroup(string name, string displayName, string desc, double sc = 1d)
        {
            ID = name;
            DisplayName = displayName;
            Scale = sc;
            Description = desc;
            PointStyle = new PointGroupPointStyle();
            LabelStyle = new PointGroupLabelStyle();
            points = new List<CogoPoint>();
            stats = new PgStats(this);
            ToggleVisibilityCommand = new RelayCommand(_ => Toggle());
        }

        // Properties with change notification
        public List<CogoPoint> points
        {
            get => _points;
            // Only replacing the whole list raises a notification. addPoint and addPointRange
            // change the list in place, and List<T> raises nothing for that.
            set
            {
                _points = value;
                OnPropertyChanged();
            }
        }

        public double Scale
        {
            get => _scale;
            set
            {
                _scale = value;
                OnPropertyChanged();
            }
        }

        public string DisplayName
        {
            get => _displayName;
            set
            {
                _displayName = value;
                OnPropertyChanged();
            }
        }

        public bool Visible
        {
            get => _isVisible;
            set
            {
                // Setting the same value again raises no event, so bindings are not refreshed
                // needlessly.
                if (_isVisible != value)
                {
                    _isVisible = value;
                    OnPropertyChanged();
                }
            }
        }

        public System.Windows.Input.ICommand ToggleVisibilityCommand { get; }

        public string ID
        {
            get => _id;
            set
            {
                _id = value;
                OnPropertyChanged();
            }
        }

        /// <summary>The group's name as the views bind it: its ID.</summary>
        public string Name
        {
            get => ID;
            // Writing Name goes through ID, so the event raised names "ID", not "Name".
            set => ID = value;
        }

        /// <summary>The group's points as the manager's details grid binds them.</summary>
        public List<CogoPoint> Points => points;

        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                OnPropertyChanged();
            }
        }

        public int dIndex
        {
            get => _index;
            set
            {
                _index = value;
                OnPropertyChanged();
            }
        }

        public PointGroupPointStyle PointStyle
        {
            get => _pointStyle;
            set
            {
                _pointStyle = value;
                OnPropertyChanged();
            }
        }

        public PointGroupLabelStyle LabelStyle
        {
            get => _labelStyle;
            set
            {
                _labelStyle = value;
                OnPropertyChanged();
            }
        }

        public PgStats stats
        {
            get => _stats;
            set
            {
                _stats = value;
                OnPropertyChanged();
            }
        }
        public ObservableCollection<KeyValuePair<string, string>> pgStatisticsData
        {
            get => _pgStatisticsData;
            set
            {
                // This is a reference comparison, so assigning any new collection raises the event
                // even when its contents are the same.
                if (_pgStatisticsData != value)
                {
                    _pgStatisticsData = value;
                    OnPropertyChanged();
                }
            }
        }

        public void setStatisticsData()
        {
            // Stats are refreshed first, so the rows built below read current figures. An empty
            // group is always hidden. A group with points takes its visibility from the
            // ElevationContour setting, converted to bool.
            this.stats = PgStatistics.getPointGroupStatistics(this);
            if (this.points.Count == 0)
            {
                this.Visible = false;
            }
            else
            {
                this.Visible = Convert.ToBoolean(PgSetting.PgSetting.ElevationContour);
            }

            // This assignment notifies listeners. The formatted list assigned at the end then
            // replaces it and notifies them again.
            this.pgStatisticsData = PgStatistics.getBasicStatisctics(this);
            // This local list hides the stats property, so the property is read as this.stats
            // below.
            List<KeyValuePair<string, string>> stats = new List<KeyValuePair<string, string>>();
            stats.Add(new KeyValuePair<string, string>("Point Group", this.DisplayName));
            // Min X, Max Y and Max Z pass through getProjectPrecision. Min Y, Min Z and Max X are
            // rounded to 4 decimals with Math.Round, so 12.345678 shows as 12.3457. Math.Round's
            // default banker's rounding sends an exact half to the even digit.
            double MinX = TextFormatting.getProjectPrecision(this.stats.Min_X);
            
            stats.Add(new KeyValuePair<string, string>("Min X", MinX.ToString(Functions.getNumberFormat())));
            double MinY = Math.Round(this.stats.Min_Y, 4);
            stats.Add(new KeyValuePair<string, string>("Min Y", Math.Round(this.stats.Min_Y, 4).ToString(Functions.getNumberFormat())));
            double MinZ = Math.Round(this.stats.Min_Z, 4);
            stats.Add(new KeyValuePair<string, string>("Min Z", Math.Round(this.stats.Min_Z, 4).ToString(Functions.getNumberFormat())));
            double MaxX = Math.Round(this.stats.Max_X, 4);
            stats.Add(new KeyValuePair<string, string>("Max X", Math.Round(this.stats.Max_X, 4).ToString(Functions.getNumberFormat())));
            stats.Add(new KeyValuePair<string, string>("Max Y", TextFormatting.getProjectPrecision(this.stats.Max_Y).ToString(Functions.getNumberFormat())));
            stats.Add(new KeyValuePair<string, string>("Max Z", TextFormatting.getProjectPrecision(this.stats.Max_Z).ToString(Functions.getNumberFormat())));

            // Seven rows in fixed order: the group name, then Min X, Y, Z and Max X, Y, Z. The new
            // collection is a new reference, so the setter always raises the event here.
            this.pgStatisticsData = new ObservableCollection<KeyValuePair<string, string>>(stats);
        }

        private void Toggle()
        {
            // Negating the current value always changes it, so Visible raises its event before
            // PgStatistics is told about the toggle.
            Visible =! Visible;
            PgStatistics.TogglePointGroup(this);
        }

        public void addPoint(CogoPoint point)
        {
            // Stats and pgStatisticsData keep their last computed values until setStatisticsData
            // runs again.
            this.points.Add(point);
        }

        public void addPointRange(List<CogoPoint> points1)
        {
            // List.AddRange throws ArgumentNullException if points1 is null.
            this.points.AddRange(points1);
        }
        // PropertyChanged event for INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        public Action CloseAction { get; set; }

        /// <summary>
        /// Method to raise the PropertyChanged event for updates.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The null-conditional call means raising the event with no subscribers does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
    /// <summary>
    /// Holds a point style name for a group. It raises no change notification, so a view bound to
    /// PointStyleName is not updated when the name is set.
    /// </summary>
    public class PointGroupPointStyle
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _pointStyleName;

        // Constructor
        public PointGroupPointStyle()
        {
            // Enumerable.First throws InvalidOperationException if PointStyles is empty, so
            // constructing a PointGroup needs at least one configured point style.
            _pointStyleName = PointGroupSettings.PointStyles.First();
        }

        public string PointStyleName
        {
            get => _pointStyleName;
            set => _pointStyleName = value;
        }
    }

    /// <summary>
    /// The label counterpart of PointGroupPointStyle, with the same plain setter.
    /// </summary>
    public class PointGroupLabelStyle
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _labelStyleName;

        // Constructor
        public PointGroupLabelStyle()
        {
            // As with point styles, this throws if LabelStyles is empty, so every PointGroup
            // constructor needs at least one label style.
            _labelStyleName = PointGroupSettings.LabelStyles.First();
        }

        public string LabelStyleName
        {
            get => _labelStyleName;
            set => _labelStyleName = value;
        }
    }
}
