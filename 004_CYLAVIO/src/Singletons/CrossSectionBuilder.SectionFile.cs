/*
 * Reads cross-section data from a delimited text file and from drawing entities. LoadCrossSections
 * parses station, offset, elevation and optional code rows into offElv points, then builds one
 * styled, named XSection per representative point. GetCrossSectionLabels reduces the section lines
 * from a source to one per label key and returns their names. UpdateCrossSectionLine intersects a
 * Line with the Polyline whose handle is stored in the line's xdata, then writes the distances
 * along both curves back into that xdata. The three static methods are independent of each other.
 */
namespace Singletons
{
	using System;
	using CYLAVIO.Models.Topography;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using Teigha.DatabaseServices;
	using Teigha.Geometry;
	internal partial class CrossSectionBuilder
	{
		/// <summary>
		/// Returns an empty list rather than throwing when the file can't be read or a data row
		/// fails to parse, so callers can't tell such a failure from an empty file by the result
		/// alone.
		/// </summary>
		public static List<XSection> LoadCrossSections(string filePath)
		{
			List<XSection> sections = XSectionListFactory.CreateSectionList();
			List<offElv> points = OffsetElevationListFactory.CreateOffElvList();
			List<ProfileStyle> styles;
			ProfileStyle style;
			List<offElv> stations;
			try
			{
				using (StreamReader reader = TextFileStreamReaderOpener.OpenReader(filePath))
				{
					string header = TextLineReader.ReadLine(reader);
					// The header row is only used to count columns: when it has more fields than
					// the constant, every data row is also read for a code field.
					char[] headerSeparators = new char[ResourceConstants.ReadInt32(147332)];
					headerSeparators[ResourceConstants.ReadInt32(147336)] = (char)ResourceConstants.ReadInt32(147340);
					List<string> headerFields = System.Linq.Enumerable.ToList<string>(StringSplitter.Split(header, headerSeparators));
					bool hasCodeColumn = GenericListCounter.Count(headerFields) > ResourceConstants.ReadInt32(147344);
					while ((StreamReaderEndChecker.IsEndOfStream(reader) ? 1 : 0) == ResourceConstants.ReadInt32(147376))
					{
						string line = TextLineReader.ReadLine(reader);
						// A new separator array is built for each row, in the same way as the
						// header's.
						char[] separators = new char[ResourceConstants.ReadInt32(147348)];
						separators[ResourceConstants.ReadInt32(147352)] = (char)ResourceConstants.ReadInt32(147356);
						List<string> fields = System.Linq.Enumerable.ToList<string>(StringSplitter.Split(line, separators));
						try
						{
							double station = DoubleTextParser.ParseDouble(IndexedListItemReader.GetItem(fields, ResourceConstants.ReadInt32(147360)));
							double offset = DoubleTextParser.ParseDouble(IndexedListItemReader.GetItem(fields, ResourceConstants.ReadInt32(147364)));
							double elevation = DoubleTextParser.ParseDouble(IndexedListItemReader.GetItem(fields, ResourceConstants.ReadInt32(147368)));
							// Without a code column the code is an empty string, so every point
							// still gets a code set.
							string code = hasCodeColumn ? SingletonHolder06815.FormatMessage(IndexedListItemReader.GetItem(fields, ResourceConstants.ReadInt32(147372))) : "";
							// Each row becomes one point carrying its own station and code; rows
							// are not split into sections until after the file is closed.
							offElv point = OffsetElevationPairFactory.CreateOffElv(offset, elevation);
							OffsetElevationCodeSetter.SetCode(point, code);
							OffsetElevationStationSetter.SetStation(point, station);
							OffElvListAdder.Add(points, point);
						}
						catch (Exception)
						{
							// One bad row aborts the whole load and discards points already read,
							// because nothing has been added to sections yet.
							SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(161795)));
							return sections;
						}
					}
				}
			}
			catch (Exception)
			{
				// Reached when opening or reading the file throws; the style and grouping steps
				// below are skipped.
				SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(161816)));
				return sections;
			}
			styles = ProfileStyleLoader.GetProfileStyles(TypesetLocationGetter.GetStyleSource());
			// FirstOrDefault yields null when no style passes IsVisibleStyle, and that null is
			// then passed to ApplyStyleSetting and to every section.
			style = System.Linq.Enumerable.FirstOrDefault<ProfileStyle>(System.Linq.Enumerable.Where<ProfileStyle>(styles, new System.Func<ProfileStyle, bool>(ElevationSelectors.Instance.IsVisibleStyle)));
			ProfileChainageFormatSetter.ApplyStyleSetting(style, StringTable.ReadInternedString(24620));
			// Grouping by the ElevationOfLimit key and keeping the first point of each group gives
			// one representative per distinct key, in first-seen order; each representative seeds
			// one section. For example, rows keyed 10, 10, 20 yield two representatives and so two
			// sections.
			stations = System.Linq.Enumerable.ToList<offElv>(System.Linq.Enumerable.Select<System.Linq.IGrouping<double, offElv>, offElv>(System.Linq.Enumerable.GroupBy<offElv, double>(points, new System.Func<offElv, double>(ElevationSelectors.Instance.ElevationOfLimit)), new System.Func<System.Linq.IGrouping<double, offElv>, offElv>(ElevationSelectors.Instance.FirstInGroup)));
			// Walking an explicit enumerator and disposing it in finally matches what a foreach
			// loop does.
			List<offElv>.Enumerator enumerator = OffsetElevationEnumeratorFactory.GetEnumerator(stations);
			try
			{
				while (OffsetElevationEnumeratorAdvancer.MoveNext(ref enumerator))
				{
					// ReferenceFilter holds the current representative so MatchesReference can
					// compare every point against it.
					ReferenceFilter filter = new ReferenceFilter();
					filter.Reference = OffsetElevationEnumeratorReader.GetCurrent(ref enumerator);
					// This scans all points once per section, so the cost grows with points times
					// sections.
					List<offElv> sectionPoints = System.Linq.Enumerable.ToList<offElv>(System.Linq.Enumerable.Where<offElv>(points, new System.Func<offElv, bool>(filter.MatchesReference)));
					// Within the section, points sharing an ElevationOfFace key are reduced to the
					// first one read.
					sectionPoints = System.Linq.Enumerable.ToList<offElv>(System.Linq.Enumerable.Select<System.Linq.IGrouping<double, offElv>, offElv>(System.Linq.Enumerable.GroupBy<offElv, double>(sectionPoints, new System.Func<offElv, double>(ElevationSelectors.Instance.ElevationOfFace)), new System.Func<System.Linq.IGrouping<double, offElv>, offElv>(ElevationSelectors.Instance.FirstOrDefaultInGroup)));
					// OrderByDescending is a stable sort, so points with equal ElevationOfVertex
					// keys keep their file order.
					sectionPoints = System.Linq.Enumerable.ToList<offElv>(System.Linq.Enumerable.OrderByDescending<offElv, double>(sectionPoints, new System.Func<offElv, double>(ElevationSelectors.Instance.ElevationOfVertex)));
					XSection section = XSectionFactory.CreateSection(OffElvDesignElevationReader.GetDesignElevation(filter.Reference));
					SectionOffElvSetter.SetOffElvData(section, sectionPoints);
					// The same value read from the representative is both the constructor argument
					// above and, formatted, part of the section's name.
					double sectionStation = OffElvDesignElevationReader.GetDesignElevation(filter.Reference);
					SectionNameSetter.SetSectionName(section, SingletonHolder11812.CreateString(StringTable.ReadInternedString(161837), DoubleBoxer.Format(ref sectionStation)));
					SectionStyleAssigner.SetStyle(section, style);
					XSectionPropertyUpdater.Update(section);
					CrossSectionCpDistanceSetter.Invoke(section);
					ProfileAssigner.Assign(section, ResourceConstants.ReadDouble(147380), ResourceConstants.ReadInt32(147388));
					XSectionListAdder.Add(sections, section);
				}
			}
			finally
			{
				enumerator.Dispose();
			}
			return sections;
		}

		/// <summary>
		/// Returns one label per distinct LabelOfLine key among the lines from GetSectionLines, in
		/// the order each key first appears.
		/// </summary>
		public static List<string> GetCrossSectionLabels(string source)
		{
			List<XSECLINE> lines = GetSectionLines(source);
			List<string> labels = SlotHolder074.CreateList();
			// The group-picker delegate is created on first use and stored in the static
			// ElevationSelectors.XSecLineGroupPicker field, so later calls reuse it instead of
			// allocating a new one.
			System.Func<System.Linq.IGrouping<string, XSECLINE>, XSECLINE> groupPicker = ElevationSelectors.XSecLineGroupPicker;
			if (groupPicker == null)
			{
				ElevationSelectors.XSecLineGroupPicker = groupPicker = new System.Func<System.Linq.IGrouping<string, XSECLINE>, XSECLINE>(ElevationSelectors.Instance.FirstLineInGroup);
			}
			List<XSECLINE> distinctLines = System.Linq.Enumerable.ToList<XSECLINE>(System.Linq.Enumerable.Select<System.Linq.IGrouping<string, XSECLINE>, XSECLINE>(System.Linq.Enumerable.GroupBy<XSECLINE, string>(lines, new System.Func<XSECLINE, string>(ElevationSelectors.Instance.LabelOfLine)), groupPicker));
			List<XSECLINE>.Enumerator enumerator = SectionLineEnumeratorFactory.GetEnumerator(distinctLines);
			try
			{
				XSECLINE line;
				// The increment clause adds the name only after the body has read the current
				// line, so each distinct line contributes one label, taken from GetName rather
				// than from the grouping key.
				for (; SectionLineEnumeratorMover.MoveNext(ref enumerator); StringListAdder.AddItem(labels, SectionLineGroupNameReader.GetName(line)))
					line = SectionLineEnumeratorCurrentReader.GetCurrent(ref enumerator);
			}
			finally
			{
				enumerator.Dispose();
			}
			return labels;
		}

		/// <summary>
		/// When the curves don't meet, this only reports an error; it returns silently if locating
		/// the points on either curve throws.
		/// </summary>
		public static void UpdateCrossSectionLine(ObjectId lineId)
		{
			Line line = ObjectIdEntityGetter.GetEntity(lineId) as Line;
			ResultBuffer xdata = ApplicationXDataReader.ReadXData(line, CYLAVIO.Settings.XdataApps.xdataXLNapp);
			TypedValue[] values = ResultBufferArrayConverter.GetTypedValues(xdata);
			// One entry of the line's xdata holds a separated string; one of its parts is the
			// handle of the polyline this line is measured against.
			string text = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(147600)]));
			char[] separators = new char[ResourceConstants.ReadInt32(147604)];
			separators[ResourceConstants.ReadInt32(147608)] = (char)ResourceConstants.ReadInt32(147612);
			string[] parts = StringSplitter.Split(text, separators);
			string handle = parts[ResourceConstants.ReadInt32(147616)];
			ObjectId polylineId = HandleStringObjectIdResolver.GetObjectIdByHandle(handle);
			Polyline polyline = ObjectIdEntityGetter.GetEntity(polylineId) as Polyline;
			Point3dCollection intersections = Point3dCollectionFactory.Create();
			EntityIntersector.IntersectWith(polyline, line, (Intersect)ResourceConstants.ReadInt32(147620), intersections, System.IntPtr.Zero, System.IntPtr.Zero);
			if (Point3dCollectionCounter.Count(intersections) > ResourceConstants.ReadInt32(147624))
			{
				double polylineDistance = ResourceConstants.ReadDouble(147628);
				double lineDistance = ResourceConstants.ReadDouble(147636);
				Point3d polylinePoint;
				Point3d linePoint;
				try
				{
					// Each intersection point is snapped onto its curve, and GetDistAtPoint gives
					// the distance along that curve from its start. For example, an intersection
					// 12.5 units along the polyline stores 12.5.
					polylinePoint = CurveClosestPointFinder.GetClosestPointTo(polyline, CollectionItemGetter.GetItem(intersections, ResourceConstants.ReadInt32(147644)), ResourceConstants.ReadInt32(147648) != 0);
					polylineDistance = CurveDistAtPointGetter.GetDistAtPoint(polyline, polylinePoint);
					linePoint = CurveClosestPointFinder.GetClosestPointTo(line, CollectionItemGetter.GetItem(intersections, ResourceConstants.ReadInt32(147652)), ResourceConstants.ReadInt32(147656) != 0);
					lineDistance = CurveDistAtPointGetter.GetDistAtPoint(line, linePoint);
				}
				catch (Teigha.Runtime.Exception)
				{
					// A failure here leaves the xdata untouched, before any transaction is
					// started.
					return;
				}
				// The transaction comes from the database of the document obtained from the
				// application.
				Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(DocumentDatabaseGetter.GetDatabase(SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication()))));
				try
				{
					if ((DbObjectWriteEnabledChecker.IsWriteEnabled(line) ? 1 : 0) == ResourceConstants.ReadInt32(147660))
					{
						DbObjectModificationAccess.UpgradeOpen(line);
					}
					int valueIndex = ResourceConstants.ReadInt32(147664);
					int typeCode = ResourceConstants.ReadInt32(147668);
					// The rebuilt string keeps two original parts and adds both new distances, all
					// joined by the same separator string: part, separator, polyline distance,
					// separator, part, separator, line distance.
					string[] newParts = new string[ResourceConstants.ReadInt32(147672)];
					newParts[ResourceConstants.ReadInt32(147676)] = parts[ResourceConstants.ReadInt32(147680)];
					newParts[ResourceConstants.ReadInt32(147684)] = StringTable.ReadInternedString(29128);
					newParts[ResourceConstants.ReadInt32(147688)] = DoubleBoxer.Format(ref polylineDistance);
					newParts[ResourceConstants.ReadInt32(147692)] = StringTable.ReadInternedString(29128);
					newParts[ResourceConstants.ReadInt32(147696)] = parts[ResourceConstants.ReadInt32(147700)];
					newParts[ResourceConstants.ReadInt32(147704)] = StringTable.ReadInternedString(29128);
					newParts[ResourceConstants.ReadInt32(147708)] = DoubleBoxer.Format(ref lineDistance);
					values[valueIndex] = new TypedValue(typeCode, string.Concat(newParts));
					// Only two entries of the TypedValue array are copied into the new buffer, so
					// any further entries of the old xdata are not written back.
					ResultBuffer newXdata = ResultBufferFactory.Create();
					ResultBufferValueAdder.Add(newXdata, values[ResourceConstants.ReadInt32(147712)]);
					ResultBufferValueAdder.Add(newXdata, values[ResourceConstants.ReadInt32(147716)]);
					DbObjectXDataSetter.SetXData(line, newXdata);
					TransactionCommitter.Commit(transaction);
				}
				catch (Teigha.Runtime.Exception)
				{
				}
				finally
				{
					// If a Teigha exception skipped Commit, disposing here ends the transaction
					// uncommitted, so the xdata change is not kept.
					if (transaction != null) ResourceDisposeInvoker.Dispose2(transaction);
				}
			}
			else
			{
				// Reached when the intersection count is not above the constant; the xdata is left
				// unchanged.
				SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(161862)));
			}
		}
	}
}
