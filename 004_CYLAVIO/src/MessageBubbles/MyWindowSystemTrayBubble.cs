/*
 * Shows a Windows tray balloon with a title and text, and acts on a click by opening the stored
 * link, sending the stored command to the active CAD document, or both. Each call creates a new
 * tray icon and overwrites the stored link and command. Whether the balloon is clicked or closed,
 * the icon is disposed and cleared.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using CYLAVIO;

using CADApplication = LanlaZa.ApplicationServices.Application;
using GLOBAL_ID = System.UInt32;
using NAME_ID = System.UInt16;
using STYLE_ID = System.UInt16;

namespace MessageBubbles
{
    public class MyWindowSystemTrayBubble : IMyMessageBubble
    {
        NotifyIcon notifyIcon = null;
        string m_LinkUrl = "";
        private string acadCommand;

        public MyWindowSystemTrayBubble()
        {
        }

        public void ShowBubbleWndow(string title, string message1, string message2 = "", string linkText = "", string linkUrl = "", string acadCommand = "")
        {
            m_LinkUrl = linkUrl;
            this.acadCommand = acadCommand;
            notifyIcon = new NotifyIcon();

            // Takes the icon from the running assembly's own file, so the tray shows this
            // program's icon.
            notifyIcon.Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Reflection.Assembly.GetExecutingAssembly().Location);
            notifyIcon.BalloonTipIcon = ToolTipIcon.Info;
            notifyIcon.BalloonTipText = (message1 + "\r\n" + linkText);
            notifyIcon.BalloonTipTitle = title;

            notifyIcon.BalloonTipClicked += new EventHandler((object s, EventArgs a) =>
            {
                if (!string.IsNullOrEmpty(m_LinkUrl))
                {
                    ProcessStartInfo psi = new ProcessStartInfo();
                    psi.FileName = m_LinkUrl;
                    Process p = Process.Start(psi);
                }
                if (!string.IsNullOrEmpty(this.acadCommand))
                {
                    var doc = CADApplication.DocumentManager.MdiActiveDocument;
                    // With no active document the command is dropped.
                    if (doc != null) Singletons.CommandStringSender.SendStringToExecute(doc, this.acadCommand, true, true, true);
                }
                // The null check stops the icon being disposed a second time if the closed handler
                // has already run.
                if (notifyIcon != null)
                {
                    notifyIcon.Dispose();
                    notifyIcon = null;
                }
            });
            notifyIcon.BalloonTipClosed += new EventHandler((object s, EventArgs a) =>
            {
                if (notifyIcon != null)
                {
                    notifyIcon.Dispose();
                    notifyIcon = null;
                }
            });
            // The icon must be visible before the balloon can appear.
            notifyIcon.Visible = true;
            notifyIcon.ShowBalloonTip(3000);
        }
    }
}
