/*
 * Exports a list of survey points to a KML file, or to a zip archive holding the KML as one entry.
 * The document gets one icon style and one folder, and each point becomes a placemark in that
 * folder. Each placemark's position is converted from projected X/Y to lat/lon through the given
 * projection and units, and it carries extended data built from the point's name, X, Y, Z and
 * description. A progress window runs throughout, and cancelling returns before anything is
 * written. After writing, the user is asked whether to open the file. HasUniformAxes checks
 * whether a matrix scales its three axes by about the same length.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using SharpKml.Base;
using SharpKml.Dom;
using CYLAVIO;
using CYLAVIO.Models;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.Models.PointGroup;
using Teigha.Geometry;

namespace Singletons
{
	internal partial class BlockAttributeExporter
	{
		public static void ExportPoints(string filePath, List<CogoPoint> points, Projection projection, UnitLANNODEX units)
		{
			// Assembly order: the document hangs under the root, and the style and folder hang
			// under the document, so each placemark added to the folder later is reached from the
			// root when it is serialized.
			Kml kml = KmlRootFactory.CreateKml();
			Document document = KmlDocumentFactory.CreateDocument();
			KmlDocumentAdder.SetFeature(kml, document);
			IconStyle iconStyle = KmlIconStyleFactory.CreateIconStyle();
			KmlIconStyleIconSetter.SetIcon(iconStyle, KmlIconLinkFactory.CreateIconLink(null));
			Style style = KmlStyleFactory.CreateStyle();
			KmlStyleIdSetter.SetId(style, StringTable.ReadInternedString(134474));
			KmlIconStyleSetter.SetIconStyle(style, iconStyle);
			ContainerStyleAdder.AddStyle(document, style);
			Folder folder = KmlFolderFactory.CreateFolder();
			KmlFeatureNameSetter.SetName(folder, StringTable.ReadInternedString(101456));
			KmlFeatureAppender.AddFeature(document, folder);
			using (ProgressWindowService progressWindowService = ProgressWindowServiceFactory.CreateProgressWindow())
			{
				ProgressMessageSetter.SetText(progressWindowService, SlotHolder076.FormatValue(StringTable.ReadInternedString(135467)));
				try
				{
					// num is the total used as the denominator of the progress fraction; num2 is
					// the running count and starts from a stored constant.
					int num = KmlExportPointCounter.GetCount(points);
					int num2 = ResourceConstants.ReadInt32(90836);
					foreach (CogoPoint cogoPoint in points)
					{
						if (ProgressCancellationChecker.IsCancelled(progressWindowService))
						{
							// Returning here skips file writing and the open-file prompt, but the
							// finally block still closes the progress window.
							ProgressWindowMessageSetter.SetMessage(progressWindowService, StringTable.ReadInternedString(135476));
							return;
						}
						projXY projXY = ProjXyFactory.CreateProjXY(CogoPointEastingReader.GetX(cogoPoint), CogoPointNorthingGetter.GetY(cogoPoint));
						LatLon latLon = ProjectedPointLatLonConverter.ToLatLon(projXY, projection, units);
						Placemark placemark = KmlPlacemarkFactory.CreatePlacemark();
						KmlFeatureNameSetter.SetName(placemark, "");
						Placemark placemark2 = placemark;
						Point point = SharpKmlPointFactory.CreatePoint();
						// The vector takes latitude first, then longitude, with the point's Z
						// unchanged as the third value.
						KmlPointCoordinateSetter.SetCoordinate(point, KmlVectorFactory.CreateVector(latLon.lat, latLon.lon, PointZReader.GetZ(cogoPoint)));
						PlacemarkGeometrySetter.SetGeometry(placemark2, point);
						Placemark placemark3 = placemark;
						ExtendedData extendedData = KmlExtendedDataFactory.CreateExtendedData();
						Data data = KmlDataFactory.CreateData();
						KmlDataNameSetter.SetName(data, StringTable.ReadInternedString(135493));
						// The data value goes through a formatter, while the placemark name set
						// further down uses the raw point name.
						KmlDataValueSetter.SetValue(data, SingletonHolder06815.FormatMessage(CogoPointNameReader.GetPointName(cogoPoint)));
						Data data2 = data;
						KmlExtendedDataAdder.AddData(extendedData, data2);
						Data data3 = KmlDataFactory.CreateData();
						KmlDataNameSetter.SetName(data3, StringTable.ReadInternedString(135534));
						Data data4 = data3;
						// num3 is a local because FormatDouble takes its value by ref; X, Y and Z
						// all use the same format string.
						double num3 = CogoPointEastingReader.GetX(cogoPoint);
						KmlDataValueSetter.SetValue(data4, DoubleToTextFormatter.FormatDouble(ref num3, StringTable.ReadInternedString(135565)));
						data2 = data3;
						KmlExtendedDataAdder.AddData(extendedData, data2);
						Data data5 = KmlDataFactory.CreateData();
						KmlDataNameSetter.SetName(data5, StringTable.ReadInternedString(135578));
						Data data6 = data5;
						num3 = CogoPointNorthingGetter.GetY(cogoPoint);
						KmlDataValueSetter.SetValue(data6, DoubleToTextFormatter.FormatDouble(ref num3, StringTable.ReadInternedString(135565)));
						data2 = data5;
						KmlExtendedDataAdder.AddData(extendedData, data2);
						Data data7 = KmlDataFactory.CreateData();
						KmlDataNameSetter.SetName(data7, StringTable.ReadInternedString(135611));
						Data data8 = data7;
						num3 = PointZReader.GetZ(cogoPoint);
						KmlDataValueSetter.SetValue(data8, DoubleToTextFormatter.FormatDouble(ref num3, StringTable.ReadInternedString(135565)));
						data2 = data7;
						KmlExtendedDataAdder.AddData(extendedData, data2);
						Data data9 = KmlDataFactory.CreateData();
						KmlDataNameSetter.SetName(data9, StringTable.ReadInternedString(135646));
						KmlDataValueSetter.SetValue(data9, SingletonHolder06815.FormatMessage(CogoPointDescriptionReader.GetDescription(cogoPoint)));
						data2 = data9;
						KmlExtendedDataAdder.AddData(extendedData, data2);
						// This replaces the name given to the placemark when it was created.
						KmlFeatureNameSetter.SetName(placemark3, CogoPointNameReader.GetPointName(cogoPoint));
						PlacemarkExtendedDataSetter.SetExtendedData(placemark3, extendedData);
						KmlFeatureAppender.AddFeature(folder, placemark3);
						// The count advances by a stored step for each point, and that count
						// drives whether the progress bar updates.
						int num4 = num2 + ResourceConstants.ReadInt32(90840);
						num2 = num4;
						if (num4 % ResourceConstants.ReadInt32(90844) == 0 ? ResourceConstants.ReadInt32(90848) != 0 : num2 == num)
						{
							// The scale factor is a double, so scale times count is computed in
							// floating point before dividing by the total, then truncated to an
							// int percentage.
							int percentComplete = (int)(ResourceConstants.ReadDouble(90852) * num2 / num);
							ProgressWindowUpdater.SetProgress(progressWindowService, percentComplete);
							ProgressWindowMessageSetter.SetMessage(progressWindowService, string.Format(StringTable.ReadInternedString(135685), num2, num));
						}
					}
					// Catches a cancel made after the last point was handled, so a cancelled
					// export never writes a file.
					if (ProgressCancellationChecker.IsCancelled(progressWindowService))
					{
						return;
					}
					Serializer serializer = KmlSerializerFactory.CreateSerializer();
					KmlElementSerializer.Serialize(serializer, kml);
					string text = KmlSerializerXmlGetter.GetXml(serializer);
					// The extension is compared using a stored comparison mode. A match writes the
					// KML text directly; any other extension gets the zipped form.
					if (string.Equals(Path.GetExtension(filePath), StringTable.ReadInternedString(24036), (StringComparison)ResourceConstants.ReadInt32(90860)))
					{
						File.WriteAllText(filePath, text);
					}
					else
					{
						// The UTF-8 bytes are wrapped in a memory stream so they can be copied
						// into the single archive entry.
						byte[] bytes = EncodingByteConverter.GetBytes(Utf8EncodingProvider.GetEncoding(), text);
						using (MemoryStream memoryStream = MemoryStreamFactory.Create(bytes))
						{
							// The nested usings dispose the entry stream first, then the archive,
							// then the file stream, so the archive finishes writing its contents
							// before the file is closed.
							using (FileStream fileStream = FileStreamCreator.CreateFileStream(filePath, (FileMode)ResourceConstants.ReadInt32(90864)))
							{
								using (ZipArchive zipArchive = ZipArchiveFactory.CreateZipArchive(fileStream, (ZipArchiveMode)ResourceConstants.ReadInt32(90868)))
								{
									using (Stream stream = ZipEntryStreamOpener.OpenEntry(ZipArchiveEntryCreator.CreateEntry(zipArchive, StringTable.ReadInternedString(135404))))
									{
										StreamCopier.CopyTo(memoryStream, stream);
									}
								}
							}
						}
					}
					ProgressWindowUpdater.SetProgress(progressWindowService, ResourceConstants.ReadInt32(90872));
					ProgressWindowMessageSetter.SetMessage(progressWindowService, StringTable.ReadInternedString(135746));
				}
				finally
				{
					// Runs on normal completion, cancellation and exceptions alike, so the window
					// never stays open.
					ProgressWindowCloser.Close(progressWindowService);
				}
			}
			// Looked up whether or not the user agrees to open the file; it is the program that
			// gets started.
			string folder2 = FindFirstExistingPath();
			DialogResult dialogResult = WinFormsMessageBoxPresenter.ShowMessage(StringTable.ReadInternedString(56844),
				StringTable.ReadInternedString(56935),
				(MessageBoxButtons)ResourceConstants.ReadInt32(90876), (MessageBoxIcon)ResourceConstants.ReadInt32(90880));
			if ((int)dialogResult == ResourceConstants.ReadInt32(90884))
			{
				try
				{
					// The file path is passed as the argument, wrapped on both sides by the same
					// stored string.
					ExternalProcessStarter.StartProcess(folder2, string.Concat(StringTable.ReadInternedString(31558), filePath, StringTable.ReadInternedString(31558)));
				}
				catch (Exception ex)
				{
					// A failure to start the program is shown to the user in a message box and not
					// rethrown, so the export still counts as complete.
					WinFormsMessageBoxPresenter.ShowMessage(SingletonHolder11812.CreateString(StringTable.ReadInternedString(57946), ExceptionMessageReader.GetExceptionMessage(ex)), StringTable.ReadInternedString(55286), (MessageBoxButtons)ResourceConstants.ReadInt32(90888), (MessageBoxIcon)ResourceConstants.ReadInt32(90892));
				}
			}
		}

		/// <summary>
		/// Compares the lengths of the X, Y and Z axes of the matrix's coordinate system, which are
		/// its scale along each axis.
		/// </summary>
		public static bool HasUniformAxes(Matrix3d matrix)
		{
			CoordinateSystem3d coordinateSystem3d = MatrixCoordinateSystemGetter.GetCoordinateSystem(ref matrix);
			Vector3d axis = CoordinateSystemXAxisReader.GetXAxis(ref coordinateSystem3d);
			double num = Vector3dLengthReader.GetLength(ref axis);
			axis = CoordinateSystemYAxisGetter.GetYAxis(ref coordinateSystem3d);
			double num2 = Vector3dLengthReader.GetLength(ref axis);
			axis = CoordinateSystemZAxisReader.GetZAxis(ref coordinateSystem3d);
			double num3 = Vector3dLengthReader.GetLength(ref axis);
			// When X and Y lengths agree within the first tolerance, the result is whether Y and Z
			// agree within the second. Otherwise the result comes from a stored constant and not
			// from any axis comparison.
			return AbsoluteValueCalculator.Abs(num - num2) < ResourceConstants.ReadDouble(91496) ? AbsoluteValueCalculator.Abs(num2 - num3) < ResourceConstants.ReadDouble(91504) : ResourceConstants.ReadInt32(91512) != 0;
		}
	}
}
