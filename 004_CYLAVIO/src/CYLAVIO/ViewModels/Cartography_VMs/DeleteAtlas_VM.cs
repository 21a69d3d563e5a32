/*
 * Backs a dialog for deleting an atlas chosen from a list of name and flag pairs. The constructor
 * fills the name list and selects the first entry. Each selection change looks up that atlas's
 * flag, which later picks the sheet removal path. ClickDDCommand runs CreateAtlasPDF, which closes
 * the dialog and then removes layouts and, optionally, sheets.
 */
using Singletons;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace CYLAVIO.ViewModels.Cartography_VMs
{
    public class DeleteAtlas_VM : INotifyPropertyChanged
    {
        /// <summary>
        /// Source pairs of atlas name and the flag that chooses SheetAligner over
        /// SheetDrawingHelper for sheet removal.
        /// </summary>
        private List<(string, bool)> atlases;
        private ObservableCollection<string> _atlasNames;
        private string _selAtlasName;
        private bool _isDdAlignAtlas;
        private bool _deleteLayoutsOnly;
        private ICommand _clickDDCommand;
        public DeleteAtlas_VM(List<(string, bool)> atlasnames)
        {
            atlases = atlasnames;
            atlasNames = new ObservableCollection<string>();
            foreach ((string, bool) tp in atlasnames)
            {
                atlasNames.Add(tp.Item1);
            }
            // First throws InvalidOperationException on an empty list, so the caller must pass at
            // least one atlas. Assigning through the property also sets isDdAlignAtlas for that
            // entry.
            selAtlasName = atlasNames.First<string>();
            // Any nonzero stored value starts the dialog in layouts-only mode.
            deleteLayoutsOnly = ResourceConstants.ReadInt32(57568) != 0;
        }
        public ObservableCollection<string> atlasNames
        {
            get => _atlasNames;
            set
            {
                _atlasNames = value;
                OnPropertyChanged(nameof(atlasNames));
            }
        }
        public string selAtlasName
        {
            get => _selAtlasName;
            set
            {
                _selAtlasName = value;
                OnPropertyChanged(nameof(selAtlasName));
                (string Item1, bool Item2) tuple = atlases.Find((atlas) => atlas.Item1 == selAtlasName);
                isDdAlignAtlas = tuple.Item2;
                OnPropertyChanged(nameof(isDdAlignAtlas));
            }
        }
        public bool isDdAlignAtlas
        {
            get => _isDdAlignAtlas;
            set
            {
                _isDdAlignAtlas = value;
                OnPropertyChanged(nameof(isDdAlignAtlas));
            }
        }
        public bool deleteLayoutsOnly
        {
            get => _deleteLayoutsOnly;
            set
            {
                _deleteLayoutsOnly = value;
                OnPropertyChanged(nameof(deleteLayoutsOnly));
            }
        }
        public ICommand ClickDDCommand
        {
            get
            {
                if (_clickDDCommand == null)
                {
                    // Created on first access and then reused for every later binding.
                    _clickDDCommand = new Singletons.RelayCommand(CreateAtlasPDF);
                }
                return _clickDDCommand;
            }
        }
        public void CreateAtlasPDF(object message)
        {
            // CloseAction must be assigned before the command runs, because it is invoked before
            // any deletion.
            CloseAction();
            SheetAligner.RemoveMatchingLayouts(selAtlasName);
            // Layouts are always removed. Sheets are also removed unless layouts-only is set,
            // using the remover that matches the selected atlas's flag.
            if (!deleteLayoutsOnly) { if (isDdAlignAtlas) SheetAligner.RemovePreviousSheets(selAtlasName); else SheetDrawingHelper.RemoveSheets(selAtlasName); }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) => this.PropertyChanged?.Invoke((object)this, new PropertyChangedEventArgs(propertyName));
        public Action CloseAction { get; set; }
    }
}
