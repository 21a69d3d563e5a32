/*
 * Creates text annotations in the active drawing: leader labels placed through jig drags, batch
 * labels for lines and polylines, and a CSV writer for callout rows. LabelEntities reads its
 * settings from the view model, asks the user to select lines and lightweight polylines, and
 * passes each one to LabelPolySegments, LabelLine or LabelArc. LabelPolySegments splits a polyline
 * into straight and bulged segments and advances the running number and letter after each one.
 * LabelLine and LabelArc offset a working line by the text height, build the text from length,
 * bearing or counter, and add a centred DBText to the current space. GetBearingString turns a
 * line's angle into a whole-circle or quadrant bearing, using ToDMS and ToDegMinSec to split
 * degrees.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.ViewModels;
using CYLAVIO.Enums;
using CYLAVIO.JIGS;
using Singletons;
using Arc2 = Teigha.DatabaseServices.Arc;
using DBText = Teigha.DatabaseServices.DBText;
using Line = Teigha.DatabaseServices.Line;
using Point3d = Teigha.Geometry.Point3d;
using Polyline = Teigha.DatabaseServices.Polyline;

namespace CYLAVIO.Helpers
{
    public static class Annotation_Helper
	{
		#region QuickLabeling

		/// <summary>
		/// Drags an MLeaderJig that carries s, with its leader point set to p, then appends the
		/// jig's entity to model space in a single transaction.
		/// </summary>
		public static void InsertMLeader(string s, Point3d p)
		{
			var doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
			var db = doc.Database;
			var ed = doc.Editor;

			var Text = new MLeaderJig(s);
			Text.SetLeaderPoint(p);

			var first = true;
			var finished = false;
			var vertices = 0;

			// The loop keeps dragging until the jig reports Error or a leader vertex has been
			// started after the picked point. A Cancel status counts as placing that vertex rather
			// than quitting, and ends the leader.
			while (!finished && (!first || vertices < 1))
			{
				var pr = ed.Drag(Text);

				// An OK result sets first to false and vertices stays 0, so the loop drags again;
				// it can only leave once finished is true, through an Error or a Cancel.
				first = pr.Status == PromptStatus.Cancel;
				if (first)
				{
					Text.StartLeaderLine();
					vertices++;
				}

				finished = pr.Status == PromptStatus.Error || vertices == 1;
				if (finished) Text.RefreshLeaderLine();
			}

			// The entity is only added to model space when the loop ended through Error or that
			// vertex; in every other case nothing is written to the drawing.
			if (finished)
			{
				using (var tr = db.TransactionManager.StartTransaction())
				{
					var bt = (BlockTable)tr.GetObject(db.BlockTableId, Teigha.DatabaseServices.OpenMode.ForRead);
					var ms = (BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace], Teigha.DatabaseServices.OpenMode.ForWrite);

					// The append and the transaction registration each call GetJigEntity, so they
					// refer to one entity only if the jig returns the same instance each time.
					ms.AppendEntity(Text.GetJigEntity());
					tr.AddNewlyCreatedDBObject(Text.GetJigEntity(), true);
					tr.Commit();
				}
			}
		}


		//variant that supports a custom text height
		public static void InsertMLeaderCoordLabel(string s, Point3d p, double th = 1)
		{
			var doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
			var db = doc.Database;
			var ed = doc.Editor;

			// The text height th goes to the jig itself and defaults to 1 when the caller leaves
			// it out; the drag loop and commit follow the same rules as InsertMLeader.
			var Text = new CoordLabelLeaderJig(s, th);
			Text.SetLeaderPoint(p);

			var first = true;
			var finished = false;
			var vertices = 0;

			while (!finished && (!first || vertices < 1))
			{
				var pr = ed.Drag(Text);

				first = pr.Status == PromptStatus.Cancel;
				if (first)
				{
					Text.StartLeaderLine();
					vertices++;
				}

				finished = pr.Status == PromptStatus.Error || vertices == 1;
				if (finished) Text.RefreshLeaderLine();
			}

			if (finished)
			{
				using (var tr = db.TransactionManager.StartTransaction())
				{
					var bt = (BlockTable)tr.GetObject(db.BlockTableId, Teigha.DatabaseServices.OpenMode.ForRead);
					var ms = (BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace], Teigha.DatabaseServices.OpenMode.ForWrite);

					var objId = ms.AppendEntity(Text.GetJigEntity());
					tr.AddNewlyCreatedDBObject(Text.GetJigEntity(), true);
					tr.Commit();
				}
			}
		}

		#endregion

		#region BatchLabelingToolSegments

		#region Callout Labels

		/// <summary>
		/// Writes each inner list as one line of comma-joined values, with the first list as the
		/// header; the i counter keeps a comma from appearing before the first value, so ["A","B"]
		/// becomes "A,B". Values are not quoted, so a comma inside a value adds a column. An empty
		/// outer list makes data[0] throw, and that is not caught, because only IOException is
		/// turned into a message box. The StreamWriter overwrites any existing file at the path.
		/// </summary>
		public static void writeCallOutCSV(string csvFilePath, List<List<string>> data)
		{
			try
			{
				using (StreamWriter writer = new StreamWriter(csvFilePath))
				{
					string header = "";
					int i = 1;
					foreach (string s in data[0])
					{
						if (i == 1) header = header + s;
						else header = header + "," + s;
						i++;
					}
					string newLine = header;
					writer.WriteLine(newLine);
					// Removing the header changes the caller's list, which has one row fewer once
					// this method returns.
					data.RemoveAt(0);
					foreach (List<string> colArray in data)
					{
						i = 1;
						header = "";
						foreach (string s in colArray)
						{
							if (i == 1) header = header + s;
							else header = header + "," + s;
							i++;
						}
						newLine = header;
						writer.WriteLine(newLine);
					}
					writer.Flush();
				}
			}
			catch (IOException ex)
			{
				MessageBox.Show("Error writing to CSV file: " + ex.Message);
			}
		}

		#endregion

		#region Segment Labels

		/// <summary>
		/// Every option is read from the view model before the prompt, so a selection is always
		/// labelled with the settings that were current when the command started.
		/// </summary>
		public static void LabelEntities(LabelSegments_VM vm)
		{
			var contType = vm.SelectedLabelContentType;
			var bf = vm.SelectedBearingFormat;
			var tO = vm.SelectedTextOrientation;
			var lP = vm.SelectedLabelPosition;
			var alp = vm.SelectedArcLabelPosition;
			var type = vm.SelectedBearingType;
			var th = vm.textHeight;
			var precision = vm.precision;
			var scalefactor = vm.ScaleFactor;
			var ll = vm.SelectedLayer;
			var prefix = vm.Prefix;
			var suffix = vm.Suffix;
			var delimiter = vm.Delimiter;


			var doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
			var db = doc.Database;
			var ed = doc.Editor;

			DBHelper.SetDimStyleTextProperties(db, vm.SelectedTsName, true);
			var tsid = DBHelper.GetTextStyleID(db, vm.SelectedTsName);
			// DXF group code 0 filters on entity type, so the selection only accepts lines and
			// lightweight polylines.
			TypedValue[] val = new TypedValue[] { new TypedValue(0, "LINE,LWPOLYLINE") };
			var sf = new SelectionFilter(val);
			var pso = new PromptSelectionOptions();
			pso.MessageForAdding = "Pick polylines or lines to label (or ESC to Exit)";
			PromptSelectionResult psr = ed.GetSelection(pso, sf);
			// A cancelled or empty selection returns before any transaction is opened, so nothing
			// is labelled.
			if (psr.Status != PromptStatus.OK)
				return;
			if (psr.Value.Count == 0)
				return;

			using (Transaction tr = db.TransactionManager.StartTransaction())
			{
                var bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                var ms = tr.GetObject(bt[BlockTableRecord.ModelSpace],OpenMode.ForRead) as BlockTableRecord;
                var ids = psr.Value.GetObjectIds();

				for (int i = 0; i < ids.Length; i++)
				{
					var id = ids[i];

					using (var entity = tr.GetObject(id, OpenMode.ForRead) as Entity)
					{
						if (entity is Polyline polyline)
						{
							// A polyline needs at least two vertices to have a segment.
							if (polyline.NumberOfVertices > 1)
							{
								// Letters advance per segment only when the content type is
								// Distances.
								var labelArcs = (vm.SelectedLabelContentType == LabelContentType.Distances) ? true:false;
								// No startNum is passed, so running numbers restart at 1 for each
								// polyline, while letters restart at vm.startChar.
								LabelPolySegments(polyline, contType, bf, type, tO, lP, alp, th, ll, scalefactor, prefix, suffix, delimiter, tsid, precision, startChar: vm.startChar, aplha: labelArcs, increment: vm.Increment);
							}
						}
                        else if (entity is Line line)
							LabelLine(line, contType, bf, type, tO, lP, th, ll, scalefactor, prefix, suffix, delimiter, tsid, precision, startChar: vm.startChar, increment: vm.Increment);

                        else if (entity is Arc2 arc)
						{
							// An arc is labelled by its chord, using the arc length as the
							// distance and the point at half its end parameter as the midpoint.
							var l = new Line(arc.StartPoint, arc.EndPoint);
							var midP = arc.GetPointAtParameter(arc.EndParam / 2);
							LabelArc(l, arc.Length, midP, contType, bf, type, tO, lP, alp, th, ll, scalefactor, prefix, suffix, delimiter, tsid, precision, startCharNum: vm.startChar);
						}
					}
					
				}
				tr.Commit();
			}
		}

		/// <summary>
		/// Walks pairs of consecutive vertices and labels each pair as a straight segment or an arc
		/// segment, depending on the bulge stored at the segment's start vertex.
		/// </summary>
		public static void LabelPolySegments(Polyline pl, LabelContentType contType, BearingFormat bf, BearingType type, TextOrientation tO, LabelPosition lP, ArcLabelPosition alp, double textHeight, string LabelLayer, double scalefactor, string prefix, string suffix, string delimiter, ObjectId tsid, int precision = 2, int startNum = 1, string startChar = "A", bool aplha = false, int increment = 1)
		{
			Point3d firstPt = pl.GetPoint3dAt(0);

			// A closed polyline gets one extra pass for its closing segment; with 4 vertices, stop
			// is 5, and pass i = 4 runs from vertex 3 back to vertex 0.
			var stop = (pl.Closed) ? pl.NumberOfVertices + 1 : pl.NumberOfVertices;

			for (int i = 1; i < stop; i++)
			{
				Point3d nextPt;
				if (i < pl.NumberOfVertices)
				{
					nextPt = pl.GetPoint3dAt(i);
				}
				else
				{
					nextPt = pl.GetPoint3dAt(0);
				}
				using (var tempLine = new Line(firstPt, nextPt))
				{
					if (pl.GetBulgeAt(i - 1) == 0)
					{
						// startNum and startChar are passed by value, so any change inside
						// LabelLine stays there; this loop advances its own copies after each
						// segment.
						LabelLine(tempLine, contType, bf, type, tO, lP, textHeight, LabelLayer, scalefactor, prefix, suffix, delimiter, tsid, precision, startNum, startChar, increment);
						startNum += increment;
						startChar = PolylineCutter.ShiftLetters(startChar, increment);
					}
					else
					{
						// Parameter i − 0.5 lies halfway between vertex i−1 and vertex i; the arc
						// length is the difference between the distances at those two parameters,
						// so distances of 10 and 25.7 give 15.7.
						var midP = pl.GetPointAtParameter(i - 0.5);
						var arcLength = pl.GetDistanceAtParameter(i) - pl.GetDistanceAtParameter(i - 1);

						LabelArc(tempLine, arcLength, midP, contType, bf, type, tO, lP, alp, textHeight, LabelLayer, scalefactor, prefix, suffix, delimiter, tsid, precision, startNum, startChar, increment);
						startNum += increment;
						startChar = PolylineCutter.ShiftLetters(startChar, increment);
					}
				}

				// The end of this segment becomes the start of the next one.
				firstPt = nextPt;
			}
		}

		/// <summary>
		/// Labels one straight segment with a centred DBText at the midpoint of a working copy of
		/// the line, which is offset by the text height when a position above or below is chosen.
		/// The line passed in is not disposed here; the caller owns it.
		/// </summary>
		public static void LabelLine(Line line, LabelContentType contType, BearingFormat bf, BearingType type, TextOrientation tO, LabelPosition lP, double textHeight, string LabelLayer, double scalefactor, string prefix, string suffix, string delimiter, ObjectId tsid, int precision = 2, int startNum = 1, string startChar = "A", int increment = 1)
		{
			Point3d start = line.StartPoint;
			Point3d end = line.EndPoint;
			var dbText = new DBText();

			//Check for zero length
			var l = new Line(start, end);
			// The offset distance equals the text height, so text placed above or below clears the
			// segment by one text height.
			double th = textHeight;

			// The offset side flips when the line runs right to left, so AboveSegment and BelowSegment stay
			// on the same visual side whatever the drawing direction.
			if (l.StartPoint.X > l.EndPoint.X) th = -th;

			// A zero-length segment returns before the offset, so no label is added for it.
			if (l.Length == 0) return;

			//offset the line
			if (lP == LabelPosition.AboveSegment)
			{
				// The offset copy is parallel, so l keeps its length and angle and only moves
				// sideways; the copy is disposed once its endpoints have been taken.
				using (var oL = (Line)l.GetOffsetCurves(th)[0])
				{
					l.StartPoint = oL.StartPoint;
					l.EndPoint = oL.EndPoint;
				}
			}
			else if (lP == LabelPosition.BelowSegment)
			{
				using (var oL = (Line)l.GetOffsetCurves(-th)[0])
				{
					l.StartPoint = oL.StartPoint;
					l.EndPoint = oL.EndPoint;
				}
			}

			// label and l refer to the same Line, so the finally block disposes the working copy.
			var label = l;

			//getlabelinformation

			try
			{
					double rotAngle = label.Angle;
					var locP = new Point3d((label.StartPoint.X + label.EndPoint.X) / 2, (label.StartPoint.Y + label.EndPoint.Y) / 2, label.StartPoint.Z);
					var txt = "";
					string pStr = prefix;
					string bearingStr;
					// The length is scaled, then rounded to the chosen precision. For example,
					// 1.24 × 0.3048 at precision 2 gives 0.38.
					var length = Math.Round(l.Length * scalefactor, precision);
					// The rounded double is turned into text by ToString, so trailing zeros are
					// dropped: 2.50 at precision 2 is shown as "2.5".
					bearingStr = pStr + length + suffix;
				
					if (contType == LabelContentType.Distances)
					{
						txt = bearingStr;
					}
					else if (contType == LabelContentType.Bearing)
					{
						txt = Annotation_Helper.GetBearingString(l, bf, type, precision);
					}
					else if (contType == LabelContentType.DistancesAndBearings)
					{
						txt = bearingStr + delimiter + Annotation_Helper.GetBearingString(l, bf, type, precision);
					}
					else if (contType == LabelContentType.BearingsAndDistances)
					{
						txt = Annotation_Helper.GetBearingString(l, bf, type, precision) + delimiter + bearingStr;
					}
					else if (contType == LabelContentType.RunningNumbers)
					{
						txt = startNum.ToString();
						// This increment only changes the local copy, so callers advance the
						// counter themselves.
						startNum += increment;
					}
					else if (contType == LabelContentType.RunningCharacters)
					{
						txt = startChar;
					}	

				dbText.TextString = txt;
				dbText.Height = textHeight;
				dbText.Layer = LabelLayer;

				// Orientations other than Upright and Aligned leave Rotation at the DBText
				// default; with Aligned, a line drawn westward, at angle π, is turned to 0.
				if (tO == TextOrientation.Upright) dbText.Rotation = 0;
				else if (tO == TextOrientation.Aligned)
				{
					// Aligned turns text pointing into the left half-plane, angles in (π/2, 3π/2],
					// back by π so it reads left to right; other angles are kept as they are.
					if (rotAngle > (Math.PI * 0.5) && rotAngle <= (Math.PI * 1.5))
						rotAngle -= Math.PI;
					dbText.Rotation = rotAngle;
				}

					// With middle-centre justification the text is anchored at AlignmentPoint, and
					// both points are set to the midpoint of the offset line.
					dbText.VerticalMode = Teigha.DatabaseServices.TextVerticalMode.TextVerticalMid;
					dbText.HorizontalMode = Teigha.DatabaseServices.TextHorizontalMode.TextCenter;
					dbText.Position = locP;
					dbText.AlignmentPoint = locP;
					dbText.TextStyleId = tsid;
			}
			finally
			{
				label.Dispose();
			}
			start = end;
			// The label goes into the current space.
			CYLAVIO.Modify.Entity.AddToCurrentSpace(dbText);

		}
		/// <summary>
		/// Works like LabelLine, except that the distance is the arc length given and the reference
		/// line comes from the arc label position. The bearing is taken from that line, so it
		/// follows the chord direction from start to end.
		/// </summary>
		public static void LabelArc(Line line, double arcLength, Point3d arcMid, LabelContentType contType, BearingFormat bf, BearingType type, TextOrientation tO, LabelPosition lP, ArcLabelPosition alp, double textHeight, string LabelLayer, double scalefactor, string prefix, string suffix, string delimiter, ObjectId tsId, int precision = 2, int startNum = 1, string startCharNum = "A", int increment = 1)
		{
			Point3d start = line.StartPoint;
			Point3d end = line.EndPoint;
			var dbText = new DBText();

			// Any position other than MidPointOfArc or MidpointOfChord leaves a default Line with both points at the
			// origin.
			var l = new Line();
			if (alp == ArcLabelPosition.MidPointOfArc)
			{
				// The MidPointOfArc chord is centred on the arc midpoint and spans twice the chord vector:
				// arcMid ± Delta.
				l = new Line(arcMid - line.Delta, arcMid + line.Delta);
			}
			else if (alp == ArcLabelPosition.MidpointOfChord)
			{
				// The chord runs from the segment's start to its end.
				l = new Line(start, end);
			}

			double th = textHeight;

			// As in LabelLine, the sign flip keeps above and below on the same visual side
			// whatever direction the chord runs.
			if (l.StartPoint.X > l.EndPoint.X) th = -th;

			if (lP == LabelPosition.AboveSegment)
			{
				using (var oL = (Line)l.GetOffsetCurves(th)[0])
				{
					l.StartPoint = oL.StartPoint;
					l.EndPoint = oL.EndPoint;
				}
			}
			else if (lP == LabelPosition.BelowSegment)
			{
				using (var oL = (Line)l.GetOffsetCurves(-th)[0])
				{
					l.StartPoint = oL.StartPoint;
					l.EndPoint = oL.EndPoint;
				}
			}
			var label = l;

			//getlabelinformation

			try
			{

					double rotAngle = label.Angle;
					var locP = new Point3d((label.StartPoint.X + label.EndPoint.X) / 2, (label.StartPoint.Y + label.EndPoint.Y) / 2, label.StartPoint.Z);
					var txt = "";
					string pStr = prefix;
					string bearingStr;
					var length = Math.Round(arcLength * scalefactor, precision);
					bearingStr = pStr + length + suffix;

					if (contType == LabelContentType.Distances)
					{
						txt = bearingStr;
					}
					else if (contType == LabelContentType.Bearing)
					{
						txt = Annotation_Helper.GetBearingString(l, bf, type, precision);
					}
					else if (contType == LabelContentType.DistancesAndBearings)
					{
						txt = bearingStr + delimiter + Annotation_Helper.GetBearingString(l, bf, type, precision);
					}
					else if (contType == LabelContentType.BearingsAndDistances)
					{
						txt = Annotation_Helper.GetBearingString(l, bf, type, precision) + delimiter + bearingStr;
					}
					else if (contType == LabelContentType.RunningNumbers)
					{
						// The post-increment only affects the local copy.
						txt = startNum++.ToString();
					}
					else if (contType == LabelContentType.RunningCharacters)
					{
						txt = startCharNum;
					}
				

				dbText.TextString = txt;
				dbText.Height = textHeight;
				dbText.Layer = LabelLayer;

				if (tO == TextOrientation.Upright) dbText.Rotation = 0;
				else if (tO == TextOrientation.Aligned)
				{
					if (rotAngle > (Math.PI * 0.5) && rotAngle <= (Math.PI * 1.5))
						rotAngle -= Math.PI;
					dbText.Rotation = rotAngle;
				}

					dbText.VerticalMode = Teigha.DatabaseServices.TextVerticalMode.TextVerticalMid;
					dbText.HorizontalMode = Teigha.DatabaseServices.TextHorizontalMode.TextCenter;
					dbText.Position = locP;
					dbText.AlignmentPoint = locP;
					dbText.TextStyleId = tsId;
			}
			finally
			{
				label.Dispose();
			}
			CYLAVIO.Modify.Entity.AddToCurrentSpace(dbText);

		}
		#endregion
		#endregion

		#region Helpers

		//This function gets the bearing string of a given line
		public static string GetBearingString(Line l, BearingFormat format, BearingType type, int precision)
		{
			string s = "";
			var angle = l.Angle;
			//orientation fix based on Autocad rotation angle values
			angle = (Math.PI * 2) - angle + (Math.PI * 0.5);
			if (angle >= (Math.PI * 2)) angle -= (Math.PI * 2);

			if (type == BearingType.WholeCircle)
			{
				if (format == BearingFormat.DecimalDegrees)
				{
					// A whole-circle bearing of π/2 gives 90 degrees, 100 grads (400 to a circle)
					// or 1600 mils (6400 to a circle).
					double num = Math.Round(angle * 180 / Math.PI, precision);
					s = (num.ToString() + "\u00b0");
				}
				else if (format == BearingFormat.Gradients)
				{
					double num = Math.Round(angle * 400 / (Math.PI * 2), precision);
					s = (num.ToString() + "g");
				}
				else if (format == BearingFormat.Mils)
				{
					double num = Math.Round(angle * 6400 / (Math.PI * 2), precision);
					s = (num.ToString() + "\u00b0");
				}
				else if (format == BearingFormat.DegMinSec)
				{
					var deg = ToDegMinSec(angle);
					s = string.Format("{0}\u00b0{1}'{2}\"", deg.Degrees, deg.Minutes, Math.Round(deg.Seconds, precision));
				}
			}
			else if (type == BearingType.Reduced)
			{
				// Reduced bearings are quadrant bearings measured from north or south toward east
				// or west: 135 gives S45°E and 300 gives N60°W. The exact cardinal directions are
				// matched with == on doubles, so a value just off 90 uses the neighbouring
				// quadrant branch.
				double newAngle = angle * 360 / (Math.PI * 2);
				if (format == BearingFormat.DecimalDegrees)
				{
					if (newAngle == 0) s = "N";
					else if (newAngle > 0 && newAngle < 90) s = "N" + Math.Round(newAngle, precision) + "\u00b0" + "E";
					else if (newAngle == 90) s = "E";
					else if (newAngle > 90 && newAngle < 180) s = "S" + Math.Round(180 - newAngle, precision) + "\u00b0" + "E";
					else if (newAngle == 180) s = "S";
					else if (newAngle > 180 && newAngle < 270) s = "S" + Math.Round(newAngle - 180, precision) + "\u00b0" + "W";
					else if (newAngle == 270) s = "W";
					else if (newAngle > 270 && newAngle < 360) s = "N" + Math.Round(360 - newAngle, precision) + "\u00b0" + "W";
				}
				else if (format == BearingFormat.DegMinSec)
				{

					// Reduced bearings in Gradients or Mils match no branch and return an empty
					// string.
					if (newAngle == 0) s = "N";
					else if (newAngle > 0 && newAngle < 90)
					{
						s = "N" + Annotation_Helper.ToDMS(newAngle, precision) + "E";
					}
					else if (newAngle == 90) s = "E";
					else if (newAngle > 90 && newAngle < 180)
					{
						s = "S" + Annotation_Helper.ToDMS(180 - newAngle, precision) + "E";
					}
					else if (newAngle == 180) s = "S";
					else if (newAngle > 180 && newAngle < 270)
					{
						s = "S" + Annotation_Helper.ToDMS(newAngle - 180, precision) + "W";
					}
					else if (newAngle == 270) s = "W";
					else if (newAngle > 270 && newAngle < 360)
					{
						s = "N" + Annotation_Helper.ToDMS(360 - newAngle, precision) + "W";
					}
				}
			}
			return s;
		}
		//Converts a decimal degree into a degrees, minutes, and seconds
		public static string ToDMS(double decimalDegrees, int precision)
		{
			// Degrees and minutes are truncated and only the seconds are rounded: 45.5125 gives
			// 45°30'45".
			var deg = (int)decimalDegrees;
			var dec = decimalDegrees - deg;
			var min = dec * 60;
			var minIntg = (int)min;
			var minDec = min - minIntg;
			var sec = minDec * 60;
			return string.Format("{0}\u00b0{1}'{2}\"", deg, minIntg, Math.Round(sec, precision));
		}

		//Splits an angle in radians into degrees, minutes, and seconds
		private static (int Degrees, int Minutes, double Seconds) ToDegMinSec(double angle)
		{
			// Radians are converted to degrees first; the seconds are returned unrounded so the
			// caller can apply its own precision.
			var decimalDegrees = angle * (180 / Math.PI);
			var deg = (int)decimalDegrees;
			var dec = decimalDegrees - deg;
			var min = dec * 60;
			var minIntg = (int)min;
			var minDec = min - minIntg;
			var sec = minDec * 60;
			return (deg, minIntg, sec);
		}

		//calculates the appropiate rotation angle
		public static double Readable(double rotAngle)
		{
			// Adds or subtracts full turns until the angle is in (0, 2π]; the final modulo then
			// maps 2π to 0, so the result lies in [0, 2π). For example, −π/2 becomes 3π/2, 5π
			// becomes π, and 0 goes to 2π and then back to 0.
			var returnAngle = rotAngle;
			while (Improp(returnAngle))
			{
				returnAngle = returnAngle > Math.PI * 2 ? returnAngle - Math.PI * 2 : returnAngle + Math.PI * 2;
			}
			return returnAngle % (Math.PI * 2);
		}

		/// <summary>
		/// An angle needs shifting when it is zero or negative, or when it is more than one full
		/// turn.
		/// </summary>
		private static bool Improp(double angle)
		{
			return (angle <= 0) || (angle > Math.PI * 2) ? true : false;
		}

		#endregion
	}
}
