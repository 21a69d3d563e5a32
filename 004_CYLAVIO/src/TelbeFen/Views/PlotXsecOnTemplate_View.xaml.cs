/*
 * Collects the settings for plotting cross sections onto a template in a WPF window. The
 * constructor wraps the given sections in an XsecPresenter, sets it as DataContext, fills the
 * combo boxes and seeds default values. Each pick handler hands control to the drawing editor
 * through StartUserInteraction, asks for objects or a point, and writes the result into the shared
 * viewModel field, with coordinates rounded to two decimals. The color handlers accept only ACI
 * colors from a ColorDialog and store them on the presenter and the clicked button. The folder
 * handler sets the output path, and the presenter can close the window through CloseAction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models.Topography;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using LanlaZa.Runtime;
using LanlaZa.Windows;
using CYLAVIO;
using Singletons;

namespace TelbeFen.Views
{
    /// <summary>
    /// Interaction logic for PlotXsecOnTemplate_View.xaml
    /// </summary>
    public partial class PlotXsecOnTemplate_View : Window
    {
        // The viewmodel
        XsecPresenter viewModel;

        /// <summary>
        /// The xsecs list goes straight to the presenter. The constructor then reads text style and
        /// layer names from PolylineCommands2, so a drawing must already be active.
        /// </summary>
        public PlotXsecOnTemplate_View(List<XSection> xsecs) : base()
        {
            InitializeComponent();

            // The presenter has to exist and be bound before the defaults below are assigned, so
            // that bound controls receive those values.
            viewModel = new XsecPresenter(xsecs);
            this.DataContext = viewModel;

            Document dwg = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = dwg.Database;

            // The template choices are the four fixed names listed here and are not read from the
            // drawing.
            List<string> BrushNames = new List<string>();

            BrushNames.Add("color_red");
            BrushNames.Add("color_white");
            BrushNames.Add("color_blue");
            BrushNames.Add("color_green");

            // The same text style list backs all three style combo boxes. The layer list is
            // fetched but not bound to any control here.
            List<string> textStyles = PolylineCommands2.GetTextStyleNames();
            List<string> layers = PolylineCommands2.GetLayerNames();

            TemplateComboBox.ItemsSource = BrushNames;
            DistComboBox.ItemsSource = textStyles;
            DistYComboBox.ItemsSource = textStyles;
            ElevationComboBox.ItemsSource = textStyles;

            // The title and tick text fields start from these fixed strings until the user edits
            // them.
            viewModel.Title_Text = "title_text";
            viewModel.Title_Height = "title_height";
            viewModel.Dist_Ticks_Height = "dist_ticks_height";
            viewModel.Elev_Ticks_Height = "elev_ticks_height";

            // Last() makes the default template "color_green". First() throws on an empty list, so
            // the drawing must contain at least one text style.
            viewModel.Template_Name = BrushNames.Last();
            viewModel.Title_Text_Style = textStyles.First();
            viewModel.Dist_Text_Style = textStyles.First();
            viewModel.Elev_Text_Style = textStyles.First();
            // Close is only wired when the presenter has no close action yet, so an action the
            // presenter already holds is kept.
            if (viewModel.CloseAction == null) { viewModel.CloseAction = new Action(Close); }
        }

        /// <summary>
        /// Lets the user pick cross-section objects in the drawing while this window is temporarily
        /// hidden behind the editor interaction.
        /// </summary>
        private void Select_Objects(object sender, RoutedEventArgs e)
        {
            Document dwg = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Editor ed = dwg.Editor;
            Database db = dwg.Database;

            using (EditorUserInteraction inter = ed.StartUserInteraction(this))
            {
                ed.Command("_select");
                PromptSelectionOptions pso = new PromptSelectionOptions();
                PromptSelectionResult psr = ed.GetSelection(pso);
                if (psr.Status != PromptStatus.OK)
                {
                    return;
                }

                SelectionSet ss = psr.Value;
                // A fresh collection replaces the previous one, so each pick discards the earlier
                // selection rather than adding to it.
                viewModel.XsecList = new ObjectIdCollection();
                foreach (SelectedObject so in ss)
                {
                    int i = viewModel.XsecList.Add(so.ObjectId);
                }
                // Selected_Count mirrors the collection size so the window can show how many
                // objects were picked.
                viewModel.Selected_Count = viewModel.XsecList.Count;
                // ReturnToCaller is reached only after a successful pick. On cancel the early
                // return still disposes the interaction through the using block.
                inter.ReturnToCaller();
            }
        }


        /// <summary>
        /// Stores the picked title insertion point as X and Y rounded to two decimals, for example
        /// 1234.5678 becomes 1234.57.
        /// </summary>
        private void Select_Title_Location(object sender, RoutedEventArgs e)
        {
            Document dwg = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Editor ed = dwg.Editor;
            Database db = dwg.Database;

            using (EditorUserInteraction inter = ed.StartUserInteraction(this))
            {
                ed.Command("_select");

                PromptPointOptions point = new PromptPointOptions("point_xsec_title");
                PromptPointResult pr = ed.GetPoint(point);

                if (pr.Status != PromptStatus.OK)
                {
                    return;
                }

                Point3d loc = pr.Value;
                viewModel.placeTitleX = Math.Round(loc.X, 2);
                viewModel.placeTitleY = Math.Round(loc.Y, 2);
                inter.ReturnToCaller();
            }
        }

        /// <summary>
        /// Only the Y of the picked point is kept, as the vertical position for the distance tick
        /// labels.
        /// </summary>
        private void Select_Dist_Y(object sender, RoutedEventArgs e)
        {
            Document dwg = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Editor ed = dwg.Editor;
            Database db = dwg.Database;

            using (EditorUserInteraction inter = ed.StartUserInteraction(this))
            {
                ed.Command("_select");

                PromptPointOptions point = new PromptPointOptions("point_ds_starting");
                PromptPointResult pr = ed.GetPoint(point);

                if (pr.Status != PromptStatus.OK)
                {
                    return;
                }

                Point3d loc = pr.Value;

                // pass values
                viewModel.Dist_Ticks_Y = Math.Round(loc.Y, 2);
                inter.ReturnToCaller();
            }
        }

        /// <summary>
        /// Like Select_Dist_Y, but the rounded Y sets the position of the elevation tick labels.
        /// </summary>
        private void Select_Elevation_Y(object sender, RoutedEventArgs e)
        {
            Document dwg = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Editor ed = dwg.Editor;
            Database db = dwg.Database;

            using (EditorUserInteraction inter = ed.StartUserInteraction(this))
            {
                ed.Command("_select");

                PromptPointOptions point = new PromptPointOptions("point_ev_starting");
                PromptPointResult pr = ed.GetPoint(point);

                if (pr.Status != PromptStatus.OK)
                {
                    return;
                }

                Point3d loc = pr.Value;

                // pass values
                viewModel.Elev_Ticks_Y = Math.Round(loc.Y, 2);
                inter.ReturnToCaller();
            }
        }

        /// <summary>
        /// Sets the title color. A non-ACI choice (true color or color book) returns without
        /// changing anything.
        /// </summary>
        private void Color_Click(object sender, RoutedEventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            Button bt = sender as Button;
            if (cd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (!cd.Color.IsByAci)
                {
                    return;
                }
                else
                {
                    short c = cd.Color.ColorIndex;
                    byte x = Convert.ToByte(c);
                    // ToArgb packs the color as 0xAARRGGBB, so the variable named red holds blue
                    // bits 0-7 and blue holds bits 16-23 plus the sign-extended alpha.
                    int xx = cd.Color.ColorValue.ToArgb();

                    // Example: for ARGB 0xFFFF8000, red is 0x00, green is 0x80, and blue is -1,
                    // which the byte cast turns into 0xFF.
                    long red = (xx & 0xFF);
                    long green = ((xx >> 8) & 0xFF);
                    long blue = (xx >> 16);

                    // Passing the variables in the order blue, green, red restores true R, G, B
                    // order. The example gives FromRgb(0xFF, 0x80, 0x00).
                    Teigha.Colors.Color myC = Teigha.Colors.Color.FromRgb(
                    (byte)blue,
                    (byte)green,
                    (byte)red);


                    // The clicked button shows the chosen color. The presenter keeps both a string
                    // form and the Teigha color object.
                    bt.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)blue, (byte)green, (byte)red));
                    viewModel.Title_Color = Convert.ToString(myC);
                    viewModel.Color_Title_Background = myC;
                }
            }
        }

        /// <summary>
        /// Same conversion as Color_Click, but the result goes to the distance tick color
        /// properties.
        /// </summary>
        private void distColor_Click(object sender, RoutedEventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            Button bt = sender as Button;
            if (cd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (!cd.Color.IsByAci)
                {
                    return;
                }
                else
                {
                    short c = cd.Color.ColorIndex;
                    byte x = Convert.ToByte(c);
                    int xx = cd.Color.ColorValue.ToArgb();

                    long red = (xx & 0xFF);
                    long green = ((xx >> 8) & 0xFF);
                    long blue = xx >> 16;

                    Teigha.Colors.Color myC = Teigha.Colors.Color.FromRgb(
                    (byte)blue,
                    (byte)green,
                    (byte)red);

                    bt.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)blue, (byte)green, (byte)red));
                    viewModel.Dist_Ticks_Color = Convert.ToString(myC);
                    viewModel.Color_Dist_Ticks_Background = myC;
                }
            }
        }

        /// <summary>
        /// Same conversion as Color_Click, but the result goes to the elevation tick color
        /// properties.
        /// </summary>
        private void elevColor_Click(object sender, RoutedEventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            Button bt = sender as Button;
            if (cd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (!cd.Color.IsByAci)
                {
                    return;
                }
                else
                {
                    short c = cd.Color.ColorIndex;
                    byte x = Convert.ToByte(c);
                    int xx = cd.Color.ColorValue.ToArgb();

                    long red = (xx & 0xFF);
                    long green = ((xx >> 8) & 0xFF);
                    long blue = xx >> 16;

                    Teigha.Colors.Color myC = Teigha.Colors.Color.FromRgb(
                    (byte)blue,
                    (byte)green,
                    (byte)red);

                    bt.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)blue, (byte)green, (byte)red));
                    viewModel.Elev_Ticks_Color = Convert.ToString(myC);
                    viewModel.Color_Elev_Ticks_Background = myC;
                }
            }
        }

        /// <summary>
        /// Same conversion as Color_Click, but the result is stored as the cross-section line
        /// color.
        /// </summary>
        private void XsecColor_Click(object sender, RoutedEventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            Button bt = sender as Button;
            if (cd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (!cd.Color.IsByAci)
                {
                    return;
                }
                else
                {
                    short c = cd.Color.ColorIndex;
                    byte x = Convert.ToByte(c);
                    int xx = cd.Color.ColorValue.ToArgb();

                    long red = (xx & 0xFF);
                    long green = ((xx >> 8) & 0xFF);
                    long blue = xx >> 16;

                    Teigha.Colors.Color myC = Teigha.Colors.Color.FromRgb(
                    (byte)blue,
                    (byte)green,
                    (byte)red);

                    bt.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)blue, (byte)green, (byte)red));
                    viewModel.XsecColor = Convert.ToString(myC);
                    viewModel.Color_Xsec_Background = myC;

                }
            }
        }

        /// <summary>
        /// Folder_Path changes only when the dialog is confirmed. Cancelling keeps the earlier
        /// path.
        /// </summary>
        private void select_folder(object sender, RoutedEventArgs e)
        {
            var folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            // Allows the user to create the destination folder from inside the dialog.
            folderDialog.ShowNewFolderButton = true;
            System.Windows.Forms.DialogResult result = folderDialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                viewModel.Folder_Path = folderDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Stores the picked centerline reference point with both coordinates rounded to two
        /// decimals, using the same editor handoff as the other pick handlers.
        /// </summary>
        private void Select_CL_Location(object sender, RoutedEventArgs e)
        {
            Document dwg = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Editor ed = dwg.Editor;
            Database db = dwg.Database;

            using (EditorUserInteraction inter = ed.StartUserInteraction(this))
            {
                ed.Command("_select");

                PromptPointOptions point = new PromptPointOptions("point_cl");
                PromptPointResult pr = ed.GetPoint(point);

                if (pr.Status != PromptStatus.OK)
                {
                    return;
                }

                Point3d loc = pr.Value;
                viewModel.CL_Location_X = Math.Round(loc.X, 2);
                viewModel.CL_Location_Y = Math.Round(loc.Y, 2);
                inter.ReturnToCaller();
            }
        }
    }
}
