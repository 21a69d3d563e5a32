using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CYLAVIO.Models.Topography;
using Singletons;

namespace CYLAVIO.Views.Topography_Views
{
    /// <summary>The dialog the command opens: the alignment to mark and the ruler's options
    /// (RulerOptions); OK draws the chainage ticks and labels along it (CrossSectionDrawer.DrawRulerTicks).</summary>
    public class RDM_View : Window
    {
        public RDM_View(List<Alignment> alignments)
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ResizeMode = ResizeMode.NoResize;
            StackPanel panel = new StackPanel { Margin = new Thickness(10) };
            T Row<T>(string caption, T box) where T : Control
            {
                StackPanel row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 0, 0, 5) };
                row.Children.Add(new Label { Content = caption, Width = 120 });
                box.MinWidth = 160;
                row.Children.Add(box);
                panel.Children.Add(row);
                return box;
            }
            double Number(TextBox box) => double.TryParse(box.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out double n) ? n : 0;
            ComboBox alignmentBox = Row("Alignment", new ComboBox { ItemsSource = alignments.Select(a => a.Name).ToList(), SelectedIndex = 0 });
            TextBox startBox = Row("Start chainage", new TextBox());
            TextBox intervalBox = Row("Interval", new TextBox());
            TextBox tickBox = Row("Tick length", new TextBox());
            TextBox heightBox = Row("Text height", new TextBox());
            TextBox offsetBox = Row("Text offset", new TextBox());
            ComboBox formatBox = Row("Format", new ComboBox { ItemsSource = new[] { StringTable.Lookup(24623), StringTable.Lookup(24630), StringTable.Lookup(24639) }, SelectedIndex = 0 });
            CheckBox minorBox = Row("Minor ticks", new CheckBox());
            Button okButton = new Button { Content = "OK", MinWidth = 75, Margin = new Thickness(0, 0, 5, 0), IsDefault = true };
            Button closeButton = new Button { Content = "Close", MinWidth = 75, IsCancel = true };
            okButton.Click += (s, e) =>
            {
                CrossSectionDrawer.DrawRulerTicks(new RulerOptions
                {
                    Alignments = alignments,
                    AlignmentName = (string)alignmentBox.SelectedItem,
                    StartChainage = Number(startBox),
                    Interval = Number(intervalBox),
                    TickLength = Number(tickBox),
                    TextHeight = Number(heightBox),
                    TextOffset = Number(offsetBox),
                    Format = (string)formatBox.SelectedItem,
                    ShowMinorTicks = minorBox.IsChecked == true,
                });
                DialogResult = true;
            };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(okButton);
            buttons.Children.Add(closeButton);
            panel.Children.Add(buttons);
            Content = panel;
        }
    }
}
