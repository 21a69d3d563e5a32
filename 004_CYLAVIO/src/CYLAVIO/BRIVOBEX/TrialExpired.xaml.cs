/*
 * Shows the trial-status dialog, choosing its layout from a day count and letting the user enter a
 * coupon, sign in or open the vendor web site. The constructor picks one of two layouts: a
 * countdown when days remain, or an expired layout otherwise. Coupon entry stays disabled until
 * the agreement box is ticked, and a nine-character code is sent to the shared
 * EntryPoint.LicenseKey. When the coupon is accepted, the dialog closes, replaces that shared key
 * with a new SCLKEY, re-reads the user status and routes to registration, another dialog, or
 * enabling or disabling the license flags. Several handlers close this window before opening a
 * modal SignIn_View.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Diagnostics;

namespace CYLAVIO.BRIVOBEX
{
    /// <summary>
    /// Interaction logic for TrialExpired.xaml
    /// </summary>
    public partial class TrialExpired_View : Window
    {
        public TrialExpired_View(int num, string message)
        {
            InitializeComponent();

            // The dialog starts with the agreement unchecked and the coupon controls disabled;
            // check_click is the only place that enables them again.
            AgreeCheckBox.IsChecked = Convert.ToBoolean(0);
            CouponTextBox.IsEnabled = Convert.ToBoolean(0);
            EnterCouponButton.IsEnabled = Convert.ToBoolean(0);

            DetailLabel.Content = "Your CYLAVIO trial period will end soon.";

            // num is treated as days left, so zero or a negative count selects the expired layout
            // in the else branch.
            if (num > 0)
            {

                ContinueButton.Visibility = System.Windows.Visibility.Hidden;
                // The caption is set even though the button is hidden, so the countdown layout
                // offers no continue button.
                ContinueButton.Content = "ContinueEval";
                
                // Counts below 4 get a "W" prefix: num = 3 gives "W3", while num = 10 gives "10".
                TitleLabel.Content = (num < 4 ? "W" : string.Empty) + num.ToString(); 
                          
                DetailLabel.Visibility = System.Windows.Visibility.Visible;
                TitleLabel.Visibility = System.Windows.Visibility.Visible;

                // The extra panel appears only above fourteen days, so num = 20 shows it and num =
                // 10 does not; the expired layout always shows it.
                if (num > 14)                
                    ExtraPanel.Visibility = System.Windows.Visibility.Visible;                
            }
            else
            {
                ContinueButton.Visibility = System.Windows.Visibility.Visible;
                ContinueButton.Content = "CloseEval";
                ContinueButton.Background = new SolidColorBrush(Color.FromRgb(191, 14, 14));
                TitleLabel.Content = "The CYLAVIO trial period has expired!";
                DetailLabel.Content = "You trial period has expired, click Re-Evaluate to re-eavluate CYLAVIO or Finish to close the program.";
                TitleLabel.HorizontalAlignment = HorizontalAlignment.Center;
                ExtraPanel.Visibility = System.Windows.Visibility.Visible;                
            }
        }
        /// <summary>
        /// A minimized window is restored before Activate so the dialog comes to the front; the
        /// result of Activate is not used.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            if (this.WindowState == WindowState.Minimized)
            {
                this.WindowState = WindowState.Normal;
            }
            bool result = this.Activate();
        }
     
        /// <summary>
        /// The window closes first, and the sign-in dialog then runs modally with false, where
        /// KeyImage_MouseLeftButtonUp passes true.
        /// </summary>
        private void show_signIn(object sender, RoutedEventArgs e)
        {
            this.Close();
            SignIn_View si = new SignIn_View(Convert.ToBoolean(0));
            bool? dialogResult = si.ShowDialog();
        }
       
        private void btnOpenURL_Click(object sender, RoutedEventArgs e)
        {
            string CYLAVIOWebSite = "https://cad-vendor.example/";
            
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(CYLAVIOWebSite));
        }
        
        private void Continue_Eval(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void check_click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;

            // IsChecked is a nullable bool, so an indeterminate (null) state falls to the else
            // branch and disables the coupon controls.
            if (cb.IsChecked == true)
            {
                CouponTextBox.IsEnabled = Convert.ToBoolean(1);
                EnterCouponButton.IsEnabled = Convert.ToBoolean(1);
            }
            else
            {
                CouponTextBox.IsEnabled = Convert.ToBoolean(0);
                EnterCouponButton.IsEnabled = Convert.ToBoolean(0);
            }
        }

        private void btnEnterCoupon(object sender, RoutedEventArgs e)
        {
            Button EnterCode = sender as Button;
            string enterCode = CouponTextBox.Text;

            // Only the length is checked here: an eight- or ten-character code is rejected locally
            // and never reaches ExecuteCouponCode.
            if (enterCode.Length != 9)
            {
                System.Windows.MessageBox.Show("Coupon Code must be 9 characters long.");
            }
            else
            {
                // The button stays disabled while the code is processed, and it is re-enabled only
                // when the coupon is rejected.
                EnterCode.IsEnabled = Convert.ToBoolean(0);
                string coupon = EntryPoint.LicenseKey.ExecuteCouponCode(enterCode);

                // Only the exact string "COUPONACCEPTED" counts as success; any other return value
                // is treated as a rejection.
                if (coupon == "COUPONACCEPTED")
                {
                    this.Close();
                    // The shared key is replaced after the coupon is applied, so the status below
                    // comes from a new SCLKEY instance rather than the one that took the coupon.
                    EntryPoint.LicenseKey = new SCLKEY();
                                        
                    UserStatus SPCADuser = EntryPoint.LicenseKey.checkUserStatus();

                    switch (SPCADuser)
                    {
                        // A trial user gets the registration form without user data, while a
                        // registered user gets the same form filled from userData.
                        case UserStatus.Trial:
                            Registration_form rg = new Registration_form(EntryPoint.LicenseKey, null, false);
                            bool? dialogResult = rg.ShowDialog();
                            break;
                        case UserStatus.Registered:
                            Registration_form rg1 = new Registration_form(EntryPoint.LicenseKey, EntryPoint.LicenseKey.userData, false);
                            bool? dialogResult1 = rg1.ShowDialog();
                            break;
                        case UserStatus.Expired:
                            // A new expiry dialog opens with the fresh DaysLeft, and only after it
                            // closes is the editor message written and the license and command
                            // flags turned off.
                            TrialExpired_View te = new TrialExpired_View(EntryPoint.LicenseKey.DaysLeft, "");
                            bool? dialogResult2 = te.ShowDialog();
                            LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("\nThe CYLAVIO trial period has expired.\n");
                            EntryPoint.LicenseKey.licenseValid = false;
                            EntryPoint.LicenseKey.commandsEnabled = false;
                            break;
                        case UserStatus.Certified:
                            // Only the certified status turns both flags on here; the other
                            // branches leave them as they were, except for Expired.
                            EntryPoint.LicenseKey.licenseValid = true;
                            EntryPoint.LicenseKey.commandsEnabled = true;
                            break;
                        case UserStatus.Corporate:
                            // Passing 0 selects the expired layout, so corporate and suspended
                            // users see the same red close button and extra panel.
                            TrialExpired_View ie = new TrialExpired_View(Convert.ToInt32(0), "You have corporate licence. Please contact your admin for more details.");
                            bool? dialogResult3 = ie.ShowDialog();
                            break;
                        case UserStatus.Suspended:
                            TrialExpired_View se = new TrialExpired_View(Convert.ToInt32(0), "Your licence has been suspended. Please contact your admin for more details.");
                            bool? dialogResult4 = se.ShowDialog();
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    EnterCode.IsEnabled = Convert.ToBoolean(1);
                }
            }
        }

        private void click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void KeyImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Close();
            SignIn_View si = new SignIn_View(Convert.ToBoolean(1));
            bool? dialogResult = si.ShowDialog();
        }

        /// <summary>
        /// With UseShellExecute on, the address is handed to the system's default handler, and any
        /// failure is shown in a message box instead of being thrown.
        /// </summary>
        private void OpenURL_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            string CYLAVIOWebSite = "https://cad-vendor.example/";
            try
            {
                ProcessStartInfo sInfo = new ProcessStartInfo();
                sInfo.FileName = CYLAVIOWebSite;
                sInfo.UseShellExecute = Convert.ToBoolean(1);
                System.Diagnostics.Process.Start(sInfo);
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while loading the link. " + Convert.ToString(ex.Message));
            }
        }

        /// <summary>
        /// The extension-code request opens the same site in the same way as
        /// OpenURL_MouseLeftButtonUp, including the message-box error handling.
        /// </summary>
        private void RequestExtCode_Click(object sender, RoutedEventArgs e)
        {
            string CYLAVIOWebSite = "https://cad-vendor.example/";
            try
            {
                ProcessStartInfo sInfo = new ProcessStartInfo();
                sInfo.FileName = CYLAVIOWebSite;
                sInfo.UseShellExecute = Convert.ToBoolean(1);
                System.Diagnostics.Process.Start(sInfo);
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while loading the link. " + Convert.ToString(ex.Message));
            }
        }
    }
}
