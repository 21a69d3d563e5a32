/*
 * Shows a coordinate-tracking form in a snappable palette window and keeps the window's shown or
 * hidden state steady as drawings are created, switched and closed. The static _appInitialized
 * holds that state. It is saved before a drawing loses focus and when a drawing is created. It is
 * written back to Visible when a drawing is created or activated, and before one is destroyed.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.Windows;
using DBApplication = LanlaZa.ApplicationServices.Application;
using CYLAVIO.ViewModels.Cadaster_VMs;
using CYLAVIO.Views.Cadaster_Views;
using CYLAVIO.Views.CRS_Views;
using System;
using System.Drawing;
using Image = System.Windows.Controls.Image;

namespace CYLAVIO.Views {
    public partial class CustomPaletteSet : PaletteSet {
		public LSM_VM ViewModel;
		public LSM_View lsmView;
		/// <summary>
		/// Static, so all instances of this class share one saved state; until a save happens it is
		/// false, so a restore hides the window.
		/// </summary>
		private static bool _appInitialized = false;

		public CustomPaletteSet() : base("LSM", "LSM-Window", new Guid("43A5C9D7-4F20-4A73-9B81-E6B7A2EAB421")) {
			this.Style = PaletteSetStyles.Snappable;
			this.MinimumSize = new Size(150, 100);

			var track_coord = new TrackCoord_Form();
			Palette palette1 = this.AddPalette("LSM", track_coord);

			// Attach events
			DBApplication.DocumentManager.DocumentCreated += new DocumentCollectionEventHandler(DocumentManager_DocumentCreated);
			DBApplication.DocumentManager.DocumentActivated += new DocumentCollectionEventHandler(DocumentManager_DocumentActivated);
			DBApplication.DocumentManager.DocumentToBeDeactivated += new DocumentCollectionEventHandler(DocumentManager_DocumentToBeDeactivated);
			DBApplication.DocumentManager.DocumentToBeDestroyed += new DocumentCollectionEventHandler(DocumentManager_DocumentToBeDestroyed);

			DocumentCollection doc = DBApplication.DocumentManager;
			// Runs beside the named DocumentCreated handler: it saves the current visibility and
			// hides the window when the new drawing is the only one open, for example the first
			// drawing of a session.
			doc.DocumentCreated += delegate (object sender, DocumentCollectionEventArgs e) {
				_appInitialized = this.Visible;
				if (DBApplication.DocumentManager.Count == 1) this.Visible = false;
			};

		}

		void DocumentManager_DocumentToBeDestroyed(object sender, DocumentCollectionEventArgs e) {
			this.Visible = _appInitialized;
		}

		void DocumentManager_DocumentToBeDeactivated(object sender, DocumentCollectionEventArgs e) {
			_appInitialized = this.Visible;
		}

		void DocumentManager_DocumentCreated(object sender, DocumentCollectionEventArgs e) {
			// A new drawing gets the visibility saved when the last one lost focus.
			this.Visible = _appInitialized;
		}

		void DocumentManager_DocumentActivated(object sender, DocumentCollectionEventArgs e) {
			// Puts back the visibility saved when the drawing lost focus.
			this.Visible = _appInitialized;
		}
	}
}
