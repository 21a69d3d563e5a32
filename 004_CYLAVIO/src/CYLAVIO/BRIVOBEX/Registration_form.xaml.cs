/*
 * A WPF registration window that binds a ContactModel as its DataContext and checks the email and
 * code fields. It then asks EntryPoint.LicenseKey to send an activation code. After a send returns
 * an empty string, it swaps from the code-sent panel to the edit panel and starts a one-second
 * countdown. From there the user can verify the code, go back to editing, re-send the code or open
 * the sign-in dialog. The codeSent constructor flag picks which panel starts visible.
 */
#nullable disable
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using Singletons;

namespace CYLAVIO.BRIVOBEX
{
    public partial class Registration_form : Window
    {
        /// <summary>
        /// Shared with the XAML bindings; its FirstName, LastName, Email, Parent, Password and
        /// Phone are what get sent.
        /// </summary>
        private ContactModel vm;
        /// <summary>
        /// Stays null until the first successful send; each such send creates a fresh timer.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer waitTimer;
        private TimeSpan countdownTime;
        /// <summary>
        /// Starting length of the countdown; 60 means sixty ticks before the timeout message.
        /// </summary>
        private double waitSeconds = 60;

        public Registration_form(string MID, object userData = null, bool codeSent = false)
        {
            InitializeComponent();

            // All visible texts are filled before the model exists, so they do not depend on it.
            FirstFieldLabel.Content = EntryPoint.readLangValue("");
            SecondFieldLabel.Content = EntryPoint.readLangValue("");
            ThirdFieldLabel.Content = EntryPoint.readLangValue("");
            FourthFieldLabel.Content = EntryPoint.readLangValue("");
            FifthFieldLabel.Content = EntryPoint.readLangValue("");
            SixthFieldLabel.Content = EntryPoint.readLangValue("");
            SeventhFieldLabel.Content = "";
            TitleText.Text = EntryPoint.readLangValue("");
            HintText.Text = EntryPoint.readLangValue("");
            InfoText.Text = EntryPoint.readLangValue("");
            MessageText.Text = EntryPoint.readLangValue("");
            AcceptButton.Content = EntryPoint.readLangValue("");
            CloseButton.Content = EntryPoint.readLangValue("");
            EditButton.Content = EntryPoint.readLangValue("");
            ActivateButton.Content = EntryPoint.readLangValue("");

            vm = new ContactModel(MID, userData, codeSent);
            this.DataContext = vm;
            // Exactly one panel is hidden: codeSent true leaves EditPanel showing, false leaves
            // CodeSentPanel showing.
            if (codeSent) CodeSentPanel.Visibility = Visibility.Collapsed;
            else EditPanel.Visibility = Visibility.Collapsed;

            // Keeps a CloseAction the model already has; otherwise the model can close this window
            // through this delegate.
            if (vm.CloseAction == null) vm.CloseAction = new Action(this.Close);
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            // Restores the window if it is activated while minimized.
            if (this.WindowState == WindowState.Minimized) this.WindowState = WindowState.Normal;
        }

        private void acceptButton_Click(object sender, RoutedEventArgs e)
        {
            // Checks run in this order: empty email, then the password check on CodeTextBox, then
            // Parent. The first failure shows a message and returns without sending.
            bool emailError = string.IsNullOrWhiteSpace(EmailTextBox.Text);
            var passCheck = ValidationHelpers.ValidatePassword(CodeTextBox.Text);
            // Item1 is the error flag and Item2 the message to show.
            bool passError = passCheck.Item1;
            string passMsg = passCheck.Item2;

            if (emailError) { MessageBox.Show("vld_required"); return; }
            if (passError) { MessageBox.Show(passMsg); return; }
            if (vm.Parent == "") { MessageBox.Show("Lỗi: Không xác định được Người Bảo hộ!"); return; }

            string result = EntryPoint.LicenseKey.SendActivationCode(vm.FirstName, vm.LastName, vm.Email, vm.Parent, vm.Password, vm.Phone);
            if (result == "")
            {
                EditPanel.Visibility = Visibility.Visible;
                CodeSentPanel.Visibility = Visibility.Collapsed;
                waitTimer = new System.Windows.Threading.DispatcherTimer();
                waitTimer.Interval = TimeSpan.FromSeconds(1);
                waitTimer.Tick += Timer_Tick;
                // Resets to waitSeconds, and RefreshCountdown runs before Start so the first value
                // appears at once.
                countdownTime = TimeSpan.FromSeconds(waitSeconds);
                RefreshCountdown();
                waitTimer.Start();
            }
            else if (result == "")
            {
                this.Close();
            }
        }

        private void click_close(object sender, RoutedEventArgs e) { this.Close(); }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Starting from 60, the sixtieth tick reaches zero, stops the timer and shows the
            // timeout notice. RefreshCountdown still runs after the stop.
            countdownTime = countdownTime.Add(TimeSpan.FromSeconds(-1));
            if (countdownTime.TotalSeconds <= 0)
            {
                waitTimer.Stop();
                System.Windows.MessageBox.Show("notify_confirm_email_timeout");
            }
            RefreshCountdown();
        }

        private void ComboBox_Loaded(object sender, RoutedEventArgs e) { }
        private void RefreshCountdown() { }

        private void Activate_Click(object sender, RoutedEventArgs e)
        {
            // Verification is keyed only by the model's FormID.
            string state = EntryPoint.LicenseKey.verifyActivationCode(vm.FormID);

            if (state == "")
            {
                DialogResult = true;
                this.Close();
                EntryPoint.LicenseKey.checkUserStatus();
                this.Close();
            }
        }

        private void Edit_Click(object sender, RoutedEventArgs e)
        {
            // Reverses the panel swap made after sending; the countdown keeps running.
            CodeSentPanel.Visibility = Visibility.Visible;
            EditPanel.Visibility = Visibility.Collapsed;
        }

        private void Assign_Click(object sender, RoutedEventArgs e)
        {
            // This window closes before SignIn_View opens modally with codeSent set.
            this.Close();
            var uf = new SignIn_View(codeSent: true);
            var result = uf.ShowDialog();
        }

        // =======================================================
        // LOGIC GỬI LẠI MÃ
        // =======================================================
        private void Resend_Code(object sender, RoutedEventArgs e)
        {
            // Uses the same arguments as acceptButton_Click but skips validation and does not
            // restart the countdown.
            EntryPoint.LicenseKey.SendActivationCode(vm.FirstName, vm.LastName, vm.Email, vm.Parent, vm.Password, vm.Phone);
        }

        private void txtEmail_TextChanged(object sender, TextChangedEventArgs e) { }
    }
}
