using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CYLAVIO.Models.PointGroup;

/// <summary>The members the point editor window (CogoPointEditor) reads: its group, both grids and the apply step.</summary>
public partial class CogoPointEditorViewModel
{
    public CogoPointEditorViewModel(List<CogoPoint> points, PointGroup pg) : this(points)
    {
        SelectedPointGroup = pg;
    }

    public PointGroup SelectedPointGroup { get; set; }

    /// <summary>Every point of the editor (the grid of all points).</summary>
    public ObservableCollection<CogoPoint> AllPoints => Points;

    /// <summary>The point the visible grid scrolls to and selects when the view switches.</summary>
    public CogoPoint SelectedPointColumn { get; set; }

    /// <summary>Called with true and the edited points when the edits are applied.</summary>
    public Action<bool, List<CogoPoint>> CloseDialogRequested { get; set; }

    private bool _showSelectedPointsOnly;
    public bool ShowSelectedPointsOnly
    {
        get => _showSelectedPointsOnly;
        set
        {
            _showSelectedPointsOnly = value;
            OnPropertyChanged();
        }
    }

    public void ApplyChanges()
    {
        CloseDialogRequested?.Invoke(true, AllPoints.ToList());
        RequestClose?.Invoke();
    }

    /// <summary>The selected grid lists the points marked IsInSelection, in the order of all points.</summary>
    public void HandleAllPointsGridSelectionChanged()
    {
        SelectedPoints.Clear();
        foreach (CogoPoint p in AllPoints.Where(p => p.IsInSelection))
            SelectedPoints.Add(p);
        SelectedPointColumn = SelectedPoints.FirstOrDefault();
        OnPropertyChanged(nameof(SelectedPoints));
    }

    public void HandleSelectionChanged() => HandleAllPointsGridSelectionChanged();
}
