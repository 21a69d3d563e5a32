/*
 * A WPF dialog for changing units: it fills its captions with localized text, binds a
 * ProjectionViewModel built from the country, name and lannodex values, sends OK to the view
 * model's cmdOK, and closes on Cancel.
 */
using CYLAVIO.Models;
using Singletons;
using System;
using System.Windows;
using System.Windows.Controls;

namespace CYLAVIO.Views.CRS_Views
{
    /// <summary>
    /// Interaction logic for Change_Units_View.xaml
    /// </summary>
    public partial class Change_Units_View : Window
    {
        /// <summary>
        /// Only the three-argument constructor sets this; with the parameterless constructor it
        /// stays null.
        /// </summary>
        ProjectionViewModel viewModelChangeUnits;
        public Change_Units_View()
        {
            InitializeComponent();
        }
        public Change_Units_View(string country, string name, UnitLANNODEX lannodex)
        {
            InitializeComponent();
            Title = LanguageManager.GetString("Change_Units_| §Units");
            CountryLabel.Content = LanguageManager.GetString("Change_Units_| §Country");
            NameLabel.Content = LanguageManager.GetString("Change_Units_| §Units name");
            LannodexLabel.Content = LanguageManager.GetString("Change_Units_| §Distance units");
            OptionCheckBox.Content = LanguageManager.GetString("Change_Units_| §Chek to normalize");
            ConfirmButton.Content = LanguageManager.GetString("general_| § OK");
            CloseButton.Content = LanguageManager.GetString("general_| §Cancel");

            viewModelChangeUnits = new ProjectionViewModel(country, name, lannodex);
            this.DataContext = viewModelChangeUnits;
            // The checkbox starts checked each time this constructor runs.
            OptionCheckBox.IsChecked = true;
            // Gives the view model this window's Close, but only when it has no CloseAction yet.
            if (viewModelChangeUnits.CloseAction == null)
                viewModelChangeUnits.CloseAction = new Action(this.Close);
            // OK runs cmdOK with a null parameter; the window does not close itself here.
            ConfirmButton.Click += (s, e) => viewModelChangeUnits.cmdOK.Execute(null);
        }

        /// <summary>
        /// Cancel closes the window without running cmdOK.
        /// </summary>
        private void click_close(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
