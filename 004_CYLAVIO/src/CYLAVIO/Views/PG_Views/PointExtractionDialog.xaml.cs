/*
 * Shows a dialog for extracting points, bound to a PointExtractionViewModel built from a point
 * group and a collection of drawing object ids. The constructor sets the localized button, option
 * and title texts before the view model exists, then makes the view model the DataContext so the
 * XAML bindings act on it. The view model closes the window through RequestFinish unless it
 * already had a callback.
 */
namespace CYLAVIO.Views.PG_Views
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using CYLAVIO.Models.PointGroup;
    using CYLAVIO.ViewModels.PG_VMs;
    using Teigha.DatabaseServices;

    public partial class PointExtractionDialog : Window
    {
        /// <summary>
        /// Created once in the constructor and also set as DataContext, so this field and the
        /// bindings refer to the same object.
        /// </summary>
        PointExtractionViewModel viewmodel;


        public PointExtractionDialog(PointGroup pg, ObjectIdCollection ids)
        {
            InitializeComponent();
            ApplyLocalization();
            viewmodel = new PointExtractionViewModel(pg, ids);
            this.DataContext = viewmodel;
            // The window's Close is used as the finish callback only when none is set.
            if (viewmodel.RequestFinish == null)
                viewmodel.RequestFinish = () => this.Close();
        }

        /// <summary>
        /// Each text is looked up by its numeric key in the string table and passed through
        /// FormatValue before it is shown.
        /// </summary>
        private void ApplyLocalization()
        {
            ConfirmButton.Content = Singletons.SlotHolder076.FormatValue(Singletons.StringTable.Lookup(33642));
            CancelButton.Content = Singletons.SlotHolder076.FormatValue(Singletons.StringTable.Lookup(33653));
            PrimaryOption1.Content = Singletons.SlotHolder076.FormatValue(Singletons.StringTable.Lookup(47715));
            PrimaryOption2.Content = Singletons.SlotHolder076.FormatValue(Singletons.StringTable.Lookup(47742));
            PrimaryOption3.Content = Singletons.SlotHolder076.FormatValue(Singletons.StringTable.Lookup(47769));
            SecondaryOption1.Content = Singletons.SlotHolder076.FormatValue(Singletons.StringTable.Lookup(47796));
            SecondaryOption2.Content = Singletons.SlotHolder076.FormatValue(Singletons.StringTable.Lookup(47823));
            SecondaryOption3.Content = Singletons.SlotHolder076.FormatValue(Singletons.StringTable.Lookup(47850));
            SecondaryOption4.Content = Singletons.SlotHolder076.FormatValue(Singletons.StringTable.Lookup(47877));
            SecondaryOption5.Content = Singletons.SlotHolder076.FormatValue(Singletons.StringTable.Lookup(47904));
            this.Title = Singletons.SlotHolder076.FormatValue(Singletons.StringTable.Lookup(47931));
            ConfirmButton.Content = Singletons.SlotHolder076.FormatValue(Singletons.StringTable.Lookup(33642));
            CancelButton.Content = Singletons.SlotHolder076.FormatValue(Singletons.StringTable.Lookup(33653));
        }


    }
}
