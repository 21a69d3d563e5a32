/*
 * Shows coordinate values in a Windows Forms user control and offers a right-click menu of track
 * options. The constructor reads stored integer settings to set the layout mode, decimal count,
 * CRS choice, format flag and the checked state of each menu item. It then wires the submenu items
 * to a ProjectionOptionMenuAlt instance that holds them and handles their clicks. showCoords later
 * splits a comma-separated string and fills the labels, rounded to DecimalCount places.
 */
using CYLAVIO.Models;
using Singletons;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;

namespace CYLAVIO.Views.CRS_Views
{
    public partial class TrackCoord_Form : System.Windows.Forms.UserControl
    {
        public string sName { get => debugLabel; set => debugLabel = value; }

        #region Construstor
        public TrackCoord_Form(Projection prj, UnitLANNODEX lannodex, string name)
        {
            components = null;
            // The menu object is only a local, but the click delegates attached below keep it
            // reachable through the context menu's items.
            ProjectionOptionMenuAlt menu = new ProjectionOptionMenuAlt();
            menu.Owner = this;
            // InitializeComponent must run before any designer control below (layouts, labels,
            // combo boxes) is touched, because it creates them.
            this.InitializeComponent();
            // Any nonzero stored value counts as true, and the same flag shapes both the left and
            // the right layout.
            this.showLatLong = ResourceConstants.ReadInt32(36608) != 0;
            this.ApplyTableLayout(showLatLong, leftLayout);
            this.ApplyTableLayout(showLatLong, rightLayout);
            labelSingleCoord.Text = titleText + StringTable.ReadInternedString(33017) + lannodex.ToString() + StringTable.ReadInternedString(30298);
            this.decimalsComboBox.SelectedIndex = ResourceConstants.ReadInt32(36612);
            this.crsComboBox.SelectedIndex = ResourceConstants.ReadInt32(36616);
            this.llFormat = ResourceConstants.ReadInt32(36620);
            // This must follow the SelectedIndex assignment, because the count is parsed from the
            // item that index selects. If nothing is selected, SelectedItem is null and
            // Convert.ToInt32 yields 0.
            this.DecimalCount = Convert.ToInt32(decimalsComboBox.SelectedItem);
            this.sPrj = prj;
            this.SourceLannodex = lannodex;
            this.Controls.Add(coordPanel);
            this.contextMenu = new ContextMenuStrip();
            ToolStripMenuItem loc = new ToolStripMenuItem("Add point to current session");
            ToolStripMenuItem tId = new ToolStripMenuItem("Set track name");
            ToolStripMenuItem ca = new ToolStripMenuItem("Copy anything");
            ToolStripMenuItem per = new ToolStripMenuItem("Permission");
            ToolStripMenuItem ctPoint = new ToolStripMenuItem("Add to track point");
            ctPoint.Checked = ResourceConstants.ReadInt32(36624) != 0;
            // Each item is stored on the menu before its Click is subscribed through that
            // property, so the handlers can reach the items and the subscriptions below find them
            // set.
            menu.ItemExtra = ctPoint;
            ToolStripMenuItem cctPoint = new ToolStripMenuItem("Add to clicked track point");
            cctPoint.Checked = ResourceConstants.ReadInt32(36628) != 0;
            menu.ItemDefault = cctPoint;
            menu.ItemExtra.Click += new EventHandler(menu.OnExtraItemClick);
            menu.ItemDefault.Click += new EventHandler(menu.OnDefaultItemClick);
            loc.DropDownItems.Add(menu.ItemExtra);
            loc.DropDownItems.Add(menu.ItemDefault);
            // The five track-name options take their captions from the string table and their
            // checked states from stored values, with nonzero meaning checked.
            ToolStripMenuItem firstOption = new ToolStripMenuItem(StringTable.ReadInternedString(24620));
            firstOption.Checked = ResourceConstants.ReadInt32(36632) != 0;
            menu.ItemFirst = firstOption;
            ToolStripMenuItem secondOption = new ToolStripMenuItem(StringTable.ReadInternedString(29082));
            secondOption.Checked = ResourceConstants.ReadInt32(36636) != 0;
            menu.ItemSecond = secondOption;
            ToolStripMenuItem thirdOption = new ToolStripMenuItem(StringTable.ReadInternedString(58189));
            thirdOption.Checked = ResourceConstants.ReadInt32(36640) != 0;
            menu.ItemThird = thirdOption;
            ToolStripMenuItem fourthOption = new ToolStripMenuItem(StringTable.ReadInternedString(58192));
            fourthOption.Checked = ResourceConstants.ReadInt32(36644) != 0;
            menu.ItemFourth = fourthOption;
            ToolStripMenuItem fifthOption = new ToolStripMenuItem(StringTable.ReadInternedString(58195));
            fifthOption.Checked = ResourceConstants.ReadInt32(36648) != 0;
            menu.ItemFifth = fifthOption;
            menu.ItemFirst.Click += new EventHandler(menu.OnFirstItemClick);
            menu.ItemSecond.Click += new EventHandler(menu.OnSecondItemClick);
            menu.ItemThird.Click += new EventHandler(menu.OnThirdItemClick);
            menu.ItemFourth.Click += new EventHandler(menu.OnFourthItemClick);
            menu.ItemFifth.Click += new EventHandler(menu.OnFifthItemClick);
            tId.DropDownItems.Add(menu.ItemFirst);
            tId.DropDownItems.Add(menu.ItemSecond);
            tId.DropDownItems.Add(menu.ItemThird);
            tId.DropDownItems.Add(menu.ItemFourth);
            tId.DropDownItems.Add(menu.ItemFifth);
            this.contextMenu.Items.Add(loc);
            this.contextMenu.Items.Add(tId);
            this.contextMenu.Items.Add(ca);
            this.contextMenu.Items.Add(per);
            // In this constructor, only "Copy anything" and "Permission" get handlers at the top
            // level; the other two entries just open their submenus.
            ca.Click += new EventHandler(HandleCoordinateRequest);
            per.Click += new EventHandler(LoadCurrentDocumentCrs);
            this.ContextMenuStrip = this.contextMenu;
            // When tPrj is set, labelTargetCoord is hidden; otherwise labelSingleCoord is hidden.
            // rightLayout is shown in both cases.
            if (tPrj != null)
            {
                labelTargetCoord.Visible = false;
                this.rightLayout.Visible = true;
            }
            else
            {
                labelSingleCoord.Visible = false;
                this.rightLayout.Visible = true;
            }
        }
        #endregion

