/*
 * A WPF window for viewing and editing a cross-section, built from a ResultBuffer, a point and an
 * ObjectId, which are handed to a ProfileViewModel that becomes the DataContext. The constructor
 * sets the captions and hides the option group when the buffer's data says "nothave". Text edits
 * enable the apply button only when all five value boxes are filled and at least one of three
 * check boxes is ticked. The export handler asks for a CSV path and stores it, with an export
 * flag, on that same view model.
 */
using CYLAVIO;
using Singletons;
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Win32;
using System.Windows.Media;
using Teigha.DatabaseServices;
using Teigha.Geometry;
namespace CYLAVIO.Views.Topography_Views
{
    public partial class XSEC_Modify_View : Window
    {
        /// <summary>
        /// View model shared by the bindings and the export handler, which writes the chosen file
        /// name and the _isExport flag into it.
        /// </summary>
        private ProfileViewModel _Modify_Controller;
        public XSEC_Modify_View(ResultBuffer rb, Point3d p, ObjectId entId)
        {
            InitializeComponent();
            FirstHeaderBlock.Text = "桩号：";
            SecondHeaderBlock.Text = "右侧数据：";
            FirstOptionCheckBox.Content = "是否测量宽度:";
            SecondOptionCheckBox.Content = "DK表达式：";
            ExportCheckBox.Content = "桩号补充：";
            ThirdOptionCheckBox.Content = "高程：";
            FirstOptionLabel.Content = "距离：";
            SecondOptionLabel.Content = "距离：";
            FirstValueLabel.Content = "距离：";
            SecondValueLabel.Content = "高程：";
            ThirdValueLabel.Content = "距离：";
            FourthValueLabel.Content = "高程：";
            ApplyButton.Content = "导出CSV";
            CloseButton.Content = "关闭";
            Title = "横断面编辑/浏览";
            _Modify_Controller = new ProfileViewModel(rb, p, entId);
            // Reading the buffer's values by position; v[1] only supplies the default Text and is
            // never tested.
            var v = rb.AsArray();
            string Text = Convert.ToString(v[1].Value);
            // Buffers with four or fewer values skip the option-hiding checks.
            if (v.Length > 4)
            {
                // When v[3] is "toFillPile", v[4] is split on '$' and only the first part is
                // tested, e.g. "nothave$abc" gives Msg[0] = "nothave" and hides the options.
                if(Convert.ToString(v[3].Value) == "toFillPile")
                {
                    Text = Convert.ToString(v[4].Value);
                    string Answertext = Text;
                    char[] MyChar = { '$' };
                    string[] Msg = Answertext.Split(MyChar);
                    if (Convert.ToString(Msg[0])=="nothave")
                    {
                        OptionsGroup.Visibility = Visibility.Hidden;
                        ThirdOptionCheckBox.Visibility = Visibility.Hidden;
                    }
                }
                else if (v.Length > 5)
                {
                    Text = Convert.ToString(v[5].Value);
                    if (Convert.ToString(Text) == "nothave")
                    {
                       OptionsGroup.Visibility = Visibility.Hidden;
                       ThirdOptionCheckBox.Visibility = Visibility.Hidden;
                    }
                }
            }
            DataContext = _Modify_Controller;
            // If the view model ends up with no entity, the window's Close method is handed to it
            // as _view.
            if (_Modify_Controller._entity == null)
                _Modify_Controller._view = Close;
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The button starts enabled and each check can only disable it, so the order of the
            // checks does not matter.
            ApplyButton.IsEnabled = true;
            if (FourthValueBox.Text == "")
            {
                ApplyButton.IsEnabled = false;
            }
            if (FifthValueBox.Text == "")
            {
                ApplyButton.IsEnabled = false;
            }
            if (ThirdValueBox.Text == "")
            {
                ApplyButton.IsEnabled = false;
            }
            if (FirstValueBox.Text == "")
            {
                ApplyButton.IsEnabled = false;
            }
            if (SecondValueBox.Text == "")
            {
                ApplyButton.IsEnabled = false;
            }
            // IsChecked is a nullable bool, so "!= true" treats an indeterminate (null) box as
            // unticked.
            if (FirstOptionCheckBox.IsChecked != true && SecondOptionCheckBox.IsChecked != true && ExportCheckBox.IsChecked != true)
            {
                ApplyButton.IsEnabled = false;
            }
        }

        private void Export_Click(object sender, EventArgs e)
        {
            var dialog = new SaveFileDialog();
            dialog.Title = "导出CSV";
            dialog.Filter = "CSV Files|*.csv";
            // The save dialog opens only when the export box is ticked; otherwise answer is false.
            bool? answer = ExportCheckBox.IsChecked == true ? dialog.ShowDialog() : false;
            if (answer == true)
            {
                _Modify_Controller.Model._data._filename = dialog.FileName;
                _Modify_Controller._isExport = true;
            }
            else
            {
                // Cancelling the dialog, or having the box unticked, clears both the box and the
                // export flag.
                ExportCheckBox.IsChecked = false;
                _Modify_Controller._isExport = false;
            }
        }

        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {

            var comboBox = sender as ComboBox;
            // Only combo boxes that already have items are restyled.
            if (comboBox.Items.Count > 0)
            {
                var template = comboBox.Template;
                // Walks two template levels, the combo box's "PART_BorderTopper" toggle and then
                // its "PART_Border", to reach the border that gets the silver brush and white
                // background.
                var toggle = template.FindName("PART_BorderTopper", comboBox) as ToggleButton;
                var toggleTemplate = toggle.Template;
                var contentBorder = toggleTemplate.FindName("PART_Border", toggle) as Border;
                contentBorder.BorderBrush = new SolidColorBrush(Colors.Silver);
                contentBorder.Background = new SolidColorBrush(Colors.White);
            }
        }
    }
}
