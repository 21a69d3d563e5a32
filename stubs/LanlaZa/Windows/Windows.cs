// Stand-in for the CAD host's API (LanlaZa.Windows): the host's frame window, its palette sets and
// its colour dialog.
using System;
using System.Drawing;

namespace LanlaZa.Windows
{
    /// <summary>The host's frame window. The stand-in host has no native window: its handle is zero.</summary>
    public sealed class HostWindow
    {
        internal HostWindow() { }
        public IntPtr Handle => IntPtr.Zero;
        public string Text { get; set; } = string.Empty;
        public void Focus() { }
    }

    /// <summary>The host's colour dialog: it shows the framework's colour dialog and gives the
    /// chosen colour as a true colour.</summary>
    public class ColorDialog
    {
        public Teigha.Colors.Color Color { get; set; }

        public System.Windows.Forms.DialogResult ShowDialog()
        {
            using (var dialog = new System.Windows.Forms.ColorDialog())
            {
                if (Color != null) dialog.Color = Color.ColorValue;
                var result = dialog.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK) Color = Teigha.Colors.Color.FromColor(dialog.Color);
                return result;
            }
        }

        public Teigha.UI.MessageBoxResult DoModal() => ShowDialog() == System.Windows.Forms.DialogResult.OK ? Teigha.UI.MessageBoxResult.OK : Teigha.UI.MessageBoxResult.Cancel;

        public bool? showDialog() => ShowDialog() == System.Windows.Forms.DialogResult.OK;
    }

    [Flags]
    public enum PaletteSetStyles { Snappable = 1 }

    /// <summary>A dockable panel set of the host. The stand-in host has no frame to dock it in, so
    /// it keeps only its state.</summary>
    public class PaletteSet
    {
        public PaletteSet(string name, string cmd, Guid toolID) { }

        public PaletteSetStyles Style { get; set; }
        public Size MinimumSize { get; set; }
        public bool Visible { get; set; }

        public Palette AddPalette(string name, System.Windows.Forms.Control control) => new Palette();
        /// <summary>Whether the panel may be docked to the frame's sides.</summary>
        public bool DockEnabled { get; set; }
    }

    public class Palette
    {
        internal Palette() { }
    }
}
