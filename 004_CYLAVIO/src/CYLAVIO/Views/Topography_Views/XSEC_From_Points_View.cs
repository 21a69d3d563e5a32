using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CYLAVIO.Enums;
using CYLAVIO.ViewModels.Topography_VMs;
using Singletons;

namespace CYLAVIO.Views.Topography_Views
{
    /// <summary>The dialog the command opens: the alignment whose section lines are sectioned and,
    /// bound to its view model, what the job reads; OK builds the sections from the point markers
    /// (CrossSectionBuilder.CreateXSectionsFromPoints).</summary>
    public class XSEC_From_Points_View : Window
    {
        public XSEC_From_Points_VM vm;

        public XSEC_From_Points_View(List<string> csvFiles)
        {
            vm = new XSEC_From_Points_VM();
            DataContext = vm;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ResizeMode = ResizeMode.NoResize;
            StackPanel panel = new StackPanel { Margin = new Thickness(10), MinWidth = 240 };
            ComboBox alignmentBox = new ComboBox { ItemsSource = csvFiles, SelectedIndex = 0 };
            panel.Children.Add(alignmentBox);
            foreach (string field in new[] { nameof(vm.Offset), nameof(vm.Name_Prefix), nameof(vm.Chain_Digits), nameof(vm.Name_Suffix), nameof(vm.Ver_Scale), nameof(vm.HorizontalScale), nameof(vm.Profile_Title), nameof(vm.Report_Path) })
            {
                panel.Children.Add(new Label { Content = field });
                TextBox box = new TextBox();
                box.SetBinding(TextBox.TextProperty, field);
                panel.Children.Add(box);
            }
            ComboBox directionBox = new ComboBox { ItemsSource = Enum.GetValues(typeof(PlotDirection)), Margin = new Thickness(0, 5, 0, 0) };
            directionBox.SetBinding(ComboBox.SelectedItemProperty, nameof(vm.PlotDirection));
            panel.Children.Add(directionBox);
            foreach (string flag in new[] { nameof(vm.Draw_Grid), nameof(vm.Write_Report) })
            {
                CheckBox check = new CheckBox { Content = flag, Margin = new Thickness(0, 5, 0, 0) };
                check.SetBinding(CheckBox.IsCheckedProperty, flag);
                panel.Children.Add(check);
            }
            Button okButton = new Button { Content = "OK", MinWidth = 75, Margin = new Thickness(0, 10, 5, 0), IsDefault = true };
            Button closeButton = new Button { Content = "Close", MinWidth = 75, Margin = new Thickness(0, 10, 0, 0), IsCancel = true };
            okButton.Click += (s, e) => { vm.Lines = CrossSectionBuilder.GetSectionLines(alignmentBox.SelectedItem as string); CrossSectionBuilder.CreateXSectionsFromPoints(vm); };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(okButton);
            buttons.Children.Add(closeButton);
            panel.Children.Add(buttons);
            Content = panel;
        }
    }
}
