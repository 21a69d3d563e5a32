/*
 * Runs a sign-in window that fills its labels and buttons from the language table and shows either
 * a code-sent panel or a trial panel, chosen by the constructor flag. The window binds to a
 * SignIn_VM and hands it a close callback. The trial handler closes the window and builds a new
 * SCLKEY as the shared license key. It then opens a dialog or the buy flow, chosen by that key's
 * status.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CYLAVIO.BRIVOBEX
{
    /// <summary>
    /// Interaction logic for SignIn_View.xaml
    /// </summary>
    public partial class SignIn_View : System.Windows.Window
    {
        /// <summary>
        /// Built in the constructor from the same codeSent flag and set as the DataContext.
        /// </summary>
        SignIn_VM m_vm;
        /// <summary>
        /// When codeSent is true, codeSentBorder is made visible; otherwise trialBorder is. This
        /// constructor makes only one of the two visible.
        /// </summary>
        public SignIn_View(bool codeSent =false)
        {
            InitializeComponent();
            titleLabel.Content = EntryPoint.readLangValue("brivobex-");
            subtitleLabel.Content = EntryPoint.readLangValue("brivobex-");
            emailLabel.Content = EntryPoint.readLangValue("brivobex-");
            messageTextBlock.Text = EntryPoint.readLangValue("brivobex-");
            hintTextBlock.Text = EntryPoint.readLangValue("brivobex-");
            cancelButton.Content = EntryPoint.readLangValue("brivobex-");
            signInButton.Content = EntryPoint.readLangValue("brivobex-");
            resendButton.Content = EntryPoint.readLangValue("brivobex-");
            m_vm = new SignIn_VM(codeSent);
            if (codeSent)
            {
                codeSentBorder.Visibility = Visibility.Visible;
            }
            else 
            {
                trialBorder.Visibility = Visibility.Visible;
            }
            resendButton.IsEnabled = true;
            this.DataContext = m_vm;
            // Gives the view model a way to close this window, unless it already holds a
            // CloseAction.
            if(m_vm.CloseAction == null) m_vm.CloseAction = new Action(Close);
        }

        /// <summary>
        /// Restores a minimized window when it is activated, then asks for focus.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            if (this.WindowState == System.Windows.WindowState.Minimized)
            {
                this.WindowState = WindowState.Normal;
            }
            bool a = this.Focus();
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Timer_Tick(object sender, EventArgs e)
        {

        }

        private void resendClick(object sender, RoutedEventArgs e)
        {
            // In this class, only the constructor enables the button again.
            resendButton.IsEnabled = (false);
        }



        private void Trial_Click(object sender, RoutedEventArgs e)
        {
            Close();
            // Replaces the shared EntryPoint.LicenseKey; its Status picks the branch, and any
            // status not listed shows nothing.
            EntryPoint.LicenseKey = new SCLKEY();
            switch (EntryPoint.LicenseKey.Status)
            {
                case UserStatus.Authenticated:
                    new Registration_form(EntryPoint.LicenseKey).ShowDialog();
                    return;
                case UserStatus.Registered:
                    // For a registered user, the form also gets the key's stored userData.
                    new Registration_form(EntryPoint.LicenseKey, EntryPoint.LicenseKey.userData).ShowDialog();
                    return;
                case UserStatus.Expired:
                    new TrialExpired_View(EntryPoint.LicenseKey.DaysLeft, "renew").ShowDialog();
                    LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\nTrial period has expired.\n");
                    // Expired and LicenceExpired both set m_forceLogout before calling Buy(true).
                    // Expired first shows DaysLeft and writes to the active document's editor.
                    EntryPoint.LicenseKey.m_forceLogout = true;
                    EntryPoint.LicenseKey.Buy(true);
                    return;
                case UserStatus.FutureStart:
                    new TrialExpired_View(0, EntryPoint.readLangValue("wait")).ShowDialog();
                    return;
                case UserStatus.LicenceExpired:
                    EntryPoint.LicenseKey.m_forceLogout = true;
                    EntryPoint.LicenseKey.Buy(true);
                    return;
                case UserStatus.Error:
                    new TrialExpired_View(0, EntryPoint.readLangValue("error")).ShowDialog();
                    return;
            }
        }
    }
}
