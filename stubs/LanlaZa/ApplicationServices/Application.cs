// Stand-in for the CAD host's API (LanlaZa.ApplicationServices): the host application, its drawing
// manager, its system variables and the dialogs it shows for plug-ins.
using System;
using System.Collections.Generic;
using LanlaZa.EditorInput;

namespace LanlaZa.ApplicationServices
{
    public sealed class Application
    {
        private static readonly Dictionary<string, object> systemVariables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

        /// <summary>The host's frame window; the stand-in host has no native window, so its handle is zero.</summary>
        public static LanlaZa.Windows.HostWindow MainWindow { get; } = new LanlaZa.Windows.HostWindow();

        public static Version Version => typeof(Application).Assembly.GetName().Version;

        public static event EventHandler<BeginDoubleClickEventArgs> BeginDoubleClick;
        public static event EventHandler QuitWillStart;

        /// <summary>A variable the host doesn't hold reads as null.</summary>
        public static object GetSystemVariable(string name)
        {
            return systemVariables.TryGetValue(name, out var value) ? value : null;
        }

        public static void SetSystemVariable(string name, object value)
        {
            systemVariables[name] = value;
        }

        /// <summary>The host's alert box; the stand-in host writes the text to standard output.</summary>
        public static void ShowAlertDialog(string message)
        {
            Console.WriteLine(message);
        }

        public static void UpdateScreen() { }

        /// <summary>Shows the message and the share done in the host's status bar; the stand-in
        /// host has no status bar.</summary>
        public static void SetStatusBarProgress(string message, double percent) { }

        /// <summary>Redraws the document's window; the stand-in host has none to redraw.</summary>
        public static void RefreshScreen(Document document, string caller) { }

        public static UIManager UIManager { get; } = new UIManager();

        /// <summary>The host's drawing windows, which tell the windows registered with them when one is loaded.</summary>
        public static DocumentWindowCollection DocumentWindow { get; } = new DocumentWindowCollection();

        public static bool? ShowModalWindow(System.Windows.Window window)
        {
            return window.ShowDialog();
        }

        public static bool? ShowModalWindow(System.Windows.Window owner, System.Windows.Window window)
        {
            window.Owner = owner;
            return window.ShowDialog();
        }

        public static bool? ShowModalWindow(IntPtr owner, System.Windows.Window window)
        {
            return window.ShowDialog();
        }

        public static void ShowModelessWindow(System.Windows.Window window)
        {
            window.Show();
        }

        /// <summary>The host sets its folder variables at start: ROAMINGAPPDATA is the user's roaming application data folder;
        /// and its defaults: BACKGROUNDPLOT 2 (publish in the background, plot in the foreground).</summary>
        static Application()
        {
            systemVariables["ROAMINGAPPDATA"] = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            systemVariables["BACKGROUNDPLOT"] = (short)2;
        }
    }

    public sealed class UIManager
    {
        internal UIManager() { }

        /// <summary>Lets the user work in the drawing while the window is open, as the editor's
        /// StartUserInteraction does.</summary>
        public EditorUserInteraction EnterModalInteraction(Editor editor, System.Windows.Window window) => editor.StartUserInteraction(window);
    }

    /// <summary>The windows to tell when a drawing window is loaded. The stand-in host loads no
    /// drawing windows of its own, so it only keeps the list.</summary>
    public sealed class DocumentWindowCollection
    {
        // Held as objects: a field of a WPF type would keep the class from loading where WPF is missing.
        private readonly List<object> loadedHandlers = new List<object>();

        internal DocumentWindowCollection() { }

        public void AddDocumentMdiWindowLoadedHandler(System.Windows.Window window)
        {
            if (!loadedHandlers.Contains(window)) loadedHandlers.Add(window);
        }

        public void RemoveDocumentMdiWindowLoadedObject(System.Windows.Window window, System.ComponentModel.CancelEventArgs e)
        {
            if (!e.Cancel) loadedHandlers.Remove(window);
        }
    }

    public class BeginDoubleClickEventArgs : EventArgs
    {
    }
}
