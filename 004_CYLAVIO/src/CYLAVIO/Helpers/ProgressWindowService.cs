using System;
using LanlaZa.ApplicationServices;

namespace CYLAVIO
{
    /// <summary>
    /// Reports the progress of a long job: its title and percentage go to the command line of the
    /// active document. The command line offers no cancel, so IsCancelled stays false.
    /// </summary>
    public class ProgressWindowService : IDisposable
    {
        private int percent = -1;

        public static ProgressWindowService Instance => new ProgressWindowService();

        public bool IsCancelled { get; private set; }

        public void Show(string title) => Write("\n" + title);

        public void SetMessage(string message) => Write("\n" + message);

        public void UpdateText(string message) => Write("\n" + message);

        public void SetProgress(int value) => UpdateProgress(value);

        /// <summary>Writes the percentage when it changes, clamped to 0..100.</summary>
        public void UpdateProgress(int value)
        {
            int p = Math.Max(0, Math.Min(100, value));
            if (p == percent)
                return;
            percent = p;
            Write(" " + p + "%");
        }

        public void Close()
        {
            if (percent >= 0)
                Write("\n");
            percent = -1;
        }

        public void Dispose() => Close();

        private static void Write(string text)
        {
            Application.DocumentManager.MdiActiveDocument?.Editor.WriteMessage(text);
        }
    }
}
