using System.Windows;

namespace CYLAVIO.Views.Bing_Views
{
    /// <summary>The dialog the command opens; its view model holds what the user chooses.</summary>
    public class BingKey_View : Window
    {
        public BingKey_View(string key)
        {
        }
    }
}
