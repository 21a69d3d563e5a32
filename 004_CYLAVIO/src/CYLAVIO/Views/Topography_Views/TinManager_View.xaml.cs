/*
 * A window that lists the TIN datasets held by its view model and routes the user's TIN menu and
 * button actions. Most edit actions do not run from their click handler. The handler raises
 * BeginBlockInserting with a looked-up option string. BlkPalette_BeginBlockInserting stores that
 * string, maps it to a method and either runs the method at once or, while a system variable
 * reports active commands, defers it until the document's CommandCancelled event, where
 * ExecuteOperation maps the stored string again. Each operation copies VM.SelectedTinDataset into
 * SelectedTinDataset, logs and returns when nothing is selected, calls the TIN helpers, then
 * refreshes statistics or the list. Closing the window unregisters the view model and the window
 * from the handlers that the first constructor registers them with.
 */
using LanlaZa.ApplicationServices;
using CYLAVIO.Models.Topography;
using CYLAVIO.ViewModels.Topography_VMs;
using Singletons;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using DialogResult = System.Windows.Forms.DialogResult;
using IApp = LanlaZa.ApplicationServices.Application;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;

namespace CYLAVIO.Views.Topography_Views
{
    /// <summary>
    /// Interaction logic for TinManager_View.xaml
    /// </summary>
    public partial class TinManager_View : Window
    {
        /// <summary>
        /// Option keys for the deferred dispatch. CreateAsyncAction and ExecuteOperation find the
        /// operation by comparing the event's BlockName to these strings in a fixed order. The
        /// texts must differ from each other: if two lookups gave the same text, the first matching
        /// branch would win and the later operation could never be reached.
        /// </summary>
        private static readonly string RedefineTinOption = StringTable.Lookup(40699);
        private static readonly string DeleteTinOption = StringTable.Lookup(40822);
        private static readonly string RaiseLowerTinOption = StringTable.Lookup(40911);
        private static readonly string AddPointOption = StringTable.Lookup(40957);
        private static readonly string AddBreaklineOption = StringTable.Lookup(40974);
        private static readonly string RemovePointOption = StringTable.Lookup(40999);
        private static readonly string SwapEdgesOption = StringTable.Lookup(41022);
        private static readonly string RemoveElevationsOption = StringTable.Lookup(41031);
        private static readonly string ExtractPointsOption = StringTable.Lookup(41064);
        private static readonly string InsertLegendOption = StringTable.Lookup(41156);
        private static readonly string PackTinOption = StringTable.Lookup(41169);
        private static readonly string ClipTinOption = StringTable.Lookup(41178);

        /// <summary>
        /// Serves as the DataContext. The list selection lives in VM.SelectedTinDataset, and every
        /// operation reads it from here rather than from _selectedTinDataset.
        /// </summary>
        TinManager_VM VM;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        TinDataset _selectedTinDataset = null;

        /// <summary>
        /// Both constructors subscribe BlkPalette_BeginBlockInserting to this event, so raising it
        /// from a click handler starts the dispatch. Because the event is public, outside
        /// subscribers receive the same option strings.
        /// </summary>
        public event BeginBlockInsertingEventHandler BeginBlockInserting;
        private bool _insertTinAfterPalette = false;
        /// <summary>
        /// Delegate chosen by CreateAsyncAction for the latest option. It is invoked only on the
        /// immediate path. The deferred path does not use it and dispatches from _insertOption
        /// instead.
        /// </summary>
        private Action _asyncAction;
        /// <summary>
        /// True while the window waits for CommandCancelled after sending a string to execute. It
        /// stops repeated clicks from subscribing the handler, or sending the string, a second time
        /// during one wait.
        /// </summary>
        private bool _revitInsert = false;
        /// <summary>
        /// Holds the latest non-empty option string. ExecuteOperation reads it and then sets it
        /// back to null, so one cancel event runs the stored operation at most once.
        /// </summary>
        private string _insertOption = null;

        /// <summary>
        /// Wraps a caller-supplied view model and registers the window with the document window
        /// handler and the view model with ModelSpaceManager_CMD. OnClosing undoes both
        /// registrations. Unlike the list-based constructor, this one leaves VM.CloseAction as it
        /// is.
        /// </summary>
        public TinManager_View(TinManager_VM vm)
        {
            InitializeComponent();
            BeginBlockInserting += BlkPalette_BeginBlockInserting;
            VM = vm;
            DataContext = VM;
            IApp.DocumentWindow.AddDocumentMdiWindowLoadedHandler(this);
            ModelSpaceManager_CMD.AddModelSpaceManagerEventHandler(VM);
        }
        /// <summary>
        /// This overload builds its own view model from the given datasets and, like the one above,
        /// routes BeginBlockInserting to BlkPalette_BeginBlockInserting.
        /// </summary>
        public TinManager_View(List<TinDataset> tds)
        {
            InitializeComponent();
            BeginBlockInserting += BlkPalette_BeginBlockInserting;
            ListBoxData.SelectAll<object>(TinListView);
            VM = new TinManager_VM(tds);
            DataContext = VM;
            ModelSpaceManager_CMD.AddModelSpaceManagerEventHandler(VM);
            // Gives the view model a way to close this window, but only when the view model has no
            // close action yet, so an existing one is kept.
            if (VM.CloseAction == null) VM.CloseAction = new Action(Close);
        }