        /// <summary>
        /// The text needs at least 13 comma-separated fields when llFormat is nonzero and 14 when
        /// it is zero. Fields 2 and 3 are never read. Each pair (4,5), (6,7), (10,11), (12,13)
        /// holds a numeric value at the even index and ready-made text at the odd index.
        /// </summary>
        public void showCoords(string text)
        {
            string[] coords = text.Split(',');
            // Math.Round drops trailing zeros. With DecimalCount 2, "12.3456" shows as 12.35, but
            // "5" shows as 5, not 5.00.
            this.labelLatDegrees.Text = Math.Round(Convert.ToDouble(coords[0]), this.DecimalCount).ToString();
            this.labelLonDegrees.Text = Math.Round(Convert.ToDouble(coords[1]), this.DecimalCount).ToString();
            // A nonzero llFormat formats the number with a fixed "F" pattern, so DecimalCount 2
            // turns 5 into "5.00". A zero llFormat shows the text field unchanged.
            this.labelCoordText.Text = (llFormat != 0) ? Convert.ToDouble(coords[4]).ToString($"F{this.DecimalCount}") : coords[5];
            this.labelRawValue.Text = (llFormat == 0) ? coords[7] : Convert.ToDouble(coords[6]).ToString($"F{this.DecimalCount}");
            this.labelYValue.Text = Math.Round(Convert.ToDouble(coords[8]), this.DecimalCount).ToString();
            this.labelXValue.Text = Math.Round(Convert.ToDouble(coords[9]), this.DecimalCount).ToString();
            this.labelSecondValue.Text = (llFormat == 0) ? coords[11] : Convert.ToDouble(coords[10]).ToString($"F{this.DecimalCount}");
            this.labelThirdValue.Text = (llFormat == 0) ? coords[13] : Convert.ToDouble(coords[12]).ToString($"F{this.DecimalCount}");
        }

    }
}
