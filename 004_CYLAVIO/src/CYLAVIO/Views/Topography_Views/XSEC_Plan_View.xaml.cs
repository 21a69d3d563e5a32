/*
 * Sets up a plan-view window for cross sections, with its labels in Chinese or English. An
 * XSecPlanViewModel is built from the sections and the alignment names and becomes the
 * DataContext. The alignment names are also listed in a combo box, with the first one selected. On
 * Save, the selected name is turned into a polyline id that is stored in ObjID, and the view model
 * is then passed to CrossSectionBuilder.ExportProfile. Combo boxes are restyled through their
 * templates when they load.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Singletons;
using CYLAVIO.Models.Topography;
using CYLAVIO.ViewModels.Topography_VMs;

namespace CYLAVIO.Views.Topography_Views;

public partial class XSEC_Plan_View : Window
{
    private XSecPlanViewModel config_VM;

    public XSEC_Plan_View(List<XSection> xsecs, List<string> aligns)
    {
        InitializeComponent();
        AlignmentLabel.Content = EntryPoint.Language == "Cn" ? "平面视图描述信息" : "Plan view description";
        ShowGridCheck.Content = EntryPoint.Language == "Cn" ? "仅显示选择的断面轴线" : "Display only the selected section axis";
        LengthLabel.Content = EntryPoint.Language == "Cn" ? "大地坐标系：" : "Geodetic coordinate system:";
        ElevationLabel.Content = EntryPoint.Language == "Cn" ? "标记间距：" : "Marker spacing:";
        ApplyButton.Content = EntryPoint.Language == "Cn" ? "保存" : "Save";
        CloseButton.Content = EntryPoint.Language == "Cn" ? "关闭" : "Close";
        Title = EntryPoint.Language == "Cn" ? "平面视图" : "Plan view";
        // The column indexes 0 and 1 need the grid's XAML to define at least two columns.
        SectionsGrid.Columns[0].Header = EntryPoint.Language == "Cn" ? "断面" : "Section";
        SectionsGrid.Columns[1].Header = EntryPoint.Language == "Cn" ? "桩号" : "Station";

        config_VM = new XSecPlanViewModel(xsecs, aligns);
        DataContext = config_VM;
        // The sections are placed along the alignment chosen here.
        AlignmentCombo.ItemsSource = aligns;
        AlignmentCombo.SelectedIndex = 0;
        // ObjID is set during the click, just before the export, so the export uses the alignment
        // selected at that moment and not the one selected when the window opened.
        ApplyButton.Click += (s, e) => { config_VM.ObjID = CrossSectionDrawer.GetPolylineId(AlignmentCombo.SelectedItem as string); CrossSectionBuilder.ExportProfile(config_VM); };
        if (config_VM.Close is null) config_VM.Close=Close;
    }

    private void ComboBox_Loaded(object sender,RoutedEventArgs e)
    {
        var item= sender as ComboBox;
        // The template lookup runs only when the combo has items. The names "button_cb" and
        // "border" must match the ComboBox and ToggleButton templates, or FindName returns null.
        if(item.Items.Count>0)
        {
            var ty=item.Template;
            var btn= ty.FindName("button_cb",item) as ToggleButton;
            var ty2= btn.Template;
            var bor= ty2.FindName("border",btn) as Border;
            bor.BorderBrush=new SolidColorBrush(Colors.Transparent);
            bor.Background=new SolidColorBrush(Colors.White);
        }
    }

    private void click_close(object sender,RoutedEventArgs e)
    {
        Close();
    }
}
