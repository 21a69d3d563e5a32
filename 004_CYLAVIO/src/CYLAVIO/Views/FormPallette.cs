/*
 * Hosts an LSM_Form in a snappable "Action Tracking" palette window and handles its visibility the
 * same way as the LSM palette set, but with its own static _appInitialized. Visibility is saved
 * before a drawing loses focus and when a drawing is created. It is restored when a drawing is
 * created or activated, and before one is destroyed. activateCRSTab lets outside code refresh a
 * hosted form.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.Windows;
using DBApplication = LanlaZa.ApplicationServices.Application;
using CYLAVIO.Views.Cadaster_Views;
using System;
using System.Drawing;

namespace CYLAVIO.Views {
    public partial class FormPallette : PaletteSet {
		public LSM_Form ContentForm;
		private static bool _appInitialized = false;
		
		public FormPallette() : base("Action Tracking", "AT-Window", new Guid("43A5C9D7-4F20-4A73-9B81-E6B7A2EAB422")) {
			this.Style = PaletteSetStyles.Snappable;
			this.MinimumSize = new Size(150, 100);

			// Held in a public field so outside code can reach the hosted form, for instance to
			// pass it to activateCRSTab.
			ContentForm = new LSM_Form();
			Palette palette1 = this.AddPalette("Action Tracking", ContentForm);

			// Attach events
			DBApplication.DocumentManager.DocumentCreated += new DocumentCollectionEventHandler(DocumentManager_DocumentCreated);
			DBApplication.DocumentManager.DocumentActivated += new DocumentCollectionEventHandler(DocumentManager_DocumentActivated);
			DBApplication.DocumentManager.DocumentToBeDeactivated += new DocumentCollectionEventHandler(DocumentManager_DocumentToBeDeactivated);
			DBApplication.DocumentManager.DocumentToBeDestroyed += new DocumentCollectionEventHandler(DocumentManager_DocumentToBeDestroyed);

			DocumentCollection doc = DBApplication.DocumentManager;
			// Saves the current visibility, then hides the window if the new drawing is the only
			// one open.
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

		/// <summary>Brings the panel's lot list up to date with the drawing now active.</summary>
		public void activateCRSTab(LSM_Form form) {
			// Refreshes the form passed in, which need not be ContentForm.
			form.refreshView();
		}
	}
}
