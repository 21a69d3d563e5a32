/*
 * Places elevation labels as single-line texts along a polyline in model space and later erases
 * them by tag. Each label carries xdata under the contour application name: that name, the marker
 * "AutoContourText", then the caller's tag. RemoveLabelsMatching compares only that third value,
 * so the two methods depend on this layout. AddLabelsAlongPolyline first builds anchor points with
 * text and rotation, then turns each anchor into a text in one transaction.
 */
using System;
using System.Collections.Generic;
using LanlaZa.ApplicationServices;
using CYLAVIO.Models.Carto;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
	internal partial class ContourBuilder
	{
		/// <summary>
		/// Every label shows the polyline's single Elevation formatted with the given number of
		/// decimals. The labels differ only in position and rotation.
		/// </summary>
		public static void AddLabelsAlongPolyline(ObjectId polylineId, string layer, string tag, string alignment = "Center", double textHeight = 1.0, double spacing = 100.0, int decimals = 0)
		{
			var doc = Application.DocumentManager.MdiActiveDocument;
			var db = doc.Database;
			var texts = new List<DBText>();
			var anchors = new List<LabelAnchor>();
			using (var tr = db.TransactionManager.StartTransaction())
			{
				BlockTable blockTable =
					tr.GetObject(
					db.BlockTableId,
					OpenMode.ForRead) as BlockTable;
				BlockTableRecord modelSpace =
					tr.GetObject(blockTable[BlockTableRecord.ModelSpace],
					OpenMode.ForWrite) as BlockTableRecord;
				var pline = tr.GetObject(polylineId, OpenMode.ForRead) as Polyline;
				var lastIndex = pline.NumberOfVertices - 1;
				if (pline.Length > spacing)
				{
					// Anchors sit at distance 0 and every whole multiple of spacing. For example,
					// length 350 and spacing 100 give p = 3 and anchors at 0, 100, 200 and 300. A
					// length of exactly 300 also gives p = 3, so the last anchor lands on the end
					// vertex.
					var p = (int)Math.Floor(pline.Length / spacing);
					var ip = new LabelAnchor(pline.GetPointAtDist(0));
					ip.Distance = 0;
					var elevation = pline.Elevation;
					ip.Text = elevation.ToString(string.Format("F{0}", decimals));
					anchors.Add(ip);
					for (int i = 1; i <= p; i++)
					{
						var pint = pline.GetPointAtDist(spacing * i);
						var ip2 = new LabelAnchor(pint);
						ip2.Distance = spacing * i;
						var elevation2 = pline.Elevation;
						ip2.Text = elevation2.ToString(string.Format("F{0}", decimals));
						anchors.Add(ip2);
					}
					// Each anchor's rotation follows the direction of the segment it lies on: the
					// first segment at the start vertex, the last segment at the end vertex, the
					// outgoing segment at an interior vertex.
					foreach (var ipnt in anchors)
					{
						if (ipnt.Point == pline.GetPoint3dAt(0))
						{
							var line = new Line(ipnt.Point, pline.GetPoint3dAt(1));
							var angle = line.Angle;
							// Angles strictly between 90° and 270° are turned by 180° (π − (2π −
							// a) = a − π), so the text is not upside down. For example, 200°
							// becomes 20°.
							if (angle > Math.PI / 2 && angle < Math.PI * 1.5)
							{
								angle = Math.PI - (Math.PI * 2 - angle);
							}
							ipnt.Rotation = angle;
							line.Dispose();
						}
						else if (ipnt.Point == pline.GetPoint3dAt(lastIndex))
						{
							var line = new Line(pline.GetPoint3dAt(lastIndex - 1), ipnt.Point);
							var angle = line.Angle;
							if (angle > Math.PI / 2 && angle < Math.PI * 1.5)
							{
								angle = Math.PI - (Math.PI * 2 - angle);
							}
							ipnt.Rotation = angle;
							line.Dispose();
						}
						else
						{
							var found = false;
							for (int i = 0; i < lastIndex; i++)
							{
								if (ipnt.Point == pline.GetPoint3dAt(i))
								{
									var line = new Line(ipnt.Point, pline.GetPoint3dAt(i + 1));
									var angle = line.Angle;
									if (angle > Math.PI / 2 && angle < Math.PI * 1.5)
									{
										angle = Math.PI - (Math.PI * 2 - angle);
									}
									ipnt.Rotation = angle;
									line.Dispose();
									found = true;
									break;
								}
							}
							// For an anchor between vertices, the segment comes from the integer
							// parts below and above its curve parameter. Its angle is taken from
							// the straight line joining those two vertices.
							if (!found)
							{
								try
								{
									// If the parameter or vertex lookup throws, the exception is
									// swallowed and the anchor keeps whatever rotation it already
									// had.
									var param = pline.GetParameterAtPoint(ipnt.Point);
									var startPoint = pline.GetPoint3dAt((int)Math.Floor(param));
									var endPoint = pline.GetPoint3dAt((int)Math.Ceiling(param));
									var segment = new Line(startPoint, endPoint);
									var segmentAngle = segment.Angle;
									if (segmentAngle > Math.PI / 2 && segmentAngle < Math.PI * 1.5)
									{
										segmentAngle = Math.PI - (Math.PI * 2 - segmentAngle);
									}
									ipnt.Rotation = segmentAngle;
									segment.Dispose();
								}
								catch (Teigha.Runtime.Exception)
								{
								}
							}
						}
					}
				}
				else
				{
					// When the polyline is no longer than spacing, it gets a single label at its
					// midpoint, and no rotation is assigned.
					var midPoint = pline.GetPointAtDist(pline.Length / 2);
					var ip2 = new LabelAnchor(midPoint);
					var elevation2 = pline.Elevation;
					ip2.Text = elevation2.ToString(string.Format("F{0}", decimals));
					anchors.Add(ip2);
				}
				// Any alignment other than "Center", "Left" or "Right" falls back to BaseLeft.
				var attachment = AttachmentPoint.BaseLeft;
				if (alignment == "Center") attachment = AttachmentPoint.MiddleCenter;
				else if (alignment == "Left") attachment = AttachmentPoint.MiddleLeft;
				else if (alignment == "Right") attachment = AttachmentPoint.MiddleRight;
				foreach (var ipnt in anchors)
				{
					var rb = new ResultBuffer();
					rb.Add(new TypedValue((int)DxfCode.ExtendedDataRegAppName, CYLAVIO.Settings.XdataApps.ContXDataApp));
					rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, "AutoContourText"));
					rb.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, tag));
					var text = new DBText();
					text.TextString = Convert.ToString(ipnt.Text);
					text.Justify = attachment;
					text.Position = ipnt.Point;
					// Justifications other than BaseLeft are placed by AlignmentPoint rather than
					// Position, so both are set to the anchor.
					if (attachment != AttachmentPoint.BaseLeft) text.AlignmentPoint = ipnt.Point;
					text.Height = textHeight;
					text.Rotation = Convert.ToDouble(ipnt.Rotation);
					var dbText = text;
					dbText.XData = rb;
					texts.Add(dbText);
					modelSpace.AppendEntity(dbText);
					tr.AddNewlyCreatedDBObject(dbText, true);
					// SetDatabaseDefaults assigns the current layer among other defaults, so the
					// requested layer is set after it.
					dbText.SetDatabaseDefaults(db);
					dbText.Layer = layer;
				}
				tr.Commit();
			}
		}
		/// <summary>
		/// Erases every model-space entity whose xdata for the contour application has the given
		/// tag as its third value. The marker is not checked and the entity may be of any type.
		/// </summary>
		public static void RemoveLabelsMatching(string tag)
		{
			var doc = Application.DocumentManager.MdiActiveDocument;
			var db = doc.Database;
			var ed = doc.Editor;
			using (doc.LockDocument())
			{
				using (var tr = db.TransactionManager.StartTransaction())
				{
					BlockTable blockTable =
						tr.GetObject(
						db.BlockTableId,
						OpenMode.ForRead) as BlockTable;
					BlockTableRecord modelSpace =
						tr.GetObject(blockTable[BlockTableRecord.ModelSpace],
						OpenMode.ForRead) as BlockTableRecord;
					foreach (ObjectId id in modelSpace)
					{
						var entity = tr.GetObject(id, OpenMode.ForRead) as Entity;
						var xdata = entity.GetXDataForApplication(CYLAVIO.Settings.XdataApps.ContXDataApp);
						if (xdata != null)
						{
							var values = xdata.AsArray();

							// Xdata with fewer than three values has no tag position and is
							// skipped.
							if (values.Length <= 2) continue;
							if (Convert.ToString(values[2].Value) == tag)
							{
								// Entities are opened for read during the scan and upgraded to
								// write only when they are about to be erased.
								entity.UpgradeOpen();
								entity.Erase();
							}
						}
					}
					tr.Commit();
				}
				// The drawing is regenerated after the commit, so erased labels disappear from the
				// display.
				ed.Regen();
			}
		}
	}
}
