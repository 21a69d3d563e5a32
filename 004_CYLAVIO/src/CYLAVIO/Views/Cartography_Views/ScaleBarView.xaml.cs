/*
 * A WPF window that collects the settings of a map scale bar and then either draws it, replacing
 * an existing bar when one is being edited, or only records the choice. It has three constructors:
 * one for a new bar, one for select-only use with an optional view model passed in, and one that
 * starts from an existing bar's values. Each constructor fills the captions, binds the two combo
 * boxes to the view model's lists, sets the DataContext and gives the view model a Close action.
 * The validation handlers switch the OK button on or off. The OK handler closes the window and may
 * erase and re-insert block geometry in the active drawing. The viewport button sets the view
 * model's scale from a viewport the user picks.
 */
using System.Linq;
using LanlaZa.ApplicationServices;
using Singletons;
using Teigha.DatabaseServices;

namespace CYLAVIO.Views.Cartography_Views
{
    /// <summary>
    /// Interaction logic for ScaleBarView.xaml
    /// </summary>
    public partial class ScaleBarView : System.Windows.Window
    {
        /// <summary>
        /// The view model is shared by every handler. Bindings write the user's entries into it,
        /// and the OK and viewport handlers read and change it directly.
        /// </summary>
        public ViewModels.Cartography_VMs.ScaleBarVM vm;

