using System.Windows.Controls;

namespace Singletons
{
    internal static class Sentinel1047
    {
        internal static bool IsDecimal(TextBox textBox) => double.TryParse(textBox.Text, out _);
    }
}
