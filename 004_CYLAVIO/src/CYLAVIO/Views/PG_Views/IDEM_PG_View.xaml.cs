/*
 * A WPF dialog that labels its controls from localized resources, binds to a view model, and lets
 * the user pick or draw a boundary polyline in the active CAD drawing. Checking the boundary box
 * passes input to the CAD editor, which draws a red rectangle and label spanning the view model's
 * MinPoint and MaxPoint as transient highlights. The editor then zooms to them and asks for a
 * polyline or a keyword to draw a new one. The chosen ObjectId is written to the view model and
 * the transients are erased through ClearHighlights. Text changes re-enable OK only while both
 * value boxes pass validation, and the resample box toggles its options panel.
 */
#region Namespaces
#region LanlaZa
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CADApplication = LanlaZa.ApplicationServices.Application;
#endregion

#region System
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
#endregion

#region Projet
using CYLAVIO.Extensions;
using CYLAVIO.ViewModels.PG_VMs;
using Singletons;
#endregion

#region Teigha
using Teigha.DatabaseServices;
using Teigha.GraphicsInterface;
using Teigha.Geometry;
#endregion
#endregion

namespace CYLAVIO.Views.PG_Views
{
    /// <summary>
    /// Logique d'interaction pour IDEM_PG_View.xaml
    /// </summary>
    public partial class IDEM_PG_View : Window
    {
        #region Properties

        public IDEM_PG_VM vm;

        #endregion

        #region Constructor
        public IDEM_PG_View(IDEM_PG_VM pvm)
        {
            InitializeComponent();

            this.Title = "IDEM - " + CYLAVIO.Resources.Language.documentDialog;

            InfoText.Inlines.Clear();
            Run text = new Run(CYLAVIO.Resources.Language.IDEM_PluviometrieNumber);
            text.FontWeight = FontWeights.Bold;
            InfoText.Inlines.Add(text);

            ResampleCheck.Content = CYLAVIO.Resources.Language.IDEM_PluviometrieChange;
            BoundaryCheck.Content = CYLAVIO.Resources.Language.IDEM_Area;
            ConfirmButton.Content = CYLAVIO.Resources.Language.button_ok;
            CloseButton.Content = CYLAVIO.Resources.Language.button_no;

            vm = pvm;
            DataContext = pvm;
            // The window's Close is assigned only when the view model has no close action yet, so
            // an existing one is kept and the view model can still close this window.
            if (vm.Close == null)
                vm.Close = Close;
        }
        #endregion

        #region Methods 

        #region Button Event

		#region Button Events
		/// <summary>
		/// Avec le Label
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void LABEL_UnChecked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Fermer la fenêtre
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void click_close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        /// <summary>
        /// Avec le Label
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LABEL_Checked(object sender, RoutedEventArgs e)
        {
        }
		#endregion

		#region Text Event

		/// <summary>
		/// Validation des valeurs saisies
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TxtNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Enabled is reset first on every change, then either box with a validation error
            // turns it off again, so fixing one box cannot leave OK enabled while the other is
            // invalid.
            ConfirmButton.IsEnabled = true;

            if (Validation.GetHasError(SecondValueBox))
                ConfirmButton.IsEnabled = false;
            if (Validation.GetHasError(FirstValueBox))
                ConfirmButton.IsEnabled = false;
        }
		#endregion

		#region CheckBox Event

		#region Highlights
		private void ClearHighlights()
		{
			// Highlights stays null until the boundary box has been checked once, so clearing
			// before any selection does nothing.
			if (Highlights != null)
			{
				foreach (DBObject item in Highlights)
				{
                    // Erasing uses the same IntegerCollection instance that was passed to
                    // AddTransient, and each highlight is disposed after removal.
                    TransientManager.EraseTransient(item, IntegerCollection);
                    item.Dispose();
				}
            }
		}

		private DBObjectCollection Highlights = null;
		private TransientManager TransientManager = TransientManager.CurrentTransientManager;
		/// <summary>
		/// The same instance is shared by AddTransient and EraseTransient.
		/// </summary>
		private IntegerCollection IntegerCollection = new IntegerCollection();
		#endregion