        /// <summary>
        /// Plain backing for the selection that the operations use. Each operation overwrites it
        /// from VM.SelectedTinDataset before use, so a value set from outside lasts only until the
        /// next operation.
        /// </summary>
        public TinDataset SelectedTinDataset
        {
            get
            {
                return _selectedTinDataset;
            }
            set
            {
                _selectedTinDataset = value;
            }
        }

        /// <summary>
        /// Reassigns every menu, context-menu and column header from LanguageManager. Some keys are
        /// literal and others come from StringTable. The view model's Title and the window's own
        /// Title are set separately, from different sources.
        /// </summary>
        public void updateTranslations()
        {
            ContextRedefineTin.Header = LanguageManager.GetString("TinManager.Redefine");
            ContextDeleteTin.Header = LanguageManager.GetString("TinManager.Delete");
            ContextInsertLegend.Header = LanguageManager.GetString("TinManager.InsertLegend");
            ContextRemoveElevations.Header = LanguageManager.GetString("TinManager.RemoveElevations");
            ContextExtractPoints.Header = LanguageManager.GetString("TinManager.ExtractPoints");
            ContextAddPoint.Header = LanguageManager.GetString("TinManager.AddPoint");
            ContextAddBreakline.Header = LanguageManager.GetString("TinManager.AddBreakline");
            ContextRemovePoint.Header = LanguageManager.GetString("TinManager.RemovePoint");
            ContextSwapEdges.Header = LanguageManager.GetString("TinManager.SwapEdges");
            ContextClipTin.Header = LanguageManager.GetString("TinManager.ClipTin");
            TinDetailsExpander.Header = string.Concat(StringTable.Lookup(40175), LanguageManager.GetString(StringTable.Lookup(40186)));
            VM.Title = string.Concat(LanguageManager.GetString(StringTable.Lookup(40213)), StringTable.Lookup(27551));
            MenuItemCreateFromPoints.Header = LanguageManager.GetString("TinManager.TinFromPoints");
            MenuItemCreateFromContours.Header = LanguageManager.GetString("TinManager.TinFromContours");
            MenuItemConvertToCylavioTin.Header = LanguageManager.GetString("TinManager.ConvertToCYLAVIOTin");
            MenuItemUpgradeOldTin.Header = LanguageManager.GetString("TinManager.UpgradeOldTin");
            MenuItemPackTin.Header = LanguageManager.GetString("TinManager.PackTin");
            MenuItemClipTin.Header = LanguageManager.GetString(StringTable.Lookup(40317));
            MenuItemMergeTins.Header = LanguageManager.GetString("TinManager.Merge");
            MenuItemDelineateBoundary.Header = LanguageManager.GetString("TinManager.Deliniate");
            MenuItemRedefineTin.Header = LanguageManager.GetString(StringTable.Lookup(40368));
            MenuItemAddPoint.Header = LanguageManager.GetString(StringTable.Lookup(40385));
            MenuItemAddBreakline.Header = LanguageManager.GetString(StringTable.Lookup(40402));
            MenuItemRemovePoint.Header = LanguageManager.GetString(StringTable.Lookup(40419));
            MenuItemSwapEdges.Header = LanguageManager.GetString(StringTable.Lookup(40436));
            MenuItemRemoveElevations.Header = LanguageManager.GetString(StringTable.Lookup(40453));
            MenuItemRaiseLowerTin.Header = LanguageManager.GetString(StringTable.Lookup(40470));
            MenuItemExportToFile.Header = LanguageManager.GetString("TinManager.ExportToFile");
            MenuItemExportToLandXml.Header = LanguageManager.GetString("TinManager.ExportToLandXML");
            MenuItemExportDem.Header = LanguageManager.GetString("TinManager.ExportToDEM");
            MenuItemImportFromDem.Header = LanguageManager.GetString("TinManager.ImportFromDEM");
            MenuItemImportFromLandXml.Header = LanguageManager.GetString("TinManager.ImportFromLandXML");
            MenuItemInsertLegend.Header = LanguageManager.GetString(StringTable.Lookup(40572));
            MenuItemQuickCrossSection.Header = LanguageManager.GetString("TinManager.CsQuick");
            MenuItemQuickProfile.Header = LanguageManager.GetString("TinManager.ProfQuick");
            MenuItemProjectToTin.Header = LanguageManager.GetString("TinManager.ProjectToTin");
            MenuItemElevatePoints.Header = LanguageManager.GetString("TinManager.ElevatePointsCommand");
            Title = LanguageManager.GetString("TinManager.Title");
            TinNameColumn.Header = LanguageManager.GetString(StringTable.Lookup(40674));
        }
        /// <summary>
        /// Setting Cancel to false lets the close go ahead. The unregister calls keep the closed
        /// window and its view model from still receiving model space and document window events.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = false;
            ModelSpaceManager_CMD.RemoveModelSpaceManagerEventHandler(VM);
            IApp.DocumentWindow.RemoveDocumentMdiWindowLoadedObject(this, e);
        }
        /// <summary>
        /// Every handler that follows this pattern only raises BeginBlockInserting. The real work
        /// runs later through CreateAsyncAction or ExecuteOperation, depending on whether a command
        /// is active.
        /// </summary>
        private void RedefineTIN_Click(object sender, RoutedEventArgs e)
        {
            BeginBlockInserting?.Invoke(sender, new BeginBlockInsertingEventArgs(RedefineTinOption));
        }
        /// <summary>
        /// Opens the TIN settings dialog in redefine mode, prefilled from the selected dataset. It
        /// marks the dataset as being redefined before the dialog opens. Only when OK is clicked
        /// are the chosen elevation colors applied to the dataset's drawing file and copied back to
        /// the dataset.
        /// </summary>
        private void RedefineTIN()
        {
            Document doc = IApp.DocumentManager.MdiActiveDocument;
            if (VM.SelectedTinDataset == null)
            {
                Logger.Log(StringTable.Lookup(40716));
                return;
            }
            SelectedTinDataset = VM.SelectedTinDataset;
            if (SelectedTinDataset != null)
            {
                SelectedTinDataset.IsBeingRedefined = true;
                TIN_Settings_VM settingsVm = new TIN_Settings_VM();
                settingsVm.IsRedefine = true;
                settingsVm.TinName = SelectedTinDataset.Name;
                settingsVm.TinLayer = VM.SelectedTinDataset.LayerName;
                List<string> codes = VM.TinNames;
                bool nameExists = codes.Contains(SelectedTinDataset.Name);
                int typeSelected = SelectedTinDataset.TinType;
                // The TIN type chooses the dialog flags. Hybrid sets LandminTin, combined sets
                // LinkAllSheets, and the TYPE_EXPANDET type copies NoCrossover and sets VertGrid.
                // Any other type leaves the settings at their defaults.
                if (typeSelected == TinManagerUtils.TYPE_HYBRID)
                {
                    settingsVm.LandminTin = true;
                }
                else if (typeSelected == TinManagerUtils.TYPE_COMBINED)
                {
                    settingsVm.LinkAllSheets = true;
                }
                else if (typeSelected == TinManagerUtils.TYPE_EXPANDET)
                {
                    settingsVm.NoCrossover = SelectedTinDataset.NoCrossover;
                    settingsVm.VertGrid = true;
                }
                // The dialog receives the current list of TIN names taken from VM.TinNames.
                TIN_Settings ret = new TIN_Settings(settingsVm, StringTable.Lookup(40773), true, codes);
                ret.ShowDialog();
                if (ret.ViewModel.ok_clicked)
                {
                    TinCommands2.ApplyElevationColors(SelectedTinDataset.drawingFile, ret.ViewModel);
                    VM.SelectedTinDataset.ElevationColors = ret.ViewModel.ElevationColors;
                }
            }
        }
        private void DeleteTIN_Click(object sender, RoutedEventArgs e)
        {
            BeginBlockInserting?.Invoke(sender, new BeginBlockInsertingEventArgs(DeleteTinOption));
        }
        /// <summary>
        /// Asks for a Yes/No confirmation that includes the TIN name, and returns on No. After
        /// removing the TIN from the model by its drawing file, it drops the dataset from VM.TINS
        /// and selects the first one left. If the list is now empty, the selection is left as it
        /// was.
        /// </summary>
        private void DeleteTIN()
        {
            Document doc = IApp.DocumentManager.MdiActiveDocument;
            SelectedTinDataset = VM.SelectedTinDataset;
            if (SelectedTinDataset != null)
            {
                if (MessageBox.Show(string.Concat(LanguageManager.GetString("TinManager.deleteConfirmation"), StringTable.Lookup(23816), SelectedTinDataset.Name, StringTable.Lookup(35589)), StringTable.Lookup(40856), MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
                    return;
                bool deleted = ModelSpaceManager_CMD.DeleteTinFromModel(SelectedTinDataset.drawingFile);
                VM.TINS.Remove(SelectedTinDataset);
                if (VM.TINS.Count > 0)
                    VM.SelectedTinDataset = VM.TINS.First();
            }
        }
        /// <summary>
        /// Rebuilds VM.TINS from TinCommands2.LoadTinDatasets and selects the first entry, if any.
        /// ItemsSource is set to null before it is set back to the same collection, which forces
        /// the list view to rebind and redraw.
        /// </summary>
        public void refresh()
        {
            VM.TINS.Clear();
            List<TinDataset> tins = TinCommands2.LoadTinDatasets();
            VM.TINS.Clear();
            foreach (TinDataset tin in tins)
            {
                VM.TINS.Add(tin);
            }
            if (VM.TINS.Count > 0)
                VM.SelectedTinDataset = VM.TINS.First();
            TinListView.ItemsSource = null;
            TinListView.ItemsSource = VM.TINS;
        }

        private void RaiseLowerTIN_Click(object sender, RoutedEventArgs e)
        {
            BeginBlockInserting?.Invoke(sender, new BeginBlockInsertingEventArgs(RaiseLowerTinOption));
        }
        /// <summary>
        /// Asks for an elevation offset, with 0.0 as the default, and applies it to the TIN's
        /// drawing file. For example, an entry of 2.5 calls ApplyElevationOffset with 2.5 and then
        /// rereads the statistics. An entry of 0.0 returns without changing anything.
        /// </summary>
        private void RaisandLowerTIN()
        {
            Document doc = IApp.DocumentManager.MdiActiveDocument;
            if (VM.SelectedTinDataset == null)
            {
                Logger.Log(StringTable.Lookup(40716));
                return;
            }
            SelectedTinDataset = VM.SelectedTinDataset;
            if (SelectedTinDataset != null)
            {
                MSMUtils.GetBlockReference();
                double elevation = TinSettingsUtils.ShowElevationInputDialog(string.Concat(StringTable.Lookup(23821), LanguageManager.GetString(StringTable.Lookup(40932))), 0.0, 0.0);
                if (elevation == 0.0)
                    return;
                TinCommands2.ApplyElevationOffset(SelectedTinDataset.drawingFile, elevation);
                VM.SelectedTinDataset = SelectedTinDataset;
                // Statistics are reread by the TIN name after the offset, and NotifyChanged then
                // pushes the new values to the bound details.
                VM.SelectedTinDataset.Statistics = TinDataset.ReadStatistics(VM.SelectedTinDataset.Name);
                VM.SelectedTinDataset.NotifyChanged();
            }
        }
        private void AddPoint_Click(object sender, RoutedEventArgs e)
        {
            BeginBlockInserting?.Invoke(sender, new BeginBlockInsertingEventArgs(AddPointOption));
        }

        /// <summary>
        ///     Handles the adding of a point to the TIN.
        /// </summary>
        private void AddPoint()
        {
            var doc = IApp.DocumentManager.MdiActiveDocument;
            if (VM.SelectedTinDataset == null)
            {
                Logger.Log(StringTable.Lookup(40716));
                return;
            }
            SelectedTinDataset = VM.SelectedTinDataset;
            if (SelectedTinDataset != null)
            {
                var res = MSMUtils.GetBlockReference();
                ModelSpaceManager_CMD.AddPoint(SelectedTinDataset);
                VM.SelectedTinDataset = SelectedTinDataset;
                // The statistics are reread after the point is added, so the shown counts and
                // extents include the new point.
                VM.SelectedTinDataset.Statistics = TinDataset.ReadStatistics(VM.SelectedTinDataset.Name);
                VM.SelectedTinDataset.NotifyChanged();
            }
        }
        private void AddBreakline_Click(object sender, RoutedEventArgs e)
        {
            BeginBlockInserting?.Invoke(sender, new BeginBlockInsertingEventArgs(AddBreaklineOption));
        }
        /// <summary>
        ///     Handles the adding of a breakline to the TIN.
        /// </summary>
        private void ADDBreakline()
        {
            var doc = IApp.DocumentManager.MdiActiveDocument;
            if (VM.SelectedTinDataset == null)
            {
                Logger.Log(StringTable.Lookup(40716));
                return;
            }
            SelectedTinDataset = VM.SelectedTinDataset;
            if (SelectedTinDataset != null)
            {
                var res = MSMUtils.GetBlockReference();
                // Unlike AddPoint, this path neither rereads the statistics nor calls
                // NotifyChanged after the breakline is added.
                ModelSpaceManager_CMD.AddBreakline(SelectedTinDataset);
                VM.SelectedTinDataset = SelectedTinDataset;
            }
        }
        private void RemovePoint_Click(object sender, RoutedEventArgs e)
        {
            BeginBlockInserting?.Invoke(sender, new BeginBlockInsertingEventArgs(RemovePointOption));
        }
        private void RemovePoint()
        {
            Document doc = IApp.DocumentManager.MdiActiveDocument;
            if (VM.SelectedTinDataset == null)
            {
                Logger.Log(StringTable.Lookup(40716));
                return;
            }
            SelectedTinDataset = VM.SelectedTinDataset;
            if (SelectedTinDataset != null)
            {
                var res = MSMUtils.GetBlockReference();
                ModelSpaceManager_CMD.RemovePoint(SelectedTinDataset);
                VM.SelectedTinDataset = SelectedTinDataset;
                // After the removal the whole list is refilled from the document, not only the
                // selected dataset's statistics.
                VM.FillTinsIntoCombo(doc);
            }
        }
        private void SwapEdges_Click(object sender, RoutedEventArgs e)
        {
            BeginBlockInserting?.Invoke(sender, new BeginBlockInsertingEventArgs(SwapEdgesOption));
        }
        private void SwapEdges()
        {
            Document doc = IApp.DocumentManager.MdiActiveDocument;
            if (VM.SelectedTinDataset == null)
            {
                Logger.Log(StringTable.Lookup(40716));
                return;
            }
            SelectedTinDataset = VM.SelectedTinDataset;
            if (SelectedTinDataset != null)
            {
                var res = MSMUtils.GetBlockReference();
                ModelSpaceManager_CMD.SwapEdges(SelectedTinDataset);
                VM.SelectedTinDataset = SelectedTinDataset;
                // Regenerates the drawing so that the swapped edges are redrawn on screen.
                doc.Editor.Regen();
            }
        }
        private void RemoveElevations_Click(object sender, RoutedEventArgs e)
        {
            BeginBlockInserting?.Invoke(sender, new BeginBlockInsertingEventArgs(RemoveElevationsOption));
        }
        private void RemoveElevations()
        {
            Document doc = IApp.DocumentManager.MdiActiveDocument;
            if (VM.SelectedTinDataset == null)
            {
                Logger.Log(StringTable.Lookup(40716));
                return;
            }
            SelectedTinDataset = VM.SelectedTinDataset;
            if (SelectedTinDataset != null)
            {
                // The removal happens inside a modal RemovePointsTin_View dialog. The statistics
                // below are reread whatever the dialog returns.
                RemovePointsTin_View removeView = new RemovePointsTin_View(SelectedTinDataset);
                bool? result = removeView.ShowDialog();
            }
            VM.SelectedTinDataset = SelectedTinDataset;
            VM.SelectedTinDataset.Statistics = TinDataset.ReadStatistics(VM.SelectedTinDataset.Name);
            VM.SelectedTinDataset.NotifyChanged();
        }
        private void ExtractPoints_Click(object sender, RoutedEventArgs e)
        {
            BeginBlockInserting?.Invoke(sender, new BeginBlockInsertingEventArgs(ExtractPointsOption));
        }
        private void ExtractPoints()
        {
            Document doc = IApp.DocumentManager.MdiActiveDocument;
            if (VM.SelectedTinDataset == null)
            {
                Logger.Log(StringTable.Lookup(40716));
                return;
            }
            SelectedTinDataset = VM.SelectedTinDataset;
            if (SelectedTinDataset != null)
            {
                MSMUtils.GetBlockReference();
                // Takes the TIN's points and inserts them on a new layer, named from the TIN's
                // layer plus a looked-up suffix. The view then zooms to the extents of the
                // inserted points, and a message built from six parts names the TIN and the layer.
                List<Point3d> points = ModelSpaceManager_CMD.ExtractPoints(SelectedTinDataset);
                string layerName = string.Concat(SelectedTinDataset.LayerName, StringTable.Lookup(41079));
                MSMUtils.CreateLayer(doc.Database, layerName, false, (short)7);
                Extents3d ext = MSMUtils.InsertPoints(points, layerName);
                MSMUtils.ZoomToExtents(doc.Editor, ext);
                string[] argumentArray = new string[6];
                argumentArray[0] = LanguageManager.GetString("Tin_Settings.lblExtractPoints");
                argumentArray[1] = StringTable.Lookup(27551);
                argumentArray[2] = SelectedTinDataset.Name;
                argumentArray[3] = StringTable.Lookup(41135);
                argumentArray[4] = layerName;
                argumentArray[5] = StringTable.Lookup(30767);
                Logger.Log(string.Concat(argumentArray));
            }
        }
        /// <summary>
        /// Runs directly from the click, without the BeginBlockInserting deferral, so it does not
        /// wait for an active command to end.
        /// </summary>
        private void ExportToFile_click(object sender, RoutedEventArgs e)
        {
            Document doc = IApp.DocumentManager.MdiActiveDocument;
            if (VM.SelectedTinDataset == null)
            {
                Logger.Log(StringTable.Lookup(40716));
                return;
            }
            SelectedTinDataset = VM.SelectedTinDataset;
            if (SelectedTinDataset != null)
            {
                ModelSpaceManager_CMD.ExportTinToFile(SelectedTinDataset);
            }
        }
        /// <summary>
        /// Also runs directly and hands the whole selected dataset to the LandXML exporter.
        /// </summary>
        private void ExportToLandXML_click(object sender, RoutedEventArgs e)
        {
            Document doc = IApp.DocumentManager.MdiActiveDocument;
            if (VM.SelectedTinDataset == null)
            {
                Logger.Log(StringTable.Lookup(40716));
                return;
            }
            SelectedTinDataset = VM.SelectedTinDataset;
            if (SelectedTinDataset != null)
            {
                ExportTinToLandxml.ExportToLandXML(SelectedTinDataset);
            }
        }
        private void InsertLegend_Click(object sender, RoutedEventArgs e)
        {
            BeginBlockInserting?.Invoke(sender, new BeginBlockInsertingEventArgs(InsertLegendOption));
        }
        private void InsertLegend()
        {
            Document doc = IApp.DocumentManager.MdiActiveDocument;
            if (VM.SelectedTinDataset == null)
            {
                Logger.Log(StringTable.Lookup(40716));
                return;
            }
            SelectedTinDataset = VM.SelectedTinDataset;
            if (SelectedTinDataset != null)
            {
                var res = MSMUtils.GetBlockReference();
                // The legend is inserted for the TIN's drawing file, not for the dataset object
                // itself.
                ModelSpaceManager_CMD.InsertLegend(SelectedTinDataset.drawingFile);
            }
        }
        private void PackTin_Click(object sender, RoutedEventArgs e)
        {
            BeginBlockInserting?.Invoke(sender, new BeginBlockInsertingEventArgs(PackTinOption));
        }
        private void Pack_Tin()
        {
            Document doc = IApp.DocumentManager.MdiActiveDocument;
            if (VM.SelectedTinDataset == null)
            {
                Logger.Log(StringTable.Lookup(40716));
                return;
            }
            SelectedTinDataset = VM.SelectedTinDataset;
            if (SelectedTinDataset != null)
            {
                var res = MSMUtils.GetBlockReference();
                VM.SelectedTinDataset = SelectedTinDataset;
                TinManagerUtils.PackTin(SelectedTinDataset);
            }
        }
        /// <summary>
        /// Refills the list through the view model from the active document. It does not call
        /// refresh(), which reloads the datasets through TinCommands2 instead.
        /// </summary>
        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            Document doc = IApp.DocumentManager.MdiActiveDocument;
            SelectedTinDataset = VM.SelectedTinDataset;
            VM.FillTinsIntoCombo(doc);
        }

        /// <summary>
        /// Runs the conversion of old TINs with no selection check, because the call takes no
        /// dataset.
        /// </summary>
        private void UpgradeOldTin_click(object sender, RoutedEventArgs e)
        {
            ModelSpaceManager_CMD.ConvertOldTins();
        }

        private void ClipTin_Click(object sender, RoutedEventArgs e)
        {
            BeginBlockInserting?.Invoke(sender, new BeginBlockInsertingEventArgs(ClipTinOption));
        }
        private void ClipTin()
        {
            Document doc = IApp.DocumentManager.MdiActiveDocument;
            if (VM.SelectedTinDataset == null)
            {
                Logger.Log(StringTable.Lookup(40716));
                return;
            }
            SelectedTinDataset = VM.SelectedTinDataset;
            if (SelectedTinDataset != null)
            {
                MSMUtils.GetBlockReference();
                // Clipping works on the selected dataset. As with the other helpers, no statistics
                // or list refresh follows here.
                ModelSpaceManager_CMD.ClipTin(SelectedTinDataset);
            }
        }

        /// <summary>
        /// The button's Tag holds a drawing file name. The first dataset whose drawingFile matches
        /// it is zoomed to, using its statistics' XY range at z 0. For example, MinX 100, MinY 200,
        /// MaxX 500 and MaxY 800 give extents from (100,200,0) to (500,800,0). The empty option is
        /// ignored by BlkPalette_BeginBlockInserting, so the zoom itself runs directly and
        /// _insertOption is left unchanged.
        /// </summary>
        private void Zoom_Click(object sender, RoutedEventArgs e)
        {
            BeginBlockInserting?.Invoke(sender, new BeginBlockInsertingEventArgs(""));
            Document doc = IApp.DocumentManager.MdiActiveDocument;
            var btn = sender as Button;
            var dwgName = btn.Tag;
            List<TinDataset> tins = ModelSpaceManager_CMD.GetTinDatasets();
            var tinds = tins.Where(t => t.drawingFile == dwgName.ToString()).FirstOrDefault();
            if (tinds != null)
            {
                Point3d minPoint = new Point3d(tinds.Statistics.MinX, tinds.Statistics.MinY, 0.0);
                Point3d maxPoint = new Point3d(tinds.Statistics.MaxX, tinds.Statistics.MaxY, 0.0);
                Extents3d ext = new Extents3d(minPoint, maxPoint);
                MSMUtils.ZoomToExtents(doc.Editor, ext);
            }
        }

        /// <summary>
        /// Acts only while a deferred operation is pending. It clears the flag and unsubscribes
        /// before dispatching, so one deferral runs once even if more cancel events follow.
        /// </summary>
        private void Dwg_CommandCancelled(object sender, CommandEventArgs e)
        {
            Document doc = IApp.DocumentManager.MdiActiveDocument;
            if (_revitInsert)
            {
                _revitInsert = false;
                doc.CommandCancelled -= Dwg_CommandCancelled;
                ExecuteOperation();
            }
        }

        /// <summary>
        /// Entry point for every deferred operation. An empty or null option does nothing. With no
        /// active command, the mapped action runs at once. Otherwise the handler subscribes to
        /// CommandCancelled, sends a looked-up string to execute and returns. The operation then
        /// runs from Dwg_CommandCancelled.
        /// </summary>
        private void BlkPalette_BeginBlockInserting(object sender, BeginBlockInsertingEventArgs e)
        {
            if (string.IsNullOrEmpty(e.BlockName))
                return;

            Document doc = IApp.DocumentManager.MdiActiveDocument;
            _insertOption = e.BlockName;

            _asyncAction = CreateAsyncAction(e.BlockName);
            // The system variable is read by a looked-up name and converted to an int. Any value
            // above zero takes the deferred path.
            int activeCommands = Convert.ToInt32(IApp.GetSystemVariable(StringTable.Lookup(41187)));

            if (activeCommands > 0)
            {
                // While a wait is already pending, a further click only overwrites _insertOption.
                // For example, clicking Add Point and then Swap Edges before the cancel arrives
                // runs only Swap Edges.
                if (_revitInsert == false)
                {
                    _revitInsert = true;
                    doc.CommandCancelled += Dwg_CommandCancelled;
                    doc.SendStringToExecute(StringTable.Lookup(41206), true, false, false);
                }
                return;
            }

            _asyncAction?.Invoke();
        }

        /// <summary>
        /// Maps an option string to its operation method in the same order as ExecuteOperation. An
        /// unmatched string returns null, so the caller's null-conditional invoke does nothing.
        /// </summary>
        private Action CreateAsyncAction(string blockPath)
        {
            string option = blockPath;

            if (option == InsertLegendOption)
                return InsertLegend;
            if (option == RedefineTinOption)
                return RedefineTIN;
            if (option == AddPointOption)
                return AddPoint;
            if (option == AddBreaklineOption)
                return ADDBreakline;
            if (option == ClipTinOption)
                return ClipTin;
            if (option == PackTinOption)
                return Pack_Tin;
            if (option == RemoveElevationsOption)
                return RemoveElevations;
            if (option == RemovePointOption)
                return RemovePoint;
            if (option == RaiseLowerTinOption)
                return RaisandLowerTIN;
            if (option == DeleteTinOption)
                return DeleteTIN;
            if (option == SwapEdgesOption)
                return SwapEdges;
            if (option == ExtractPointsOption)
                return ExtractPoints;

            return null;
        }

        /// <summary>
        /// Dispatches the stored option after a deferral, using the same mapping as
        /// CreateAsyncAction. _insertOption is cleared whether or not a branch matched, so a stale
        /// option cannot run on a later cancel.
        /// </summary>
        private void ExecuteOperation()
        {
            if (!string.IsNullOrEmpty(_insertOption))
            {
                string option = _insertOption;

                if (option == InsertLegendOption)
                    InsertLegend();
                else if (option == RedefineTinOption)
                    RedefineTIN();
                else if (option == AddPointOption)
                    AddPoint();
                else if (option == AddBreaklineOption)
                    ADDBreakline();
                else if (option == ClipTinOption)
                    ClipTin();
                else if (option == PackTinOption)
                    Pack_Tin();
                else if (option == RemoveElevationsOption)
                    RemoveElevations();
                else if (option == RemovePointOption)
                    RemovePoint();
                else if (option == RaiseLowerTinOption)
                    RaisandLowerTIN();
                else if (option == DeleteTinOption)
                    DeleteTIN();
                else if (option == SwapEdgesOption)
                    SwapEdges();
                else if (option == ExtractPointsOption)
                    ExtractPoints();
            }
            _insertOption = null;
        }

        private void CreateTinFromPoints_Click(object sender, RoutedEventArgs e)
        {
            TopographyCommands.CreateTin();
        }
        private void CreateTinFromContours_Click(object sender, RoutedEventArgs e)
        {
            TopographyCommands.CreateTinWithOptions();
        }

        /// <summary>
        /// Opens the merge window modally. The dialog result is not used.
        /// </summary>
        private void MergeTins_Click(object sender, RoutedEventArgs e)
        {
            var mergeWin = new TinMergeWindow();
            var ret = mergeWin.ShowDialog();
        }

        private void ConvertToCylavioTin_Click(object sender, RoutedEventArgs e)
        {
            var res = MSMUtils.GetBlockReference();
            // The conversion is a static call on the view model type, so it does not depend on the
            // current selection.
            TinManager_VM.ConvertToCylavioTin();
        }

        /// <summary>
        /// Unlike most operations, this path does not log anything when no dataset is selected. It
        /// simply skips the delineation.
        /// </summary>
        private void DeliniateTinBoundary_Click(object sender, RoutedEventArgs e)
        {
            var res = MSMUtils.GetBlockReference();

            SelectedTinDataset = VM.SelectedTinDataset;

            Document doc = IApp.DocumentManager.MdiActiveDocument;

            if (SelectedTinDataset != null)
            {
                ModelSpaceManager_CMD.DeliniateTinBoundary(SelectedTinDataset);
            }
        }

        /// <summary>
        /// The selection is checked only as a guard. ExportGeotiff is called without being passed
        /// the selected dataset.
        /// </summary>
        private void ExportDEM_click(object sender, RoutedEventArgs e)
        {
            if (VM.SelectedTinDataset == null)
            {
                Logger.Log(StringTable.Lookup(40716));
                return;
            }
            else
            {
                ExchangeCommands.ExportGeotiff();
            }
        }

        private void ImportFromDEM_click(object sender, RoutedEventArgs e)
        {
            Document doc = IApp.DocumentManager.MdiActiveDocument;
            // The list is refilled after the import so that the new TIN appears.
            ExportTinToDem.ImportFromDEM();
            VM.FillTinsIntoCombo(doc);
        }

        private void ImportFromLandXML_click(object sender, RoutedEventArgs e)
        {
            Document doc = IApp.DocumentManager.MdiActiveDocument;
            TinCommands.ImportLandXmlToTin();
            VM.FillTinsIntoCombo(doc);
        }

        /// <summary>
        /// Per-row delete. It finds the dataset through the button's Tag in the same way as
        /// Zoom_Click, confirms with Yes/No, deletes it from the model, drops it from VM.TINS,
        /// selects the first one left and then refills the list from the document.
        /// </summary>
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            var doc = IApp.DocumentManager.MdiActiveDocument;

            var btn = sender as Button;
            var dwgName = btn.Tag;

            List<TinDataset> tins = ModelSpaceManager_CMD.GetTinDatasets();
            var tinds = tins.Where(t => t.drawingFile == dwgName.ToString()).FirstOrDefault();
            if (tinds != null)
            {
                if (MessageBox.Show(string.Concat(LanguageManager.GetString("TinManager.deleteConfirmation"), StringTable.Lookup(23816), tinds.Name, StringTable.Lookup(35589)), StringTable.Lookup(40856), MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
                    return;
                ModelSpaceManager_CMD.DeleteTinFromModel(tinds.drawingFile);
                VM.TINS.Remove(tinds);

                if (VM.TINS.Count > 0)
                    VM.SelectedTinDataset = VM.TINS.First();

                VM.FillTinsIntoCombo(doc);
            }
        }

        /// <summary>
        /// Runs directly, like the profile and projection handlers that follow, and passes the
        /// selected dataset to ModelSpaceManager_CMD.
        /// </summary>
        private void QuickCrossSection_click(object sender, RoutedEventArgs e)
        {
            Document doc = IApp.DocumentManager.MdiActiveDocument;

            if (VM.SelectedTinDataset == null)
            {
                Logger.Log(StringTable.Lookup(40716));
                return;
            }
            else
            {
                SelectedTinDataset = VM.SelectedTinDataset;

                if (SelectedTinDataset != null)
                {
                    var res = MSMUtils.GetBlockReference();
                    VM.SelectedTinDataset = SelectedTinDataset;
                    ModelSpaceManager_CMD.QuickCrossSection(SelectedTinDataset);
                }
            }
        }

        private void QuickProfile_click(object sender, RoutedEventArgs e)
        {
            Document doc = IApp.DocumentManager.MdiActiveDocument;

            if (VM.SelectedTinDataset == null)
            {
                Logger.Log(StringTable.Lookup(40716));
                return;
            }
            else
            {
                SelectedTinDataset = VM.SelectedTinDataset;

                if (SelectedTinDataset != null)
                {
                    var res2 = MSMUtils.GetBlockReference();
                    VM.SelectedTinDataset = SelectedTinDataset;
                    ModelSpaceManager_CMD.QuickProfile(SelectedTinDataset);
                }
            }
        }

        private void ProjectToTin_click(object sender, RoutedEventArgs e)
        {
            Document doc = IApp.DocumentManager.MdiActiveDocument;

            if (VM.SelectedTinDataset == null)
            {
                Logger.Log(StringTable.Lookup(40716));
                return;
            }
            else
            {
                SelectedTinDataset = VM.SelectedTinDataset;

                if (SelectedTinDataset != null)
                {
                    var res = MSMUtils.GetBlockReference();
                    VM.SelectedTinDataset = SelectedTinDataset;
                    ModelSpaceManager_CMD.ProjectToTin(SelectedTinDataset);
                }
            }
        }

        private void ElevatePoints_click(object sender, RoutedEventArgs e) => TopographyCommands.IdentifyTinSurface();

        private void Close_Click(object sender, RoutedEventArgs e) => Close();
        /// <summary>
        /// UseShellExecute lets the shell open the localized help target with its associated
        /// program, instead of needing an executable path.
        /// </summary>
        private void Help_Click(object sender, RoutedEventArgs e)
        {
            ProcessStartInfo si = new ProcessStartInfo();
            si.FileName = LanguageManager.GetString("Help.Tool-TopogTin");
            si.UseShellExecute = true;
            Process.Start(si);
        }
        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove works only while the left mouse button is down. Checking ChangedButton
            // keeps other buttons from calling it, since WPF throws in that case.
            if (e.ChangedButton == MouseButton.Left)
            {
                DragMove();
            }
        }
    }
}
