/*
 * Plots every point of the view model's point group in model space as a pair of DBText labels: the
 * truncated whole part of its elevation, and its decimal digits. The text layer and marine text
 * style are set up first, then the group's elevation range is found so each label can be tinted
 * along that range or left ByLayer. All labels go into one transaction that is committed only
 * after the last point. A progress window reports progress and can cancel the run.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Models.Raster;
using CYLAVIO.Settings;
using CYLAVIO.UI_Commands;
using CYLAVIO.ViewModels;
using CYLAVIO.ViewModels.PG_VMs;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System;
using System.Linq;

namespace CYLAVIO.Helpers
{
    public static partial class PointGroupHelper
    {
        public static void PlotAsMarinePoints(LabelAsSoundings_VM vm)
        {
			var g = vm.PointGroup;
			Document md = Application.DocumentManager.MdiActiveDocument;
			Database db = md.Database;
			Editor ed = md.Editor;

			string pointTextLayer = PointGroupHelper.ChangeOrAddMarinePointTextLayer(vm);
			// This creates the MarinePointTextStyle in the dwg.
			TextStyleIds.Marine_TS_Id = DrawingHelper.AddOrSetTextStyle(CYLAVIO.Settings.TextStyles.Marine_TS.With(width: 0.95), vm.Precision > 0, vm.Precision > 1, (XTextStyleType)vm.PointTextH.Horizontal, (XTextStyleType)vm.PointTextV.Vertical);

			// The points are listed once so the min/max scans and the loop share them; Min and Max
			// throw on an empty group, before the progress window opens.
			var pts = g.RecPoints().ToList();
			double MIN_Z = pts.Min(p => p.PZ);
			double MAX_Z = pts.Max(p => p.PZ);
			double diffZ = MAX_Z - MIN_Z;

			double rot = vm.Rotation;
			double size = vm.Size;
			using ProgressWindowService pw = ProgressWindowService.Start();
			try
			{
				pw.Message = "Labeling marine points...";
				using DocumentLock docLock = md.LockDocument();
				using Transaction tr = db.TransactionManager.StartTransaction();
				BlockTable btable = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
				BlockTableRecord bt = (BlockTableRecord)tr.GetObject(btable[BlockTableRecord.ModelSpace], OpenMode.ForWrite);

				int numPoints = pts.Count;
				ElevationColor range = new ElevationColor();
				for (int i = 0; i < numPoints; i += 1)
				{
					// Returning here skips Commit, so the transaction is disposed uncommitted and
					// the labels from this run are not kept.
					if (pw.CancellationToken.Cancel) { pw.AddMessage("Labeling marine points was canceled."); return; }

					var pt = pts[i];

					// range changes only in elevation mode; in other modes it keeps its default
					// and is never read.
					if (vm.ColorType == (int)PG_Comm_VM.Color_CT.Elevation) range = ElevationTint.GetElevationColor(MIN_Z, MAX_Z, pt.PZ);

					// Truncation goes toward zero: 12.7 gives "12" and -3.7 gives "-3".
					double x = Math.Truncate(pt.PZ);

					/// ALWAYS Plot marine points as DBTexts. Never MTexts because of inconsistent MText height issues. When pointTextAngleReadable is true, MText is rotated - bad.
					using DBText text_0 = new DBText();
					text_0.AttachmentPoint = AttachmentPoint.MiddleLeft;
					text_0.Position = new Point3d(pt.PX, pt.PY, 0);
					text_0.TextString = x.ToString();
					text_0.Rotation = rot;
					// This works out to 2 × size; the decimal label below is 3 × size, so the
					// decimals stand 1.5 times taller.
					text_0.Height = size * 0.1 / 0.05;
					text_0.Color = vm.ColorType == (int)PG_Comm_VM.Color_CT.Elevation ? Teigha.Colors.Color.FromRgb(range.R, range.G, range.B) : Teigha.Colors.Color.FromColorIndex(Teigha.Colors.ColorMethod.ByLayer, 256);
					text_0.Layer = pointTextLayer;
					text_0.TextStyleId = TextStyleIds.Marine_TS_Id;

					ObjectId newId = bt.AppendEntity(text_0);
					tr.AddNewlyCreatedDBObject(text_0, true);


					double y = Math.Round(pt.PZ, vm.Precision);
					string z = y.ToString("F" + vm.Precision.ToString(), System.Globalization.CultureInfo.InvariantCulture);
					// With Precision 2 and PZ 12.346, rounding gives "12.35", the dot is at index
					// 2, and the substring is "35"; with Precision 0, "F0" has no dot and the text
					// is empty.
					string elevation = z.Substring(z.IndexOf('.') + 1, vm.Precision);

					using DBText text_1 = new DBText();
					// Same position as the whole-part label, but anchored at the baseline rather
					// than the middle.
					text_1.AttachmentPoint = AttachmentPoint.BaseLeft;
					text_1.Position = new Point3d(pt.PX, pt.PY, 0);
					text_1.TextString = elevation;
					text_1.Rotation = rot;
					text_1.Height = size * 0.15 / 0.05;
					text_1.Color = vm.ColorType == (int)PG_Comm_VM.Color_CT.Elevation ? Teigha.Colors.Color.FromRgb(range.R, range.G, range.B) : Teigha.Colors.Color.FromColorIndex(Teigha.Colors.ColorMethod.ByLayer, 256);
					text_1.Layer = pointTextLayer;
					text_1.TextStyleId = TextStyleIds.Marine_TS_Id;

					newId = bt.AppendEntity(text_1);
					tr.AddNewlyCreatedDBObject(text_1, true);


					// Progress updates on every tenth point and on the last; the percentage uses
					// the zero-based index.
					if (i % 10 == 0 || i == numPoints - 1)
					{
						int percentComplete = (int)(100.0 * i / numPoints);
						pw.ProgressBar.Value = percentComplete;
						pw.AddMessage(string.Format("Labeling marine points... {0}%", i + 1, numPoints));
					}
				}
				// Commit happens only after all points are labeled.
				tr.Commit();
				pw.AddMessage("Marine points have been labeled.");
			}
			finally { pw.Close(); }
		}
    }
}
