/*
 * Builds the data behind a point-symbol picker. Each constructor runs showSymbols, which loads
 * block thumbnails from the default DXF in the Blocks folder and a symbol table from SymbolPlacer.
 * It keeps only blocks whose title matches a table row, and builds the category list from those
 * rows. The view binds to the category, the symbol lists, scale, rotation and the selected symbol,
 * and setting the selected symbol refreshes OkEnable. ClickCommand hands the selection to
 * SymbolPlacer and then calls CloseAction, so the view must assign CloseAction before the command
 * runs.
 */
using CommandHandler = Singletons.RelayCommand;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Diagnostics;
using CYLAVIO.Models;
using System.ComponentModel;
using CYLAVIO.Models.Carto;
using Microsoft.VisualBasic;
using Singletons;

namespace CYLAVIO.ViewModels.Cartography_VMs
{
    public class PointSymbolVM : INotifyPropertyChanged
    {
        /// <summary>
        /// GetDirectoryName drops the trailing separator of BaseDirectory, so a base of "C:\App\"
        /// yields "C:\App" and then "C:\App\Blocks".
        /// </summary>
        public static string executableBlockPath = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory) + "\\Blocks";
        public static string executableThumbnailsPath = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory) + "\\Thumbnails";

        private System.Data.DataTable xlData;

        public Action CloseAction { get; set; }

        private bool res = false;

        public bool Res { get => res; set { res = value; OnPropertyChanged(); } }

        public ICommand ClickCommand
        {
            // Created on first access and cached in _ClickCommand, so bindings always get the same
            // command; the parameter p is ignored by getSymbolInfo.
            get { return _ClickCommand ?? (_ClickCommand = new CommandHandler(p => this.getSymbolInfo(p))); }
        }

        public void getSymbolInfo(object message)
        {
            // Passes the current selection as is, which is null if nothing was chosen.
            SymbolPlacer.SetActiveSymbol(this.getSelectedSymbol);
            CloseAction();
        }

        private ICommand _ClickCommand;

        private bool okEnable = false;
        public bool OkEnable { get => okEnable; set { okEnable = value; OnPropertyChanged(); } }

        public ObservableCollection<PointSymbol> getSelectedCategoryPointSymbols(string category)
        {
            // Tests the stored selected category rather than the argument. With "All" it returns
            // the shared allSymbols collection itself, not a copy. Otherwise it returns a new
            // filtered collection.
            if (this.getSelectedCategory == "All")
            {
                return this.allSymbols;
            }
            else
            {
                return new ObservableCollection<PointSymbol>(this.getAllSymbols.Where(symbol => symbol.category == category));
            }
        }

        public PointSymbolVM()
        {
            this.showSymbols();
            // Throws if the table yielded no categories. This constructor leaves
            // selectedCategorySymbols unset and scale and rotation at 0.
            this.getSelectedCategory = this.getAllCategories[0];
            OkEnable = getSelectedSymbol != null;
        }

        public PointSymbolVM(PointSymbol ps)
        {
            this.showSymbols();
            // Preselects the category of ps but not ps itself, so the selection stays null and
            // OkEnable false.
            this.getSelectedCategory = ps.category;
            this.getScale = 1;
            this.getRotation = 0;
            this.selectedCategorySymbols = this.getSelectedCategoryPointSymbols(this.getSelectedCategory);
            OkEnable = this.getSelectedSymbol != null;
        }

        public PointSymbolVM(string code)
        {
            this.showSymbols();
            this.getSelectedCategory = "All";
            this.getScale = 1;
            this.getRotation = 0;
            this.selectedCategorySymbols = this.getSelectedCategoryPointSymbols(this.getSelectedCategory);
            OkEnable = this.getSelectedSymbol != null;
        }

        private ObservableCollection<PointSymbol> allSymbols;

        public ObservableCollection<PointSymbol> getAllSymbols => this.allSymbols;

        private string selectedCategory; 
        
        public string getSelectedCategory { get => selectedCategory; set { selectedCategory = value; OnPropertyChanged(); }}

        private ObservableCollection<string> allCategories;
        
        public ObservableCollection<string> getAllCategories { get => allCategories; set { allCategories = value; OnPropertyChanged(); } }

        private PointSymbol selectedSymbol;

        public PointSymbol getSelectedSymbol
        {
            get => this.selectedSymbol;

            set
            {
                selectedSymbol = value;
                OnPropertyChanged();
                OnPropertyChanged("SelectedSymbolIndex");
                // Writes the backing field directly, so OkEnable is announced by the explicit
                // notification that follows.
                okEnable = this.selectedSymbol != null;
                OnPropertyChanged(nameof(OkEnable));
            }
        }

        /// <summary>
        /// Gives the position in the full list, not the filtered category list. It is -1 when the
        /// selection is null or absent, and 0 when the list is empty or null.
        /// </summary>
        public int SelectedSymbolIndex => this.getAllSymbols != null && this.getAllSymbols.Count > 0 ? this.getAllSymbols.IndexOf(this.selectedSymbol) : 0;

        private double scale;
        public double getScale { get => scale; set { scale = value; OnPropertyChanged(); } }

        private double rotation;

        public double getRotation { get => rotation; set { rotation = value; OnPropertyChanged(); } }

        private ObservableCollection<PointSymbol> selectedCategorySymbols;

        /// <summary>
        /// The setter ignores the assigned value. Any assignment, even null, rebuilds the list from
        /// the current category, so callers assign it just to refresh after changing
        /// getSelectedCategory.
        /// </summary>
        public ObservableCollection<PointSymbol> getSelectedCategorySymbols { get => selectedCategorySymbols; set { if (getSelectedCategory == "All") selectedCategorySymbols = new ObservableCollection<PointSymbol>(this.getAllSymbols); else selectedCategorySymbols = new ObservableCollection<PointSymbol>(this.getAllSymbols.Where(symbol => symbol.category == this.getSelectedCategory));  OnPropertyChanged(); } }

        private bool multiple;

        public bool isMultiple { get => multiple; set { multiple = value; OnPropertyChanged(); } }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        private string returnCode;
        /// <summary>
        /// Raises no change notification, unlike the other properties.
        /// </summary>
        public string codeReturned { get => returnCode; set => returnCode = value; }

        private void showSymbols()
        {
            ObservableCollection<PointSymbol> oc = new ObservableCollection<PointSymbol>();
            DirectoryInfo di = new DirectoryInfo(executableBlockPath);
            List<string> cats = new List<string>();

            var sw = Stopwatch.StartNew();

            DirectoryInfo[] cdi = di.GetDirectories();

            var bids = SymbolPlacer.LoadBlockImages(executableBlockPath + "\\default.dxf", executableThumbnailsPath);
            
            List<rowEntry> re = this.getDataEntries();

            // Keeps one entry per category in order of first appearance, so the Distinct further
            // down leaves the list unchanged.
            var groupQuery = re.GroupBy(entry => entry.category).Select(group => group.First()).ToList();

            foreach (var entry in groupQuery)
            {
                cats.Add(entry.category);
            }

            foreach (var bid in bids)
            {
                try
                {
                    // Only the first table row whose blockName equals the block title is used.
                    // Blocks with no matching row are left out of the symbol list. A
                    // NullReferenceException while matching or building a symbol skips just that
                    // block.
                    var xaa = re.Where(entry => entry.blockName == bid._Title).FirstOrDefault();
                    if (xaa != null)
                    {
                        var ps = new PointSymbol(bid._Title, bid, xaa.category);
                        ps.symbolDesc = xaa.blockDescription;
                        oc.Add(ps);
                    }
                }
                catch (NullReferenceException) { }
            }

            var intCats = cats.Distinct().ToList();

            ObservableCollection<string> ocCats = new ObservableCollection<string>();

            foreach (var cat in intCats)
            {
                ocCats.Add(cat);
            }
            this.allCategories = ocCats;

            this.allSymbols = oc;
        }

        public List<rowEntry> getDataEntries()
        {
            this.xlData = SymbolPlacer.LoadSymbolTable();
            var list = new List<rowEntry>();
            // Starts at row 1 and steps by 6, so rows 1, 7, 13 and so on are read. Each of these
            // rows supplies columns 1 to 3 to a rowEntry.
            for (int i = 1; i < this.xlData.Rows.Count; i = i + 6)
            {
                object[] items = this.xlData.Rows[i].ItemArray;
                var entry = new rowEntry(items[1].ToString(), items[2].ToString(), items[3].ToString());
                list.Add(entry);
            }

            return list;
        }
   }
}
