/*
 * Shows a notification bubble from a status-bar tray icon and, when the bubble's link is clicked,
 * runs a stored command in the active drawing. ShowBubbleWndow adds the shared tray item to the
 * status bar, builds a new bubble window and keeps the command in _strCommand. Window_Closed reads
 * that field, then removes the tray item and disposes the window. Each show is therefore meant to
 * be followed by its close handler.
 */
using System.Drawing;
using Gssoft.Gscad.Windows;

namespace MessageBubbles.MessageBubbles
{
    public class MyAcadStatusBarBubble : IMyMessageBubble
    {
        private TrayItem trayItem;
        private TrayItemBubbleWindow acadBubbleWindow;
        private string _strCommand = "";

        /// <summary>
        /// The tray item is created once here and reused: every show adds it to the status bar and
        /// every close removes it again.
        /// </summary>
        public MyAcadStatusBarBubble()
        {
            // Create the new status bar icon
            trayItem = new TrayItem();
            trayItem.Icon = SystemIcons.Exclamation;
            trayItem.ToolTipText = "Clicking this Item will allow you to select the Extents being clipped";
        }

        public void ShowBubbleWndow(string title, string message1, string message2 = "", string linkText = "",
            string linkUrl = "", string acadCommand = "")
        {
            _strCommand = acadCommand;
            Gssoft.Gscad.ApplicationServices.Application.StatusBar.TrayItems.Add(trayItem);
            acadBubbleWindow = new TrayItemBubbleWindow();
            acadBubbleWindow.IconType = IconType.Information;
            acadBubbleWindow.Title = title;
            acadBubbleWindow.Text = message1;
            if (!string.IsNullOrEmpty(message2))
            {
                acadBubbleWindow.Text2 = message2;
            }

            // The link is set only when both text and URL are non-empty. The stored command runs
            // only on a hyperlink click, so a call that lacks either one never runs acadCommand.
            if (!string.IsNullOrEmpty(linkText) && !string.IsNullOrEmpty(linkUrl))
            {
                acadBubbleWindow.HyperText = linkText;
                acadBubbleWindow.HyperLink = linkUrl;
            }

            acadBubbleWindow.Closed += Window_Closed;
            // Show the bubble
            trayItem.ShowBubbleWindow(acadBubbleWindow);
            Gssoft.Gscad.ApplicationServices.Application.StatusBar.Update();
        }

        private void Window_Closed(object sender, TrayItemBubbleWindowClosedEventArgs e)
        {
            var doc = Gssoft.Gscad.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            if (e.CloseReason == TrayItemBubbleWindowCloseReason.HyperlinkClicked)
            {
                if (!string.IsNullOrEmpty(_strCommand))
                {
                    doc.SendStringToExecute(_strCommand, true, false, true);
                }
            }
            else
            {
                // Any close other than a link click, such as a timeout or the close button, only
                // writes the reason to the command line.
                doc.Editor.WriteMessage("\nBubble Window Closed. CloseReason = {0}", e.CloseReason.ToString());
            }
            // Clean up
            Gssoft.Gscad.ApplicationServices.Application.StatusBar.TrayItems.Remove(trayItem);
            var closedWindow = sender as TrayItemBubbleWindow;
            if (closedWindow != null)
            {
                closedWindow.Dispose();
            }
            // A later show replaces acadBubbleWindow, so the field is cleared only when the window
            // that closed is still the current one.
            if (ReferenceEquals(acadBubbleWindow, closedWindow))
            {
                acadBubbleWindow = null;
            }
        }
    }
}
