/*
 * Window for picking a TIN dataset, built from either named point tuples or TinDataset objects.
 * Each constructor sets fixed label and button texts, then passes the list to an Identify_Tin_VM
 * that becomes the DataContext, so XAML bindings read from it. The view model closes the window
 * through its CloseAct delegate, which the constructor points at Close when it is empty. Event
 * handlers keep the confirm button in step with the text box and restyle combo boxes with more
 * than three items.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using CYLAVIO.ViewModels.Topography_VMs;
using CYLAVIO.Models.Topography;

namespace CYLAVIO.Views.Topography_Views
{
    /// <summary>
    /// FirstValue starts at the lowest double and SecondValue at the highest, so any finite value
    /// compared against them is at least the first and at most the second.
    /// </summary>
    public class MaxMinVals
    {
        public MaxMinVals()
        {
            FirstValue = double.MinValue;
            SecondValue = double.MaxValue;
        }
        public double FirstValue { get; set; }
        public double SecondValue { get; set; }
    }
    public partial class Identify_Tin_View : Window
    {
        private Identify_Tin_VM _viewModel;
        public Identify_Tin_View(List<(string tinName, double X, double Y)> tinNames)
        {
            // Must run first, because the named elements set below are created when the XAML
            // loads.
            InitializeComponent();
            HeaderLabel.Content = "Select tin";
            RangeLabel.Content = "Click point location";
            UnitLabel.Content = "Search Radius: X";
            FirstRadioButton.Content = "Option 1";
            SecondRadioButton.Content = "Option 2";
            ThirdRadioButton.Content = "Option 3";

            SummaryTextBlock.Inlines.Clear();
            SummaryTextBlock.Inlines.Add(new System.Windows.Documents.Run("(3D Euclidean Distance in Vertical" )
            {
                FontStyle = FontStyles.Italic,
            });
            DetailTextBlock.Inlines.Clear();
            DetailTextBlock.Inlines.Add(new System.Windows.Documents.Run("(3D Euclidean Distance in Vertical & Horizontal)")
            {
                FontStyle = FontStyles.Italic,
            });
            Title = "Identify Tin";
            ConfirmButton.Content = "Identify";
            CloseButton.Content = "Close";

            _viewModel = new Identify_Tin_VM(tinNames);
            DataContext = _viewModel;
            // CloseAct is filled only when the view model has none, so a delegate it set itself is
            // kept.
            if (_viewModel.CloseAct == null)
                _viewModel.CloseAct = new System.Action(Close);
        }
        /// <summary>
        /// Same setup as the tuple overload; only the view model constructor used differs.
        /// </summary>
        public Identify_Tin_View(List<TinDataset> tinNames)
        {
            InitializeComponent();
            HeaderLabel.Content = "Select tin";
            RangeLabel.Content = "Click point location";
            UnitLabel.Content = "Search Radius: X";
            FirstRadioButton.Content = "Option 1";
            SecondRadioButton.Content = "Option 2";
            ThirdRadioButton.Content = "Option 3";

            SummaryTextBlock.Inlines.Clear();
            SummaryTextBlock.Inlines.Add(new System.Windows.Documents.Run("(3D Euclidean Distance in Vertical")
            {
                FontStyle = FontStyles.Italic,
            });
            DetailTextBlock.Inlines.Clear();
            DetailTextBlock.Inlines.Add(new System.Windows.Documents.Run("(3D Euclidean Distance in Vertical & Horizontal)")
            {
                FontStyle = FontStyles.Italic,
            });
            Title = "Identify Tin";
            ConfirmButton.Content = "Identify";
            CloseButton.Content = "Close";

            _viewModel = new Identify_Tin_VM(tinNames);
            DataContext = _viewModel;
            if (_viewModel.CloseAct == null)
                _viewModel.CloseAct = new System.Action(Close);
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            // Any non-empty text enables Identify, numeric or not: typing "5" enables it, and
            // clearing the box to "" disables it.
            if (textBox.Text.Length != 0)
            {
                ConfirmButton.IsEnabled = true;
            }
            else ConfirmButton.IsEnabled = false;
        }

        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            var combo = sender as ComboBox;
            // The template parts exist only once the control is loaded, which is why this runs in
            // Loaded; the lookup goes from the combo's toggleButton part to that toggle's
            // templateRoot border.
            if (combo.Items.Count > 3)
            {
                var template = combo.Template;
                var toggle = template.FindName("toggleButton", combo) as ToggleButton;
                var template2 = toggle.Template;
                var border = template2.FindName("templateRoot", toggle) as Border;
                border.Background = new SolidColorBrush(SystemColors.ControlLightLightColor);
                border.BorderBrush = new SolidColorBrush(SystemColors.ControlDarkDarkColor);
            }
        }
    }
}
