/*
 * Writes a profile's label pairs and its points to text files, one formatted line per entry, and
 * rebuilds a drawn profile from the settings in a modify view model. It also reads a profile back
 * from the polyline inside a block reference. The two export methods report I/O failures through
 * an error call instead of throwing. ModifyProfileCommand applies its settings to the profile
 * first, then erases the old drawing, redraws, and may export labels, all in a fixed order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Topography_VMs;
using System.IO;

namespace Singletons
{
	internal partial class CrossSectionBuilder2
	{
		/// <summary>
		/// Changes profile.LabelPairs in place before writing, so the caller keeps the
		/// deduplicated, sorted list afterwards. For example, pairs at positions 10, 10 and 20
		/// leave two pairs, ordered by their value.
		/// </summary>
		public static void ExportLabelPairs(Profile profile, string filePath)
		{
			try
			{
				Profile target = profile;
				List<LabelPair> list = profile.LabelPairs;
				Func<LabelPair, double> func;
				// The delegate is created once and then reused from the cache on later calls.
				if ((func = CrossSectionBuilder2.DelegateCache.LabelPosition) == null)
				{
					func = (CrossSectionBuilder2.DelegateCache.LabelPosition = new Func<LabelPair, double>(CrossSectionBuilder2.DelegateCache.Instance.ReadLabelPosition));
				}
				// GroupBy keeps groups in the order each position first appears, and each group is
				// reduced to the one pair that SelectFirstLabel picks, so duplicate positions
				// collapse to a single entry.
				target.LabelPairs = Enumerable.ToList<LabelPair>(Enumerable.Select<IGrouping<double, LabelPair>, LabelPair>(Enumerable.GroupBy<LabelPair, double>(list, func), CrossSectionBuilder2.DelegateCache.FirstLabelInGroup ?? (CrossSectionBuilder2.DelegateCache.FirstLabelInGroup = new Func<IGrouping<double, LabelPair>, LabelPair>(CrossSectionBuilder2.DelegateCache.Instance.SelectFirstLabel))));
				// OrderBy is a stable sort, so pairs with equal values keep the order left by the
				// grouping step.
				profile.LabelPairs = Enumerable.ToList<LabelPair>(Enumerable.OrderBy<LabelPair, double>(profile.LabelPairs, CrossSectionBuilder2.DelegateCache.LabelValue ?? (CrossSectionBuilder2.DelegateCache.LabelValue = new Func<LabelPair, double>(CrossSectionBuilder2.DelegateCache.Instance.ReadLabelValue))));
				using (StreamWriter streamWriter = PathStreamWriterFactory.CreateWriter(filePath))
				{
					foreach (LabelPair labelPair in profile.LabelPairs)
					{
						double first = LabelPairRdGetter.ReadFirstValue(labelPair);
						double second = LabelPairElevationGetter.ReadSecondValue(labelPair);
						// Each pair becomes one line holding its two numbers, both formatted with
						// the same number format.
						string value = string.Format(StringTable.ReadInternedString(144824), DoubleToTextFormatter.FormatNumber(ref first, StringTable.ReadInternedString(29420)), DoubleToTextFormatter.FormatNumber(ref second, StringTable.ReadInternedString(29420)));
						StreamLineWriter.WriteLine(streamWriter, value);
					}
					// The writer is closed explicitly inside the using block, and the using block
					// disposes it again afterwards.
					StreamWriterCloser.Close(streamWriter);
				}
			}
			catch (IOException ex)
			{
				// Only IOException is caught. The failure is reported with its message and not
				// rethrown, so the caller gets no signal. Any other exception still propagates.
				SlotHolder046.ReportError(SingletonHolder11812.CreateString(StringTable.ReadInternedString(125577), ExceptionMessageReader.GetExceptionMessage(ex)));
			}
		}

		/// <summary>
		/// Writes the points in list order, with no deduplication or sorting. Each point gives four
		/// formatted values on one line, and an empty point list writes no lines.
		/// </summary>
		public static void ExportProfilePoints(Profile profile, string filePath)
		{
			try
			{
				using (StreamWriter streamWriter = PathStreamWriterFactory.CreateWriter(filePath))
				{
					foreach (profilePoint point in profile.prfpoints)
					{
						double first = ProfilePointDistanceReader.ReadValue(point);
						double second = ProfilePointHeightReader.ReadValue(point);
						double third = ProfilePointXReader.ReadValue(point);
						double fourth = PointValueReader.ReadValue(point);
						string format = StringTable.ReadInternedString(151023);
						// The array size and the slot indexes all come from resource constants, so
						// they must stay in step with the placeholders in the format string.
						object[] value = new object[ResourceConstants.ReadInt32(113016)];
						value[ResourceConstants.ReadInt32(113020)] = DoubleToTextFormatter.FormatNumber(ref first, StringTable.ReadInternedString(29420));
						value[ResourceConstants.ReadInt32(113024)] = DoubleToTextFormatter.FormatNumber(ref second, StringTable.ReadInternedString(29420));
						value[ResourceConstants.ReadInt32(113028)] = DoubleToTextFormatter.FormatNumber(ref third, StringTable.ReadInternedString(29420));
						value[ResourceConstants.ReadInt32(113032)] = DoubleToTextFormatter.FormatNumber(ref fourth, StringTable.ReadInternedString(29420));
						string value2 = string.Format(format, value);
						StreamLineWriter.WriteLine(streamWriter, value2);
					}
					StreamWriterCloser.Close(streamWriter);
				}
			}
			catch (IOException ex)
			{
				SlotHolder046.ReportError(SingletonHolder11812.CreateString(StringTable.ReadInternedString(125577), ExceptionMessageReader.GetExceptionMessage(ex)));
			}
		}

		/// <summary>
		/// The order matters. The profile is updated from the view model first, the old drawing is
		/// erased, the profile is redrawn, the labels are optionally exported, and the graphics
		/// flush is queued last.
		/// </summary>
		public static void ModifyProfileCommand(Profile_Modify_VM viewModel)
		{
			Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = DocumentDatabaseGetter.GetDatabase(document);
			Editor editor = SingletonHolder1052.GetEditor(document);
			Profile csec = ModifiedProfileGetter.GetProfile(viewModel);
			double x = ProfileModifyVScaleReader.ReadValue(viewModel);
			Point3d elevationStartPoint = ProfileModifyStartPointGetter.GetStartPoint(viewModel);
			ProfileStartChainageApplier.Assign(csec, ProfileModifyStartElevationReader.ReadValue(viewModel));
			ProfileNamePropertySetter.Assign(csec, StringTable.ReadInternedString(151054));
			// The label pairs are rebuilt from the horizontal label interval of the style chosen
			// in the view model, together with the selected label index.
			ProfileLabelPairSetter.Assign(csec, ProfileHLabelIntervalReader.GetHLabelInterval(ProfileModifyStyleReader.ReadValue(viewModel)), ProfileModifyLabelIndexReader.ReadValue(viewModel));
			ProfileStyleAssigner.Assign(csec, ProfileModifyStyleReader.ReadValue(viewModel));
			// The vertical scale is set on the object the profile's style getter returns, so this
			// step has to follow the style assignment above it.
			ProfileVerticalScaleSetter.Assign(ProfileStyleGetter.GetTarget(csec), x);
			// Erases the previously drawn entity the view model refers to, so the redraw does not
			// leave a duplicate behind.
			ObjectIdEraser.Apply(ProfileModifyRefReader.ReadValue(viewModel));
			ProfileNameSetter.SetName(csec, ProfileModifyNameReader.ReadValue(viewModel));
			DrawProfile(csec, elevationStartPoint);
			// The label file is written only when the view model's flag is set, and the file path
			// comes from the view model.
			if (VmDrawLabelsReader.Read(viewModel))
			{
				ExportLabelPairs(csec, VmLabelTextReader.Read(viewModel));
			}
			// Queues a graphics flush on the database so the redrawn profile shows up.
			GraphicsFlushQueuer.Apply(database);
		}

		/// <summary>
		/// Rebuilds a profile from the polyline inside a block reference. Station is the polyline X
		/// offset from basePoint divided by horizontalScale, plus startStation. Elevation is the Y
		/// offset divided by verticalScale. For example, with X 250, base X 50, horizontal
		/// scale 2 and start station 1000, the station is 1100.
		/// </summary>
		public static Profile ReadProfileFromBlock(ObjectId blockId, Point3d basePoint, string profileName, double horizontalScale, double startStation, double verticalScale)
		{
			Database database = WorkingDatabaseGetter.GetDatabase();
			Profile result = ProfileModelFactory.CreateProfile();
			using (Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database)))
			{
				BlockTable blockTable = TransactionObjectOpener.GetObject(transaction, BlockTableIdGetter.GetBlockTableId(database), (OpenMode)ResourceConstants.ReadInt32(113036)) as BlockTable;
				BlockTableRecord blockTableRecord = TransactionObjectOpener.GetObject(transaction, SymbolTableRecordIdGetter.GetBlockRecordId(blockTable, BlockTableRecord.ModelSpace), (OpenMode)ResourceConstants.ReadInt32(113040)) as BlockTableRecord;
				BlockReference blockReference = (BlockReference)TransactionObjectOpener.GetObject(transaction, blockId, (OpenMode)ResourceConstants.ReadInt32(113044));
				ResultBuffer rb = ApplicationXDataReader.ReadXData(blockReference, XdataApps.xdataXLSECapp);
				TypedValue[] arrayValues = ResultBufferArrayConverter.GetTypedValues(rb);
				// If the exploded block holds no polyline, this empty polyline is the one that
				// gets read.
				Polyline polyline = EmptyPolylineFactory.CreatePolyline();
				using (DBObjectCollection dbobjectCollection = DbObjectCollectionFactory.CreateObjectCollection())
				{
					EntityExploder.Explode(blockReference, dbobjectCollection);
					IEnumerator enumerator = DbObjectCollectionEnumeratorGetter.GetEnumerator(dbobjectCollection);
					try
					{
						// The loop stops at the first polyline on the profile layer. If no
						// polyline matches that layer, the last polyline it encountered is used
						// instead.
						while (EnumeratorMoveNextCaller.MoveNext2(enumerator))
						{
							DBObject dbobject = (DBObject)EnumeratorCurrentObjectReader.GetCurrentSelectedObject(enumerator);
							if (dbobject is Polyline)
							{
								polyline = (dbobject as Polyline);
								if (TextEqualityTester.AreEqual(EntityLayerNameGetter.GetLayer(polyline), Layers.xSec_Profile_Layer))
								{
									break;
								}
							}
						}
					}
					finally
					{
						// The enumerator is disposed only if it implements IDisposable, which
						// matches what a foreach loop would do.
						IDisposable disposable = enumerator as IDisposable;
						if (disposable != null)
						{
							ResourceDisposeInvoker.Dispose2(disposable);
						}
					}
				}
				Point2d point2d = PolylinePoint2dAtIndexGetter.GetPoint2dAt(polyline, ResourceConstants.ReadInt32(113048));
				double firstStation = (Point2dXYAccessor.GetX(ref point2d) - Point3dYReader.GetY(ref basePoint)) / horizontalScale;
				point2d = PolylinePoint2dAtIndexGetter.GetPoint2dAt(polyline, ResourceConstants.ReadInt32(113052));
				double firstElevation = Point2dCoordinateReader.GetY(ref point2d) - Point3dPlanarCoordinateReader.GetY(ref basePoint);
				List<profilePoint> list = ProfilePointListFactory.CreatePointList();
				// The start index and step of the vertex loop come from resource constants. Each
				// visited vertex adds one profile point.
				for (int i = ResourceConstants.ReadInt32(113056); i < PolylineVertexCounter.GetVertexCount(polyline); i += ResourceConstants.ReadInt32(113060))
				{
					point2d = PolylinePoint2dAtIndexGetter.GetPoint2dAt(polyline, i);
					double station = (Point2dXYAccessor.GetX(ref point2d) - Point3dYReader.GetY(ref basePoint)) / horizontalScale + startStation;
					point2d = PolylinePoint2dAtIndexGetter.GetPoint2dAt(polyline, i);
					double elevation = (Point2dCoordinateReader.GetY(ref point2d) - Point3dPlanarCoordinateReader.GetY(ref basePoint)) / verticalScale;
					// The factory takes elevation first and station second.
					ProfilePointListAdder.AddPoint(list, ProfilePointFactory.CreatePoint(elevation, station));
				}
				result = ProfileFromPointsFactory.CreateProfile(list);
				ProfileNameSetter.SetName(result, profileName);
				// The chainage is initialized from a resource constant before the transaction
				// commits. The commit happens even though nothing in model space was changed.
				ProfileChainageInitializer.Apply(result, ResourceConstants.ReadDouble(113064));
				TransactionCommitter.Commit(transaction);
			}
			return result;
		}
	}
}