		#region Select Boundary
		/// <summary>
		/// Sélection d'une boundary
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Select_Boundary(object sender, RoutedEventArgs e)
        {

			LanlaZa.ApplicationServices.Document doc = CADApplication.DocumentManager.MdiActiveDocument;
			LanlaZa.EditorInput.Editor ed = doc.Editor;
			Teigha.DatabaseServices.Database db = doc.Database;

			CheckBox checkbox = sender as CheckBox;
			bool? b = checkbox.IsChecked;
			// Only an explicit false stops here, so an indeterminate (null) state still starts the
			// selection.
			if (b == false)
				return;

			// The editor takes input while this window stays open; wi.End hands it back on normal
			// exit, and the finally block disposes it on every path, including the early Cancel
			// return.
			LanlaZa.EditorInput.EditorUserInteraction wi = ed.StartUserInteraction(this);
			try
			{
				Highlights = new DBObjectCollection();
				#region Définition du Rectangle Rouge

				Teigha.DatabaseServices.Polyline zone_rect = new Teigha.DatabaseServices.Polyline();
				zone_rect.AddVertexAt(zone_rect.NumberOfVertices, new Point2d(vm.MinPoint.X, vm.MinPoint.Y), 0, 0, 0);
				zone_rect.AddVertexAt(zone_rect.NumberOfVertices, new Point2d(vm.MaxPoint.X, vm.MinPoint.Y), 0, 0, 0);
				zone_rect.AddVertexAt(zone_rect.NumberOfVertices, new Point2d(vm.MaxPoint.X, vm.MaxPoint.Y), 0, 0, 0);
				zone_rect.AddVertexAt(zone_rect.NumberOfVertices, new Point2d(vm.MinPoint.X, vm.MaxPoint.Y), 0, 0, 0);
				zone_rect.Closed = true;
				zone_rect.ColorIndex = 1;
				zone_rect.ConstantWidth = 0;

				DBText txt = new DBText();
				txt.Position = zone_rect.StartPoint;
				txt.TextString = CYLAVIO.Resources.Language.buttonExport;
				// Text height is one twentieth of the rectangle height; for example MinPoint.Y 0
				// and MaxPoint.Y 200 give a height of 10.
				txt.Height = Math.Abs(vm.MinPoint.Y - vm.MaxPoint.Y) / 20;
				txt.ColorIndex = 1;
				#endregion

				Highlights.Add(zone_rect);
				Highlights.Add(txt);
				TransientManager.AddTransient(zone_rect, TransientDrawingMode.Highlight, 128, IntegerCollection);
				TransientManager.AddTransient(txt, TransientDrawingMode.Highlight, 128, IntegerCollection);

				ed.Zoom(zone_rect.GeometricExtents);
				PromptEntityOptions peo = new PromptEntityOptions("\n" + CYLAVIO.Resources.Language.command_Border);
				peo.SetRejectMessage("\n" + CYLAVIO.Resources.Language.optionRejectMessage);
				peo.AddAllowedClass(typeof(Teigha.DatabaseServices.Polyline), true);
				peo.Keywords.Add(CYLAVIO.Resources.Language.optionNoBoundary);
				peo.Keywords.Default = CYLAVIO.Resources.Language.optionNoBoundary;
				// AllowNone together with the default keyword means pressing Enter is reported as
				// the no-boundary keyword and reaches the default branch.
				peo.AllowNone = true;
				PromptEntityResult per = ed.GetEntity(peo);
				switch (per.Status)
				{
					// Cancel removes the highlights and unchecks the box, then returns without
					// calling wi.End or UpdateScreen.
					case PromptStatus.Cancel:
						ClearHighlights();
						checkbox.IsChecked = false;
						return;
					case PromptStatus.OK:
						vm.Select_Boundary = per.ObjectId;
						checkbox.IsChecked = true;
						ClearHighlights();
						break;
					default:
						// Keyword results land here, and a match on the no-boundary keyword starts
						// drawing a new polyline in model space.
						if (per.StringResult == CYLAVIO.Resources.Language.optionNoBoundary)
						{
							Teigha.DatabaseServices.ObjectId test = new ObjectId();
							test = PolylineCommands2.AddPolylineToModelSpace();
							// A null id means no polyline was produced, so boundary use is
							// switched off and the box unchecked.
							if (test == ObjectId.Null)
							{
								vm.UseBoundary = false;
								checkbox.IsChecked = false;
								ClearHighlights();

							}
							else
							{
								vm.Select_Boundary = test;
								checkbox.IsChecked = true;
								ClearHighlights();
							}
						}

						break;
				}
				wi.End();
			}
			finally
			{
				if (wi != null)
					wi.Dispose();
			}
			ed.UpdateScreen();
		}

		#endregion

		#region Check Resample
		/// <summary>
		/// Fonction check Resample
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Check_Resample(object sender, RoutedEventArgs e)
        {

            CheckBox checkbox = sender as CheckBox;
            bool? b = checkbox.IsChecked;
            // Convert.ToBoolean turns a null IsChecked into false, so the indeterminate state
            // disables the panel.
            if (Convert.ToBoolean(b))
            {
                ResampleOptionsPanel.IsEnabled = true;
			}
            else
            {
                ResampleOptionsPanel.IsEnabled = false;
            }
        } 
		#endregion

		#endregion
		#endregion

		#endregion
	}
}
