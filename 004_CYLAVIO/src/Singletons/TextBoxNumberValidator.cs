using System.Windows.Controls;

namespace Singletons
{
    internal static class TextBoxNumberValidator
    {
        internal static bool IsDecimal(TextBox textBox) => double.TryParse(textBox.Text, out _);
    }
}
