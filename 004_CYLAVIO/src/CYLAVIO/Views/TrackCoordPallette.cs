/*
 * A palette that tracks the cursor and shows its position in a source CRS, optionally converted to
 * a target CRS. registerPointMonitorEvent hooks OnPointMonitor to the active editor. Each cursor
 * event turns the picked point into current UCS coordinates and passes it, with the source and
 * target projections and units, to MultiCRS_Action.transformCoord. The resulting message and
 * labels go to CoordForm. SourceProjection, SourceUnit, CoordForm and the names must be set before
 * events arrive.
 */
using System;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using LanlaZa.Windows;
using Teigha.Geometry;
using Teigha.Runtime;
using Exception = System.Exception;
using SpGeodetic = CYLAVIO.Models.Geodetic;
using CYLAVIO.Views.CRS_Views;

namespace CYLAVIO.Views
{
	/// <summary>
	/// Palette displaying the coordinates of the point under the cursor
	/// with the selected CRS transformations applied.
	/// </summary>
	public class TrackCoordPallette : PaletteSet
	{
		private static bool set_colorscheme;
		public TrackCoord_Form CoordForm;

		public CYLAVIO.Models.Projection SourceProjection;
		public CYLAVIO.Models.UnitLANNODEX SourceUnit;
		// Target CRS
		public CYLAVIO.Models.Projection TargetProjection;
		/// <summary>
		/// Target unit passed to the transformation and shown in the target label; it must be
		/// non-null whenever TargetProjection is set.
		/// </summary>
		public CYLAVIO.Models.UnitLANNODEX tmpu;

		public string sName { get; set; }
		public string tName { get; set; }

		public void registerPointMonitorEvent()
		{
			// Only the editor of the document active at registration time is hooked.
			Editor oEd = Application.DocumentManager.MdiActiveDocument.Editor;
			// register a event to monitor any point location
			oEd.PointMonitor += OnPointMonitor;
		}

		public void setSourceName(string s)
		{
			sName = s;
		}

		void OnPointMonitor(object sender, PointMonitorEventArgs e)
		{
			Editor ed = (Editor)sender;
			if (ed == null) return;
			if (e.Context.History == PointHistoryBits.DidNotPick) return;

			Matrix3d wcsToEcs;
			var ssMatrix = ed.CurrentUserCoordinateSystem;
			// The inverse of the UCS matrix maps world coordinates into the user's current UCS.
			wcsToEcs = ssMatrix.Inverse();
			// When the object-snap bit is set, the snapped point is used so the readout matches
			// the snap marker.
			var point = (e.Context.History & PointHistoryBits.ObjectSnapped) > 0 ? e.Context.ObjectSnappedPoint : e.Context.ComputedPoint;
			Point3d pt = point.TransformBy(wcsToEcs);

			try
			{
				if (SourceProjection != null)
				{
					SpGeodetic.projXY sProjXY = new SpGeodetic.projXY(pt.X, pt.Y);
					bool isAutoCRS = false;
					if (TargetProjection != null)
					{
						bool isTargetCRSPrecise = TargetProjection != null;
						// Source X, Y projected coordinate, CRS, Unit, Target CRS, Target Unit
						var sourceTransformation = MultiCRS_Action.transformCoord(SourceProjection, TargetProjection, sProjXY, SourceUnit, tmpu);
						var transformedProjXY = sourceTransformation.projection;
						var latestPath = sourceTransformation.message;

						CoordForm.updateTransCRSName(latestPath);

						CoordForm.updateCoordLbls(
							isAutoCRS,
							isTargetCRSPrecise,
							sName + " (" + SourceUnit.ToString() + ")",
							tName + " (" + tmpu.ToString() + ")"
							);
					}
					else
					{
						// Same CRS
						var sourceTransformation = MultiCRS_Action.transformCoord(SourceProjection, SourceProjection, sProjXY, SourceUnit, SourceUnit);
						// With no target, the source is transformed onto itself, so the form still
						// receives a path message.
						var transformedProjXY = sourceTransformation.projection;
						var latestPath = sourceTransformation.message;

						CoordForm.updateTransCRSName(latestPath);
						CoordForm.updateAutoDistCoordFieldStyle(
							false,
							"Distance"
							);
						CoordForm.updateCoordLbls(
							isAutoCRS,
							true,
							sName + " (" + SourceUnit.ToString() + ")",
							""
							);
					}
				}
				else
				{
					// Without a source projection the form is left unchanged.
					return;
				}
			}
			catch (Teigha.Runtime.Exception teiEx)
			{
				// don't worry about coordinates outside the range of valid longitude/latitude values
				if (teiEx.ErrorStatus == ErrorStatus.OutOfRange) return;
				// Only out-of-range errors are swallowed; any other Teigha error propagates to the
				// caller.
				throw;
			}
		}
	}
}
