/*
 * Reads survey geometry from files and turns it into drawing entities or point models. LAS point
 * records are read one by one through a laszip reader and become coloured DBPoints. KML text is
 * loaded through SharpKml from an in-memory UTF-8 copy, and null comes back on failure.
 * Placemark-like XML elements are parsed into kmlPoint lists, which can then be projected from
 * latitude and longitude into easting, northing and elevation. Every method is static and shares
 * no state, so parsing must come before projection only because projection consumes the parsed
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System.IO;
using SharpKml.Engine;
using CYLAVIO.Models;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.Models.KML;

namespace Singletons
{
	internal partial class ShapeImporter
	{
		public ShapeImporter()
		{
		}

		/// <summary>
		/// isCompressed is passed by ref only to the opener, so any change it makes stays inside
		/// this method and never reaches the caller.
		/// </summary>
		public static List<DBPoint> ReadLasPoints(string lasPath, bool isCompressed)
		{
			List<DBPoint> points = DbPointListFactory.CreatePointList();
			laszip.net.laszip_dll reader = LasZipReaderFactory.CreateReader();
			LasZipReaderOpener.OpenReader(reader, lasPath, ref isCompressed);
			uint pointCount = reader.header.number_of_point_records;
			double[] coordinates = new double[ResourceConstants.ReadInt32(100040)];
			ushort[] rgb = new ushort[ResourceConstants.ReadInt32(100044)];
			int num = ResourceConstants.ReadInt32(100048);
			Point3d position = default(Point3d);
			// The counter and the uint record count are both widened to long, so a count above int
			// range still compares correctly instead of wrapping negative.
			while ((long)num < (long)((ulong)pointCount))
			{
				// Each pass first advances the reader to the next record, so the coordinates and
				// rgb read below belong to that record; reordering these calls would pair values
				// from different records.
				int num2 = LasPointIndexReader.ReadPoint(reader);
				int num3 = LasPointBufferReader.GetCoordinates(reader, coordinates);
				Point3dAssigner.InitPoint(ref position, coordinates[ResourceConstants.ReadInt32(100052)], coordinates[ResourceConstants.ReadInt32(100056)], coordinates[ResourceConstants.ReadInt32(100060)]);
				// rgb is replaced by the reader's current colour array on every record, and the
				// three channels are scaled down and converted to bytes before being set on the
				// new point.
				rgb = reader.point.rgb;
				DBPoint dbpoint = DbPointFactory.CreateDbPoint(position);
				EntityColorSetter.SetColor(dbpoint, TeighaRgbColorFactory.FromRgb(CheckedByteConverter.ToByte(rgb[ResourceConstants.ReadInt32(100064)] / ResourceConstants.ReadInt32(100068)), CheckedByteConverter.ToByte(rgb[ResourceConstants.ReadInt32(100072)] / ResourceConstants.ReadInt32(100076)), CheckedByteConverter.ToByte(rgb[ResourceConstants.ReadInt32(100080)] / ResourceConstants.ReadInt32(100084))));
				DbPointListAppender.AddPoint(points, dbpoint);
				num += ResourceConstants.ReadInt32(100088);
			}
			LasZipReaderCloser.CloseReader(reader);
			return points;
		}

		/// <summary>
		/// Failure is reported only through Console output and a null result, whether the loader
		/// returns nothing, the root is missing, or any exception occurs; callers must check for
		/// null.
		/// </summary>
		public static KmlFile LoadKmlFile(string kmlPath)
		{
			KmlFile result;
			try
			{
				string text = File.ReadAllText(kmlPath);
				// The regex rewrite runs only when the text meets the two containment tests, so
				// most documents pass through unchanged.
				int replaceFlag = !TextContainmentChecker.Contains(text, StringTable.ReadInternedString(144860)) ? ResourceConstants.ReadInt32(100096) : ((TextContainmentChecker.Contains(text, StringTable.ReadInternedString(144869)) ? 1 : 0) == ResourceConstants.ReadInt32(100092) ? 1 : 0);
				if ((byte)replaceFlag != 0)
				{
					text = System.Text.RegularExpressions.Regex.Replace(text, StringTable.ReadInternedString(144890), StringTable.ReadInternedString(144915), (System.Text.RegularExpressions.RegexOptions)ResourceConstants.ReadInt32(100100));
				}
				// The possibly rewritten text is re-encoded as UTF-8 and loaded from memory, and
				// the finally block disposes the stream even when Load throws.
				MemoryStream stream = MemoryStreamFactory.Create(EncodingByteConverter.GetBytes(Utf8EncodingProvider.GetEncoding(), text));
				try
				{
					KmlFile kmlFile = KmlStreamLoader.Load(stream);
					if (kmlFile == null || KmlFileRootReader.GetRoot(kmlFile) == null)
					{
						Console.WriteLine(StringTable.ReadInternedString(145038));
						result = null;
					}
					else
					{
						result = kmlFile;
					}
				}
				finally
				{
					if (stream != null)
					{
						ResourceDisposeInvoker.Dispose2(stream);
					}
				}
			}
			catch (Exception ex)
			{
				Type exceptionType = ExceptionTypeGetter.GetExceptionType(ex);
				string typeName = exceptionType == null ? null : SingletonHolder06815.FormatMessage(exceptionType);
				Console.WriteLine(string.Concat(typeName, StringTable.ReadInternedString(23821), ExceptionMessageReader.GetExceptionMessage(ex)));
				result = null;
			}
			return result;
		}

		/// <summary>
		/// Every matched element contributes its first named child's text as the name, or an empty
		/// string when that child is absent, to all points built from its coordinate descendants.
		/// </summary>
		public static List<kmlPoint> ParseKmlPoints(List<XElement> elements, XNamespace ns)
		{
			List<kmlPoint> list = KmlPointListFactory.CreateKmlPointList();
			List<XElement> value = System.Linq.Enumerable.ToList<XElement>(System.Xml.Linq.Extensions.Descendants<XElement>(elements, ns + StringTable.ReadInternedString(106592)));
			foreach (XElement xelement in value)
			{
				string text;
				if (Enumerable.FirstOrDefault(XmlChildElementSelector.GetElements(xelement, ns + StringTable.ReadInternedString(26286))) != null)
				{
					text = XmlElementValueReader.GetValue(Enumerable.FirstOrDefault(XmlChildElementSelector.GetElements(xelement, ns + StringTable.ReadInternedString(26286))));
				}
				else
				{
					text = "";
				}
				// An element with several coordinate descendants yields several points that share
				// one name.
				List<XElement> list3 = XmlDescendantFinder.FindElements(xelement, ns + StringTable.ReadInternedString(145154)).ToList<XElement>();
				foreach (XElement xelement2 in list3)
				{
					// The coordinate text is split into parts; a missing altitude part is taken as
					// zero, and a non-numeric part fails in the double parse.
					string[] array = StringSplitter.Split(SingletonHolder06815.FormatMessage(XmlElementValueReader.GetValue(xelement2)), SeparatorCharsConverter.ToSeparators(StringTable.ReadInternedString(29358)));
					// Invariant culture is used so the decimal separator is read the same way on
					// every machine locale; the name is given to the constructor and then set
					// again.
					kmlPoint item = KmlPointModelFactory.CreateKmlPoint(double.Parse(array[ResourceConstants.ReadInt32(100120)], System.Globalization.CultureInfo.InvariantCulture), double.Parse(array[ResourceConstants.ReadInt32(100124)], System.Globalization.CultureInfo.InvariantCulture), (array.Length > ResourceConstants.ReadInt32(100128)) ? double.Parse(array[ResourceConstants.ReadInt32(100128)], System.Globalization.CultureInfo.InvariantCulture) : 0.0, text);
					KmlPointNameSetter.SetName(item, text);
					KmlPointListAdder.AddKmlPoint(list, item);
				}
			}
			return list;
		}

		public static List<kmlStyle> ParseKmlStyles(List<XElement> elements, XNamespace ns)
		{
			List<kmlStyle> list = KmlStyleListFactory.Create();
			List<XElement> value = System.Linq.Enumerable.ToList<XElement>(System.Xml.Linq.Extensions.Descendants<XElement>(elements, ns + StringTable.ReadInternedString(116828)));
			string text = "";
			// text is reset for each element, so only the last element's name remains when the
			// loop ends.
			foreach (XElement xelement in value)
			{
				if (Enumerable.FirstOrDefault(XmlChildElementSelector.GetElements(xelement, ns + StringTable.ReadInternedString(26286))) != null)
				{
					text = XmlElementValueReader.GetValue(Enumerable.FirstOrDefault(XmlChildElementSelector.GetElements(xelement, ns + StringTable.ReadInternedString(26286))));
				}
				else
				{
					text = "";
				}
			}
			return list;
		}

		/// <summary>
		/// Builds a new list with one projected point per input, keeping each name; the ellipsoid
		/// and reference frame are rebuilt for every point from fixed constants.
		/// </summary>
		public static List<kmlPoint> ProjectPoints(List<kmlPoint> points, Projection projection, UnitLANNODEX unit)
		{
			List<kmlPoint> list = KmlPointListFactory.CreateKmlPointList();
			foreach (kmlPoint kmlPoint in points)
			{
				// Only latitude and longitude go into the projection, so the output elevation
				// comes from the projection result and not from the input point.
				LatLon wgsLLh = LatLonFactory.CreateLatLon(KmlPointLatitudeReader.GetLatitude(kmlPoint), KmlPointLongitudeReader.GetLongitude(kmlPoint));
				kmlPoint kmlPoint2 = KmlPointModelFactory.CreateKmlPoint(ResourceConstants.ReadDouble(100132), ResourceConstants.ReadDouble(100140), ResourceConstants.ReadDouble(100148), KmlPointNameGetter.GetName(kmlPoint));
				Ellipsoid ellipsoid = EllipsoidFactory.CreateEllipsoid(ResourceConstants.ReadDouble(100156), ResourceConstants.ReadDouble(100164));
				projXY projXY = LatLonProjector.Project(wgsLLh, ellipsoid, new TRF(StringTable.ReadInternedString(24190)), projection, unit);
				// The constructor values are overwritten here by the projected easting, northing
				// and elevation.
				kmlPoint2.easting = ProjectedPointEastingGetter.GetEasting(projXY);
				kmlPoint2.northing = ProjectedPointNorthingGetter.GetNorthing(projXY);
				kmlPoint2.elevation = ProjectedPointElevationGetter.GetElevation(projXY);
				KmlPointNameSetter.SetName(kmlPoint2, KmlPointNameGetter.GetName(kmlPoint));
				KmlPointListAdder.AddKmlPoint(list, kmlPoint2);
			}
			return list;
		}
	}
}
