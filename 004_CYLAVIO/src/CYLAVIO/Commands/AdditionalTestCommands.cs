/*
 * Registers test commands for the drawing editor, each run against the active document. One
 * command prepares a table layer and a text style, then asks for two corners and stops if they
 * share an X or Y. Another starts a BackgroundWorker, shows a progress window modally until the
 * worker's completion handler closes it, and then shuts down a helper thread's dispatcher. The
 * remaining commands list the document's raster files, convert a picked point to pixel coordinates
 * on a chosen raster image, and estimate a value at a picked point from the Z of every point and
 * block insert. Only BGTEST uses instance state: it stores the worker and window in fields that
 * the completion handler later reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Settings;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using acApp = LanlaZa.ApplicationServices.Application;
using Raster = CYLAVIO.Models.Raster;
using CYLAVIO.Extensions;
using CYLAVIO.ProgressBar;

namespace CYLAVIO.Commands
{
	public class AdditionalTestCommands
	{
		/// <summary>
		/// Created by BGTEST before the worker starts, so the completion handler has a window to
		/// close.
		/// </summary>
		private ProgressWindow progressWindow;
		/// <summary>
		/// Replaced by a new worker on each BGTEST run, with fresh handlers attached.
		/// </summary>
		BackgroundWorker bWorker;
			
		public AdditionalTestCommands()
		{
		}
		
		[CommandMethod("TEST5")]
		public static void CutFillCrossSection()
		{
			Document doc = acApp.DocumentManager.MdiActiveDocument;
			Database db = doc.Database;
			Editor editor = doc.Editor;

			// The layer and text style are set up before any prompt, so they exist even if the
			// user then cancels.
			AcMgDatabaseDataExchange.BuildTableLayer(db, 
			                                         CYLAVIO.Settings.Layers.LYR_LineTableData, 
			                                         Settings.Values.UseCurrentLayer, 
			                                         Settings.Values.UseCurrentStyle);

			// The returned style id goes into a static setting, which other code can read after
			// this command runs.
			CYLAVIO.Settings.TextStyleIds.XSEC_TS_LineCountId
			= AcMgDatabaseDataExchange.AddTextStyle(AcMgDatabaseDataExchange.GetTextStyle(CYLAVIO.Settings.TextStyles.tsLineCount,
			                                                                              CYLAVIO.Settings.Fonts.FontNormal, 
			                                                                              Values.UseCurrentLayer, Values.UseCurrentStyle, 
			                                                                              3.5,
			                                                                              1.0));

			// Get the first corner
			PromptPointOptions p = new PromptPointOptions("Specify first corner: ");
			PromptPointResult pr = editor.GetPoint(p);
			if (pr.Status != PromptStatus.OK)
				return;

			Point3d p1 = pr.Value;

			// Get the second corner
			PromptCornerOptions pco = new PromptCornerOptions("Specify second corner: ", p1);
			PromptPointResult pr2 = editor.GetCorner(pco);
			if (pr2.Status != PromptStatus.OK)
				return;

			Point3d p2 = pr2.Value;

			// Ensure corners differ and are in 2D plane
			if (p1.X == p2.X || p1.Y == p2.Y)
			{
				editor.WriteMessage("\nSecond corner must be different from the first corner, and corners must not lie on the same straight path.");
				return;
			}
		}

		[CommandMethod("BGTEST")]
		public void backgroundtest()
		{
			Document doc = acApp.DocumentManager.MdiActiveDocument;
			Editor editor = doc.Editor;

			AdditionalTestCommands app = this;
			bWorker = new BackgroundWorker();
			// Both flags come from user settings, and AllowCancel also enables the window's Cancel
			// button.
			bWorker.WorkerReportsProgress = (Values.UseProgressBar);
			bWorker.WorkerSupportsCancellation = (Values.AllowCancel);
			app.bWorker = bWorker;
			app.bWorker.DoWork += app.bWorker_DoWork;
			app.bWorker.RunWorkerCompleted += app.BWorker_RunWorkerCompleted;
			app.progressWindow = new ProgressWindow();
			app.progressWindow.btnCancel.IsEnabled = (Values.AllowCancel);
			app.progressWindow.Title = "drough_test.png";
			// This thread starts a dispatcher loop and does nothing else. Its dispatcher is shut
			// down once the progress window closes.
			System.Threading.Thread workerThread = new System.Threading.Thread(delegate ()
			{
				System.Windows.Threading.Dispatcher.Run();
			});

			workerThread.SetApartmentState(System.Threading.ApartmentState.MTA);
			workerThread.IsBackground = true;
			workerThread.Start();
			// The worker starts before the dialog opens, and its completion handler is what closes
			// the dialog.
			app.bWorker.RunWorkerAsync();
			// ShowDialog blocks this command until the window is closed.
			app.progressWindow.Dispatcher.Invoke(delegate ()
			{
				app.progressWindow.ShowDialog();
			});
			// FromThread gives null if the helper thread has not created a dispatcher yet.
			// Shutting the dispatcher down ends Dispatcher.Run, so the thread can exit.
			System.Windows.Threading.Dispatcher workerDispatcher = System.Windows.Threading.Dispatcher.FromThread(workerThread);
			if (workerDispatcher != null)
				workerDispatcher.InvokeShutdown();
		}

		private void bWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				// Eleven passes (i = 0, 10, … 100) of 100 ms each, about 1.1 seconds in all.
				for (int i = 0; i <= 100; i += 10)
				{
					System.Threading.Thread.Sleep(100);
				}
			}
			catch (System.Exception ex)
			{
				// A caught exception becomes a string Result, so e.Error stays null in the
				// completion handler for these cases.
				e.Result = ex.Message;
			}
		}

		private void BWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// The window belongs to the thread that created it, so closing it and showing messages
			// go through its dispatcher.
			progressWindow.Dispatcher.Invoke(() =>
			{
				progressWindow.Close();
				// Normal completion only closes the window and shows no message.
				if (e.Cancelled)
				{
					MessageBox.Show("Background process cancelled.");
				}
				else if (e.Error != null)
				{
					MessageBox.Show($"Background process error: {e.Error.Message}");
				}
			});
		}

		[CommandMethod("TEST3")]
		public static void testImages()
		{
			Document doc = acApp.DocumentManager.MdiActiveDocument;
			Database db = doc.Database;
			Editor editor = doc.Editor;

			// The command lists files only when the license flag reports raster support.
			if (!EntryPoint.LicenseKey.raster_avail)
				editor.WriteMessage("Command not available without Civil3D Map");
			else
			{
				// Select raster
				var rasterFileNames = doc.getRasterImages();
				foreach(var f in rasterFileNames)
				{
					editor.WriteMessage("Found raster file: {0}", f);
				}
			}
		}

		[CommandMethod("RASTERPIXELS")]
		public void GetImagePixelCoords()
		{
			Document doc = acApp.DocumentManager.MdiActiveDocument;
			Database db = doc.Database;
			Editor editor = doc.Editor;

			try
			{
				// Prompt user to select a raster image
				var entOpts = new PromptEntityOptions("\nSelect a raster image: ");
				entOpts.SetRejectMessage("\nOnly raster images are allowed.");
				// Passing true also accepts classes derived from RasterImage.
				entOpts.AddAllowedClass(typeof(RasterImage), true);
				PromptEntityResult entRes = editor.GetEntity(entOpts);
				if (entRes.Status != PromptStatus.OK) return;


				using (Transaction tr = db.TransactionManager.StartTransaction())
				{
					// Get raster image
					var raster = tr.GetObject(entRes.ObjectId, OpenMode.ForRead) as RasterImage;
					// as returns null for anything that is not a RasterImage, and the command then
					// ends quietly.
					if (raster == null) return;

					// Get geometric extents of the image (in drawing units)
					Extents3d extents = raster.GeometricExtents;
					Point3d minPt = extents.MinPoint;
					Point3d maxPt = extents.MaxPoint;

					// Get raster definition
					var rasterDef = tr.GetObject(raster.ImageDefId, OpenMode.ForRead) as RasterImageDef;
					if (rasterDef == null) return;

					double pixelWidth = raster.ImageWidth;
					double pixelHeight = raster.ImageHeight;

					// Prompt user to pick a point
					PromptPointResult ptRes = editor.GetPoint("\nSelect a point on the image: ");
					if (ptRes.Status != PromptStatus.OK) return;

					Point3d userPt = ptRes.Value;

					// Map drawing coordinates to pixel coordinates (pixel rows run from the top edge)
					double pixelX = (userPt.X - minPt.X) / (maxPt.X - minPt.X) * pixelWidth;
					double pixelY = (maxPt.Y - userPt.Y) / (maxPt.Y - minPt.Y) * pixelHeight;

					// Output result
					editor.WriteMessage($"\nPixel coordinates: X = {pixelX}, Y = {pixelY}");
					tr.Commit();
				}
			}
			catch (System.Exception e)
			{
				// Any failure, including in the transaction, is reported as a message instead of
				// being thrown on.
				editor.WriteMessage($"Error: {e.Message}");
			}
		}

		[CommandMethod("IDWTEST")]
		public static void IdwTest()
		{
			Document doc = acApp.DocumentManager.MdiActiveDocument;
			Database db = doc.Database;
			Editor editor = doc.Editor;

            if (!EntryPoint.LicenseKey.raster_avail)
                editor.WriteMessage("Command not available without Civil3D Map");
            else
            {
                // 1. Select points
                TypedValue[] tvs = new TypedValue[]
                {
                    new TypedValue((int)DxfCode.Start, "POINT,INSERT"),
                };

                // The filter keeps points and block inserts; a block gives its insertion point.
                PromptSelectionResult pointSelOpts = editor.SelectAll(new SelectionFilter(tvs));

                // SelectAll does not prompt the user. If nothing matches the filter, the status is
                // not OK and the command ends.
                if (pointSelOpts.Status != PromptStatus.OK)
                    return;
				
				var selectionSet = pointSelOpts.Value;

				var pts = new List<Raster.PointWithValue>();

				using (Transaction tr = db.TransactionManager.StartTransaction())
				{
					foreach (SelectedObject selObject in selectionSet)
					{
						var obj = (Entity)(tr.GetObject(selObject.ObjectId, OpenMode.ForRead));
						// Because the filter admits only these two types, anything that is not a
						// DBPoint is treated as a BlockReference.
						if(obj is DBPoint)
						{
							var entity = obj as DBPoint;
							double x = entity.Position.X;
							double y = entity.Position.Y;
							var origin = new Raster.Point(x, y);
							// X and Y give the sample location, and Z becomes the sample's value.
							var pt = new Raster.PointWithValue(origin, entity.Position.Z);
							pts.Add(pt);
						}
						else
						{
							var entity = obj as BlockReference;
							double x = entity.Position.X;
							double y = entity.Position.Y;
							var origin = new Raster.Point(x, y);
							var pt = new Raster.PointWithValue(origin, entity.Position.Z);
							pts.Add(pt);
						}
					}
					tr.Commit();
				}

				// The interpolator gets every selected point or insert in the drawing, not a local
				// subset.
				var idwInterpolator = new Raster.IDWInterpolator(pts);

				PromptPointOptions ptOpts = new PromptPointOptions("\nSelect a point for inference on raster value:");
				PromptPointResult ptRes = editor.GetPoint(ptOpts);
				if (ptRes.Status != PromptStatus.OK)
					return;

				Point3d inferencePt = ptRes.Value;
				// Only X and Y of the pick are used, so its Z has no effect on the estimate.
				Raster.Point pp = new Raster.Point(inferencePt.X, inferencePt.Y);
				double z = idwInterpolator.InterpolateValue(pp);

				editor.WriteMessage("Inferred Point : {0}", z);
			}
		}
	}
}
