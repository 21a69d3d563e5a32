/*
 * Backs a point editor by copying the incoming CogoPoint values into its own Points collection and
 * exposing a subset through a filtered collection view. FilterPoints tests each point against the
 * three coordinate filters, flags the matches, fills SelectedPoints, updates the count text and
 * rebuilds the view. ClearSelection undoes the flags and the selection in the same order. The
 * Apply and Cancel commands report the outcome through EditCompleted and then call RequestClose.
 */
using CommandHandler = Singletons.RelayCommand;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using CYLAVIO.Models.PointGroup;
using CYLAVIO.ViewModels;

public partial class CogoPointEditorViewModel : INotifyPropertyChanged
{
    public ObservableCollection<CogoPoint> Points { get; set; }
    /// <summary>
    /// Holds the same instances as Points, so the view filter's Contains test can match them;
    /// FilterPoints fills it and ClearSelection empties it.
    /// </summary>
    public ObservableCollection<CogoPoint> SelectedPoints { get; set; } = new ObservableCollection<CogoPoint>();
    private string _selectedTabHeader = "Filter"; // Default to Filter tab
    public string SelectedTabHeader
    {
        get => _selectedTabHeader;
        set
        {
            _selectedTabHeader = value;
            OnPropertyChanged("SelectedTabHeader"); // Notify the UI that this property has changed
        }
    }
    private ICollectionView _selectedPointsView;
    public ICollectionView SelectedPointsView
    {
        get => _selectedPointsView;
        set
        {
            _selectedPointsView = value;
            OnPropertyChanged();
        }
    }

    public ICommand ApplyCommand { get; }
    public ICommand CancelCommand { get; }
    public ICommand ClearSelectionCommand { get; }

    /// <summary>
    /// Raised with true and SelectedPoints on apply, or with false and null on cancel, so handlers
    /// must check the flag before using the collection.
    /// </summary>
    public event Action<bool, ObservableCollection<CogoPoint>> EditCompleted;

    public CogoPointEditorViewModel(IEnumerable<CogoPoint> points)
    {
        // Each point is copied field by field, so edits touch only these copies and not the
        // caller's objects; IsSelected is not copied and starts at its default.
        Points = new ObservableCollection<CogoPoint>(points.Select(p => new CogoPoint
        {
            Northing = p.Northing,
            Easting = p.Easting,
            Elevation = p.Elevation,
            Description = p.Description,
            CogoStyle = p.CogoStyle
        }));
        SelectedPointsView = new ListCollectionView(Points);
        SelectedPointsView.Filter = obj =>
        {
            if (obj is CogoPoint point)
            {
                return SelectedPoints.Contains(point);
            }
            return true;
        };
        ApplyCommand = new CommandHandler(ApplyEdits);
        CancelCommand = new CommandHandler(CancelEdits);
        ClearSelectionCommand = new CommandHandler(ClearSelection);
        // Replaces the view just built with one filtered strictly to SelectedPoints, which is
        // still empty here, so the view starts out showing no points.
        FilterSelectedPoints();
    }
    /// <summary>
    /// Any comparison text other than the six listed, including null when no operator is chosen,
    /// yields true, so that coordinate does not filter. For example 105, "&gt;=", 100 gives true,
    /// while 105, "&lt;", 100 gives false.
    /// </summary>
    private bool FilterControls(double value1, string comparison, double value2)
    {
        switch (comparison)
        {
            case "==":
                return value1 == value2;
            case "!=":
                return value1 != value2;
            case "<":
                return value1 < value2;
            case "<=":
                return value1 <= value2;
            case ">":
                return value1 > value2;
            case ">=":
                return value1 >= value2;
            default:
                return true;
        }

    }
    private void FilterSelectedPoints()
    {
        // The view is rebuilt rather than refreshed, and the setter raises change notification,
        // so bindings to SelectedPointsView pick up the new instance.
        SelectedPointsView = new ListCollectionView(Points as IList);
        // This filter shows only points that are in SelectedPoints.
        SelectedPointsView.Filter = obj =>
        {
            // Always include points that are currently in the SelectedPoints collection.
            if (obj is CogoPoint point && SelectedPoints.Contains(point))
            {
                return true;
            }

            return false; // Hide points that are not selected.
        };

        SelectedPointsView.Refresh();
        // SelectedPoints keeps the same instance, so this notification only asks bindings to
        // re-read it.
        OnPropertyChanged("SelectedPoints");
    }


    private void ApplyEdits(object obj)
    {
        // Passes the live SelectedPoints collection rather than a snapshot, before the close
        // request.
        EditCompleted?.Invoke(true, SelectedPoints);
        RequestClose?.Invoke();
    }

    private void CancelEdits(object obj)
    {
        EditCompleted?.Invoke(false, null);
        RequestClose?.Invoke();
    }
    private void ClearSelection(object obj)
    {
        foreach (var point in Points)
        {
            // Flags are cleared on every point before SelectedPoints is emptied and the view is
            // rebuilt.
            point.IsSelected = false;
        }
        SelectedPoints.Clear();
        FilterSelectedPoints();
    }
    private void CalculatePointSelectionCount()
    {
        // Counts IsSelected flags, which FilterPoints keeps in step with SelectedPoints.
        int selectedCount = Points.Count(p => p.IsSelected);
        TotalPointSelectionCount = $"Total point selection count: {selectedCount}";
    }
    private void FilterPoints()
    {
        // Selection is reset before the test; the matching branch below flags and adds each
        // matching point.
        SelectedPoints.Clear();
        foreach (var point in Points)
        {
            point.IsSelected = false;  // Reset selection
            // A point is selected only if all three tests pass. With Northing 105, Easting 50 and
            // Elevation 10, and filters ">=" 100, none and "<" 5, the first two pass but 10 < 5
            // fails, so the point stays unselected.
            if (FilterControls(point.Northing, NorthingFilter, NorthingValue) &&
                FilterControls(point.Easting, EastingFilter, EastingValue) &&
                FilterControls(point.Elevation, ElevationFilter, ElevationValue))
            {
                point.IsSelected = true;
                SelectedPoints.Add(point);
            }
        }
        CalculatePointSelectionCount();
        FilterSelectedPoints();
        OnPropertyChanged("SelectedPoints");
    }
    // The comparison ("==", "<", ">="...) and the value each coordinate is filtered by.
    public string NorthingFilter { get; set; }
    /// <summary>
    /// These filter properties raise no change notification, and setting them does not re-run the
    /// filter.
    /// </summary>
    public double NorthingValue { get; set; }
    public string EastingFilter { get; set; }
    public double EastingValue { get; set; }
    public string ElevationFilter { get; set; }
    public double ElevationValue { get; set; }

    private string _totalPointSelectionCount;
    public string TotalPointSelectionCount
    {
        get => _totalPointSelectionCount;
        set
        {
            _totalPointSelectionCount = value;
            OnPropertyChanged();
        }
    }
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// CallerMemberName fills propertyName with the calling member's name, which is why two of the
    /// setters pass no argument.
    /// </summary>
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
    /// <summary>
    /// Both Apply and Cancel invoke this after EditCompleted; if it is unset, nothing is closed.
    /// </summary>
    public Action RequestClose { get; set; }
}
