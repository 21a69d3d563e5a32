/*
 * Builds a coordinate-display user control. Its constructor reads its layout flags, precision and
 * format from integer resource constants, fills the precision and coordinate-system combo boxes,
 * and assembles a right-click menu. Checkable menu entries belong to a separate holder object
 * whose handlers react to toggles. Two plain entries call this control's own request and
 * document-coordinate-system methods. The constructor ends by choosing which coordinate labels and
 * table to show, then subscribing to the active document editor's point monitor, so OnPointMonitor
 * is wired only after every field and control above has been set up.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CYLAVIO.Models;
using LanlaZa.EditorInput;
using LanlaZa.ApplicationServices;

namespace CYLAVIO.Views.CRS_Views
{
    public partial class TrackCoord_Form : UserControl
    {
        private Panel hostPanel;
        private Button actionButton;
        private string titleText;
        /// <summary>
        /// Read once in the constructor from a resource flag, where any nonzero value counts as
        /// true, and passed to ApplyTableLayout for both the left and right tables.
        /// </summary>
        public bool showLatLong;
        /// <summary>
        /// Digits after the decimal point, taken from the precision combo box's selected item once
        /// that box has been filled.
        /// </summary>
        public int DecimalCount;
        public int llFormat;
        /// <summary>
        /// The constructor resets sPrj to null. Whether tPrj is non-null at the visibility check
        /// decides between showing the target-coordinate label and the single-coordinate label.
        /// </summary>
        public Models.Projection sPrj;
        public Models.Projection tPrj;

        public Models.UnitLANNODEX SourceLannodex;
        public Models.UnitLANNODEX TargetLannodex;
        public string tName;
        private ContextMenuStrip contextMenu;
        private System.ComponentModel.IContainer components = null;
        private ToolStripContainer toolStripContainer;
        private Button cancelButton;
        private GroupBox coordinateGroup;
        private ComboBox crsComboBox;
        private Label crsLabel;
        private ComboBox decimalsComboBox;
        private Label precisionLabel;
        private CheckBox linkCheckBox;
        private Button applyButton;
        private Panel coordPanel;
        private TableLayoutPanel leftLayout;
        private Label labelLonDegrees;
        private Label labelLatDegrees;
        private Label sourceZLabel;
        private Label sourceUnitLabel;
        private Label sourceFormatLabel;
        private Label sourceDatumLabel;
        private Label labelCoordText;
        private Label labelRawValue;
        private TableLayoutPanel rightLayout;
        private Label labelXValue;
        private Label labelYValue;
        private Label targetZLabel;
        private Label targetUnitLabel;
        private Label targetFormatLabel;
        private Label targetDatumLabel;
        private Label labelSecondValue;
        private Label labelThirdValue;
        private Label labelSingleCoord;
        private Label labelTargetCoord;
        private Label noCrsLabel;

        public TrackCoord_Form()
        {
            // The holder is only a local, but the CheckedChanged delegates below reference its
            // handlers, so it stays reachable as long as the menu items do.
            MenuItemHolder holder = new MenuItemHolder();
            holder.Owner = this;
            InitializeComponent();
            // Every flag in this constructor follows the same rule: an integer constant is read
            // and any nonzero value means on.
            showLatLong = Singletons.ResourceConstants.ReadInt32(36548) != 0;
            ApplyTableLayout(showLatLong, leftLayout);
            ApplyTableLayout(showLatLong, rightLayout);

            // Initialize the controls with their respective values.
            CrControl.AddComboItem(decimalsComboBox, Singletons.ResourceConstants.ReadInt32(36552));
            CrControl.AddComboItem(crsComboBox, Singletons.ResourceConstants.ReadInt32(36556));
            // Load the lat long format.
            llFormat = Singletons.ResourceConstants.ReadInt32(36560);
            // Load the number of digits after filling the combo items.
            DecimalCount = CrType.ToInt(decimalsComboBox.SelectedItem);

            sPrj = null;

            this.Controls.Add(coordPanel);

            contextMenu = new ContextMenuStrip();
            // Captions for the four top-level entries come from the string table. Only the first
            // two receive submenus.
            var item0 = new ToolStripMenuItem(Singletons.StringTable.ReadInternedString(58887));
            var item1 = new ToolStripMenuItem(Singletons.StringTable.ReadInternedString(58914));
            var item2 = new ToolStripMenuItem(Singletons.StringTable.ReadInternedString(58024));
            var item3 = new ToolStripMenuItem(Singletons.StringTable.ReadInternedString(58955));

            holder.ItemExtra = new ToolStripMenuItem(Singletons.StringTable.ReadInternedString(58990));
            // Each checkable item takes its initial state from a resource flag before any handler
            // is attached.
            holder.ItemExtra.Checked = Singletons.ResourceConstants.ReadInt32(36564) != 0;
            holder.ItemDefault = new ToolStripMenuItem(Singletons.StringTable.ReadInternedString(58086));
            holder.ItemDefault.Checked = Singletons.ResourceConstants.ReadInt32(36568) != 0;
            // Handlers are attached after Checked is assigned, so the initial values do not raise
            // CheckedChanged into the holder. Subscribing earlier would fire them during
            // construction.
            holder.ItemExtra.CheckedChanged += new EventHandler(holder.OnExtraItemClick);
            holder.ItemDefault.CheckedChanged += new EventHandler(holder.OnDefaultItemClick);
            item0.DropDownItems.Add(holder.ItemExtra);
            item0.DropDownItems.Add(holder.ItemDefault);

            holder.ItemFirst = new ToolStripMenuItem(Singletons.StringTable.ReadInternedString(24620));
            holder.ItemFirst.Checked = Singletons.ResourceConstants.ReadInt32(36572) != 0;
            holder.ItemSecond = new ToolStripMenuItem(Singletons.StringTable.ReadInternedString(29082));
            holder.ItemSecond.Checked = Singletons.ResourceConstants.ReadInt32(36576) != 0;
            holder.ItemThird = new ToolStripMenuItem(Singletons.StringTable.ReadInternedString(58189));
            holder.ItemThird.Checked = Singletons.ResourceConstants.ReadInt32(36580) != 0;
            holder.ItemFourth = new ToolStripMenuItem(Singletons.StringTable.ReadInternedString(58192));
            holder.ItemFourth.Checked = Singletons.ResourceConstants.ReadInt32(36584) != 0;
            holder.ItemFifth = new ToolStripMenuItem(Singletons.StringTable.ReadInternedString(58195));
            holder.ItemFifth.Checked = Singletons.ResourceConstants.ReadInt32(36588) != 0;
            // The five submenu items of item1 follow the same order: first initialised, then
            // wired.
            holder.ItemFirst.CheckedChanged += new EventHandler(holder.OnFirstItemClick);
            holder.ItemSecond.CheckedChanged += new EventHandler(holder.OnSecondItemClick);
            holder.ItemThird.CheckedChanged += new EventHandler(holder.OnThirdItemClick);
            holder.ItemFourth.CheckedChanged += new EventHandler(holder.OnFourthItemClick);
            holder.ItemFifth.CheckedChanged += new EventHandler(holder.OnFifthItemClick);
            item1.DropDownItems.Add(holder.ItemFirst);
            item1.DropDownItems.Add(holder.ItemSecond);
            item1.DropDownItems.Add(holder.ItemThird);
            item1.DropDownItems.Add(holder.ItemFourth);
            item1.DropDownItems.Add(holder.ItemFifth);

            contextMenu.Items.Add(item0);
            contextMenu.Items.Add(item1);
            contextMenu.Items.Add(item2);
            contextMenu.Items.Add(item3);
            // The third and fourth entries are plain commands routed to methods of this control
            // rather than to the holder.
            item2.Click += new EventHandler(HandleCoordinateRequest);
            item3.Click += new EventHandler(LoadCurrentDocumentCrs);

            // Attaching the strip to the control itself makes it the control's right-click menu.
            this.ContextMenuStrip = contextMenu;

            // Hide the target coordinate ui if not needed.
            if (tPrj != null)
            {
                labelTargetCoord.Visible = Singletons.ResourceConstants.ReadInt32(36592) != 0;
                rightLayout.Visible = Singletons.ResourceConstants.ReadInt32(36596) != 0;
            }
            else
            {
                labelSingleCoord.Visible = Singletons.ResourceConstants.ReadInt32(36600) != 0;
                rightLayout.Visible = Singletons.ResourceConstants.ReadInt32(36604) != 0;
            }

            // Only the editor of the document active at construction time is subscribed, so point
            // monitoring stays tied to that document even if another one becomes active later.
            LanlaZa.EditorInput.Editor editor = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
            editor.PointMonitor += new LanlaZa.EditorInput.PointMonitorEventHandler(this.OnPointMonitor);
        }
    }
}
