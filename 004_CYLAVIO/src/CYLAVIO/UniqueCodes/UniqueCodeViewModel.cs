/*
 * Turns a list of topo points into one uniqueCodePoint per distinct code, for a view to bind to
 * through the notifying properties. The constructor keeps its own collection of the points. It
 * gives each code record a PointSymbol built from SYM_Settings.currentSymbol and its own Updater.
 * The OK command runs a caller-supplied before-save action, then hands both lists to
 * Singletons.SymbolPlacer.InsertTopoSymbols. SetBeforeSaveAction has to be called before the
 * command fires.
 */
using CYLAVIO.Models;
using CYLAVIO.Models.Carto;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels;
using CYLAVIO.ViewModels.Cartography_VMs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace CYLAVIO.UniqueCodes
{
    internal class UniqueCodeViewModel : INotifyPropertyChanged
    {
        public ObservableCollection<uniqueCodePoint> uniqueRecs
        {
            get => _uniquePoints;
            set
            {
                _uniquePoints = value;
                OnPropertyChanged(nameof(uniqueRecs));
            }
        }

        private ObservableCollection<uniqueCodePoint> _uniquePoints;

        /// <summary>
        /// Private, so only this class sets it, yet setting it still raises PropertyChanged like
        /// the public list.
        /// </summary>
        private ObservableCollection<topoPoint> topoPoints
        {
            get => _topopoints;
            set
            {
                _topopoints = value;
                OnPropertyChanged(nameof(topoPoints));
            }
        }

        private ObservableCollection<topoPoint> _topopoints;

        private Action beforeSaveAction;

        public UniqueCodeViewModel(List<topoPoint> topos)
        {
            this.topoPoints = new ObservableCollection<topoPoint>();
            var theCodes = new List<string>();
            foreach (topoPoint topo in topos)
            {
                this.topoPoints.Add(topo);
                theCodes.Add(topo.code);
            }
            // Distinct keeps first-seen order, so codes A, B, A yield two records, A then B; an
            // empty input list yields no records.
            var distinctCodes = theCodes.Distinct().ToList();

            this.uniqueRecs = new ObservableCollection<uniqueCodePoint>();
            foreach (string code in distinctCodes)
            {
                uniqueCodePoint newUnique = new uniqueCodePoint(code, false);
                // The symbol is copied from whatever symbol setting is current when this view
                // model is built, not when saving.
                newUnique.ps = new PointSymbol(SYM_Settings.currentSymbol);

                Updater newUpdater = new Updater();
                newUnique.updater = newUpdater;

                this.uniqueRecs.Add(newUnique);
            }

        }

        /// <summary>
        /// Created on first access and then reused, so bindings always get the same command
        /// instance.
        /// </summary>
        public ICommand cmdOK => _cmdOK ?? (_cmdOK = new Singletons.RelayCommand(SaveRecords));
        private ICommand _cmdOK;

        /// <summary>
        /// Runs the before-save action and passes the unique codes and their points on for export.
        /// </summary>
        /// <param name="commandParameter">The command parameter.</param>
        public void SaveRecords(object commandParameter)
        {
            // Invoked directly, so the action must already be set or the save ends here with an
            // exception.
            GetBeforeSaveAction().Invoke();
            // ToList hands the placer snapshots, so later changes to the bound collections do not
            // reach it.
            Singletons.SymbolPlacer.InsertTopoSymbols(uniqueRecs.ToList(), topoPoints.ToList());
        }

        public Action GetBeforeSaveAction() => beforeSaveAction;

        public void SetBeforeSaveAction(Action action) => beforeSaveAction = action;

        #region INotifyPropertyChanged

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="INotifyPropertyChanged.PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }

        #endregion INotifyPropertyChanged
    }
}
