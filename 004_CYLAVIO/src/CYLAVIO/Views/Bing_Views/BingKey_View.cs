using System.Windows;
using System.Windows.Controls;
using CYLAVIO.Helpers;

namespace CYLAVIO.Views.Bing_Views
{
    /// <summary>The dialog the command opens: the map key in a box; OK keeps it in the user's
    /// settings.</summary>
    public class BingKey_View : Window
    {
        public BingKey_View(string key)
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ResizeMode = ResizeMode.NoResize;
            TextBox keyBox = new TextBox { Text = key, MinWidth = 320, Margin = new Thickness(10) };
            Button okButton = new Button { Content = "OK", MinWidth = 75, Margin = new Thickness(0, 0, 5, 0), IsDefault = true };
            Button closeButton = new Button { Content = "Close", MinWidth = 75, IsCancel = true };
            okButton.Click += (s, e) => { Bing_Helper.setBingKey(keyBox.Text); DialogResult = true; };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(10, 0, 10, 10) };
            buttons.Children.Add(okButton);
            buttons.Children.Add(closeButton);
            StackPanel panel = new StackPanel();
            panel.Children.Add(keyBox);
            panel.Children.Add(buttons);
            Content = panel;
        }
    }
}
