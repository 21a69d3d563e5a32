/*
 * Two WPF window code-behinds that each set their visible texts in Chinese or English from
 * EntryPoint.Language. Each then builds a view model and makes it the window's DataContext:
 * AddPointGroup_VM from a PGM_VM, in add or modify mode, and ChangeElevation_VM from a PointGroup.
 * When the view model has no Close action yet, each window passes in its own Close method so the
 * view model can shut the window. The point-group window enables its Apply button only while the
 * number box holds a whole number from 1 to 50.
 */
using System.CodeDom;
using System.Windows;
using System.Windows.Controls;
using CYLAVIO.ViewModels.PG_VMs;
using PointGroup = CYLAVIO.Models.PointGroup.PointGroup;

namespace CYLAVIO.Views.PG_Views;

public partial class AddPointGroupView : Window
{
    private AddPointGroup_VM generatedVM;

    public AddPointGroupView(PGM_VM vm1)
    {
        // InitializeComponent has to run before InitTexts, because the named controls InitTexts
        // sets only exist once the XAML is loaded.
        InitializeComponent();
        Title=EntryPoint.Language=="Cn"?"添加点组":"Add point group";
        InitTexts();
        generatedVM=new AddPointGroup_VM(vm1);
        DataContext=generatedVM;
        // The window's Close is assigned only when the view model's Close is null, so a close
        // action the view model already set is kept.
        if(generatedVM.Close is null) generatedVM.Close=Close;
    }
    public AddPointGroupView(PGM_VM vm1,bool Modify)
    {
        InitializeComponent();
        // The title reads "Modify" whatever value Modify holds; the flag itself is passed on to
        // the view model.
        Title=EntryPoint.Language=="Cn"?"修改点组":"Modify point group";
        InitTexts();
        generatedVM=new AddPointGroup_VM(vm1,Modify);
        DataContext=generatedVM;
        if(generatedVM.Close is null) generatedVM.Close=Close;
    }
    private void TxtNumber_TextChanged(object sender,TextChangedEventArgs e)
    {
        // The button is disabled first and re-enabled only for valid text, so "0", "51", "abc" or
        // an empty box leave it off, while "50" turns it on.
        ApplyButton.IsEnabled=false;
        if(ok_enable(NumberTextBox))
            ApplyButton.IsEnabled=true;
    }
    // The analysis number is a whole number from 1 to 50, as the label beside it says.
    private static bool ok_enable(TextBox box)
    {
        // int.TryParse returns false for empty text and for numbers outside the int range, so
        // those cases disable the button and do not throw.
        return int.TryParse(box.Text, out int n) && n >= 1 && n <= 50;
    }
    private void InitTexts()
    {
        // Any Language value other than "Cn" gets the English text.
        NameLabel.Content=EntryPoint.Language=="Cn"?"解析数量":"AnalysisNum";
        NumberLabel.Content=EntryPoint.Language=="Cn"?"不超过50个":"No more than 50";
        ElevationLabel.Content=EntryPoint.Language=="Cn"?"从第":"From ";
        XLabel.Content=EntryPoint.Language=="Cn"?" 个点到第 ":" No.";
        YLabel.Content=EntryPoint.Language=="Cn"?" 个点,":" Point To ";
        DetailsGroup.Header=EntryPoint.Language=="Cn"?"解析参数":"Pass param";
        ApplyButton.Content=EntryPoint.Language=="Cn"?"确定":"Accept";
        CloseButton.Content=EntryPoint.Language=="Cn"?"取消":"Cancel";
    }
}
public partial class ChnageElevation_View:Window
{
    private ChangeElevation_VM generatedVM;

    public ChnageElevation_View(PointGroup pg)
    {
        InitializeComponent();
        InitTexts();
        generatedVM=new ChangeElevation_VM(pg);
        DataContext=generatedVM;

        // As in AddPointGroupView, the view model's own Close action is replaced only when it is
        // null.
        if(generatedVM.Close is null) generatedVM.Close=Close;
    }
    private void InitTexts()
    {
        AbsoluteElevationRadio.Content=EntryPoint.Language=="Cn"?"绝对高程":"Absolute elevation";
        RelativeElevationRadio.Content=EntryPoint.Language=="Cn"?"相对高程":"Relative elevation";
        Title=EntryPoint.Language=="Cn"?"修改高程":"Change elevation";
        ApplyButton.Content=EntryPoint.Language=="Cn"?"确定":"Accept";
        CloseButton.Content=EntryPoint.Language=="Cn"?"取消":"Cancel";
    }
}