        /// <summary>
        /// Used for a new bar. The view model starts on the first location and the first unit.
        /// First() throws if either list is empty.
        /// </summary>
        public ScaleBarView()
        {
            InitializeComponent();
            vm = new ViewModels.Cartography_VMs.ScaleBarVM();

            // Every caption is fetched from the string table by id and passed through
            // SlotHolder076.FormatValue. All three constructors repeat the same set.
            this.Title = SlotHolder076.FormatValue(StringTable.ReadInternedString(66281));
            OkButton.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(33642));
            CloseButton.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(33653));
            HeaderLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(66298));
            FirstTickLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(66313));
            SecondTickLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(66328));
            ThirdLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(66343));
            UnitsLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(66358));
            StyleLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(42401));
            PositionLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(51146));

            this.LocationsComboBox.ItemsSource = vm.locations;
            this.UnitsComboBox.ItemsSource = vm.units;
            vm.selectedLocation = vm.locations.First();
            vm.selectedUnit = vm.units.First();
            vm.selectedLength = ResourceConstants.ReadDouble(39580);
            // DataContext is assigned after the view model's values are set, so the bindings pick
            // up the finished values when they attach.
            this.DataContext = vm;

            // A Close action already on the view model is kept; otherwise the view model closes
            // this window.
            if (vm.Close == null)
            {
                vm.Close = this.Close;
            }
        }

        /// <summary>
        /// Select-only use. A passed-in view model is reused, or a new one is made when it is null.
        /// JustSelect is set in both cases, so a reused model takes the mode passed here. The
        /// selections are not seeded, so a reused model keeps its own.
        /// </summary>
        public ScaleBarView(bool justSelect, ViewModels.Cartography_VMs.ScaleBarVM sbVm)
        {
            InitializeComponent();
            vm = sbVm == null ? new ViewModels.Cartography_VMs.ScaleBarVM(justSelect) : sbVm;
            vm.JustSelect = justSelect;

            this.Title = SlotHolder076.FormatValue(StringTable.ReadInternedString(66281));
            OkButton.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(33642));
            CloseButton.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(33653));
            HeaderLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(66298));
            FirstTickLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(66313));
            SecondTickLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(66328));
            ThirdLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(66343));
            UnitsLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(66358));
            StyleLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(42401));

            // The visibility of the position label, the third text box and the viewport button
            // comes from resource constants cast to the Visibility enum, so this dialog can show a
            // different set of controls from the other constructors.
            this.PositionLabel.Visibility = (System.Windows.Visibility)ResourceConstants.ReadInt32(39588);
            this.TertiaryTextBox.Visibility = (System.Windows.Visibility)ResourceConstants.ReadInt32(39592);
            this.ScaleFromViewportButton.Visibility = (System.Windows.Visibility)ResourceConstants.ReadInt32(39596);

            PositionLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(51146));

            this.LocationsComboBox.ItemsSource = vm.locations;
            this.UnitsComboBox.ItemsSource = vm.units;
            this.DataContext = vm;

            if (vm.Close == null)
            {
                vm.Close = this.Close;
            }
        }

        /// <summary>
        /// Used to edit an existing bar. The id of the bar and all of its settings go into the view
        /// model's constructor. The id later decides whether OK replaces the old bar.
        /// </summary>
        public ScaleBarView(Teigha.DatabaseServices.ObjectId id, bool isToBeModified, string styleName, int nDiv, int nSDiv, double len, string units, string pos, double scale, double TH)
        {
            InitializeComponent();
            this.vm = new ViewModels.Cartography_VMs.ScaleBarVM(id, isToBeModified, styleName, nDiv, nSDiv, len, units, pos, scale, TH);

            this.Title = SlotHolder076.FormatValue(StringTable.ReadInternedString(66281));
            OkButton.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(33642));
            CloseButton.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(33653));
            HeaderLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(66298));
            FirstTickLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(66313));
            SecondTickLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(66328));
            ThirdLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(66343));
            UnitsLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(66358));
            StyleLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(42401));
            PositionLabel.Content = SlotHolder076.FormatValue(StringTable.ReadInternedString(51146));

            this.LocationsComboBox.ItemsSource = vm.locations;
            this.UnitsComboBox.ItemsSource = vm.units;
            // Length and the two division counts are also written onto the view model's fields
            // after construction.
            vm.selectedLength = len;
            vm.nSubSegment = nSDiv;
            vm.nSegment= nDiv;
            vm.selectedLength = len;
            this.DataContext = vm;

            if (vm.Close == null)
            {
                vm.Close = this.Close;
            }
        }

        /// <summary>
        /// Closes without setting SelectBtnClicked and without drawing.
        /// </summary>
        private void click_close(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// OK starts from one constant's state. Each control with a validation error then
        /// overwrites it with its own constant, in the order Primary, Secondary, Tertiary,
        /// FirstUpDown, SecondUpDown. The last erroring control wins. For example, with errors in
        /// Secondary and SecondUpDown, constant 39520 decides.
        /// </summary>
        private void TxtNumber_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            this.OkButton.IsEnabled = ResourceConstants.ReadInt32(39500) != 0;

            if (System.Windows.Controls.Validation.GetHasError(this.PrimaryTextBox))
            {
                this.OkButton.IsEnabled = ResourceConstants.ReadInt32(39504) != 0;
            }

            if (System.Windows.Controls.Validation.GetHasError(this.SecondaryTextBox))
            {
                this.OkButton.IsEnabled = ResourceConstants.ReadInt32(39508) != 0;
            }

            if (System.Windows.Controls.Validation.GetHasError(this.TertiaryTextBox))
            {
                this.OkButton.IsEnabled = ResourceConstants.ReadInt32(39512) != 0;
            }

            if (System.Windows.Controls.Validation.GetHasError(this.FirstUpDown))
            {
                this.OkButton.IsEnabled = ResourceConstants.ReadInt32(39516) != 0;
            }

            if (System.Windows.Controls.Validation.GetHasError(this.SecondUpDown))
            {
                this.OkButton.IsEnabled = ResourceConstants.ReadInt32(39520) != 0;
            }
        }

        /// <summary>
        /// The window is closed through vm.Close before anything is drawn, and SelectBtnClicked is
        /// recorded even in select-only use.
        /// </summary>
        private void getDialogueResult_Click(object sender, System.EventArgs e)
        {
            if (this.vm.Close != null)
            {
                this.vm.Close();
            }
            this.vm.SelectBtnClicked = ResourceConstants.ReadInt32(39524) != 0;
            // Outside the select-only use the bar is drawn; a bar being modified is replaced by
            // the new one at its place.
            if (!this.vm.JustSelect)
            {
                // A non-null Id means a bar is being edited. The id is opened for write as a
                // BlockReference; the cast throws if it is some other entity.
                if (!this.vm.Id.IsNull)
                {
                    Teigha.DatabaseServices.Database db = Application.DocumentManager.MdiActiveDocument.Database;
                    using (Teigha.DatabaseServices.Transaction tr = db.TransactionManager.StartTransaction())
                    {
                        var old = (Teigha.DatabaseServices.BlockReference)tr.GetObject(this.vm.Id, Teigha.DatabaseServices.OpenMode.ForWrite);
                        // The old position is kept and flagged so that the new bar is inserted at
                        // the same point. The old bar is erased and committed before the
                        // insertion.
                        this.vm.InsertionCoordinates = old.Position;
                        this.vm.HasInsertionPoint = true;
                        old.Erase();
                        tr.Commit();
                    }
                }
                // The new bar is built from the view model's current values.
                SymbolPlacer.InsertScaleBar(this.vm, out System.Collections.Generic.List<Teigha.DatabaseServices.Entity> entities);
            }
        }

        /// <summary>
        /// Restyles a combo box only when its item count is above a constant. The toggle button and
        /// its border are looked up by names taken from the string table in the nested control
        /// templates.
        /// </summary>
        private void ComboBox_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.ComboBox comboBox = sender as System.Windows.Controls.ComboBox;
            if (comboBox.Items.Count > ResourceConstants.ReadInt32(39528))
            {
                System.Windows.Controls.Primitives.ToggleButton button = comboBox.Template.FindName(StringTable.ReadInternedString(33186), comboBox) as System.Windows.Controls.Primitives.ToggleButton;
                System.Windows.Controls.Border border = button.Template.FindName(StringTable.ReadInternedString(33211), button) as System.Windows.Controls.Border;
                border.BorderBrush = SolidBrushFactory.CreateBrush(LightGrayMediaColourProvider.GetValue());
                border.Background = SolidBrushFactory.CreateBrush(WhiteMediaColourProvider.GetValue());
            }
        }

        /// <summary>
        /// This follows the same overwrite pattern as TxtNumber_TextChanged, but only
        /// PrimaryTextBox and the two up-down controls are checked, each with its own constant.
        /// </summary>
        private void TxtNumber_TickChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            Xceed.Wpf.Toolkit.ByteUpDown txt = sender as Xceed.Wpf.Toolkit.ByteUpDown;

            this.OkButton.IsEnabled = ResourceConstants.ReadInt32(39532) != 0;

            if (System.Windows.Controls.Validation.GetHasError(this.PrimaryTextBox))
            {
                this.OkButton.IsEnabled = ResourceConstants.ReadInt32(39536) != 0;
            }

            if (System.Windows.Controls.Validation.GetHasError(this.FirstUpDown))
            {
                this.OkButton.IsEnabled = ResourceConstants.ReadInt32(39540) != 0;
            }

            if (System.Windows.Controls.Validation.GetHasError(this.SecondUpDown))
            {
                this.OkButton.IsEnabled = ResourceConstants.ReadInt32(39544) != 0;
            }
        }

        /// <summary>
        /// Lets the user pick a viewport in the drawing and takes the scale bar's scale from it.
        /// </summary>
        private void ScaleFromViewPort_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            LanlaZa.EditorInput.Editor ed = doc.Editor;
            Teigha.DatabaseServices.Database db = doc.Database;
            // StartUserInteraction gives the editor control over this window while the user picks,
            // and the returned object hands it back when disposed.
            LanlaZa.EditorInput.EditorUserInteraction entityInter = ed.StartUserInteraction(this);

            try
            {
                LanlaZa.EditorInput.PromptEntityOptions promptEntityOptions = new LanlaZa.EditorInput.PromptEntityOptions(StringTable.ReadInternedString(65323));
                promptEntityOptions.SetRejectMessage(StringTable.ReadInternedString(65358));
                // Only Viewport entities can be picked. The second argument, read from a constant,
                // sets how classes derived from Viewport are treated.
                promptEntityOptions.AddAllowedClass(typeof(Teigha.DatabaseServices.Viewport), ResourceConstants.ReadInt32(39548) != 0);

                // GetEntity runs while the dialog is hidden by StartUserInteraction, so the user
                // can pick in the drawing; any status other than OK stops here.
                var entityResult = ed.GetEntity(promptEntityOptions);
                if (entityResult.Status != LanlaZa.EditorInput.PromptStatus.OK)
                    return;

                var id = entityResult.ObjectId;
                using (var tr = db.TransactionManager.StartTransaction())
                {
                    Teigha.DatabaseServices.Viewport viewport =
                            (Teigha.DatabaseServices.Viewport)tr.GetObject(id, Teigha.DatabaseServices.OpenMode.ForRead);

                    var viewCenter = viewport.CenterPoint;
                    var height = viewport.Height;
                    var width = viewport.Width;
                    var viewHeight = viewport.ViewHeight;
                    // Scale is model height over paper height. For example, a ViewHeight of 500
                    // shown in a viewport 5 high gives a scale of 100. A viewport of height zero
                    // yields infinity or NaN here.
                    vm.scale = viewHeight / height;
                    tr.Commit();
                }

                entityInter.Dispose();
            }
            finally
            {
                // The finally block also runs on the early return after a cancelled pick, so user
                // interaction is always ended.
                if (entityInter != null) entityInter.Dispose();
            }
        }
    }
}
