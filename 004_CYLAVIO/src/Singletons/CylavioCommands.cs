/*
 * Editor commands that each start by checking the license and, when that check matches a stored
 * constant, print a message and stop. ImportExifImages, RunPolylineDrawing and ShowOsmDataView
 * then need the projection xrecord stored in the document. They read the projection and units from
 * it to open dialogs or to turn projected drawing coordinates into latitude and longitude.
 * RunPolylineDrawing splits the extents of a picked polyline into a grid of tiles and renders one
 * map image per tile, one after another. It sets the shared static ExportFilePath before each
 * tile. GetKmlPolysAsync turns a JSON HTTP response into projected point lists, and the nested
 * OsmImportProgress keeps the state for a cancellable download shown in a progress window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO;
using CYLAVIO.Models;
using CYLAVIO.Models.Bing;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.Models.KML;
using CYLAVIO.ProgressBar;
using CYLAVIO.ViewModels.Bing_VMs;
using CYLAVIO.Views.Import_Views;
using CYLAVIO.Views.OnlineMap_Views;
using Polyline = Teigha.DatabaseServices.Polyline;

namespace Singletons
{
	/// <summary>
	/// Holds only static members, so every command shares ExportFilePath and no instance state
	/// exists between calls.
	/// </summary>
	internal class CylavioCommands
	{
		/// <summary>
		/// Process-wide output path. RunPolylineDrawing overwrites it before each tile render and
		/// passes it to RenderMapAsync, so after a run it holds the last tile's path; it is ""
		/// until the first tile.
		/// </summary>
		public static string ExportFilePath = "";

		/// <summary>
		/// Registers EXIFIMAGES_SP in the CYLAVIO command group as a modal command with a help
		/// link.
		/// </summary>
		[Teigha.Runtime.CommandMethod("CYLAVIO", "EXIFIMAGES_SP", (string)null, Teigha.Runtime.CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/coordinate-systems/exifimages/", "")]
		public static void ImportExifImages()
		{
			Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = DocumentDatabaseGetter.GetDatabase(document);
			Editor editor = SingletonHolder1052.GetEditor(document);
			// The license result is turned into 0 or 1 and compared with a stored constant; on a
			// match only the message is written and nothing else runs.
			if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(224192))
			{
				Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
			}
			else
			{
				// The drawing state is checked before any dialog opens; when the result matches
				// the stored constant, an error is reported and the import goes no further.
				bool drawingReady = DrawingSavedChecker.CheckDrawing(database);
				if ((drawingReady ? 1 : 0) == ResourceConstants.ReadInt32(224196))
				{
					SlotHolder046.ReportError(StringTable.ReadInternedString(190102));
				}
				else
				{
					// The folder dialog runs before the xrecord is read, so it appears even when
					// the projection data later turns out to be absent.
					ImageFolderDialogShower.ShowFolderDialog();
					// Reads the xrecord under a dictionary key and an entry key; a null buffer
					// means the document holds no projection settings, and the import stops with
					// an error.
					ResultBuffer xdata = DocumentXrecordReader.ReadXRecord(document, StringTable.ReadInternedString(23940), StringTable.ReadInternedString(23959));
					if (ResultBufferIdentityComparer.AreSame(xdata, null))
					{
						SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(23966)));
					}
					else
					{
						(Projection, UnitLANNODEX) settings = DocumentProjectionReader.GetProjectionSettings(document);
						// The projection and units from the document decide how the import view
						// places image locations.
						Projection projection = settings.Item1;
						UnitLANNODEX unitLANNODEX = settings.Item2;
						ImportLocation_View view = ImportLocationViewFactory.CreateImportLocationView(projection, unitLANNODEX);
						// Shown modally, so the command returns only after the view is closed.
						SingletonHolder01611.ShowDialog(view);
					}
				}
			}
		}

		/// <summary>
		/// Reads an OSM file from a fixed path and writes statistics to the command line: the node
		/// count, the total feature count, and then, for each category from the largest down, its
		/// feature count and its most frequent tags.
		/// </summary>
		public static void PrintOsmStatistics()
		{
			Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Editor editor = SingletonHolder1052.GetEditor(document);
			Database database = DocumentDatabaseGetter.GetDatabase(document);
			if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(224204))
			{
				Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
			}
			else
			{
				// The serializer and path feed the deserializer inside the try below, so a missing
				// or malformed file is reported by the catch instead of ending the command.
				OsmSerializer serializer = OsmSerializerFactory.CreateSerializer();
				string path = StringTable.ReadInternedString(190169);
				try
				{
					OsmDataSet dataSet = OsmFileDeserializer.Deserialize(serializer, path);
					Holder020.WriteMessage(editor, StringTable.ReadInternedString(190234));
					Holder020.WriteMessage(editor, string.Format(StringTable.ReadInternedString(190295), (object)OsmNodeCounter.GetCount(DataSetNodeAccessor.GetNodes(dataSet))));
					string totalFormat = StringTable.ReadInternedString(190332);
					// Features are grouped as category to tag to feature list. The total sums
					// every list count in every category. Example: category A with tags x:3 and
					// y:2 plus category B with z:4 gives 9.
					Dictionary<string, Dictionary<string, List<OsmFeature>>> features = OsmCategorizedFeatureGetter.GetFeatures(dataSet);
					Holder020.WriteMessage(editor, string.Format(totalFormat, (object)features.Sum(entry => OsmCategoryValueReader.GetValue(ref entry).Sum(pair => CollectionCountReader.GetCount(KeyValuePairValueReader.GetValue(ref pair))))));
					Holder020.WriteMessage(editor, StringTable.ReadInternedString(190375));
					// Categories are ordered by the same per-category sum in descending order; in
					// the example above A (5) comes before B (4).
					IEnumerator<KeyValuePair<string, Dictionary<string, List<OsmFeature>>>> categories = OsmCategoryEnumeratorGetter.GetEnumerator(OsmCategorizedFeatureGetter.GetFeatures(dataSet).OrderByDescending(entry => OsmCategoryValueReader.GetValue(ref entry).Sum(pair => CollectionCountReader.GetCount(KeyValuePairValueReader.GetValue(ref pair)))));
					try
					{
						while (EnumeratorMoveNextCaller.MoveNext2(categories))
						{
							KeyValuePair<string, Dictionary<string, List<OsmFeature>>> category = PairEnumeratorCurrent.GetCurrent(categories);
							// The category key is converted for display and wrapped in two fixed
							// strings to form a heading line.
							Holder020.WriteMessage(editor, string.Concat(StringTable.ReadInternedString(190416), TextUpperCaseConverter.ToDisplayText(KeyValuePairKeyGetter.GetKey(ref category)), StringTable.ReadInternedString(127666)));
							Holder020.WriteMessage(editor, string.Format(StringTable.ReadInternedString(190421), (object)OsmCategoryValueReader.GetValue(ref category).Sum(pair => CollectionCountReader.GetCount(KeyValuePairValueReader.GetValue(ref pair)))));
							// Within a category the tags are sorted by list count in descending
							// order and cut to a stored maximum. OrderByDescending is stable, so
							// tied tags keep their dictionary order.
							IEnumerable<KeyValuePair<string, List<OsmFeature>>> topTags = OsmCategoryValueReader.GetValue(ref category).OrderByDescending(pair => CollectionCountReader.GetCount(KeyValuePairValueReader.GetValue(ref pair))).Take(ResourceConstants.ReadInt32(224208));
							IEnumerator<KeyValuePair<string, List<OsmFeature>>> tags = OsmTagGroupEnumeratorGetter.GetEnumerator(topTags);
							try
							{
								while (EnumeratorMoveNextCaller.MoveNext2(tags))
								{
									KeyValuePair<string, List<OsmFeature>> tag = OsmFeatureGroupCurrentReader.GetCurrent(tags);
									Holder020.WriteMessage(editor, string.Format(StringTable.ReadInternedString(190460), KeyValuePairKeyReader.GetKey(ref tag), (object)CollectionCountReader.GetCount(KeyValuePairValueReader.GetValue(ref tag))));
								}
							}
							finally
							{
								// Both enumerators are disposed in finally blocks, just as foreach
								// would do, even when writing a line throws.
								if (tags != null) ResourceDisposeInvoker.Dispose2(tags);
							}
						}
					}
					finally
					{
						if (categories != null) ResourceDisposeInvoker.Dispose2(categories);
					}
				}
				catch (Exception ex)
				{
					// Any exception from reading, grouping or printing ends here; the message is
					// printed after a fixed prefix, and lines already written stay on the command
					// line.
					Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(190499), ExceptionMessageReader.GetExceptionMessage(ex)));
				}
			}
		}

		/// <summary>
		/// Registers MOSAIC_SP as a modal command in the CYLAVIO group.
		/// </summary>
		[Teigha.Runtime.CommandMethod("CYLAVIO", "MOSAIC_SP", (string)null, Teigha.Runtime.CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/coordinate-systems/mosaic/", "")]
		public static void ShowMosaic()
		{
			Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Editor editor = SingletonHolder1052.GetEditor(document);
			Database database = DocumentDatabaseGetter.GetDatabase(document);
			if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(224216))
			{
				Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
			}
			else
			{
				// The image paths collected from the document become the only input of the mosaic
				// view.
				List<string> list = RasterImagePathCollector.GetImagePaths(document);
				Mosaic_View view = MosaicViewFactory.CreateMosaicView(list);
				SingletonHolder01611.ShowDialog(view);
			}
		}

		/// <summary>
		/// Renders map images tile by tile over the bounding box of a picked polyline. The steps
		/// run in order: license, xrecord, polyline pick, tile size, output folder, zoom level,
		/// confirmation, then the render loop. Each cancel point returns before any file is
		/// written.
		/// </summary>
		public static async void RunPolylineDrawing()
		{
			Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Editor editor = SingletonHolder1052.GetEditor(document);
			Database database = DocumentDatabaseGetter.GetDatabase(document);
			if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(236264))
			{
				Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
				return;
			}
			// Without the projection xrecord no coordinate can be converted, so an error is
			// reported, RasterImportCommands.RunAcsCommand is started, and the method returns.
			ResultBuffer xdata = DocumentXrecordReader.ReadXRecord(document, StringTable.ReadInternedString(23940), StringTable.ReadInternedString(23959));
			if (ResultBufferIdentityComparer.AreSame(xdata, null))
			{
				SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(23966)));
				RasterImportCommands.RunAcsCommand();
				return;
			}
			(Projection, UnitLANNODEX) settings = DocumentProjectionReader.GetProjectionSettings(document);
			PromptEntityOptions entityOptions = EntityPromptOptionsFactory.CreateEntityOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(126566))));
			PromptMessageSetter.SetRejectMessage(entityOptions, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(36538))));
			// Limits the pick to Polyline entities, which makes the cast at the GetObject call
			// hold; the match-exactness flag comes from a stored constant.
			AllowedEntityClassAdder.AddAllowedClass(entityOptions, RuntimeTypeResolver.GetTypeFromHandle(typeof(Polyline).TypeHandle), ResourceConstants.ReadInt32(236268) != 0);
			PromptEntityResult entityResult = EditorEntityPrompter.GetEntity(editor, entityOptions);
			// The prompt status is compared with one stored constant and the outcome with another;
			// a match ends the command without drawing.
			if (((int)PromptResultStatusReader.GetDoubleStatus(entityResult) == ResourceConstants.ReadInt32(236272) ? 1 : 0) == ResourceConstants.ReadInt32(236276))
			{
				return;
			}
			// Starts as an empty polyline and is replaced by the clone inside the transaction.
			Polyline boundary = EmptyPolylineFactory.CreatePolyline();
			ObjectId boundaryId = PickedEntityIdGetter.GetObjectId(entityResult);
			Extents3d extents = default(Extents3d);
			Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
			try
			{
				// Opened in the mode given by a stored constant. The clone taken next is a
				// separate object, so it can still be read after the transaction is disposed.
				Polyline selected = (Polyline)TransactionObjectOpener.GetObject(transaction, boundaryId, (OpenMode)ResourceConstants.ReadInt32(236280));
				boundary = DbObjectCloner.Clone(selected) as Polyline;
				// Committed before disposal, because disposing an uncommitted transaction aborts
				// it.
				TransactionCommitter.Commit(transaction);
			}
			finally
			{
				if (transaction != null)
				{
					ResourceDisposeInvoker.Dispose2(transaction);
				}
			}
			// Only the axis-aligned bounding box of the clone is used for tiling; the polyline's
			// own shape plays no further part in the tile grid.
			extents = EntityExtentsReader.GetGeometricExtents(boundary);
			PromptDoubleOptions sizeOptions = PromptDoubleOptionsFactory.CreateDoubleOptions(StringTable.ReadInternedString(201740));
			// Default value and allow-none, negative and zero rules for the tile size all come
			// from stored constants.
			PromptDoubleDefaultSetter.SetDefaultValue(sizeOptions, ResourceConstants.ReadDouble(236288));
			PromptDefaultUsageSetter.SetUseDefaultValue(sizeOptions, ResourceConstants.ReadInt32(236296) != 0);
			NumberPromptAllowNoneSetter.SetAllowNone(sizeOptions, ResourceConstants.ReadInt32(236300) != 0);
			NegativeInputAllowanceSetter.SetAllowNegative(sizeOptions, ResourceConstants.ReadInt32(236304) != 0);
			ZeroInputAllowanceSetter.SetAllowZero(sizeOptions, ResourceConstants.ReadInt32(236308) != 0);
			PromptDoubleResult sizeResult = EditorDoublePrompter.GetDouble(editor, sizeOptions);
			if (((int)PromptResultStatusReader.GetDoubleStatus(sizeResult) == ResourceConstants.ReadInt32(236312) ? 1 : 0) == ResourceConstants.ReadInt32(236316))
			{
				return;
			}
			double tileSize = PromptDoubleValueGetter.GetDoubleValue(sizeResult);
			// The same size is passed for both tile width and height, so the grid cells are
			// square; the fourth argument is a stored constant.
			List<Extents3d> tiles = MapImporter.SplitExtentsIntoGrid(extents, tileSize, tileSize, ResourceConstants.ReadDouble(236320));
			string folder = FolderPicker.SelectFolder(StringTable.ReadInternedString(201777));
			// An empty folder string is treated as cancel.
			if (TextEqualityTester.AreEqual(folder, ""))
			{
				return;
			}
			PromptIntegerOptions zoomOptions = PromptIntegerOptionsFactory.CreateIntegerOptions(StringTable.ReadInternedString(201812));
			IntegerPromptDefaultSetter.SetDefaultValue(zoomOptions, ResourceConstants.ReadInt32(236328));
			PromptDefaultUsageSetter.SetUseDefaultValue(zoomOptions, ResourceConstants.ReadInt32(236332) != 0);
			NumberPromptAllowNoneSetter.SetAllowNone(zoomOptions, ResourceConstants.ReadInt32(236336) != 0);
			NegativeInputAllowanceSetter.SetAllowNegative(zoomOptions, ResourceConstants.ReadInt32(236340) != 0);
			ZeroInputAllowanceSetter.SetAllowZero(zoomOptions, ResourceConstants.ReadInt32(236344) != 0);
			PromptIntegerResult zoomResult = EditorIntegerPrompter.GetInteger(editor, zoomOptions);
			if (((int)PromptResultStatusReader.GetDoubleStatus(zoomResult) == ResourceConstants.ReadInt32(236348) ? 1 : 0) == ResourceConstants.ReadInt32(236352))
			{
				return;
			}
			// Keeps the zoom between two stored limits. A value above the upper limit gives 1,
			// which prints a message and ends the command. For a value below the lower limit, the
			// outcome is taken from another stored constant.
			if ((PromptIntegerValueReader.GetIntegerValue(zoomResult) < ResourceConstants.ReadInt32(236356) ? ResourceConstants.ReadInt32(236364) : (PromptIntegerValueReader.GetIntegerValue(zoomResult) > ResourceConstants.ReadInt32(236360) ? 1 : 0)) != 0)
			{
				Holder020.WriteMessage(editor, StringTable.ReadInternedString(201869));
				return;
			}
			int zoomLevel = PromptIntegerValueReader.GetIntegerValue(zoomResult);
			// The tile index starts at a stored constant, names each output file and appears in
			// the progress text; it grows after every rendered tile.
			int tileIndex = ResourceConstants.ReadInt32(236368);
			string format = StringTable.ReadInternedString(201902);
			int count = TileExtentsCounter.GetCount(tiles);
			// The prompt shows the tile count between two fixed texts, on two lines, so the user
			// sees how many renders will run; the buttons and icon come from stored constants.
			DialogResult answer = WinFormsMessageBoxPresenter.ShowMessageBox(string.Concat(format, IntegerToStringConverter.ToText(ref count), NewLineProvider.GetNewLine(), StringTable.ReadInternedString(201937)), StringTable.ReadInternedString(109866), (MessageBoxButtons)ResourceConstants.ReadInt32(236372), (MessageBoxIcon)ResourceConstants.ReadInt32(236376));
			// A matching answer prints a message and returns before the progress form is created.
			if ((int)answer == ResourceConstants.ReadInt32(236380))
			{
				Holder020.WriteMessage(editor, StringTable.ReadInternedString(201984));
				return;
			}
			// The form is shown before the loop and closed in the outer finally, so it goes away
			// even if a render throws.
			ProgressForm progressForm = ProgressFormFactory.CreateProgressForm();
			ProgressFormShower.Show(progressForm);
			try
			{
				int completed = ResourceConstants.ReadInt32(236384);
				// The tile count is the divisor of the percent; it is used only inside the loop
				// body, which runs only when at least one tile exists, so it is never zero there.
				int total = Enumerable.Count(tiles);
				List<Extents3d>.Enumerator tileEnumerator = ExtentsListEnumeratorFactory.GetEnumerator(tiles);
				try
				{
					while (ExtentsListEnumeratorAdvancer.MoveNext(ref tileEnumerator))
					{
						Extents3d tile = TileExtentsEnumeratorReader.GetCurrent(ref tileEnumerator);
						Point3d minPoint = ExtentsMinPointReader.GetMinPoint(ref tile);
						Point3d maxPoint = ExtentsMaxPointReader.GetMaxPoint(ref tile);
						// Builds the four corners of the tile in projected coordinates; north-west
						// uses min X with max Y, and south-east uses max X with min Y.
						projXY lowerLeft = ProjXyFactory.CreateProjXY(Point3dPlanarCoordinateReader.GetX(ref minPoint), Point3dYReader.GetY(ref minPoint));
						projXY upperRight = ProjXyFactory.CreateProjXY(Point3dPlanarCoordinateReader.GetX(ref maxPoint), Point3dYReader.GetY(ref maxPoint));
						projXY upperLeft = ProjXyFactory.CreateProjXY(Point3dPlanarCoordinateReader.GetX(ref minPoint), Point3dYReader.GetY(ref maxPoint));
						projXY lowerRight = ProjXyFactory.CreateProjXY(Point3dPlanarCoordinateReader.GetX(ref maxPoint), Point3dYReader.GetY(ref minPoint));
						// Only the north-west and south-east corners are converted with the
						// document's projection and units; these two corners bound the area that
						// RenderMapAsync renders.
						LatLon northWest = ProjectedPointLatLonConverter.ToLatLon(upperLeft, settings.Item1, settings.Item2);
						LatLon southEast = ProjectedPointLatLonConverter.ToLatLon(lowerRight, settings.Item1, settings.Item2);
						Point2dCollection vertices = PolylinePoint2dCollector.GetVertices(boundary);
						// The file name is the tile index text followed by a fixed suffix, placed
						// in the chosen folder, so tiles are numbered from the starting index up.
						string filePath = InstanceHolder0039.Combine(folder, SingletonHolder11812.CreateString(IntegerToStringConverter.ToText(ref tileIndex), StringTable.ReadInternedString(28268)));
						CylavioCommands.ExportFilePath = filePath;
						// Awaited inside the loop, so tiles render one at a time in list order,
						// and the progress update below happens only after that tile finishes.
						await MapImporter.RenderMapAsync(northWest.lat, northWest.lon, southEast.lat, southEast.lon, settings, zoomLevel, CylavioCommands.ExportFilePath);
						completed = completed + ResourceConstants.ReadInt32(236396);
						// Integer division truncates. With 3 tiles, the first tile reports one
						// third of the stored multiplier, rounded down, and the last tile reports
						// the full multiplier.
						int percent = completed * ResourceConstants.ReadInt32(236400) / total;
						// Fills a string array at slot indexes taken from stored constants and
						// joins it in slot order; the current index and the total tile count fill
						// two of the slots.
						string[] parts = new string[ResourceConstants.ReadInt32(236404)];
						parts[ResourceConstants.ReadInt32(236408)] = StringTable.ReadInternedString(202005);
						parts[ResourceConstants.ReadInt32(236412)] = IntegerToStringConverter.ToText(ref tileIndex);
						parts[ResourceConstants.ReadInt32(236416)] = StringTable.ReadInternedString(60001);
						int partIndex = ResourceConstants.ReadInt32(236420);
						int tileCount = TileExtentsCounter.GetCount(tiles);
						parts[partIndex] = IntegerToStringConverter.ToText(ref tileCount);
						parts[ResourceConstants.ReadInt32(236424)] = StringTable.ReadInternedString(202020);
						ProgressFormUpdater.UpdateProgress(progressForm, percent, string.Concat(parts));
						// Incremented after the progress text, so the message names the index just
						// used for the file.
						tileIndex = tileIndex + ResourceConstants.ReadInt32(236428);
					}
				}
				finally
				{
					tileEnumerator.Dispose();
				}
			}
			finally
			{
				WinFormCloser.Close(progressForm);
			}
		}

		/// <summary>
		/// Converts the bounding box of a picked polyline to latitude and longitude and opens the
		/// OSM data view on that area, using the document's projection and units. It goes through
		/// the same license, xrecord and pick checks as RunPolylineDrawing.
		/// </summary>
		public static async void ShowOsmDataView()
		{
			Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Editor editor = SingletonHolder1052.GetEditor(document);
			Database database = DocumentDatabaseGetter.GetDatabase(document);
			if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(236056))
			{
				Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
				return;
			}
			ResultBuffer xdata = DocumentXrecordReader.ReadXRecord(document, StringTable.ReadInternedString(23940), StringTable.ReadInternedString(23959));
			if (ResultBufferIdentityComparer.AreSame(xdata, null))
			{
				SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(23966)));
				RasterImportCommands.RunAcsCommand();
				return;
			}
			(Projection, UnitLANNODEX) settings = DocumentProjectionReader.GetProjectionSettings(document);
			PromptEntityOptions entityOptions = EntityPromptOptionsFactory.CreateEntityOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(126566))));
			PromptMessageSetter.SetRejectMessage(entityOptions, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(36538))));
			AllowedEntityClassAdder.AddAllowedClass(entityOptions, RuntimeTypeResolver.GetTypeFromHandle(typeof(Polyline).TypeHandle), ResourceConstants.ReadInt32(236060) != 0);
			PromptEntityResult entityResult = EditorEntityPrompter.GetEntity(editor, entityOptions);
			if (((int)PromptResultStatusReader.GetDoubleStatus(entityResult) == ResourceConstants.ReadInt32(236064) ? 1 : 0) == ResourceConstants.ReadInt32(236068))
			{
				return;
			}
			ObjectId boundaryId = PickedEntityIdGetter.GetObjectId(entityResult);
			Extents3d extents = default(Extents3d);
			Polyline boundary = EmptyPolylineFactory.CreatePolyline();
			Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
			try
			{
				// The picked polyline is read and cloned inside the transaction, then committed;
				// later steps use only the clone's extents.
				Polyline selected = (Polyline)TransactionObjectOpener.GetObject(transaction, boundaryId, (OpenMode)ResourceConstants.ReadInt32(236072));
				boundary = DbObjectCloner.Clone(selected) as Polyline;
				TransactionCommitter.Commit(transaction);
			}
			finally
			{
				if (transaction != null)
				{
					ResourceDisposeInvoker.Dispose2(transaction);
				}
			}
			extents = EntityExtentsReader.GetGeometricExtents(boundary);
			Point3d minPoint = ExtentsMinPointReader.GetMinPoint(ref extents);
			Point3d maxPoint = ExtentsMaxPointReader.GetMaxPoint(ref extents);
			projXY lowerLeft = ProjXyFactory.CreateProjXY(Point3dPlanarCoordinateReader.GetX(ref minPoint), Point3dYReader.GetY(ref minPoint));
			projXY upperRight = ProjXyFactory.CreateProjXY(Point3dPlanarCoordinateReader.GetX(ref maxPoint), Point3dYReader.GetY(ref maxPoint));
			// Lower-left becomes the south-west corner and upper-right the north-east corner; they
			// are passed to the view as south, west, north and east.
			LatLon southWest = ProjectedPointLatLonConverter.ToLatLon(lowerLeft, settings.Item1, settings.Item2);
			LatLon northEast = ProjectedPointLatLonConverter.ToLatLon(upperRight, settings.Item1, settings.Item2);
			OSM_Data_View view = OsmDataViewFactory.CreateOsmDataView(southWest.lat, southWest.lon, northEast.lat, northEast.lon, settings.Item1, settings.Item2);
			// Shown as a modal window, so the command ends after the view closes.
			WindowDialogPresenter.ShowDialog(view);
		}

		/// <summary>
		/// Builds a new polyline that is not in any database from a KML shape's points. Each vertex
		/// takes the point's X and Y, and Z is dropped. The vertex goes in at the same index as its
		/// source point, and the bulge and start and end widths come from stored constants.
		/// </summary>
		private static Polyline CreatePolylineFromKml(KMLPoly kmlPoly)
		{
			Polyline polyline = EmptyPolylineFactory.CreatePolyline();
			for (int i = ResourceConstants.ReadInt32(224228); i < Point3dCountReader.GetCount(KmlPolyPointsReader.GetPoints(kmlPoly)); i += ResourceConstants.ReadInt32(224256))
			{
				Point3d point = PointListItemGetter.GetAt(KmlPolyPointsReader.GetPoints(kmlPoly), i);
				PolylineVertexAtIndexAdder.AddVertexAt(polyline, i, new Point2d(Point3dPlanarCoordinateReader.GetX(ref point), Point3dYReader.GetY(ref point)), ResourceConstants.ReadDouble(224232), ResourceConstants.ReadDouble(224240), ResourceConstants.ReadDouble(224248));
			}
			return polyline;
		}

		/// <summary>
		/// Fetches shapes inside a latitude and longitude box over HTTP and returns them as
		/// projected point lists. The query text and the four bounds are formatted into a template,
		/// escaped, and appended to a base address. Each qualifying JSON element becomes one
		/// KMLPoly.
		/// </summary>
		private static async Task<List<KMLPoly>> GetKmlPolysAsync(double southLatitude, double westLongitude, double northLatitude, double eastLongitude, string queryText, Projection projection, UnitLANNODEX units)
		{
			List<KMLPoly> polys = KmlPolyListCreator.CreateList();
			// One TRF built from the projection's datum serves every node conversion below.
			TRF trf = new TRF(ProjectionDatumCrsReader.GetDatum(projection));
			string format = StringTable.ReadInternedString(200961);
			// The argument slots come from stored constants; queryText comes first, then south,
			// west, north and east in that order, to match the format string.
			object[] args = new object[ResourceConstants.ReadInt32(235808)];
			args[ResourceConstants.ReadInt32(235812)] = queryText;
			args[ResourceConstants.ReadInt32(235816)] = southLatitude;
			args[ResourceConstants.ReadInt32(235820)] = westLongitude;
			args[ResourceConstants.ReadInt32(235824)] = northLatitude;
			args[ResourceConstants.ReadInt32(235828)] = eastLongitude;
			string query = string.Format(format, args);
			string url = SingletonHolder11812.CreateString(StringTable.ReadInternedString(48579), UriDataEscaper.EscapeDataString(query));
			HttpClient client = PlainHttpClientCreator.CreateClient();
			try
			{
				try
				{
					string response = await HttpStringDownloader.GetStringAsync(client, url);
					JObject json = JsonObjectParser.Parse(response);
					IEnumerator<JToken> elements = JTokenEnumeratorFactory.GetEnumerator(JObjectItemReader.GetItem(json, StringTable.ReadInternedString(48736)));
					try
					{
						while (EnumeratorMoveNextCaller.MoveNext2(elements))
						{
							JToken element = EnumeratorCurrent.GetCurrent(elements);
							// When the element's type text differs from the expected string, the
							// result is a stored constant. When it matches, the element qualifies
							// only if it also carries the node list item.
							if ((!TextEqualityTester.AreEqual(SingletonHolder06815.FormatMessage(JsonTokenItemReader.GetItem(element, StringTable.ReadInternedString(26432))), StringTable.ReadInternedString(945)) ? ResourceConstants.ReadInt32(235840) : (JsonTokenItemReader.GetItem(element, StringTable.ReadInternedString(147053)) != null ? 1 : 0)) != 0)
							{
								List<Point3d> points = Point3dListFactory.CreatePointList();
								double height = ResourceConstants.ReadDouble(235844);
								JToken tags = JsonTokenItemReader.GetItem(element, StringTable.ReadInternedString(48753));
								JToken heightToken = (tags != null) ? JsonTokenItemReader.GetItem(tags, StringTable.ReadInternedString(27568)) : null;
								if (heightToken != null)
								{
									DoubleTextTryParser.TryParse(SingletonHolder06815.FormatMessage(JsonTokenItemReader.GetItem(JsonTokenItemReader.GetItem(element, StringTable.ReadInternedString(48753)), StringTable.ReadInternedString(27568))), out height);
								}
								IEnumerator<JToken> nodes = JTokenEnumeratorFactory.GetEnumerator(JsonTokenItemReader.GetItem(element, StringTable.ReadInternedString(147053)));
								try
								{
									while (EnumeratorMoveNextCaller.MoveNext2(nodes))
									{
										JToken node = EnumeratorCurrent.GetCurrent(nodes);
										double latitude = (double)JsonTokenValueReader.GetValue(JsonTokenItemReader.GetItem(node, StringTable.ReadInternedString(27554)));
										double longitude = (double)JsonTokenValueReader.GetValue(JsonTokenItemReader.GetItem(node, StringTable.ReadInternedString(27561)));
										LatLon latLon = LatLonFactory.CreateLatLon(latitude, longitude);
										// Each node's latitude and longitude are converted to
										// projected X and Y in the document's units. Z is a stored
										// constant for every point.
										projXY xy = BlockExporter.ConvertLatLonToProjXYFromTrf(trf, projection, latLon, units);
										Point3d point = new Point3d(ProjectedPointEastingGetter.GetX(xy), ProjectedPointNorthingGetter.GetY(xy), ResourceConstants.ReadDouble(235852));
										Point3dListAdder.Add(points, point);
									}
								}
								finally
								{
									if (nodes != null)
									{
										ResourceDisposeInvoker.Dispose2(nodes);
									}
								}
								// Only point lists longer than a stored minimum become shapes, so
								// elements with too few nodes are skipped without a message.
								if (Point3dCountReader.GetCount(points) > ResourceConstants.ReadInt32(235864))
								{
									KmlPolyListAdder.Add(polys, KmlPolyFactory.CreateKmlPoly(points));
								}
							}
						}
					}
					finally
					{
						if (elements != null)
						{
							ResourceDisposeInvoker.Dispose2(elements);
						}
					}
				}
				catch (Teigha.Runtime.Exception ex)
				{
					Holder020.WriteMessage(SingletonHolder1052.GetEditor(SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication())), SingletonHolder11812.CreateString(StringTable.ReadInternedString(177056), ExceptionMessageReader.GetExceptionMessage(ex)));
				}
			}
			finally
			{
				// The client is disposed whether or not the download and parsing succeed.
				if (client != null)
				{
					ResourceDisposeInvoker.Dispose2(client);
				}
			}
			// The list may be empty when no element qualifies or when a caught error stopped the
			// loop early.
			return polys;
		}

		/// <summary>
		/// Shared state for one OSM download shown in a progress window. Its methods read the
		/// fields, so the fields must be set before those methods run.
		/// </summary>
		private sealed class OsmImportProgress
		{
			/// <summary>
			/// OnCancelClicked cancels this source, and RunProgressAsync passes its token to the
			/// download.
			/// </summary>
			public CancellationTokenSource CancellationSource;

			public ProgressWindow ProgressWindow;

			public OsmImportConfigViewModel ViewModel;

			/// <summary>
			/// Handed to the download so that it can report integer progress.
			/// </summary>
			public Progress<int> ProgressReporter;

			/// <summary>
			/// Set when the download completes; until then it keeps the default null.
			/// </summary>
			public string LoadedResult;

			public ProgressWindowService ProgressService;

			/// <summary>
			/// The text that UpdateProgress gives to the progress service.
			/// </summary>
			public string ProgressMessage;

			/// <summary>
			/// After requesting cancellation, sets the window's enabled state from a stored flag.
			/// </summary>
			internal void OnCancelClicked(object sender, System.Windows.RoutedEventArgs e)
			{
				CancellationRequester.Cancel(CancellationSource);
				ProgressWindowEnabler.SetEnabled(ProgressWindow, ResourceConstants.ReadInt32(235800) != 0);
			}

			internal void ReportProgressOnUi(int value)
			{
				// Progress can arrive from a worker thread, so the bar is set through the window's
				// dispatcher. Invoke blocks until the UI thread has applied the value.
				DispatcherInvoker.Invoke(ProgressWindowDispatcherReader.GetDispatcher(ProgressWindow), new Action(() => ProgressWindowBarUpdater.SetProgress(ProgressWindow, value)));
			}

			internal async Task RunProgressAsync()
			{
				// Passes the four bounds of the view model in south, west, north, east order, with
				// the reporter and the cancellation token.
				LoadedResult = await OsmDataDownloader.LoadOsmDataAsync(OsmImportSouthBoundReader.GetSouth(ViewModel), OsmWestBoundReader.GetWest(ViewModel), OsmImportNorthBoundReader.GetNorth(ViewModel), OsmEastBoundReader.GetEast(ViewModel), ProgressReporter, CancellationTokenGetter.GetToken(CancellationSource));
			}

			/// <summary>
			/// Each of these three members closes the same window.
			/// </summary>
			internal void HideProgressWindow() => ProgressWindowDismisser.Close(ProgressWindow);

			internal void CloseProgressWindow() => ProgressWindowDismisser.Close(ProgressWindow);

			internal void DismissProgressWindow() => ProgressWindowDismisser.Close(ProgressWindow);

			internal void UpdateProgress(int value, string message)
			{
				// Once the service reports cancellation, later updates are dropped, so the window
				// no longer changes.
				if (ProgressCancellationChecker.IsCancelled(ProgressService))
				{
					return;
				}
				ProgressWindowMessageSetter.SetMessage(ProgressService, ProgressMessage);
				ProgressWindowUpdater.SetProgress(ProgressService, value);
			}
		}
	}
}
