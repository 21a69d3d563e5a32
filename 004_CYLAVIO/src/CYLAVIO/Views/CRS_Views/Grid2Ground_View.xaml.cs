/*
 * A WPF window fills its labels and text blocks with localized strings and creates a
 * ProjectionViewModel2 from the constructor arguments as its DataContext. The Draw button runs the
 * view model's cmdOK command. The Draw button stays enabled only while none of the four checked
 * value boxes reports a validation error. The window can also pause so the user picks a point in
 * the active drawing, which sets the view model's X and Y.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CYLAVIO.Views.CRS_Views;
using Teigha.Geometry;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using CYLAVIO.Models;
using Singletons;
using Application = LanlaZa.ApplicationServices.Application;


namespace CYLAVIO.Views.CRS_Views
{
    /// <summary>
    /// Interaction logic for Grid2Ground_View.xaml
    /// </summary>
    public partial class Grid2Ground_View : Window
    {
        /// <summary>
        /// View model built in the constructor and shared with the click handlers, which read and
        /// write its location values.
        /// </summary>
        ProjectionViewModel2 vm;
        public Grid2Ground_View(string country, string name, UnitLANNODEX lannodex, double locX, double locY, double locZ)
        {
            // Must run first, because the named controls used below only exist after the XAML is
            // loaded.
            InitializeComponent();
            Title = CYLAVIO.Resources.Language.Grid2gound;
            firstLabel.Content = CYLAVIO.Resources.Language.MappingUnit;
            secondLabel.Content = CYLAVIO.Resources.Language.LocalCoordinate;
            // Existing inlines are cleared so each text block shows only the localized run, drawn
            // with the theme font brush.
            titleTextBlock.Inlines.Clear();
            Run run1 = new Run(CYLAVIO.Resources.Language.ProjectCRS);
            run1.Foreground = Properties.Settings.Default.Theme_Font;
            titleTextBlock.Inlines.Add(run1);
            descriptionTextBlock.Inlines.Clear();
            Run run2 = new Run(CYLAVIO.Resources.Language.OriginalCRS);
            run2.Foreground = Properties.Settings.Default.Theme_Font;
            descriptionTextBlock.Inlines.Add(run2);
            hintTextBlock.Inlines.Clear();
            Run run3 = new Run(CYLAVIO.Resources.Language.EnterX);
            run3.Foreground = Properties.Settings.Default.Theme_Font;
            hintTextBlock.Inlines.Add(run3);
            thirdLabel.Content = CYLAVIO.Resources.Language.XLocation; 
            fourthLabel.Content = CYLAVIO.Resources.Language.YLocation;
            fifthLabel.Content = CYLAVIO.Resources.Language.ZLocation;
            getPointButton.Content = CYLAVIO.Resources.Language.GetPoint_;
            okButton.Content = CYLAVIO.Resources.Language.Draw;
            closeButton.Content = CYLAVIO.Resources.Language.close;
            vm = new ProjectionViewModel2(country, name, lannodex, locX, locY, locZ);
            DataContext = vm;
            // An existing CloseAction is kept; otherwise the view model gets a way to close this
            // window.
            if (vm.CloseAction == null)
                vm.CloseAction = new Action(Close);
            // The command is executed with a null parameter on every click.
            okButton.Click += (s, e) => vm.cmdOK.Execute(null);
        }


       
        private void click_close(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Starts enabled, then any box with a validation error turns it off, so the result
            // doesn't depend on which box changed.
            okButton.IsEnabled = true;
            if (Validation.GetHasError(firstValueBox))
                okButton.IsEnabled = false;
            if (Validation.GetHasError(secondValueBox))
                okButton.IsEnabled = false;
            if (Validation.GetHasError(thirdValueBox))
                okButton.IsEnabled = false;
            if (Validation.GetHasError(fourthValueBox))
                okButton.IsEnabled = false;
        }

        private void getPoint_Click(object sender, EventArgs e)
        {
            Document document = Application.DocumentManager.MdiActiveDocument;
            Editor editor = document.Editor;
            Database database = document.Database;
            // Control passes from this window to the editor for the pick; the finally block
            // disposes the interaction on every path.
            EditorUserInteraction userInteraction = editor.StartUserInteraction((Window)this);
            try
            {
                PromptPointOptions options = new PromptPointOptions("0,0");
                PromptPointResult pointResult = editor.GetPoint(options);
                // On cancel or any other status the location values are left unchanged.
                if (pointResult.Status != PromptStatus.OK)
                    return;

                Point3d pt = pointResult.Value;

                // Coordinates are rounded to three decimals, so 12.34567 becomes 12.346; the
                // picked Z is not used.
                vm.locX = Math.Round(pt.X, 3);
                vm.locY = Math.Round(pt.Y, 3);
                userInteraction.End();
            }
            finally
            {
                userInteraction?.Dispose();
            }
        }
    }
}
