/*
 * Runs a WPF dialog for TIN settings. Each constructor localizes the labels, builds a
 * TIN_Settings_VM and binds it as DataContext. One constructor copies the fields of an existing
 * view model; the other builds from a settings dictionary. The confirm handler rejects a name
 * found in tinNames or an empty name. Otherwise it sets ok_clicked and invokes CloseRequested. The
 * cancel path clears ok_clicked instead.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CYLAVIO.Helpers;
using CYLAVIO.ViewModels.Topography_VMs;

namespace CYLAVIO.Views.Topography_Views
{
    public partial class TIN_Settings : Window {
        public TIN_Settings_VM ViewModel;
        /// <summary>
        /// Names already taken, against which label_name is checked on confirm; null after the
        /// dictionary constructor.
        /// </summary>
        public List<string> tinNames;
        public TIN_Settings(TIN_Settings_VM tvm, string Title, bool isTIN, List<string> tinNames) {
            InitializeComponent();
            this.tinNames = tinNames;
            Title = LanguageManager.GetString("TIN Settings");
            this.RadioOption1.Content = LanguageManager.GetString("none");
            this.RadioOption2.Content = LanguageManager.GetString("square");
            this.RadioOption3.Content = LanguageManager.GetString("delaunay");
            this.ModeLabel.Content = LanguageManager.GetString("lbl_TIN_tile_size");
            this.CloseButton.Content = LanguageManager.GetString("b_tile");
            Title = LanguageManager.GetString("TIN Settings");
            this.ValueLabel.Content = LanguageManager.GetString("label_name");
            this.NumberLabel.Content = LanguageManager.GetString("label_encoding");

            // A fresh view model is bound instead of tvm, so edits in the dialog change this
            // copy's fields rather than tvm's, and tvm only supplies starting values.
            ViewModel = new TIN_Settings_VM(isTIN, tinNames);
            ViewModel.maxZ = tvm.maxZ;
            ViewModel.label_name = tvm.label_name;
            ViewModel.minZ = tvm.minZ;
            ViewModel.ColorRamps = tvm.ColorRamps;
            ViewModel.label_encoding = tvm.label_encoding;
            ViewModel.NrSteps = tvm.NrSteps;
            ViewModel.useNrSteps = tvm.useNrSteps;
            ViewModel.Delta = tvm.Delta;
            ViewModel.useDelta = tvm.useDelta;
            ViewModel.minZone = tvm.minZone;
            ViewModel.maxZone = tvm.maxZone;
            ViewModel.selColorRamp = tvm.selColorRamp;

            //Lining Type
            ViewModel.lining_type = tvm.lining_type;
            ViewModel.b_tile_size = tvm.b_tile_size;
            ViewModel.l_tile_size = tvm.l_tile_size;
            
            DataContext = ViewModel;
            // Action takes no arguments, so Close here resolves to the parameterless Window.Close;
            // a CloseRequested the view model already holds is kept.
            if (ViewModel.CloseRequested == null) ViewModel.CloseRequested = new System.Action(Close);
        }
        public TIN_Settings(Dictionary<string, string> tinSettingsDictionary, string Title, bool isTIN) {
            InitializeComponent();
            Title = LanguageManager.GetString("TIN Settings");

            this.RadioOption1.Content = LanguageManager.GetString("none");
            this.RadioOption2.Content = LanguageManager.GetString("square");
            this.RadioOption3.Content = LanguageManager.GetString("delaunay");
            this.ModeLabel.Content = LanguageManager.GetString("lbl_TIN_tile_size");
            this.CloseButton.Content = LanguageManager.GetString("b_tile");
            this.ValueLabel.Content = LanguageManager.GetString("label_name");
            this.NumberLabel.Content = LanguageManager.GetString("label_encoding");

            // This path leaves tinNames null, so no name is rejected as a duplicate.
            ViewModel = new TIN_Settings_VM(tinSettingsDictionary, isTIN);
            
            DataContext = ViewModel;
            if (ViewModel.CloseRequested == null) ViewModel.CloseRequested = new System.Action(Close);

        }
        /// <summary>
        /// Cancel path: clears ok_clicked so the settings count as unconfirmed, then closes the
        /// window directly without going through CloseRequested.
        /// </summary>
        private void click_close(object sender, RoutedEventArgs e) {
            ViewModel.ok_clicked = false;
            this.Close();
        }
        /// <summary>
        /// The confirm button stays enabled only while both the number and value boxes hold text;
        /// clearing either box disables it.
        /// </summary>
        private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e) {
            CloseButton.IsEnabled = true;
            if (string.IsNullOrEmpty(NumberTextBox.Text)) CloseButton.IsEnabled = false;
            if (string.IsNullOrEmpty(ValueTextBox.Text)) CloseButton.IsEnabled = false;
        }
        private void Close(object sender, RoutedEventArgs e) {
            // With no list of names, as after the dictionary constructor, no name counts as
            // already used.
            List<string> usedNames = tinNames ?? new List<string>();
            // The duplicate check runs before the empty check: with tinNames ["A"] and label "A",
            // the name-used alert shows and the dialog stays open.
            if (usedNames.Contains(ViewModel.label_name)) {
                LanlaZa.ApplicationServices.Application.ShowAlertDialog(LanguageManager.GetString("name_used") + "name" + ViewModel.label_name + "name" + LanguageManager.GetString("already_used"));
            } else if (ViewModel.label_name == "") {
                LanlaZa.ApplicationServices.Application.ShowAlertDialog(LanguageManager.GetString("enter_name"));
            } else {
                // Set before CloseRequested so ok_clicked is already true by the time the window
                // closes.
                ViewModel.ok_clicked = true;
                ViewModel.CloseRequested();
            }
        }
    }
}
