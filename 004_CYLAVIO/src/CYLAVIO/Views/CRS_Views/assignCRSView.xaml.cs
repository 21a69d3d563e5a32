/*
 * Shows a dialog for choosing a coordinate reference system by country. Each of the three
 * constructors localizes the labels and buttons, builds an AssignCRS_VM from its own arguments,
 * binds the window to it and fills the country combo box from the view model's Countries. Accept
 * hands control to the view model's OK command. Close shuts the window directly. Focus changes are
 * reported to the view model, and the window also restores itself when minimized and adjusts the
 * look of long combo boxes.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using CYLAVIO.ViewModels.CRS_VMs;
using CYLAVIO.Models;
using Colors = System.Windows.Media.Colors;

namespace CYLAVIO.Views.CRS_Views
{
    /// <summary>
    /// Lógica de interacción para assignCRSView.xaml
    /// </summary>
    public partial class assignCRSView : Window
    {
      #region Parameters
      /// <summary>
      /// Created in each constructor before anything binds to it. The bindings, the country list
      /// and closing all go through this one instance, and it stays public, so callers can reach it
      /// after the dialog closes.
      /// </summary>
      public AssignCRS_VM vm;
      /// <summary>
      /// Starts without a preselected system; justSelect is passed straight to the view model.
      /// </summary>
      public assignCRSView(string title, bool justSelect = false )
      {
        InitializeComponent();
            this.TitleLabel.Content = AddIn.Locale.GetTextLanguage("assignCRSView_label_title");
            this.CountryLabel.Content = AddIn.Locale.GetTextLanguage("assignCRSView_label_country");
            this.ProjectionLabel.Content = AddIn.Locale.GetTextLanguage("assignCRSView_label_name");
            this.NameLabel.Content = AddIn.Locale.GetTextLanguage("assignCRSView_label_projection");
            this.InfoLabel.Content = AddIn.Locale.GetTextLanguage("assignCRSView_label_lannodex");
            this.AcceptButton.Content = AddIn.Locale.GetTextLanguage("assignCRSView_button_1");
            this.CloseButton.Content = AddIn.Locale.GetTextLanguage("assignCRSView_button_2");
            this.vm = new AssignCRS_VM(justSelect);
            this.DataContext = this.vm;
            this.CountryComboBox.ItemsSource = vm.Countries;
            this.CountryComboBox.Text = "---";
            // Selects the first country, and First throws if Countries is empty, so the view model
            // must supply at least one country.
            this.CountryComboBox.SelectedValue = this.vm.Countries.First();
            
            this.LostFocus += new RoutedEventHandler(MainWindow_LostFocus);
            this.GotFocus += new RoutedEventHandler(MainWindow_GotFocus);
            // Keep a close action the view model already set. Otherwise closing falls back to this
            // window's Close, so CloseAction is never null once a constructor finishes.
            if (this.vm.CloseAction == null) this.vm.CloseAction = this.Close;
      }

      /// <summary>
      /// Seeds the view model with a country, a projection and a LANNODEX unit. Unlike the first
      /// constructor, it sets no combo box selection here.
      /// </summary>
      public assignCRSView(string title, string country, string crsProjection, UnitLANNODEX lannodex)
      {
        InitializeComponent();
        this.Title = title;
            this.TitleLabel.Content = AddIn.Locale.GetTextLanguage("assignCRSView_label_title");
            this.CountryLabel.Content = AddIn.Locale.GetTextLanguage("assignCRSView_label_country");
            this.ProjectionLabel.Content = AddIn.Locale.GetTextLanguage("assignCRSView_label_name");
            this.NameLabel.Content = AddIn.Locale.GetTextLanguage("assignCRSView_label_projection");
            this.AcceptButton.Content = AddIn.Locale.GetTextLanguage("assignCRSView_button_1");
            this.CloseButton.Content = AddIn.Locale.GetTextLanguage("assignCRSView_button_2");
            this.Title = title;
            this.vm = new AssignCRS_VM(country, crsProjection, lannodex);
            this.DataContext = this.vm;
            this.CountryComboBox.ItemsSource = vm.Countries;

            this.LostFocus += new RoutedEventHandler(MainWindow_LostFocus);
            this.GotFocus += new RoutedEventHandler(MainWindow_GotFocus);
            if (this.vm.CloseAction == null) this.vm.CloseAction = this.Close;
      }

      /// <summary>
      /// Hides the title label and gives the view model a country, a name and whether the choice is
      /// for the target.
      /// </summary>
      public assignCRSView(string title, string country, string name, bool isForTarget)
      {
        InitializeComponent();
            this.TitleLabel.Content = AddIn.Locale.GetTextLanguage("assignCRSView_label_title");
            this.TitleLabel.Visibility = System.Windows.Visibility.Hidden;
            this.CountryLabel.Content = AddIn.Locale.GetTextLanguage("assignCRSView_label_country");
            this.ProjectionLabel.Content = AddIn.Locale.GetTextLanguage("assignCRSView_label_name");
            this.NameLabel.Content = AddIn.Locale.GetTextLanguage("assignCRSView_label_projection");
            this.AcceptButton.Content = AddIn.Locale.GetTextLanguage("assignCRSView_button_1");
            this.CloseButton.Content = AddIn.Locale.GetTextLanguage("assignCRSView_button_2");
            this.Title = title;
            this.vm = new AssignCRS_VM( country, name, isForTarget);
            // Set after construction, so it overrides whatever the view model's constructor chose.
            this.vm.isForTarget = isForTarget;
            this.DataContext = this.vm;
            this.CountryComboBox.ItemsSource = vm.Countries;

            this.LostFocus += new RoutedEventHandler(MainWindow_LostFocus);
            this.GotFocus += new RoutedEventHandler(MainWindow_GotFocus);
            if (this.vm.CloseAction == null) this.vm.CloseAction = this.Close;
      }
      #endregion



      #region event's controls
      /// <summary>
      /// Runs on each activation: a minimized window is put back to the normal state and brought
      /// forward.
      /// </summary>
      private void Window_Activated(object sender, System.EventArgs e)
      {
         if (this.WindowState == WindowState.Minimized)
         {
            this.WindowState = WindowState.Normal;
         }
         bool activado = this.Activate();
      }

      private void acceptButton_Click(object sender, RoutedEventArgs e)
      {
        // Accept runs the view model's OK command, which closes the dialog through CloseAction,
        // here with a true result that the callers read, and then applies the chosen system.
        this.vm.CloseAction = () => this.DialogResult = true;
        this.vm.cmdOK.Execute(null);
      }
      /// <summary>
      /// Only combo boxes with more than 7 items get a black border and a white background on their
      /// drop-down toggle. This runs once on Loaded, so items added later do not reapply it.
      /// </summary>
      private void ComboBox_Loaded(object sender, RoutedEventArgs e)
      {
         ComboBox combo = sender as ComboBox;
         if (combo.Items.Count > 7)
         {
            ControlTemplate _template = combo.Template;
            // Depends on the control template having a part named DropDownToggle whose own
            // template has a part named Bd; otherwise the as casts yield null.
            ToggleButton _toggleButton = _template.FindName("DropDownToggle", combo) as ToggleButton;
            ControlTemplate _toggle_template = _toggleButton.Template;
            Border _border = _toggle_template.FindName("Bd", _toggleButton) as Border;
            _border.BorderBrush = new SolidColorBrush(Colors.Black);
            _border.Background = new SolidColorBrush(Colors.White);
         }
      }
      
      /// <summary>
      /// GotFocus and LostFocus are bubbling routed events, so they also fire when focus moves
      /// between controls inside the window, and not only when the window itself gains or loses
      /// focus.
      /// </summary>
      void MainWindow_LostFocus(object sender, RoutedEventArgs e)
      {
         bool focus = false;
         this.vm.GotLostFocus(this, focus);
      }

      /// <summary>
      /// Closes without setting DialogResult and skips CloseAction, so a ShowDialog caller gets
      /// false and the OK command does not run.
      /// </summary>
      private void click_close(object sender, RoutedEventArgs e)
      {
        this.Close();
      }

      void MainWindow_GotFocus(object sender, RoutedEventArgs e)
      {
         bool focus = true;
         this.vm.GotLostFocus(this, focus);
      }
      // Event handlers for info popup
      private void btnInfo_Click(object sender, RoutedEventArgs e)
      {
          // The popup stays open until its own close button sets IsOpen back to false.
          InfoPopup.IsOpen = true;
      }

      private void CloseInfoPopup_Click(object sender, RoutedEventArgs e)
      {
          InfoPopup.IsOpen = false;
      }
    #endregion
    }
}
