/*
 * Holds the values a profile dialog binds to: alignment names, the chosen alignment with its
 * length and start chainage, and tick and interval settings. Every property setter stores its
 * value and raises PropertyChanged under the property's own name. Choosing an alignment looks it
 * up in Alignments and copies its length and start chainage in. The click command runs an action
 * supplied through SetClickAction, which must be set before the command fires.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using CYLAVIO.Models.Topography;
using CYLAVIO.ViewModels;

// ReSharper disable once CheckNamespace
namespace ProfileViewModels;

internal class ProfileViewModel : INotifyPropertyChanged
{
    public List<Alignment> Alignments = new();
    private string _selRdFormat;
    private ObservableCollection<string> _tempRL_Names;
    private string _selAlignementName;
    private double _length;
    private double _startCh;
    private double _tickHigh;
    private double _tickLow;
    private double _tickInterval;
    private double _interval;
    private bool _markMinorTicks;
    private ICommand _clickxlnCommand;
    private Action _clickAction;

    /// <summary>
    /// Defaults are Interval 100, TickHigh 10, TickLow 1, TickInterval 20 and minor ticks on. Names
    /// are added in list order and the first becomes the selection, so an empty list makes First
    /// throw InvalidOperationException.
    /// </summary>
    public ProfileViewModel(List<Alignment> alignments)
    {
        Interval = 100;
        TickHigh = 10;
        TickLow = 1;
        TickInterval = 20;
        markMinorTicks = true;
        AL_Names = new ObservableCollection<string>();
        Alignments = alignments;
        foreach (var item in alignments)
            AL_Names.Add(item.Name);
        selAlignementName = AL_Names.First();
    }


    public string selRdFormat
    {
        get => _selRdFormat;
        set
        {
            _selRdFormat = value;
            RaisePropertyChanged("selRdFormat");
        }
    }

    public ObservableCollection<string> AL_Names
    {
        get => _tempRL_Names;
        set
        {
            _tempRL_Names = value;
            RaisePropertyChanged("AL_Names");
        }
    }

    public string selAlignementName
    {
        get => _selAlignementName;
        set
        {
            _selAlignementName = value;
            // With duplicate names the first match wins. The backing fields are written directly,
            // so the length and startCh change events are raised by hand below.
            _length = Alignments.Where(x => x.Name == _selAlignementName).FirstOrDefault().length;
            _startCh = Alignments.Where(x => x.Name == _selAlignementName).FirstOrDefault().startChainage;
            RaisePropertyChanged("selAlignementName");
            RaisePropertyChanged("length");
            RaisePropertyChanged("startCh");
        }
    }

    public double length
    {
        get => _length;
        set
        {
            _length = value;
            RaisePropertyChanged("length");
        }
    }

    public double startCh
    {
        get => _startCh;
        set
        {
            _startCh = value;
            RaisePropertyChanged("startCh");
        }
    }

    public double TickHigh
    {
        get => _tickHigh;
        set
        {
            _tickHigh = value;
            RaisePropertyChanged("TickHigh");
        }
    }

    public double TickLow
    {
        get => _tickLow;
        set
        {
            _tickLow = value;
            RaisePropertyChanged("TickLow");
        }
    }

    public double TickInterval
    {
        get => _tickInterval;
        set
        {
            _tickInterval = value;
            RaisePropertyChanged("TickInterval");
        }
    }

    public double Interval
    {
        get => _interval;
        set
        {
            _interval = value;
            RaisePropertyChanged("Interval");
        }
    }

    public bool markMinorTicks
    {
        get => _markMinorTicks;
        set
        {
            _markMinorTicks = value;
            RaisePropertyChanged("markMinorTicks");
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;


    protected void RaisePropertyChanged(string propertyName)
    {
        // Names are passed as literal strings and must match the property exactly for a binding to
        // update. With no subscribers nothing is raised.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #region Commands

    /// <summary>
    /// The command is created on first read and cached, so every binding gets the same instance.
    /// </summary>
    public ICommand ClickXLNCommand => _clickxlnCommand ?? (_clickxlnCommand = new CommandHandler(ExecuteClick));

    public Action GetClickAction() => _clickAction;

    public void SetClickAction(Action action) => _clickAction = action;

    public void ExecuteClick(object parameter)
    {
        // If SetClickAction was never called, this returns null and Invoke throws
        // NullReferenceException. After the action runs, this instance is passed to
        // ViewUpdater.vWrFmwIXKce.
        GetClickAction().Invoke();
        hB8AeIN0VsrZjB6S2og.ViewUpdater.vWrFmwIXKce(this);
    }

    #endregion
}
