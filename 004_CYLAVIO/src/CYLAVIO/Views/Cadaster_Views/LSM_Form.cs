using CYLAVIO.Models;
using CYLAVIO.Models.Cadaster;
using Singletons;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CYLAVIO.Views.Cadaster_Views
{
    public partial class LSM_Form : UserControl
    {
        private List<Lot> _allLots;
        private BindingSource _bindingSource;
        private bool _showUtilized = false;
        private bool _isWatching = false;
        private string _selectedAreaFT = "";

        /// <summary>
        /// Builds the panel: it picks the button icons and grid colours for the active theme, wires
        /// the grid events and loads the lot list. The double-click handlers below select, zoom
        /// and highlight in the document active when the click happens, whose lots the list shows.
        /// </summary>
        public LSM_Form()
        {
            LanlaZa.ApplicationServices.Document activeDocument = null;

            InitializeComponent();

            // Set tooltips
            ToolTip buttonTooltip = new ToolTip();
            buttonTooltip.SetToolTip(buttonRefresh, "Refresh list of utilized lots from Land Subdivision Module");

            ToolTip showTooltip = new ToolTip();
            showTooltip.SetToolTip(buttonShowUtilized, "Show lots that are already occupied");

            ToolTip zoomSelectedTooltip = new ToolTip();
            zoomSelectedTooltip.SetToolTip(buttonZoomSelected, "Zoom to lot(s) selected in the drawing");

            ToolTip reloadTooltip = new ToolTip();
            reloadTooltip.SetToolTip(buttonReload, "Reload lot list");

            ToolTip menuTooltip = new ToolTip();
            menuTooltip.SetToolTip(buttonMenu, "Open menu");

            ToolTip addSelectedTooltip = new ToolTip();
            addSelectedTooltip.SetToolTip(buttonAddSelected, "Add selected lots");

            ToolTip zoomTooltip = new ToolTip();
            zoomTooltip.SetToolTip(buttonZoomAll, "Zoom to all lots");

            // Set button color theme
            Theme theme = new Theme();
            var color = Core.Core.ActiveTheme;
            // Only the exact string "Dark Theme" gets the black icon set and the swapped primary
            // and secondary colours. Any other theme value falls through to the light set.
            if (color.Equals("Dark Theme"))
            {
                theme = new Theme(Theme.PrimaryColor, Theme.SecondaryColor, Theme.ContrastColor);

                buttonRefresh.BackgroundImage = Properties.Resources.vanish_icon_32_black;
                buttonRefresh.BackgroundImageLayout = ImageLayout.Zoom;

                buttonAddSelected.BackgroundImage = Properties.Resources.survey_icon_32_black;
                buttonAddSelected.BackgroundImageLayout = ImageLayout.Zoom;

                buttonZoomSelected.BackgroundImage = Properties.Resources.tools_icon_32_black;
                buttonZoomSelected.BackgroundImageLayout = ImageLayout.Zoom;

                buttonZoomAll.BackgroundImage = Properties.Resources.search_properties_icon_32_black;
                buttonZoomAll.BackgroundImageLayout = ImageLayout.Zoom;

                buttonShowUtilized.BackgroundImage = Properties.Resources.exchange_normal_black_light;
                buttonShowUtilized.BackgroundImageLayout = ImageLayout.Zoom;

                buttonMenu.BackgroundImage = Properties.Resources.settings_icon_32_black;
                buttonMenu.BackgroundImageLayout = ImageLayout.Zoom;

                buttonReload.BackgroundImage = Properties.Resources.copy_fill_down_icon_32_black;
                buttonReload.BackgroundImageLayout = ImageLayout.Zoom;
            }
            else
            {
                theme = new Theme(Theme.SecondaryColor, Theme.PrimaryColor, Theme.ContrastColor);

                buttonRefresh.BackgroundImage = Properties.Resources.vanish_icon_32;
                buttonRefresh.BackgroundImageLayout = ImageLayout.Zoom;

                buttonAddSelected.BackgroundImage = Properties.Resources.survey_icon_32;
                buttonAddSelected.BackgroundImageLayout = ImageLayout.Zoom;

                buttonZoomSelected.BackgroundImage = Properties.Resources.tools_icon_32;
                buttonZoomSelected.BackgroundImageLayout = ImageLayout.Zoom;

                buttonZoomAll.BackgroundImage = Properties.Resources.search_properties_icon_32;
                buttonZoomAll.BackgroundImageLayout = ImageLayout.Zoom;

                buttonShowUtilized.BackgroundImage = Properties.Resources.exchange_normal;
                buttonShowUtilized.BackgroundImageLayout = ImageLayout.Zoom;

                buttonMenu.BackgroundImage = Properties.Resources.settings_icon_32;
                buttonMenu.BackgroundImageLayout = ImageLayout.Zoom;

                buttonReload.BackgroundImage = Properties.Resources.copy_fill_down_icon_32;
                buttonReload.BackgroundImageLayout = ImageLayout.Zoom;
            }

            // Using theme
            this.BackColor = Theme.SecondaryColor;
            dataView.BackgroundColor = theme.BackColor;
            dataView.GridColor = theme.ForeColor;
            dataView.DefaultCellStyle.BackColor = theme.BackColor;
            dataView.DefaultCellStyle.ForeColor = theme.ForeColor;

            // Events
            dataView.KeyDown += new KeyEventHandler(DataGridView_KeyDown);

            activeDocument = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            var (projection, unitLANNODEX) = Models.MapUtils.GetProjectionWithUnit(activeDocument);
            // This is the property name under which edited areas are written back, for example
            // "Area " followed by the unit's text. It must match the name AddLot is given in
            // ButtonAddSelected_Click, or edits go to a different property than the one created.
            _selectedAreaFT = string.Concat("Area ", unitLANNODEX.ToString());

            // Header Text
            dataView.Columns[1].HeaderText = string.Concat("Lot Area (", unitLANNODEX.ToString(), ")");

            dataView.RowPostPaint += new DataGridViewRowPostPaintEventHandler(DataGridView_RowsPostPaint);

            dataView.CellFormatting += new DataGridViewCellFormattingEventHandler(dataView_CellFormatting);

            dataView.CellMouseDoubleClick += (sender, e) =>
            {
                int rowIdx = e.RowIndex;
                if (rowIdx >= 0 && rowIdx < dataView.Rows.Count)
                {
                    DataGridViewRow rowSelected = dataView.Rows[rowIdx];
                    if (rowSelected != null)
                    {
                        // "oid" is a column generated by data binding from the Lot property
                        // of the same name. It exists only after refreshView has set the
                        // DataSource.
                        Teigha.DatabaseServices.ObjectId objectId = (Teigha.DatabaseServices.ObjectId)rowSelected.Cells["oid"].Value;
                        Teigha.DatabaseServices.ObjectId[] selection = new Teigha.DatabaseServices.ObjectId[] { objectId };
                        try
                        {
                            // Order matters: the implied selection is set first, then the lot is
                            // zoomed into view with a 1.5 factor, then it is highlighted.
                            LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.SetImpliedSelection(selection);
                            LSMQueriesHelper.ZoomToLot(objectId, 1.5);
                            LSMQueriesHelper.HighlightLot(objectId);
                        }
                        catch (Teigha.Runtime.Exception)
                        {
                            // A CAD runtime failure while selecting or zooming resets the cutter
                            // state rather than leaving the panel half-updated.
                            PolylineCutter.Reset();
                        }
                    }
                }
            };

            // The same select, zoom and highlight action as above. This one ignores double-clicks
            // on headers, where the row or column index is negative.
            dataView.CellDoubleClick += (sender, e) =>
            {
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                {
                    DataGridViewRow rowSelected = dataView.Rows[e.RowIndex];
                    if (rowSelected != null)
                    {
                        Teigha.DatabaseServices.ObjectId objectId = (Teigha.DatabaseServices.ObjectId)rowSelected.Cells["oid"].Value;
                        Teigha.DatabaseServices.ObjectId[] selection = new Teigha.DatabaseServices.ObjectId[] { objectId };
                        try
                        {
                            LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.SetImpliedSelection(selection);
                            LSMQueriesHelper.ZoomToLot(objectId, 1.5);
                            LSMQueriesHelper.HighlightLot(objectId);
                        }
                        catch (Teigha.Runtime.Exception)
                        {
                            PolylineCutter.Reset();
                        }
                    }
                }
            };

            dataView.CellEndEdit += new DataGridViewCellEventHandler(dataView_CellEndEdit);

            Resize += new EventHandler(UserControl_Resized);

            dataView.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    // Enter is marked handled so the grid does not move the current cell down a
                    // row when an edit is committed.
                    e.Handled = true;
                }
            };

            dataView.KeyDown += DataGridView_KeyDown;

            refreshView();
        }
        /// <summary>
        /// The data panel is kept 105 pixels shorter than the control. That leaves room for the
        /// label and for the header panel, which starts at y 50 and is 52 high, ending at 102.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.Size = new Size(this.Width, this.Height);
            panelData.Height = this.Height - 105;
        }
        void UserControl_Resized(object sender, EventArgs e)
        {
            panelData.Height = this.Height - 105;
        }
        public void setAreaHeader(string s)
        {
            dataView.Columns[1].HeaderText = s;
        }

        private void DataGridView_RowsPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            var grid = sender as DataGridView;
            // RowIndex is zero-based, so row headers show 1, 2, 3 and so on. The number is redrawn
            // on every paint, so it always follows the current display order.
            int rowNumber = e.RowIndex + 1;
            string rowIdx = rowNumber.ToString();

            // Set text alignment to center both horizontally and vertically
            StringFormat centerFormat = new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };

            // Define the area where the row header will be drawn
            var centerRect = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, grid.RowHeadersWidth, e.RowBounds.Height);

            e.Graphics.DrawString(rowIdx, this.Font, Brushes.Black, centerRect, centerFormat);
        }
        /// <summary>
        /// Reloads the lots from the cutter and rebinds the grid. Rebinding creates new rows, so
        /// any duplicate highlighting has to be applied again afterwards.
        /// </summary>
        public void refreshView()
        {
            dataView.Rows.Clear();
            List<Lot> lotLSM = PolylineCutter.LoadLotList();
            BindingList<Lot> bindingList = new BindingList<Lot>(lotLSM);
            dataView.DataSource = bindingList;
            dataView.MultiSelect = true;

            // The two designer columns are tied to Lot properties by name. Binding then adds a
            // column for every other public Lot property, and the loop below hides all of those
            // beyond the first two.
            dataView.Columns["SID"].DataPropertyName = "lotID";
            dataView.Columns["five"].DataPropertyName = "area";
            for (int i = 2; i < dataView.Columns.Count; i++)
            {
                dataView.Columns[i].Visible = false;
            }
            int utilizedCount = 0;
            if (_showUtilized)
            {
                buttonShowUtilized.BackColor = Theme.HighlightColor;
                // Highlighting is applied again after the rebind, because the new rows start with
                // default colours.
                utilizedCount = ShowUtilized();
            }
            // The count in brackets is the number of rows whose ID repeats one seen earlier. It is
            // left out when that number is zero.
            _labelLSM.Text = string.Concat("LOTS in LSM: ",
                                           lotLSM.Count.ToString(),
                                           utilizedCount > 0 ? string.Concat(" (", utilizedCount.ToString(), ")") : "");
        }

        private void ButtonRefresh_Click(object sender, EventArgs e)
        {
            // Runs the admin check before the utilized lots are refreshed.
            Auth.Auth.IsUserAdmin();
            LSMQueriesHelper.RefreshUtilizedLots();
            refreshView();
        }

        #region Context Menu
        private void ExportToGeoJsonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dataView.SelectedRows.Count > 0)
            {
                // Whole-row selection exports each selected row once.
                foreach (DataGridViewRow row in dataView.SelectedRows)
                {
                    int rowIndex = row.Index;
                    Lot lot = dataView.Rows[rowIndex].DataBoundItem as Lot;
                    LSMQueriesHelper.ExportLotToGeoJson(lot.oid);
                }
            }
            else
            {
                // With only cells selected, only the cells in the current cell's column are
                // counted, so each row is exported at most once. For example, two cells selected
                // in the same row yield a single export.
                int columnIndex = dataView.CurrentCell.ColumnIndex;
                foreach (DataGridViewCell cell in dataView.SelectedCells)
                {
                    if (cell.ColumnIndex == columnIndex)
                    {
                        int rowIndex = cell.RowIndex;
                        Lot lot = dataView.Rows[rowIndex].DataBoundItem as Lot;
                        LSMQueriesHelper.ExportLotToGeoJson(lot.oid);
                    }
                }
            }
            // Rebinds after export so the grid reflects any changes the export made to the lot
            // list.
            refreshView();
        }
        private void ExportToKmlToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dataView.SelectedRows.Count > 0)
            {
                foreach (DataGridViewRow row in dataView.SelectedRows)
                {
                    int rowIndex = row.Index;
                    Lot lot = dataView.Rows[rowIndex].DataBoundItem as Lot;
                    LSMQueriesHelper.ExportLotToKml(lot.oid);
                }
            }
            else
            {
                // Same one-cell-per-row rule as the GeoJSON export.
                int columnIndex = dataView.CurrentCell.ColumnIndex;
                foreach (DataGridViewCell cell in dataView.SelectedCells)
                {
                    if (cell.ColumnIndex == columnIndex)
                    {
                        int rowIndex = cell.RowIndex;
                        Lot lot = dataView.Rows[rowIndex].DataBoundItem as Lot;
                        LSMQueriesHelper.ExportLotToKml(lot.oid);
                    }
                }
            }
            refreshView();
        }
        /// <summary>
        /// Acts on the first selected row, or else on the row of the first selected cell. When
        /// nothing is selected it does nothing.
        /// </summary>
        private void ButtonShowLotInfo_Click(object sender, EventArgs e)
        {
            Lot lot = null;

            if (dataView.SelectedRows.Count > 0)
            {
                // Handle row selection
                DataGridViewRow selectedRow = dataView.SelectedRows[0];
                if (selectedRow != null)
                    lot = selectedRow.DataBoundItem as Lot;
            }
            else if (dataView.SelectedCells.Count > 0)
            {
                // Handle cell selection
                DataGridViewCell selectedCell = dataView.SelectedCells[0];
                if (selectedCell != null)
                {
                    DataGridViewRow row = dataView.Rows[selectedCell.RowIndex];
                    if (row != null)
                        lot = row.DataBoundItem as Lot;
                }
            }

            if (lot != null)
            {
                Auth.Auth.IsUserAdmin();
                Teigha.DatabaseServices.ObjectId objectId = lot.oid;
                LSMQueriesHelper.ShowLotInfo(objectId);
            }
        }
        #endregion

        private void ButtonAddSelected_Click(object sender, EventArgs e)
        {
            LanlaZa.ApplicationServices.Document doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            LanlaZa.EditorInput.Editor ed = doc.Editor;
            Auth.Auth.IsUserAdmin();

            // The list is loaded before prompting so that lots already registered can be
            // recognised.
            List<Lot> lots = PolylineCutter.LoadLotList();
            LanlaZa.EditorInput.SelectionSet selectionSet = LSMQueriesHelper.SelectObjects("\nSelect lots to add: ");
            // A null selection set means the prompt produced no selection, and nothing is added.
            if (selectionSet == null) return;

            var (projection, unitLANNODEX) = Models.MapUtils.GetProjectionWithUnit(doc);
            foreach (LanlaZa.EditorInput.SelectedObject selectedObject in selectionSet)
            {
                if (LSMQueriesHelper.IsLotBoundary(selectedObject.ObjectId))
                {
                    // A lot already present in the list is skipped, so selecting it again never
                    // creates a duplicate entry.
                    Lot lot = lots.Where(l => l.oid == selectedObject.ObjectId).FirstOrDefault();
                    if (lot == null)
                    {
                        // The property name built here must stay identical to _selectedAreaFT so
                        // that later edits update the same property.
                        LSMQueriesHelper.AddLot(selectedObject.ObjectId, string.Concat("Area ", unitLANNODEX.ToString()), "");
                    }
                }
                else
                {
                    ed.WriteMessage("\nSelected object is not a valid lot boundary.");
                }
            }
            refreshView();
        }
        private void ButtonZoomSelected_Click(object sender, EventArgs e)
        {
            LanlaZa.ApplicationServices.Document doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            LanlaZa.EditorInput.Editor ed = doc.Editor;
            List<Lot> lots = PolylineCutter.LoadLotList();
            Auth.Auth.IsUserAdmin();

            Teigha.DatabaseServices.ObjectId pickedId = LSMQueriesHelper.PickEntity("\nSelect a lot: ");
            // A Null id means no entity was picked.
            if (pickedId != Teigha.DatabaseServices.ObjectId.Null)
            {
                Lot lot = lots.Where(l => l.oid == pickedId).FirstOrDefault();
                int rowIndex = -1;
                if (lot == null)
                {
                    ed.WriteMessage("\nThe selected object is not a lot in the list.");
                    ed.Regen();
                }
                else
                {
                    foreach (DataGridViewRow row in dataView.Rows)
                    {
                        // Ids are compared as strings because the cell holds a boxed value.
                        if (row.Cells["oid"].Value.ToString() == lot.oid.ToString())
                        {
                            rowIndex = row.Index;
                            break;
                        }
                    }
                    if (rowIndex != -1)
                    {
                        dataView.Rows[rowIndex].Selected = true;
                        // Scrolls the matching row to the top so it is visible even when it is far
                        // down the list.
                        dataView.FirstDisplayedScrollingRowIndex = rowIndex;
                    }
                }
            }
        }
        private void ButtonMenu_Click(object sender, EventArgs e)
        {
            LSM_Settings_View lsmSettingsView = new LSM_Settings_View();
            bool? dialogResult = lsmSettingsView.ShowDialog();
        }
        private void ButtonZoomAll_Click(object sender, EventArgs e)
        {
            // The utilized set is cleared and then read back from XML before the ids are gathered.
            // Without the clear, entries could be collected twice.
            LSMQueriesHelper.ClearUtilizedLots();
            LSMQueriesHelper.ReadXMLAndAddToLIst();

            Teigha.DatabaseServices.ObjectIdCollection list = LSMQueriesHelper.GetAllUtilizedLotsObjectIds();

            LSMQueriesHelper.ZoomToObjects(list);
            refreshView();
        }
        private void ButtonReload_Click(object sender, EventArgs e)
        {
            refreshView();
        }
        // The grid's keys keep their own meaning: rows can't be deleted (AllowUserToDeleteRows is
        // off) and Enter is handled where the handlers are attached.
        private void DataGridView_KeyDown(object sender, KeyEventArgs e) { }
        /// <summary>
        /// Highlights every visible row whose SID occurs more than once and returns the number of
        /// surplus rows. For example, SIDs A, A, B, C, C, C give 6 rows minus 3 distinct IDs, which
        /// returns 3, and the A and C rows are highlighted.
        /// </summary>
        private int ShowUtilized()
        {
            // Colours are reset first so that rows which no longer share an ID lose the old
            // highlight.
            cacelShowUtilized();
            Dictionary<string, int> sIDcounts = new Dictionary<string, int>();

            foreach (DataGridViewRow row in dataView.Rows)
            {
                if (row.Visible)
                {
                    Lot lot = row.DataBoundItem as Lot;
                    if (sIDcounts.ContainsKey(lot.lotID))
                    {
                        sIDcounts[lot.lotID] = sIDcounts[lot.lotID] + 1;
                    }
                    else
                    {
                        sIDcounts[lot.lotID] = 1;
                    }
                }
            }
            foreach (DataGridViewRow rw in dataView.Rows)
            {
                if (rw.Visible)
                {
                    Lot lot = rw.DataBoundItem as Lot;
                    if (sIDcounts.ContainsKey(lot.lotID) && sIDcounts[lot.lotID] > 1)
                    {
                        rw.DefaultCellStyle.BackColor = Theme.HighlightColor;
                    }
                    else
                    {
                        // Non-duplicate rows take the grid default colour, not the secondary
                        // colour used by cacelShowUtilized.
                        rw.DefaultCellStyle.BackColor = dataView.DefaultCellStyle.BackColor;
                    }
                }
            }
            return dataView.Rows.Count - sIDcounts.Count;
        }
        private void cacelShowUtilized()
        {
            foreach (DataGridViewRow rw in dataView.Rows)
            {
                if (rw != null)
                {
                    rw.DefaultCellStyle.BackColor = Theme.SecondaryColor;
                }
            }
        }

        //Utilized
        private void ButtonShowUtilized_Click(object sender, EventArgs e)
        {
            // This flips the flag. The same state drives both the button colour and the
            // highlighting after each refreshView.
            _showUtilized = (_showUtilized == false);
            List<Lot> lots = PolylineCutter.LoadLotList();
            if (_showUtilized)
            {
                buttonShowUtilized.BackColor = Theme.HighlightColor;
                int d = ShowUtilized();
                _labelLSM.Text = string.Concat("LOTS in LSM: ",
                                               lots.Count.ToString(),
                                               d > 0 ? string.Concat(" (", d.ToString(), ")") : "");
            }
            else
            {
                _labelLSM.Text = string.Concat("LOTS in LSM: ", lots.Count.ToString());
                buttonShowUtilized.BackColor = Color.Transparent;
                cacelShowUtilized();
            }
        }
        private void ButtonWatch_Click(object sender, EventArgs e)
        {
            _isWatching = (_isWatching == false);
            if (_isWatching)
            {
                buttonWatch.BackgroundImage = Properties.Resources.watch_on_icon_32;
                buttonWatch.BackgroundImageLayout = ImageLayout.Zoom;
                LSMQueriesHelper.StartWatching();
            }
            else
            {
                buttonWatch.BackgroundImage = Properties.Resources.watch_off_icon_32;
                buttonWatch.BackgroundImageLayout = ImageLayout.Zoom;
                LSMQueriesHelper.StopWatching();
            }
        }
        /// <summary>
        /// Only the "five" area column is reformatted. A value that parses as a double is shown
        /// with five decimals, for example 12.3 shown as "12.30000". Text that does not parse is
        /// left as it is.
        /// </summary>
        private void dataView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == dataView.Columns["five"].Index && e.Value != null)
            {
                int decimals = 5;
                double areaValue;
                if (double.TryParse(e.Value.ToString(), out areaValue))
                {
                    // Format the area to five decimal places
                    e.Value = areaValue.ToString(string.Format("F{0}", decimals));
                    e.FormattingApplied = true;
                }
            }
        }
        /// <summary>
        /// Writes an edited area back. The Lot is updated first, and then the drawing property and
        /// the on-drawing text are updated, in that order.
        /// </summary>
        private void dataView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            int rowIdx = e.RowIndex;
            int colIdx = e.ColumnIndex;
            object cellValue = dataView.Rows[rowIdx].Cells[colIdx].Value;
            // A cleared cell is passed on as an empty string, never as null.
            string s = cellValue != null ? cellValue.ToString() : "";
            Lot lot = dataView.Rows[rowIdx].DataBoundItem as Lot;
            if (lot != null)
            {
                lot.AreaLabel = s;
                Teigha.DatabaseServices.ObjectId lotObjectId = lot.oid;

                // Check if lotObjectId is an empty ObjectId
                if (lotObjectId.IsNull)
                {
                    PolylineCutter.Reset();
                }
                else
                {
                    LSMQueriesHelper.SetAreaPropertyToDatabase(lotObjectId, s, _selectedAreaFT);
                    LSMQueriesHelper.SetAreaTextToLot(lotObjectId, s);
                }
            }
        }

        #region Declaration for class
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label _labelLSM;
        private System.Windows.Forms.DataGridView dataView;
        private System.Windows.Forms.Panel panelData;
        private System.Windows.Forms.ContextMenuStrip _contextMenu;
        private System.Windows.Forms.ToolStripMenuItem exportToGEOJSONToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToKMLToolStripMenuItem;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.Button buttonAddSelected;
        private System.Windows.Forms.Button buttonZoomSelected;
        private System.Windows.Forms.Button buttonZoomAll;
        private System.Windows.Forms.Button buttonShowUtilized;
        private System.Windows.Forms.Button buttonReload;
        private System.Windows.Forms.Button buttonMenu;
        private System.Windows.Forms.DataGridViewTextBoxColumn idColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn areaColumn;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.Button buttonWatch;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._labelLSM = new System.Windows.Forms.Label();
            this.dataView = new System.Windows.Forms.DataGridView();
            this.idColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.areaColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.exportToGEOJSONToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToKMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panelData = new System.Windows.Forms.Panel();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.buttonWatch = new System.Windows.Forms.Button();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.buttonAddSelected = new System.Windows.Forms.Button();
            this.buttonReload = new System.Windows.Forms.Button();
            this.buttonMenu = new System.Windows.Forms.Button();
            this.buttonZoomSelected = new System.Windows.Forms.Button();
            this.buttonZoomAll = new System.Windows.Forms.Button();
            this.buttonShowUtilized = new System.Windows.Forms.Button();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dataView)).BeginInit();
            this._contextMenu.SuspendLayout();
            this.panelData.SuspendLayout();
            this.panelHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // _labelLSM
            // 
            this._labelLSM.AutoSize = true;
            this._labelLSM.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._labelLSM.Location = new System.Drawing.Point(4, 4);
            this._labelLSM.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._labelLSM.Name = "_labelLSM";
            this._labelLSM.Size = new System.Drawing.Size(96, 23);
            this._labelLSM.TabIndex = 0;
            this._labelLSM.Text = "Lots in LSM";
            // 
            // dataView
            // 
            this.dataView.AllowUserToAddRows = false;
            this.dataView.AllowUserToDeleteRows = false;
            this.dataView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.idColumn,
            this.areaColumn});
            this.dataView.ContextMenuStrip = this._contextMenu;
            this.dataView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataView.Location = new System.Drawing.Point(0, 0);
            this.dataView.Name = "dataView";
            this.dataView.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dataView.Size = new System.Drawing.Size(942, 624);
            this.dataView.TabIndex = 0;
            // 
            // idColumn
            // 
            this.idColumn.HeaderText = "ID";
            this.idColumn.Name = "SID";
            // 
            // areaColumn
            // 
            this.areaColumn.HeaderText = "Lot Area";
            this.areaColumn.Name = "five";
            this.areaColumn.ReadOnly = true;
            this.areaColumn.Width = 100;
            // 
            // _contextMenu
            // 
            this._contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportToGEOJSONToolStripMenuItem,
            this.exportToKMLToolStripMenuItem,
            this.toolStripMenuItem1});
            this._contextMenu.Name = "_contextMenu";
            this._contextMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this._contextMenu.Size = new System.Drawing.Size(138, 76);
            // 
            // exportToGEOJSONToolStripMenuItem
            // 
            this.exportToGEOJSONToolStripMenuItem.Name = "exportToGEOJSONToolStripMenuItem";
            this.exportToGEOJSONToolStripMenuItem.Size = new System.Drawing.Size(137, 24);
            this.exportToGEOJSONToolStripMenuItem.Text = "GeoJSON";
            this.exportToGEOJSONToolStripMenuItem.Click += new System.EventHandler(this.ExportToGeoJsonToolStripMenuItem_Click);
            // 
            // exportToKMLToolStripMenuItem
            // 
            this.exportToKMLToolStripMenuItem.Name = "exportToKMLToolStripMenuItem";
            this.exportToKMLToolStripMenuItem.Size = new System.Drawing.Size(137, 24);
            this.exportToKMLToolStripMenuItem.Text = "KML";
            this.exportToKMLToolStripMenuItem.Click += new System.EventHandler(this.ExportToKmlToolStripMenuItem_Click);
            // 
            // panelData
            // 
            this.panelData.AutoSize = true;
            this.panelData.Controls.Add(this.dataView);
            this.panelData.Location = new System.Drawing.Point(0, 108);
            this.panelData.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panelData.Name = "panelData";
            this.panelData.Size = new System.Drawing.Size(942, 624);
            this.panelData.TabIndex = 1;
            // 
            // panelHeader
            // 
            this.panelHeader.Controls.Add(this.buttonWatch);
            this.panelHeader.Controls.Add(this.buttonRefresh);
            this.panelHeader.Controls.Add(this.buttonAddSelected);
            this.panelHeader.Controls.Add(this.buttonReload);
            this.panelHeader.Controls.Add(this.buttonMenu);
            this.panelHeader.Controls.Add(this.buttonZoomSelected);
            this.panelHeader.Controls.Add(this.buttonZoomAll);
            this.panelHeader.Controls.Add(this.buttonShowUtilized);
            this.panelHeader.Location = new System.Drawing.Point(0, 50);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(942, 52);
            this.panelHeader.TabIndex = 4;
            // 
            // buttonWatch
            // 
            this.buttonWatch.BackColor = System.Drawing.Color.Transparent;
            this.buttonWatch.BackgroundImage = global::CYLAVIO.Properties.Resources.watch_off_icon_32;
            this.buttonWatch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonWatch.FlatAppearance.BorderSize = 0;
            this.buttonWatch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonWatch.Location = new System.Drawing.Point(746, 4);
            this.buttonWatch.Name = "buttonWatch";
            this.buttonWatch.Size = new System.Drawing.Size(58, 42);
            this.buttonWatch.TabIndex = 0;
            this.buttonWatch.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonWatch.UseVisualStyleBackColor = false;
            this.buttonWatch.Click += new System.EventHandler(this.ButtonWatch_Click);
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.BackColor = System.Drawing.Color.Transparent;
            this.buttonRefresh.BackgroundImage = global::CYLAVIO.Properties.Resources.vanish_icon_32;
            this.buttonRefresh.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonRefresh.FlatAppearance.BorderSize = 0;
            this.buttonRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonRefresh.Location = new System.Drawing.Point(36, 4);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(58, 42);
            this.buttonRefresh.TabIndex = 1;
            this.buttonRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonRefresh.UseVisualStyleBackColor = false;
            this.buttonRefresh.Click += new System.EventHandler(this.ButtonRefresh_Click);
            // 
            // buttonAddSelected
            // 
            this.buttonAddSelected.BackColor = System.Drawing.Color.Transparent;
            this.buttonAddSelected.BackgroundImage = global::CYLAVIO.Properties.Resources.survey_icon_32;
            this.buttonAddSelected.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonAddSelected.FlatAppearance.BorderSize = 0;
            this.buttonAddSelected.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonAddSelected.Location = new System.Drawing.Point(154, 4);
            this.buttonAddSelected.Name = "buttonAddSelected";
            this.buttonAddSelected.Size = new System.Drawing.Size(58, 42);
            this.buttonAddSelected.TabIndex = 2;
            this.buttonAddSelected.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonAddSelected.UseVisualStyleBackColor = false;
            this.buttonAddSelected.Click += new System.EventHandler(this.ButtonAddSelected_Click);
            // 
            // buttonReload
            // 
            this.buttonReload.BackColor = System.Drawing.Color.Transparent;
            this.buttonReload.BackgroundImage = global::CYLAVIO.Properties.Resources.copy_fill_down_icon_32;
            this.buttonReload.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonReload.FlatAppearance.BorderSize = 0;
            this.buttonReload.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonReload.Location = new System.Drawing.Point(516, 4);
            this.buttonReload.Name = "buttonReload";
            this.buttonReload.Size = new System.Drawing.Size(58, 42);
            this.buttonReload.TabIndex = 3;
            this.buttonReload.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonReload.UseVisualStyleBackColor = false;
            this.buttonReload.Click += new System.EventHandler(this.ButtonReload_Click);
            // 
            // buttonMenu
            // 
            this.buttonMenu.BackColor = System.Drawing.Color.Transparent;
            this.buttonMenu.BackgroundImage = global::CYLAVIO.Properties.Resources.settings_icon_32;
            this.buttonMenu.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonMenu.FlatAppearance.BorderSize = 0;
            this.buttonMenu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonMenu.Location = new System.Drawing.Point(860, 4);
            this.buttonMenu.Name = "buttonMenu";
            this.buttonMenu.Size = new System.Drawing.Size(58, 42);
            this.buttonMenu.TabIndex = 4;
            this.buttonMenu.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonMenu.UseVisualStyleBackColor = false;
            this.buttonMenu.Click += new System.EventHandler(this.ButtonMenu_Click);
            // 
            // buttonZoomSelected
            // 
            this.buttonZoomSelected.BackColor = System.Drawing.Color.Transparent;
            this.buttonZoomSelected.BackgroundImage = global::CYLAVIO.Properties.Resources.tools_icon_32;
            this.buttonZoomSelected.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonZoomSelected.FlatAppearance.BorderSize = 0;
            this.buttonZoomSelected.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonZoomSelected.Location = new System.Drawing.Point(632, 4);
            this.buttonZoomSelected.Name = "buttonZoomSelected";
            this.buttonZoomSelected.Size = new System.Drawing.Size(58, 42);
            this.buttonZoomSelected.TabIndex = 5;
            this.buttonZoomSelected.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonZoomSelected.UseVisualStyleBackColor = false;
            this.buttonZoomSelected.Click += new System.EventHandler(this.ButtonZoomSelected_Click);
            // 
            // buttonZoomAll
            // 
            this.buttonZoomAll.BackColor = System.Drawing.Color.Transparent;
            this.buttonZoomAll.BackgroundImage = global::CYLAVIO.Properties.Resources.search_properties_icon_32;
            this.buttonZoomAll.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonZoomAll.FlatAppearance.BorderSize = 0;
            this.buttonZoomAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonZoomAll.Location = new System.Drawing.Point(398, 4);
            this.buttonZoomAll.Name = "buttonZoomAll";
            this.buttonZoomAll.Size = new System.Drawing.Size(58, 42);
            this.buttonZoomAll.TabIndex = 6;
            this.buttonZoomAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonZoomAll.UseVisualStyleBackColor = false;
            this.buttonZoomAll.Click += new System.EventHandler(this.ButtonZoomAll_Click);
            // 
            // buttonShowUtilized
            // 
            this.buttonShowUtilized.BackColor = System.Drawing.Color.Transparent;
            this.buttonShowUtilized.BackgroundImage = global::CYLAVIO.Properties.Resources.exchange_normal;
            this.buttonShowUtilized.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonShowUtilized.FlatAppearance.BorderSize = 0;
            this.buttonShowUtilized.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonShowUtilized.Location = new System.Drawing.Point(280, 4);
            this.buttonShowUtilized.Name = "buttonShowUtilized";
            this.buttonShowUtilized.Size = new System.Drawing.Size(58, 42);
            this.buttonShowUtilized.TabIndex = 7;
            this.buttonShowUtilized.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonShowUtilized.UseVisualStyleBackColor = false;
            this.buttonShowUtilized.Click += new System.EventHandler(this.ButtonShowUtilized_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(137, 24);
            this.toolStripMenuItem1.Text = "Settings";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.ButtonShowLotInfo_Click);
            // 
            // LSM_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this._labelLSM);
            this.Controls.Add(this.panelData);
            this.MaximumSize = new System.Drawing.Size(946, 0);
            this.MinimumSize = new System.Drawing.Size(946, 585);
            this.Name = "LSM_Form";
            this.Size = new System.Drawing.Size(946, 585);
            ((System.ComponentModel.ISupportInitialize)(this.dataView)).EndInit();
            this._contextMenu.ResumeLayout(false);
            this.panelData.ResumeLayout(false);
            this.panelHeader.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
