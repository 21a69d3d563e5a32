/*
 * Draws one profile as a new block definition in the working database and places a single
 * reference to it in model space at a given point. Extents and scales come from the profile's
 * points and its style, and the style's layers are ensured before anything is drawn. Under a
 * document lock and one transaction, a block record is named, added to the block table and filled
 * with the frame, ground polyline, title, grid lines, elevation axis labels, axis header, label
 * bands and band frame. Every entity is drawn in block-local coordinates: station runs along X
 * scaled by horizontalScale, elevation runs along Y scaled by verticalScale, and the bands sit
 * below zero. The reference is then moved to the insertion point and given style extension data
 * and xdata before the transaction is committed; the transaction and the lock are disposed in
 * finally blocks even when a step throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models.Topography;

namespace Singletons
{
	internal partial class CrossSectionBuilder2
	{
		/// <summary>
		/// Profile and style values are read again at each use, so the style must not change during
		/// the call. prfpoints must hold at least one point, because Enumerable.Min, Max and Last
		/// throw InvalidOperationException on an empty sequence and ArgumentNullException on a null
		/// one.
		/// </summary>
		public static void DrawProfile(Profile profile, Point3d insertionPoint)
		{
			// The same database serves layer creation, the transaction manager, the block table
			// lookup and every text alignment adjustment below.
			Database database = WorkingDatabaseGetter.GetDatabase();
			// bandHeight is the tick size read from the style. It sets the depth of the chainage
			// ticks and the band rows, and it is read again from the same reader before the
			// interval-distance and slope bands.
			double bandHeight = ProfileHTickSizeReader.GetValue(ProfileStyleGetter.GetStyle(profile));
			// The left and right paddings are in station units. They widen the frame beyond the
			// profile's own station span and shift every X position right by leftMargin.
			double rightMargin = ProfileRightPaddingReader.GetValue(ProfileStyleGetter.GetStyle(profile));
			double leftMargin = ProfileLeftPaddingReader.GetValue(ProfileStyleGetter.GetStyle(profile));
			// The horizontal scale is a fixed value from ResourceConstants, not a style value, so
			// it is the same for every profile. The vertical scale on the next line does come from
			// the style.
			double horizontalScale = ResourceConstants.ReadDouble(113116);
			double verticalScale = ProfileVerticalScaleReader.GetValue(ProfileStyleGetter.GetStyle(profile));
			List<profilePoint> points = profile.prfpoints;
			// Floors the smallest value the ReadPointOffset selector yields over the points. For
			// example, values 12.3 and 15.8 give 12.
			double minElevation = Math.Floor(Enumerable.Min(points, new Func<profilePoint, double>(DelegateCache.Instance.ReadPointOffset)));
			// Rounds the largest ReadPointStation value up and adds the style's below-datum
			// distance. With a largest value of 15.8 and a distance d, the result is 16 + d. This
			// value bounds the grid and label loops and sets the axis header height.
			double maxElevation = Math.Ceiling(Enumerable.Max(profile.prfpoints, new Func<profilePoint, double>(DelegateCache.Instance.ReadPointStation))) + BelowDatumDistanceGetter.GetValue(ProfileStyleGetter.GetStyle(profile));
			// baseElevation is the elevation mapped to y = 0 in the block: the floored minimum
			// less the style's below-datum value. For example, 12 less 2 gives 10. minElevation is
			// already whole, so the extra Floor leaves it unchanged for finite values. The value
			// is also written to the reference's xdata at the end.
			double baseElevation = Math.Floor(minElevation) - ProfileBelowDatumReader.GetValue(ProfileStyleGetter.GetStyle(profile));
			// The station extremes use two different selectors, ReadPointHeight for the minimum
			// and ReadPointWidth for the maximum. Only their difference and minStation itself are
			// used afterwards.
			double minStation = Enumerable.Min(profile.prfpoints, new Func<profilePoint, double>(DelegateCache.Instance.ReadPointHeight));
			double maxStation = Enumerable.Max(profile.prfpoints, new Func<profilePoint, double>(DelegateCache.Instance.ReadPointWidth));
			double elevationRange = maxElevation - minElevation;
			// The station span includes both paddings. For example, stations from 0 to 100 with
			// paddings of 5 and 5 give 110, so the frame width is 110 * horizontalScale.
			double stationRange = maxStation - minStation + leftMargin + rightMargin;
			// By default the vertical span runs from minElevation to maxElevation. Both tests
			// compare a 0/1 result with values read from ResourceConstants. When both match, the
			// span is measured from baseElevation instead, so the frame height also covers the
			// band below datum.
			if ((baseElevation == ResourceConstants.ReadDouble(113124) ? 1 : 0) == ResourceConstants.ReadInt32(113132))
			{
				if ((!(baseElevation <= minElevation) ? 1 : 0) == ResourceConstants.ReadInt32(113136))
				{
					elevationRange = maxElevation - baseElevation;
				}
			}
			// width and height are the far corner of the frame in drawing units. The grid lines,
			// band borders, band frame and title position all reuse them.
			double width = stationRange * horizontalScale;
			double height = elevationRange * verticalScale;
			// lineWidth is given as both the start and the end width of every ground-line vertex.
			double lineWidth = ProfileLineWidthReader.GetValue(ProfileStyleGetter.GetStyle(profile));
			// titleOffset starts from a constant and grows by the amounts the chosen title
			// location adds.
			double titleOffset = ResourceConstants.ReadDouble(113140);

			// Each call passes a layer name from the style plus a flag and a colour index read
			// from ResourceConstants. These calls run before the lock and transaction are opened
			// and before any entity is put on those layers.
			DatabaseLayerAdder.EnsureLayer(database, ProfileTitleLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)), ResourceConstants.ReadInt32(113148) != 0, (short)ResourceConstants.ReadInt32(113152));
			DatabaseLayerAdder.EnsureLayer(database, ProfileStyleNameReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)), ResourceConstants.ReadInt32(113156) != 0, (short)ResourceConstants.ReadInt32(113160));
			DatabaseLayerAdder.EnsureLayer(database, ProfileBorderLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)), ResourceConstants.ReadInt32(113164) != 0, (short)ResourceConstants.ReadInt32(113168));
			DatabaseLayerAdder.EnsureLayer(database, ProfileElevationLabelLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)), ResourceConstants.ReadInt32(113172) != 0, (short)ResourceConstants.ReadInt32(113176));
			DatabaseLayerAdder.EnsureLayer(database, ProfileChainageLabelLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)), ResourceConstants.ReadInt32(113180) != 0, (short)ResourceConstants.ReadInt32(113184));
			DatabaseLayerAdder.EnsureLayer(database, ProfileHGridLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)), ResourceConstants.ReadInt32(113188) != 0, (short)ResourceConstants.ReadInt32(113192));
			DatabaseLayerAdder.EnsureLayer(database, VerticalGridLayerGetter.GetLayerName(ProfileStyleGetter.GetStyle(profile)), ResourceConstants.ReadInt32(113196) != 0, (short)ResourceConstants.ReadInt32(113200));
			// The optional layers are ensured only under the same checks that later decide whether
			// their part is drawn, so a disabled part adds no layer.
			if (ProfileVerticalAxisLabelReader.IsEnabled(ProfileStyleGetter.GetStyle(profile)))
				DatabaseLayerAdder.EnsureLayer(database, ProfileVLabelLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)), ResourceConstants.ReadInt32(113204) != 0, (short)ResourceConstants.ReadInt32(113208));
			// This layer depends on comparing the data table flag with a constant, the same
			// comparison that later chooses between chainage ticks and the label bands.
			if ((ProfileDataTableFlagReader.IsEnabled(ProfileStyleGetter.GetStyle(profile)) ? 1 : 0) == ResourceConstants.ReadInt32(113212))
				DatabaseLayerAdder.EnsureLayer(database, ProfileHLabelLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)), ResourceConstants.ReadInt32(113216) != 0, (short)ResourceConstants.ReadInt32(113220));
			if (ProfileIntDistVisibilityReader.IsEnabled(ProfileStyleGetter.GetStyle(profile)))
				DatabaseLayerAdder.EnsureLayer(database, ProfileIntDistLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)), ResourceConstants.ReadInt32(113224) != 0, (short)ResourceConstants.ReadInt32(113228));
			if (ProfileSlopeDisplayChecker.IsEnabled(ProfileStyleGetter.GetStyle(profile)))
				DatabaseLayerAdder.EnsureLayer(database, ProfileSlopeLabelLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)), ResourceConstants.ReadInt32(113232) != 0, (short)ResourceConstants.ReadInt32(113236));

			// labelExtents gathers X values left of the axis: the negative axis offset from the
			// elevation labels, the axis header X and the left edges of the band headers. Only its
			// first entry is used, to place the band frame's left edge, so the first feature that
			// adds a value decides that position.
			List<double> labelExtents = DoubleValueListCreator.Create();
			// The active document is locked before the database is changed. The lock is released
			// in the outer finally block, after the transaction has been disposed.
			LanlaZa.ApplicationServices.Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			LanlaZa.ApplicationServices.DocumentLock documentLock = DocumentLocker.LockDocument(document);
			try
			{
				// Every entity is created in this one transaction, and the commit is the last step
				// inside it. If anything throws first, disposing the uncommitted transaction in
				// the finally block discards all of the new objects.
				Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
				try
				{
					// The block table is opened in a mode read from ResourceConstants and upgraded
					// with UpgradeOpen just before the new record is added.
					BlockTable blockTable = TransactionObjectOpener.GetObject(transaction, BlockTableIdGetter.GetBlockTableId(database), (OpenMode)ResourceConstants.ReadInt32(113240)) as BlockTable;
					// Model space receives only the final block reference. All the drawing goes
					// into the new block record.
					BlockTableRecord modelSpace = TransactionObjectOpener.GetObject(transaction, SymbolTableRecordIdGetter.GetBlockRecordId(blockTable, BlockTableRecord.ModelSpace), (OpenMode)ResourceConstants.ReadInt32(113244)) as BlockTableRecord;
					// This new record holds every drawn entity. It is named and added to the block
					// table before any entity is appended to it.
					BlockTableRecord block = BlockTableRecordFactory.Create();

					string namePrefix = StringTable.ReadInternedString(150997);
					// The profile name has one character replaced by another (both chosen by
					// ResourceConstants) before FormatMessage wraps it.
					string profileName = SingletonHolder06815.FormatMessage(CharacterReplacer.Replace(ProfileNameGetter.GetName(profile), (char)ResourceConstants.ReadInt32(113248), (char)ResourceConstants.ReadInt32(113252)));
					string nameSuffix = StringTable.ReadInternedString(29131);
					DateTime now = Clock.GetNow();
					// The millisecond part of the current time becomes the numeric suffix of the
					// first name. For example, 437 ms produces a name ending in "437".
					int number = DateTimeMillisecondReader.Read(ref now);
					SymbolRecordNameSetter.SetName(block, string.Concat(namePrefix, profileName, nameSuffix, IntegerToStringConverter.ToText(ref number)));
					// nameTaken starts from a constant. While it is true, the loop keeps building
					// candidate names.
					bool nameTaken = ResourceConstants.ReadInt32(113256) != 0;
					string blockName = "";
					// Each pass multiplies the current millisecond by a random factor drawn
					// between two constants (Random.Next excludes the upper bound). For example,
					// 437 ms and a factor of 3 give the suffix 1311. The pass tests the candidate
					// against the block table and sets nameTaken from another constant when the
					// test result matches the expected one.
					while (nameTaken)
					{
						Random random = RandomGeneratorFactory.CreateRandom();
						int factor = RandomIntegerGenerator.Next(random, ResourceConstants.ReadInt32(113260), ResourceConstants.ReadInt32(113264));
						string prefix = StringTable.ReadInternedString(150997);
						string name = SingletonHolder06815.FormatMessage(CharacterReplacer.Replace(ProfileNameGetter.GetName(profile), (char)ResourceConstants.ReadInt32(113268), (char)ResourceConstants.ReadInt32(113272)));
						string suffix = StringTable.ReadInternedString(29131);
						now = Clock.GetNow();
						number = DateTimeMillisecondReader.Read(ref now) * factor;
						blockName = string.Concat(prefix, name, suffix, IntegerToStringConverter.ToText(ref number));
						// Contains is checked on the block table opened above, so it sees the
						// names already present in this database.
						if ((SymbolTableNameChecker.Contains(blockTable, blockName) ? 1 : 0) == ResourceConstants.ReadInt32(113276))
						{
							nameTaken = ResourceConstants.ReadInt32(113280) != 0;
						}
					}
					// The name produced by the loop replaces the one set earlier.
					SymbolRecordNameSetter.SetName(block, blockName);
					// UpgradeOpen is needed before the block table can accept the new record.
					// After Add, blockId is the id the block reference uses at the end.
					DbObjectModificationAccess.UpgradeOpen(blockTable);
					ObjectId blockId = BlockRecordIdGetter.Add(blockTable, block);
					// The new record is added to the transaction so that the commit keeps it and
					// disposing an uncommitted transaction drops it.
					EntityAdder.AddToTransaction(transaction, block, ResourceConstants.ReadInt32(113284) != 0);

					// Frame
					Polyline polyline = EmptyPolylineFactory.CreatePolyline();
					// The frame is a four-vertex polyline. Its corners use constants for the near
					// coordinates and width and height for the far ones, and its other per-vertex
					// values are also read from ResourceConstants.
					PolylineVertexAtIndexAdder.AddVertex(polyline, ResourceConstants.ReadInt32(113288), new Point2d(ResourceConstants.ReadDouble(113292), ResourceConstants.ReadDouble(113300)), ResourceConstants.ReadDouble(113308), ResourceConstants.ReadDouble(113316), ResourceConstants.ReadDouble(113324));
					PolylineVertexAtIndexAdder.AddVertex(polyline, ResourceConstants.ReadInt32(113332), new Point2d(width, ResourceConstants.ReadDouble(113336)), ResourceConstants.ReadDouble(113344), ResourceConstants.ReadDouble(113352), ResourceConstants.ReadDouble(113360));
					PolylineVertexAtIndexAdder.AddVertex(polyline, ResourceConstants.ReadInt32(113368), new Point2d(width, height), ResourceConstants.ReadDouble(113372), ResourceConstants.ReadDouble(113380), ResourceConstants.ReadDouble(113388));
					PolylineVertexAtIndexAdder.AddVertex(polyline, ResourceConstants.ReadInt32(113396), new Point2d(ResourceConstants.ReadDouble(113400), height), ResourceConstants.ReadDouble(113408), ResourceConstants.ReadDouble(113416), ResourceConstants.ReadDouble(113424));
					// Whether the frame is closed depends on a constant. The border layer is the
					// same layer used later for band borders and band frame lines.
					PolylineClosureLinetypeSetter.SetClosed(polyline, ResourceConstants.ReadInt32(113432) != 0);
					EntityLayerSetter.SetLayer(polyline, ProfileBorderLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
					BlockRecordEntityAppender.AppendEntity(block, polyline);
					EntityAdder.AddToTransaction(transaction, polyline, ResourceConstants.ReadInt32(113436) != 0);

					// Ground line
					polyline = EmptyPolylineFactory.CreatePolyline();
					// Vertices are appended at the current vertex count, so the ground line
					// follows the order of prfpoints. For example, with leftMargin 5, distance 20,
					// minStation 0 and horizontalScale 1, X is 25; with height 14, baseElevation
					// 10 and verticalScale 10, Y is 40. From here on, polyline refers to this
					// ground line, which the clipped grid builder and the intersection probes use.
					List<profilePoint>.Enumerator pointEnumerator = ProfilePointEnumeratorFactory.GetEnumerator(profile.prfpoints);
					try
					{
						while (ProfilePointEnumeratorAdvancer.MoveNext(ref pointEnumerator))
						{
							profilePoint point = ProfilePointEnumeratorReader.GetCurrent(ref pointEnumerator);
							PolylineVertexAtIndexAdder.AddVertex(polyline, PolylineVertexCounter.GetVertexCount(polyline), new Point2d((leftMargin + ProfilePointDistanceReader.GetValue(point) - minStation) * horizontalScale, (ProfilePointHeightReader.GetValue(point) - baseElevation) * verticalScale), ResourceConstants.ReadDouble(113440), lineWidth, lineWidth);
						}
					}
					finally
					{
						// The list enumerator is a struct passed by ref to the helper methods, so
						// disposing this local variable in the finally block disposes the same
						// enumerator that was advanced.
						pointEnumerator.Dispose();
					}
					// The ground line goes on the layer named by ProfileStyleNameReader, not on
					// the border layer.
					EntityLayerSetter.SetLayer(polyline, ProfileStyleNameReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
					BlockRecordEntityAppender.AppendEntity(block, polyline);
					EntityAdder.AddToTransaction(transaction, polyline, ResourceConstants.ReadInt32(113448) != 0);

					// Title
					string title = ProfileNameGetter.GetName(profile);
					// The title location selects one of two placements. If it matches neither
					// constant, titlePosition stays at default(Point3d), which is the origin.
					CYLAVIO.Enums.TitleLocation titleLocation = ProfileTitleLocationReader.GetTitleLocation(ProfileStyleGetter.GetStyle(profile));
					Point3d titlePosition = default(Point3d);
					if ((int)titleLocation == ResourceConstants.ReadInt32(113452))
					{
						// Above the frame: the title's Y is height plus the starting offset plus
						// the title height scaled by a constant, and its X is width divided by a
						// constant.
						titleOffset += ProfileTitleHeightReader.GetValue(ProfileStyleGetter.GetStyle(profile)) * ResourceConstants.ReadDouble(113456);
						Point3dAssigner.Initialize(ref titlePosition, width / ResourceConstants.ReadDouble(113464), height + titleOffset, ResourceConstants.ReadDouble(113472));
					}
					else if ((int)titleLocation == ResourceConstants.ReadInt32(113480))
					{
						// Below the frame, the title must clear whatever sits under zero. With the
						// data table flag set, each visible band row adds its height; without it,
						// the chainage tick and label heights are added.
						if (ProfileDataTableFlagReader.IsEnabled(ProfileStyleGetter.GetStyle(profile)))
						{
							// For example, with both the chainage and elevation rows visible, each
							// adds rowHeight plus bandHeight times its own constant, and slope and
							// interval-distance rows add one rowHeight each.
							if (ProfileDataTableVisibilityReader.IsEnabled(ProfileStyleGetter.GetStyle(profile))) titleOffset += ProfileRowHeightReader.GetValue(ProfileStyleGetter.GetStyle(profile)) + ResourceConstants.ReadDouble(113484) * bandHeight;
							if (ProfileElevationLabelVisibilityReader.IsEnabled(ProfileStyleGetter.GetStyle(profile))) titleOffset += ProfileRowHeightReader.GetValue(ProfileStyleGetter.GetStyle(profile)) + ResourceConstants.ReadDouble(113492) * bandHeight;
							if (ProfileSlopeDisplayChecker.IsEnabled(ProfileStyleGetter.GetStyle(profile))) titleOffset += ProfileRowHeightReader.GetValue(ProfileStyleGetter.GetStyle(profile));
							if (ProfileIntDistVisibilityReader.IsEnabled(ProfileStyleGetter.GetStyle(profile))) titleOffset += ProfileRowHeightReader.GetValue(ProfileStyleGetter.GetStyle(profile));
							// After the band rows are counted, the title's own height, scaled by a
							// constant, is added so the text does not touch the lowest row.
							titleOffset += ProfileTitleHeightReader.GetValue(ProfileStyleGetter.GetStyle(profile)) * ResourceConstants.ReadDouble(113500);
						}
						else
						{
							// Without a data table, only the chainage tick size, the chainage
							// label text height and the scaled title height are added.
							titleOffset += ProfileHTickSizeReader.GetValue(ProfileStyleGetter.GetStyle(profile));
							titleOffset += ProfileHLabelTextHeightReader.GetValue(ProfileStyleGetter.GetStyle(profile));
							titleOffset += ProfileTitleHeightReader.GetValue(ProfileStyleGetter.GetStyle(profile)) * ResourceConstants.ReadDouble(113508);
						}
						// The offset is negated, so this placement always lies below y = 0.
						Point3dAssigner.Initialize(ref titlePosition, width / ResourceConstants.ReadDouble(113516), -titleOffset, ResourceConstants.ReadDouble(113524));
					}
					// Position and alignment point are both set to the same point, so the text is
					// anchored there whatever the justification constant is.
					DBText titleText = DbTextFactory.Create2();
					DbTextJustifySetter.SetJustify(titleText, (AttachmentPoint)ResourceConstants.ReadInt32(113532));
					DbTextPositionSetter.SetPosition(titleText, titlePosition);
					TextAlignmentPointSetter.SetAlignmentPoint(titleText, titlePosition);
					DbTextHeightColorSetter.SetHeight(titleText, ProfileTitleHeightReader.GetValue(ProfileStyleGetter.GetStyle(profile)));
					// A null profile name falls back to an interned string, so the text string is
					// never null.
					DbTextStringSetter.SetTextString(titleText, title ?? StringTable.ReadInternedString(151054));
					EntityLayerSetter.SetLayer(titleText, ProfileTitleLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
					DbTextStyleIdSetter.SetTextStyle(titleText, CYLAVIO.Settings.TextStyleIds.Profile_TS_TITLE_id);
					BlockRecordEntityAppender.AppendEntity(block, titleText);
					EntityAdder.AddToTransaction(transaction, titleText, ResourceConstants.ReadInt32(113536) != 0);
					// Alignment is adjusted only after the text is appended and added to the
					// transaction, so the adjustment works with the database the text now belongs
					// to.
					DbTextAlignmentAdjuster.AdjustAlignment(titleText, database);

					// start, end and level are shared cursors that the grid, label and band
					// sections below reuse one after another.
					Point3d start = default(Point3d);
					Point3d end = default(Point3d);
					double level = ResourceConstants.ReadDouble(113540);

					// Horizontal grid
					if (ProfileHGridFlagReader.IsEnabled(ProfileStyleGetter.GetStyle(profile)))
					{
						// The horizontal-clip flag, compared with a constant, chooses between
						// full-width lines drawn here and lines returned by
						// ProfileHorizontalGridLineBuilder.
						if ((ProfileHClipChecker.IsEnabled(ProfileStyleGetter.GetStyle(profile)) ? 1 : 0) == ResourceConstants.ReadInt32(113548))
						{
							// The do-while draws at least one line, at y = 0, even when
							// maxElevation is not above baseElevation. The interval must be
							// positive for the loop to end. For example, base 10, max 18, interval
							// 2 and verticalScale 10 give lines at 10, 12, 14 and 16, that is, y
							// 0, 20, 40 and 60.
							level = baseElevation;
							do
							{
								// Each point is built by adding a vector to the origin, so all
								// coordinates stay block-local until the reference is moved.
								start = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(ResourceConstants.ReadDouble(113552), (level - baseElevation) * verticalScale, ResourceConstants.ReadDouble(113560)));
								end = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(width, (level - baseElevation) * verticalScale, ResourceConstants.ReadDouble(113568)));
								Line gridLine = Point3dLineFactory.CreateLine(start, end);
								EntityLayerSetter.SetLayer(gridLine, ProfileHGridLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
								BlockRecordEntityAppender.AppendEntity(block, gridLine);
								EntityAdder.AddToTransaction(transaction, gridLine, ResourceConstants.ReadInt32(113576) != 0);
								level += VerticalGridIntervalGetter.GetValue(ProfileStyleGetter.GetStyle(profile));
							} while (level < maxElevation);
						}
						else
						{
							level = baseElevation;
							// This spacing is already in drawing units (the interval times
							// verticalScale). The builder receives the ground polyline, a baseline
							// at y = 0 across the frame width, and this spacing.
							double spacing = ProfileHGridIntervalReader.GetValue(ProfileStyleGetter.GetStyle(profile)) * verticalScale;
							start = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(ResourceConstants.ReadDouble(113580), (level - baseElevation) * verticalScale, ResourceConstants.ReadDouble(113588)));
							end = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(width, (level - baseElevation) * verticalScale, ResourceConstants.ReadDouble(113596)));
							Line baseLine = Point3dLineFactory.CreateLine(start, end);
							// Each line the builder returns is placed on the horizontal-grid layer
							// and appended to the block as is.
							List<Line> gridLines = ProfileHorizontalGridLineBuilder.Build(polyline, baseLine, spacing);
							List<Line>.Enumerator lineEnumerator = GridLineEnumeratorFactory.GetEnumerator(gridLines);
							try
							{
								while (GridLineEnumeratorMover.MoveNext(ref lineEnumerator))
								{
									Line gridLine = LineEnumeratorCurrentGetter.GetCurrent(ref lineEnumerator);
									EntityLayerSetter.SetLayer(gridLine, ProfileHGridLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
									BlockRecordEntityAppender.AppendEntity(block, gridLine);
									EntityAdder.AddToTransaction(transaction, gridLine, ResourceConstants.ReadInt32(113604) != 0);
								}
							}
							finally
							{
								lineEnumerator.Dispose();
							}
							level += VerticalGridIntervalGetter.GetValue(ProfileStyleGetter.GetStyle(profile));
						}
					}

					// Vertical grid
					if (ProfileVerticalGridChecker.IsEnabled(ProfileStyleGetter.GetStyle(profile)))
					{
						// The vertical-clip flag, compared with a constant, chooses between
						// full-height lines drawn here and lines cut off at the ground polyline.
						if ((ProfileVClipFlagReader.IsEnabled(ProfileStyleGetter.GetStyle(profile)) ? 1 : 0) == ResourceConstants.ReadInt32(113608))
						{
							// Lines start at X = leftMargin * horizontalScale and step by the
							// value ProfileHGridIntervalReader returns. The loop condition
							// compares level with ceiling(stationRange - rightMargin), which
							// equals maxStation - minStation + leftMargin. For example, stations 0
							// to 100 with paddings of 5 give a limit of 105.
							level = leftMargin;
							double current, limit;
							do
							{
								start = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(level * horizontalScale, ResourceConstants.ReadDouble(113612), ResourceConstants.ReadDouble(113620)));
								end = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(level * horizontalScale, height, ResourceConstants.ReadDouble(113628)));
								Line stationLine = Point3dLineFactory.CreateLine(start, end);
								EntityLayerSetter.SetLayer(stationLine, VerticalGridLayerGetter.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
								BlockRecordEntityAppender.AppendEntity(block, stationLine);
								EntityAdder.AddToTransaction(transaction, stationLine, ResourceConstants.ReadInt32(113636) != 0);
								// The step must be positive for level ever to pass the limit.
								level += ProfileHGridIntervalReader.GetValue(ProfileStyleGetter.GetStyle(profile));
								current = level;
								limit = Math.Ceiling(stationRange - rightMargin);
							} while ((!(current <= limit) ? 1 : 0) == ResourceConstants.ReadInt32(113640));
						}
						else
						{
							// Here level is a station measured from the left padding and starts at
							// a constant. Each candidate runs from the bottom to the frame height
							// and is intersected with the ground polyline.
							level = ResourceConstants.ReadDouble(113652);
							do
							{
								start = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d((level + leftMargin) * horizontalScale, ResourceConstants.ReadDouble(113660), ResourceConstants.ReadDouble(113668)));
								end = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d((level + leftMargin) * horizontalScale, height, ResourceConstants.ReadDouble(113676)));
								Line probe = Point3dLineFactory.CreateLine(start, end);
								try
								{
									Point3dCollection intersections = Point3dCollectionFactory.Create();
									// The intersect mode comes from a constant, and IntPtr.Zero is
									// passed for both trailing arguments.
									EntityIntersector.IntersectWith(polyline, probe, (Intersect)ResourceConstants.ReadInt32(113684), intersections, IntPtr.Zero, IntPtr.Zero);
									// A line is drawn only when there are more intersections than
									// a constant allows. It runs from the bottom to the
									// intersection at a constant index, so it stops at the ground.
									// Stations past the ground line's ends usually meet nothing
									// and are skipped.
									if (Point3dCollectionCounter.GetCount(intersections) > ResourceConstants.ReadInt32(113688))
									{
										Line stationLine = Point3dLineFactory.CreateLine(start, CollectionItemGetter.GetItem(intersections, ResourceConstants.ReadInt32(113692)));
										EntityLayerSetter.SetLayer(stationLine, VerticalGridLayerGetter.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
										BlockRecordEntityAppender.AppendEntity(block, stationLine);
										EntityAdder.AddToTransaction(transaction, stationLine, ResourceConstants.ReadInt32(113696) != 0);
									}
								}
								finally
								{
									// The probe is never appended to the block or the transaction,
									// so it is disposed here.
									if (probe != null) ResourceDisposeInvoker.Dispose2(probe);
								}
								// The loop runs while level < stationRange. stationRange includes
								// both paddings, so the last probes can lie beyond the ground
								// line.
								level += VerticalGridIntervalGetter.GetValue(ProfileStyleGetter.GetStyle(profile));
							} while (level < stationRange);

							// One more line is tried at the last profile point's station, with the
							// same X formula as the ground vertices, so the grid also reaches the
							// ground's end whatever the spacing. Enumerable.Last cannot fail here,
							// because Min above has already required at least one point.
							profilePoint lastPoint = Enumerable.Last(profile.prfpoints);
							start = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d((ProfilePointDistanceReader.GetValue(lastPoint) - minStation + leftMargin) * horizontalScale, ResourceConstants.ReadDouble(113700), ResourceConstants.ReadDouble(113708)));
							end = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d((ProfilePointDistanceReader.GetValue(lastPoint) - minStation + leftMargin) * horizontalScale, height, ResourceConstants.ReadDouble(113716)));
							Line lastProbe = Point3dLineFactory.CreateLine(start, end);
							try
							{
								Point3dCollection lastIntersections = Point3dCollectionFactory.Create();
								EntityIntersector.IntersectWith(polyline, lastProbe, (Intersect)ResourceConstants.ReadInt32(113724), lastIntersections, IntPtr.Zero, IntPtr.Zero);
								if (Point3dCollectionCounter.GetCount(lastIntersections) > ResourceConstants.ReadInt32(113728))
								{
									Line lastLine = Point3dLineFactory.CreateLine(start, CollectionItemGetter.GetItem(lastIntersections, ResourceConstants.ReadInt32(113732)));
									EntityLayerSetter.SetLayer(lastLine, VerticalGridLayerGetter.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
									BlockRecordEntityAppender.AppendEntity(block, lastLine);
									EntityAdder.AddToTransaction(transaction, lastLine, ResourceConstants.ReadInt32(113736) != 0);
								}
							}
							finally
							{
								if (lastProbe != null) ResourceDisposeInvoker.Dispose2(lastProbe);
							}
						}
					}

					// Elevation labels
					if (ProfileVerticalAxisLabelReader.IsEnabled(ProfileStyleGetter.GetStyle(profile)))
					{
						// Ticks run from a constant X to -axisOffset at each level, and each label
						// is anchored at the tick's outer end. The number format is built from an
						// interned prefix and the style's decimal count.
						double labelHeight = VerticalLabelTextHeightGetter.GetValue(ProfileStyleGetter.GetStyle(profile));
						string formatPrefix = StringTable.ReadInternedString(130339);
						number = ProfileVerticalLabelDecimalsReader.GetCount(ProfileStyleGetter.GetStyle(profile));
						string elevationFormat = SingletonHolder11812.CreateString(formatPrefix, IntegerToStringConverter.ToText(ref number));
						// When elevation labels are enabled, -axisOffset is the first entry in
						// labelExtents and therefore fixes the band frame's left edge.
						LabelExtentValueAppender.Add(labelExtents, -AxisOffsetHolder.GetValue(ProfileStyleGetter.GetStyle(profile)));
						List<string> elevationTexts = SlotHolder074.CreateList();
						level = baseElevation;
						do
						{
							start = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(ResourceConstants.ReadDouble(113740), (level - baseElevation) * verticalScale, ResourceConstants.ReadDouble(113748)));
							end = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(-AxisOffsetHolder.GetValue(ProfileStyleGetter.GetStyle(profile)), (level - baseElevation) * verticalScale, ResourceConstants.ReadDouble(113756)));
							Line tick = Point3dLineFactory.CreateLine(start, end);
							EntityLayerSetter.SetLayer(tick, VerticalGridLayerGetter.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
							BlockRecordEntityAppender.AppendEntity(block, tick);
							EntityAdder.AddToTransaction(transaction, tick, ResourceConstants.ReadInt32(113764) != 0);
							DBText label = DbTextFactory.Create2();
							// The first pass always has level equal to baseElevation, so only the
							// bottom label, at y = 0, uses the other justification constant.
							DbTextJustifySetter.SetJustify(label, (AttachmentPoint)(level == baseElevation ? ResourceConstants.ReadInt32(113772) : ResourceConstants.ReadInt32(113768)));
							DbTextPositionSetter.SetPosition(label, end);
							TextAlignmentPointSetter.SetAlignmentPoint(label, end);
							DbTextHeightColorSetter.SetHeight(label, labelHeight);
							StringListAdder.AddItem(elevationTexts, DoubleToTextFormatter.Format(ref level, elevationFormat));
							DbTextStringSetter.SetTextString(label, DoubleToTextFormatter.Format(ref level, elevationFormat));
							EntityLayerSetter.SetLayer(label, ProfileVLabelLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
							DbTextStyleIdSetter.SetTextStyle(label, CYLAVIO.Settings.TextStyleIds.Profile_TS_VLABEL_id);
							BlockRecordEntityAppender.AppendEntity(block, label);
							EntityAdder.AddToTransaction(transaction, label, ResourceConstants.ReadInt32(113776) != 0);
							DbTextAlignmentAdjuster.AdjustAlignment(label, database);
							// level steps by the value FontFamilyCache returns for the style,
							// which must be positive for the loop to end. For example, base 10,
							// step 2 and max 16 give labels 10, 12 and 14.
							level += FontFamilyCache.GetValue(ProfileStyleGetter.GetStyle(profile));
						} while (level < maxElevation);
					}

					// Elevation axis header
					if (ProfileVAxisHeaderFlagReader.IsEnabled(ProfileStyleGetter.GetStyle(profile)))
					{
						int columns;
						// The header's X depends on whether elevation labels are shown, so that it
						// sits beyond the widest label.
						double headerHeight = HeaderHeightHolder.GetValue(ProfileStyleGetter.GetStyle(profile));
						double labelHeight = VerticalLabelTextHeightGetter.GetValue(ProfileStyleGetter.GetStyle(profile));
						if (ProfileVerticalAxisLabelReader.IsEnabled(ProfileStyleGetter.GetStyle(profile)))
						{
							// Convert.ToInt32 of a ceiling value is already whole; a value outside
							// the int range throws OverflowException.
							number = Convert.ToInt32(Math.Ceiling(ProfileMaxElevationReader.GetValue(profile)));
							// columns is the digit count of the rounded-up maximum elevation plus
							// the decimal count plus a constant. For example, 123.4 rounds to 124,
							// which gives 3 digits; with 2 decimals that is 5 plus the constant.
							columns = StringLength.GetLength(IntegerToStringConverter.ToText(ref number)) + ProfileVerticalLabelDecimalsReader.GetCount(ProfileStyleGetter.GetStyle(profile)) + ResourceConstants.ReadInt32(113784);
							// X lies further left than the axis offset by columns * labelHeight *
							// a constant. Y is the elevation span divided by a constant and then
							// scaled, which places the header partway up the frame.
							end = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(-(AxisOffsetHolder.GetValue(ProfileStyleGetter.GetStyle(profile)) + columns * labelHeight * ResourceConstants.ReadDouble(113788)), (maxElevation - baseElevation) / ResourceConstants.ReadDouble(113796) * verticalScale, ResourceConstants.ReadDouble(113804)));
						}
						else
						{
							// Without elevation labels, the column count is a constant and the
							// header height replaces the label height.
							columns = ResourceConstants.ReadInt32(113812);
							end = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(-(columns * headerHeight * ResourceConstants.ReadDouble(113816)), (maxElevation - baseElevation) / ResourceConstants.ReadDouble(113824) * verticalScale, ResourceConstants.ReadDouble(113832)));
						}
						DBText header = DbTextFactory.Create2();
						// The header's X is added to labelExtents. If elevation labels are off,
						// this becomes the first entry and fixes the band frame's left edge.
						LabelExtentValueAppender.Add(labelExtents, Point3dPlanarCoordinateReader.GetX(ref end));
						DbTextJustifySetter.SetJustify(header, (AttachmentPoint)ResourceConstants.ReadInt32(113840));
						DbTextPositionSetter.SetPosition(header, end);
						TextAlignmentPointSetter.SetAlignmentPoint(header, end);
						// The header's rotation comes from a constant, and its position and
						// alignment point are the computed end point.
						TextRotationSetter.SetRotation(header, ResourceConstants.ReadDouble(113844));
						DbTextHeightColorSetter.SetHeight(header, headerHeight);
						DbTextStringSetter.SetTextString(header, ProfileVAxisHeaderTextReader.GetText(ProfileStyleGetter.GetStyle(profile)));
						EntityLayerSetter.SetLayer(header, ProfileVLabelLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
						DbTextStyleIdSetter.SetTextStyle(header, CYLAVIO.Settings.TextStyleIds.Profile_TS_HEADER_id);
						BlockRecordEntityAppender.AppendEntity(block, header);
						EntityAdder.AddToTransaction(transaction, header, ResourceConstants.ReadInt32(113852) != 0);
						DbTextAlignmentAdjuster.AdjustAlignment(header, database);
					}

					// Bands
					double bandOffset = ResourceConstants.ReadDouble(113856);
					// value is a shared slot for each number that is formatted or boxed below,
					// because the formatter and boxer take it by ref.
					double value;
					// This is the same flag-versus-constant comparison used for the
					// horizontal-label layer. One branch draws chainage ticks along the frame
					// bottom; the other draws the label bands from LabelPairs.
					if ((ProfileDataTableFlagReader.IsEnabled(ProfileStyleGetter.GetStyle(profile)) ? 1 : 0) == ResourceConstants.ReadInt32(113864))
					{
						double chainageHeight = ProfileHLabelTextHeightReader.GetValue(ProfileStyleGetter.GetStyle(profile));
						string chainagePrefix = StringTable.ReadInternedString(130339);
						number = ProfileHLabelDecimalsReader.GetCount(ProfileStyleGetter.GetStyle(profile));
						string chainageFormat = SingletonHolder11812.CreateString(chainagePrefix, IntegerToStringConverter.ToText(ref number));
						// Ticks start at a constant station and step by the label interval. X is
						// (level + leftMargin) * horizontalScale, and each tick drops from a
						// constant Y to -bandHeight.
						level = ResourceConstants.ReadDouble(113868);
						do
						{
							start = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d((level + leftMargin) * horizontalScale, ResourceConstants.ReadDouble(113876), ResourceConstants.ReadDouble(113884)));
							end = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d((level + leftMargin) * horizontalScale, -bandHeight, ResourceConstants.ReadDouble(113892)));
							Line tick = Point3dLineFactory.CreateLine(start, end);
							EntityLayerSetter.SetLayer(tick, ProfileHGridLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
							BlockRecordEntityAppender.AppendEntity(block, tick);
							EntityAdder.AddToTransaction(transaction, tick, ResourceConstants.ReadInt32(113900) != 0);
							DBText label = DbTextFactory.Create2();
							// end is moved from the tick's bottom by a constant X and by
							// -bandHeight times a constant, and the label is anchored at that
							// point.
							end = Point3dVectorAdder.Add(end, new Vector3d(ResourceConstants.ReadDouble(113904), -bandHeight * ResourceConstants.ReadDouble(113912), ResourceConstants.ReadDouble(113920)));
							DbTextJustifySetter.SetJustify(label, (AttachmentPoint)ResourceConstants.ReadInt32(113928));
							DbTextPositionSetter.SetPosition(label, end);
							TextAlignmentPointSetter.SetAlignmentPoint(label, end);
							DbTextHeightColorSetter.SetHeight(label, chainageHeight);
							// The label shows the local station plus the start chainage. For
							// example, a start of 1000 and level 20 give 1020, formatted with the
							// decimals format.
							value = level + ProfileStartChainageReader.GetValue(profile);
							DbTextStringSetter.SetTextString(label, DoubleToTextFormatter.Format(ref value, chainageFormat));
							EntityLayerSetter.SetLayer(label, ProfileHLabelLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
							DbTextStyleIdSetter.SetTextStyle(label, CYLAVIO.Settings.TextStyleIds.Profile_TS_HLABEL_id);
							BlockRecordEntityAppender.AppendEntity(block, label);
							EntityAdder.AddToTransaction(transaction, label, ResourceConstants.ReadInt32(113932) != 0);
							DbTextAlignmentAdjuster.AdjustAlignment(label, database);
							// The loop ends once level reaches stationRange - leftMargin, which is
							// maxStation - minStation + rightMargin. The interval must be positive
							// for it to end.
							level += ProfileHLabelIntervalReader.GetValue(ProfileStyleGetter.GetStyle(profile));
						} while (level < stationRange - leftMargin);
					}
					else
					{
						// All four bands share rowHeight and the format built from the
						// horizontal-label decimal count.
						double rowHeight = ProfileRowHeightReader.GetValue(ProfileStyleGetter.GetStyle(profile));
						List<LabelPair> labelPairs = profile.LabelPairs;
						string formatPrefix = StringTable.ReadInternedString(130339);
						number = ProfileHLabelDecimalsReader.GetCount(ProfileStyleGetter.GetStyle(profile));
						string valueFormat = SingletonHolder11812.CreateString(formatPrefix, IntegerToStringConverter.ToText(ref number));
						// A null LabelPairs list skips the chainage band entirely. The elevation
						// band below still draws its border and header in that case.
						if (labelPairs != null)
						{
							if (ProfileDataTableVisibilityReader.IsEnabled(ProfileStyleGetter.GetStyle(profile)))
							{
								// rows is the style's chainage label index plus a constant. The
								// offset stacks rows of rowHeight and bandHeight; for example,
								// with rows 2 and a subtracted constant k, it is 2 * rowHeight +
								// (4 - k) * bandHeight.
								int rows = ProfileChainageLabelIndexReader.GetChainageLabelIndex(ProfileStyleGetter.GetStyle(profile)) + ResourceConstants.ReadInt32(113936);
								bandOffset = rows * rowHeight + rows * bandHeight + (rows - ResourceConstants.ReadInt32(113940)) * bandHeight;
								List<LabelPair>.Enumerator pairEnumerator = LabelPairEnumeratorGetter.GetEnumerator(labelPairs);
								try
								{
									while (LabelPairEnumeratorAdvancer.MoveNext(ref pairEnumerator))
									{
										LabelPair pair = LabelPairEnumeratorReader.GetCurrent(ref pairEnumerator);
										// Pair positions are absolute chainages. Subtracting the
										// start chainage and adding leftMargin brings them into
										// frame stations, matching the ground line's X.
										start = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d((LabelPairRdGetter.GetValue(pair) - ProfileStartChainageReader.GetValue(profile) + leftMargin) * horizontalScale, -bandOffset, ResourceConstants.ReadDouble(113944)));
										end = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d((LabelPairRdGetter.GetValue(pair) - ProfileStartChainageReader.GetValue(profile) + leftMargin) * horizontalScale, -(bandHeight + bandOffset), ResourceConstants.ReadDouble(113952)));
										Line bandLine = Point3dLineFactory.CreateLine(start, end);
										EntityLayerSetter.SetLayer(bandLine, ProfileHGridLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
										BlockRecordEntityAppender.AppendEntity(block, bandLine);
										EntityAdder.AddToTransaction(transaction, bandLine, ResourceConstants.ReadInt32(113960) != 0);
										DBText bandText = DbTextFactory.Create2();
										DbTextJustifySetter.SetJustify(bandText, (AttachmentPoint)ResourceConstants.ReadInt32(113964));
										DbTextPositionSetter.SetPosition(bandText, start);
										TextAlignmentPointSetter.SetAlignmentPoint(bandText, start);
										DbTextHeightColorSetter.SetHeight(bandText, ProfileHLabelTextHeightReader.GetValue(ProfileStyleGetter.GetStyle(profile)));
										TextRotationSetter.SetRotation(bandText, ResourceConstants.ReadDouble(113968));
										// Unlike the elevation band, the chainage text is
										// formatted by RdChainageStringFormatter with the style's
										// chainage format, not with valueFormat.
										DbTextStringSetter.SetTextString(bandText, RdChainageStringFormatter.Format(LabelPairRdGetter.GetValue(pair), ProfileChainageFormatReader.GetText(ProfileStyleGetter.GetStyle(profile))));
										EntityLayerSetter.SetLayer(bandText, ProfileChainageLabelLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
										DbTextStyleIdSetter.SetTextStyle(bandText, CYLAVIO.Settings.TextStyleIds.Profile_TS_HLABEL_id);
										BlockRecordEntityAppender.AppendEntity(block, bandText);
										EntityAdder.AddToTransaction(transaction, bandText, ResourceConstants.ReadInt32(113976) != 0);
										DbTextAlignmentAdjuster.AdjustAlignment(bandText, database);
									}
								}
								finally
								{
									pairEnumerator.Dispose();
								}
								// This border starts at a constant X and lies at the bottom of the
								// chainage row.
								start = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(ResourceConstants.ReadDouble(113980), -(bandHeight + bandOffset), ResourceConstants.ReadDouble(113988)));
								// This border's X end is the frame width, like the frame.
								end = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(width, -(bandHeight + bandOffset), ResourceConstants.ReadDouble(113996)));
								Line bandBorder = Point3dLineFactory.CreateLine(start, end);
								EntityLayerSetter.SetLayer(bandBorder, ProfileBorderLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
								BlockRecordEntityAppender.AppendEntity(block, bandBorder);
								EntityAdder.AddToTransaction(transaction, bandBorder, ResourceConstants.ReadInt32(114004) != 0);
								if (ProfileHeaderVisibilityReader.IsEnabled(ProfileStyleGetter.GetStyle(profile)))
								{
									// The header sits at -axisOffset. Its Y stacks (rows less a
									// constant) rows of rowHeight plus scaled bandHeight, then
									// adds part of a row and one bandHeight.
									start = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(-AxisOffsetHolder.GetValue(ProfileStyleGetter.GetStyle(profile)), -((rows - ResourceConstants.ReadInt32(114008)) * (rowHeight + bandHeight * ResourceConstants.ReadDouble(114012)) + rowHeight / ResourceConstants.ReadDouble(114020) + bandHeight), ResourceConstants.ReadDouble(114028)));
									DBText bandHeader = DbTextFactory.Create2();
									DbTextJustifySetter.SetJustify(bandHeader, (AttachmentPoint)ResourceConstants.ReadInt32(114036));
									DbTextPositionSetter.SetPosition(bandHeader, start);
									TextAlignmentPointSetter.SetAlignmentPoint(bandHeader, start);
									DbTextHeightColorSetter.SetHeight(bandHeader, ProfileHHeaderTextHeightReader.GetValue(ProfileStyleGetter.GetStyle(profile)));
									TextRotationSetter.SetRotation(bandHeader, ResourceConstants.ReadDouble(114040));
									DbTextStringSetter.SetTextString(bandHeader, ChainageBandHeaderGetter.GetText(ProfileStyleGetter.GetStyle(profile)));
									EntityLayerSetter.SetLayer(bandHeader, ProfileChainageLabelLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
									DbTextStyleIdSetter.SetTextStyle(bandHeader, CYLAVIO.Settings.TextStyleIds.Profile_TS_HEADER_id);
									BlockRecordEntityAppender.AppendEntity(block, bandHeader);
									EntityAdder.AddToTransaction(transaction, bandHeader, ResourceConstants.ReadInt32(114048) != 0);
									DbTextAlignmentAdjuster.AdjustAlignment(bandHeader, database);
									try
									{
										// GetExtents can throw Teigha.Runtime.Exception, for
										// example on text with no computable extents. It is caught
										// and ignored, so the header is kept and only its extent
										// entry is skipped.
										Extents3d extents = EntityExtentsReader.GetExtents(bandHeader);
										// The minimum point is read despite the variable's name,
										// so the header's left edge X goes into labelExtents.
										Point3d maxPoint = ExtentsMinPointReader.GetMinPoint(ref extents);
										LabelExtentValueAppender.Add(labelExtents, Point3dPlanarCoordinateReader.GetX(ref maxPoint));
									}
									catch (Teigha.Runtime.Exception)
									{
									}
								}
							}
						}

						if (ProfileElevationLabelVisibilityReader.IsEnabled(ProfileStyleGetter.GetStyle(profile)))
						{
							// The elevation band is laid out like the chainage band, but uses the
							// elevation label index and its own layer and header text.
							int rows = ProfileElevationLabelIndexReader.GetElevationLabelIndex(ProfileStyleGetter.GetStyle(profile)) + ResourceConstants.ReadInt32(114052);
							double offset = rows * rowHeight + rows * bandHeight + (rows - ResourceConstants.ReadInt32(114056)) * bandHeight;
							if (labelPairs != null)
							{
								List<LabelPair>.Enumerator pairEnumerator = LabelPairEnumeratorGetter.GetEnumerator(labelPairs);
								try
								{
									while (LabelPairEnumeratorAdvancer.MoveNext(ref pairEnumerator))
									{
										LabelPair pair = LabelPairEnumeratorReader.GetCurrent(ref pairEnumerator);
										start = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d((LabelPairRdGetter.GetValue(pair) - ProfileStartChainageReader.GetValue(profile) + leftMargin) * horizontalScale, -offset, ResourceConstants.ReadDouble(114060)));
										end = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d((LabelPairRdGetter.GetValue(pair) - ProfileStartChainageReader.GetValue(profile) + leftMargin) * horizontalScale, -(bandHeight + offset), ResourceConstants.ReadDouble(114068)));
										Line bandLine = Point3dLineFactory.CreateLine(start, end);
										EntityLayerSetter.SetLayer(bandLine, ProfileHGridLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
										BlockRecordEntityAppender.AppendEntity(block, bandLine);
										EntityAdder.AddToTransaction(transaction, bandLine, ResourceConstants.ReadInt32(114076) != 0);
										DBText bandText = DbTextFactory.Create2();
										DbTextJustifySetter.SetJustify(bandText, (AttachmentPoint)ResourceConstants.ReadInt32(114080));
										DbTextPositionSetter.SetPosition(bandText, start);
										TextAlignmentPointSetter.SetAlignmentPoint(bandText, start);
										DbTextHeightColorSetter.SetHeight(bandText, ProfileHLabelTextHeightReader.GetValue(ProfileStyleGetter.GetStyle(profile)));
										TextRotationSetter.SetRotation(bandText, ResourceConstants.ReadDouble(114084));
										// The text shows the pair's elevation value, formatted
										// with the shared decimals format.
										value = LabelPairElevationGetter.GetValue(pair);
										DbTextStringSetter.SetTextString(bandText, DoubleToTextFormatter.Format(ref value, valueFormat));
										EntityLayerSetter.SetLayer(bandText, ProfileElevationLabelLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
										DbTextStyleIdSetter.SetTextStyle(bandText, CYLAVIO.Settings.TextStyleIds.Profile_TS_HLABEL_id);
										BlockRecordEntityAppender.AppendEntity(block, bandText);
										EntityAdder.AddToTransaction(transaction, bandText, ResourceConstants.ReadInt32(114092) != 0);
										DbTextAlignmentAdjuster.AdjustAlignment(bandText, database);
									}
								}
								finally
								{
									pairEnumerator.Dispose();
								}
							}
							// The border and the header below are drawn whether or not LabelPairs
							// is null.
							start = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(ResourceConstants.ReadDouble(114096), -(bandHeight + offset), ResourceConstants.ReadDouble(114104)));
							end = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(width, -(bandHeight + offset), ResourceConstants.ReadDouble(114112)));
							Line bandBorder = Point3dLineFactory.CreateLine(start, end);
							EntityLayerSetter.SetLayer(bandBorder, ProfileBorderLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
							BlockRecordEntityAppender.AppendEntity(block, bandBorder);
							EntityAdder.AddToTransaction(transaction, bandBorder, ResourceConstants.ReadInt32(114120) != 0);
							if (ProfileHeaderVisibilityReader.IsEnabled(ProfileStyleGetter.GetStyle(profile)))
							{
								start = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(-AxisOffsetHolder.GetValue(ProfileStyleGetter.GetStyle(profile)), -((rows - ResourceConstants.ReadInt32(114124)) * (rowHeight + bandHeight * ResourceConstants.ReadDouble(114128)) + rowHeight / ResourceConstants.ReadDouble(114136) + bandHeight), ResourceConstants.ReadDouble(114144)));
								DBText bandHeader = DbTextFactory.Create2();
								DbTextJustifySetter.SetJustify(bandHeader, (AttachmentPoint)ResourceConstants.ReadInt32(114152));
								DbTextPositionSetter.SetPosition(bandHeader, start);
								TextAlignmentPointSetter.SetAlignmentPoint(bandHeader, start);
								DbTextHeightColorSetter.SetHeight(bandHeader, ProfileHHeaderTextHeightReader.GetValue(ProfileStyleGetter.GetStyle(profile)));
								TextRotationSetter.SetRotation(bandHeader, ResourceConstants.ReadDouble(114156));
								DbTextStringSetter.SetTextString(bandHeader, ElevationBandHeaderGetter.GetText(ProfileStyleGetter.GetStyle(profile)));
								EntityLayerSetter.SetLayer(bandHeader, ProfileElevationLabelLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
								DbTextStyleIdSetter.SetTextStyle(bandHeader, CYLAVIO.Settings.TextStyleIds.Profile_TS_HEADER_id);
								BlockRecordEntityAppender.AppendEntity(block, bandHeader);
								EntityAdder.AddToTransaction(transaction, bandHeader, ResourceConstants.ReadInt32(114164) != 0);
								DbTextAlignmentAdjuster.AdjustAlignment(bandHeader, database);
								try
								{
									// The header's extents are read as in the chainage band;
									// failures are ignored, and success appends the left edge X.
									Extents3d extents = EntityExtentsReader.GetExtents(bandHeader);
									Point3d maxPoint = ExtentsMinPointReader.GetMinPoint(ref extents);
									LabelExtentValueAppender.Add(labelExtents, Point3dPlanarCoordinateReader.GetX(ref maxPoint));
								}
								catch (Teigha.Runtime.Exception)
								{
								}
							}
						}

						if (ProfileIntDistVisibilityReader.IsEnabled(ProfileStyleGetter.GetStyle(profile)))
						{
							// These pairs come from ProfileIntDistPairsGetter, not from
							// LabelPairs, and are not checked for null before the enumerator is
							// taken.
							List<LabelPair> thirdPairs = ProfileIntDistPairsGetter.GetLabelPairs(profile);
							// bandHeight is read again from the same reader used at the start of
							// the method.
							bandHeight = ProfileHTickSizeReader.GetValue(ProfileStyleGetter.GetStyle(profile));
							// rows here comes from ProfileStyleSlopeIndexReader. Above a constant
							// threshold, the offset stacks fixed multiples of rowHeight and
							// bandHeight, then the remaining rows plus one bandHeight; otherwise
							// it is just rows * rowHeight.
							int rows = ProfileStyleSlopeIndexReader.GetSlopeLabelIndex(ProfileStyleGetter.GetStyle(profile)) + ResourceConstants.ReadInt32(114168);
							double offset = rows > ResourceConstants.ReadInt32(114172) ? ResourceConstants.ReadDouble(114176) * rowHeight + ResourceConstants.ReadDouble(114184) * bandHeight + ResourceConstants.ReadDouble(114192) * bandHeight + (rows - ResourceConstants.ReadInt32(114200)) * rowHeight + bandHeight : rows * rowHeight;
							List<LabelPair>.Enumerator pairEnumerator = LabelPairEnumeratorGetter.GetEnumerator(thirdPairs);
							try
							{
								while (LabelPairEnumeratorAdvancer.MoveNext(ref pairEnumerator))
								{
									LabelPair pair = LabelPairEnumeratorReader.GetCurrent(ref pairEnumerator);
									// X is (Rd + leftMargin) * horizontalScale, with no
									// start-chainage term. The text is anchored at end, which lies
									// between the row's top and bottom.
									start = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d((LabelPairRdGetter.GetValue(pair) + leftMargin) * horizontalScale, -(offset - rowHeight), ResourceConstants.ReadDouble(114204)));
									end = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d((LabelPairRdGetter.GetValue(pair) + leftMargin) * horizontalScale, -(offset - rowHeight / ResourceConstants.ReadDouble(114212)), ResourceConstants.ReadDouble(114220)));
									DBText bandText = DbTextFactory.Create2();
									DbTextJustifySetter.SetJustify(bandText, (AttachmentPoint)ResourceConstants.ReadInt32(114228));
									DbTextPositionSetter.SetPosition(bandText, end);
									TextAlignmentPointSetter.SetAlignmentPoint(bandText, end);
									DbTextHeightColorSetter.SetHeight(bandText, IntervalDistanceLabelHeightGetter.GetValue(ProfileStyleGetter.GetStyle(profile)));
									TextRotationSetter.SetRotation(bandText, ResourceConstants.ReadDouble(114232));
									value = LabelPairElevationGetter.GetValue(pair);
									DbTextStringSetter.SetTextString(bandText, DoubleToTextFormatter.Format(ref value, valueFormat));
									EntityLayerSetter.SetLayer(bandText, ProfileIntDistLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
									BlockRecordEntityAppender.AppendEntity(block, bandText);
									EntityAdder.AddToTransaction(transaction, bandText, ResourceConstants.ReadInt32(114240) != 0);
									DbTextAlignmentAdjuster.AdjustAlignment(bandText, database);
								}
							}
							finally
							{
								pairEnumerator.Dispose();
							}
							// The border lies at -offset from a constant X to width.
							start = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(ResourceConstants.ReadDouble(114244), -offset, ResourceConstants.ReadDouble(114252)));
							end = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(width, -offset, ResourceConstants.ReadDouble(114260)));
							Line bandBorder = Point3dLineFactory.CreateLine(start, end);
							EntityLayerSetter.SetLayer(bandBorder, ProfileBorderLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
							BlockRecordEntityAppender.AppendEntity(block, bandBorder);
							EntityAdder.AddToTransaction(transaction, bandBorder, ResourceConstants.ReadInt32(114268) != 0);
							if (ProfileHeaderVisibilityReader.IsEnabled(ProfileStyleGetter.GetStyle(profile)))
							{
								// The header is placed left of the axis by a fraction of
								// rowHeight, at -(rows * rowHeight).
								start = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(-rowHeight / ResourceConstants.ReadDouble(114272), -(rows * rowHeight), ResourceConstants.ReadDouble(114280)));
								DBText bandHeader = DbTextFactory.Create2();
								DbTextJustifySetter.SetJustify(bandHeader, (AttachmentPoint)ResourceConstants.ReadInt32(114288));
								DbTextPositionSetter.SetPosition(bandHeader, start);
								TextAlignmentPointSetter.SetAlignmentPoint(bandHeader, start);
								DbTextHeightColorSetter.SetHeight(bandHeader, ProfileHHeaderTextHeightReader.GetValue(ProfileStyleGetter.GetStyle(profile)));
								TextRotationSetter.SetRotation(bandHeader, ResourceConstants.ReadDouble(114292));
								DbTextStringSetter.SetTextString(bandHeader, ProfileChainageHeaderReader.GetText(ProfileStyleGetter.GetStyle(profile)));
								EntityLayerSetter.SetLayer(bandHeader, ProfileChainageLabelLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
								BlockRecordEntityAppender.AppendEntity(block, bandHeader);
								EntityAdder.AddToTransaction(transaction, bandHeader, ResourceConstants.ReadInt32(114300) != 0);
								DbTextAlignmentAdjuster.AdjustAlignment(bandHeader, database);
							}
						}

						if (ProfileSlopeDisplayChecker.IsEnabled(ProfileStyleGetter.GetStyle(profile)))
						{
							// The slope band is laid out like the interval-distance band, but its
							// pairs come from ProfileLabelPairsReader and its row index from
							// ProfileSlopeLabelIndexReader.
							List<LabelPair> fourthPairs = ProfileLabelPairsReader.GetLabelPairs(profile);
							bandHeight = ProfileHTickSizeReader.GetValue(ProfileStyleGetter.GetStyle(profile));
							int rows = ProfileSlopeLabelIndexReader.GetSlopeLabelIndex(ProfileStyleGetter.GetStyle(profile)) + ResourceConstants.ReadInt32(114304);
							double offset = rows > ResourceConstants.ReadInt32(114308) ? ResourceConstants.ReadDouble(114312) * rowHeight + ResourceConstants.ReadDouble(114320) * bandHeight + ResourceConstants.ReadDouble(114328) * bandHeight + (rows - ResourceConstants.ReadInt32(114336)) * rowHeight + bandHeight : rows * rowHeight;
							List<LabelPair>.Enumerator pairEnumerator = LabelPairEnumeratorGetter.GetEnumerator(fourthPairs);
							try
							{
								while (LabelPairEnumeratorAdvancer.MoveNext(ref pairEnumerator))
								{
									LabelPair pair = LabelPairEnumeratorReader.GetCurrent(ref pairEnumerator);
									start = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d((LabelPairRdGetter.GetValue(pair) + leftMargin) * horizontalScale, -(offset - rowHeight / ResourceConstants.ReadDouble(114340)), ResourceConstants.ReadDouble(114348)));
									end = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d((LabelPairRdGetter.GetValue(pair) + leftMargin) * horizontalScale, -(offset - rowHeight / ResourceConstants.ReadDouble(114356)), ResourceConstants.ReadDouble(114364)));
									DBText bandText = DbTextFactory.Create2();
									DbTextJustifySetter.SetJustify(bandText, (AttachmentPoint)ResourceConstants.ReadInt32(114372));
									DbTextPositionSetter.SetPosition(bandText, end);
									TextAlignmentPointSetter.SetAlignmentPoint(bandText, end);
									DbTextHeightColorSetter.SetHeight(bandText, ProfileSlopeTextHeightReader.GetValue(ProfileStyleGetter.GetStyle(profile)));
									// Each label picks one of two rotation constants, depending on
									// whether its value exceeds a third constant.
									TextRotationSetter.SetRotation(bandText, LabelPairElevationGetter.GetValue(pair) > ResourceConstants.ReadDouble(114376) ? ResourceConstants.ReadDouble(114392) : ResourceConstants.ReadDouble(114384));
									value = LabelPairElevationGetter.GetValue(pair);
									// The formatted value is joined with an interned suffix to
									// make the label text.
									DbTextStringSetter.SetTextString(bandText, SingletonHolder11812.CreateString(DoubleToTextFormatter.Format(ref value, valueFormat), StringTable.ReadInternedString(151069)));
									EntityLayerSetter.SetLayer(bandText, ProfileSlopeLabelLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
									BlockRecordEntityAppender.AppendEntity(block, bandText);
									EntityAdder.AddToTransaction(transaction, bandText, ResourceConstants.ReadInt32(114400) != 0);
									DbTextAlignmentAdjuster.AdjustAlignment(bandText, database);
								}
							}
							finally
							{
								pairEnumerator.Dispose();
							}
							start = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(ResourceConstants.ReadDouble(114404), -offset, ResourceConstants.ReadDouble(114412)));
							end = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(width, -offset, ResourceConstants.ReadDouble(114420)));
							Line bandBorder = Point3dLineFactory.CreateLine(start, end);
							EntityLayerSetter.SetLayer(bandBorder, ProfileBorderLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
							BlockRecordEntityAppender.AppendEntity(block, bandBorder);
							EntityAdder.AddToTransaction(transaction, bandBorder, ResourceConstants.ReadInt32(114428) != 0);
							if (ProfileHeaderVisibilityReader.IsEnabled(ProfileStyleGetter.GetStyle(profile)))
							{
								start = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(-rowHeight / ResourceConstants.ReadDouble(114432), -(rows * rowHeight), ResourceConstants.ReadDouble(114440)));
								DBText bandHeader = DbTextFactory.Create2();
								DbTextJustifySetter.SetJustify(bandHeader, (AttachmentPoint)ResourceConstants.ReadInt32(114448));
								DbTextPositionSetter.SetPosition(bandHeader, start);
								TextAlignmentPointSetter.SetAlignmentPoint(bandHeader, start);
								DbTextHeightColorSetter.SetHeight(bandHeader, ProfileHHeaderTextHeightReader.GetValue(ProfileStyleGetter.GetStyle(profile)));
								TextRotationSetter.SetRotation(bandHeader, ResourceConstants.ReadDouble(114452));
								DbTextStringSetter.SetTextString(bandHeader, ProfileSlopeHeaderReader.GetText(ProfileStyleGetter.GetStyle(profile)));
								EntityLayerSetter.SetLayer(bandHeader, ProfileChainageLabelLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
								BlockRecordEntityAppender.AppendEntity(block, bandHeader);
								EntityAdder.AddToTransaction(transaction, bandHeader, ResourceConstants.ReadInt32(114460) != 0);
								DbTextAlignmentAdjuster.AdjustAlignment(bandHeader, database);
							}
						}
					}

					// Band frame
					double bandsDepth = ResourceConstants.ReadDouble(114464);
					// Unlike the branch choice above, this check uses the flag directly.
					// bandsDepth is the total depth of the bands below y = 0 that the frame lines
					// reach.
					if (ProfileDataTableFlagReader.IsEnabled(ProfileStyleGetter.GetStyle(profile)))
					{
						// axisX is the first recorded extent less the band header text height. For
						// example, -12 and 2.5 give -14.5.
						double axisX = ListFirstValue.Evaluate(labelExtents) - ProfileHHeaderTextHeightReader.GetValue(ProfileStyleGetter.GetStyle(profile));
						// The base depth is rowHeight and tick size, each scaled by a constant.
						// The interval-distance and slope rows each add one rowHeight when
						// enabled.
						bandsDepth = ProfileRowHeightReader.GetValue(ProfileStyleGetter.GetStyle(profile)) * ResourceConstants.ReadDouble(114472) + ProfileHTickSizeReader.GetValue(ProfileStyleGetter.GetStyle(profile)) * ResourceConstants.ReadDouble(114480);
						if (ProfileIntDistVisibilityReader.IsEnabled(ProfileStyleGetter.GetStyle(profile)))
						{
							bandsDepth += ProfileRowHeightReader.GetValue(ProfileStyleGetter.GetStyle(profile));
						}
						if (ProfileSlopeDisplayChecker.IsEnabled(ProfileStyleGetter.GetStyle(profile)))
						{
							bandsDepth += ProfileRowHeightReader.GetValue(ProfileStyleGetter.GetStyle(profile));
						}
						// Two verticals at a constant X and at width run down to -bandsDepth.
						start = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(ResourceConstants.ReadDouble(114488), ResourceConstants.ReadDouble(114496), ResourceConstants.ReadDouble(114504)));
						end = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(ResourceConstants.ReadDouble(114512), -bandsDepth, ResourceConstants.ReadDouble(114520)));
						Line frameLine = Point3dLineFactory.CreateLine(start, end);
						EntityLayerSetter.SetLayer(frameLine, ProfileBorderLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
						BlockRecordEntityAppender.AppendEntity(block, frameLine);
						EntityAdder.AddToTransaction(transaction, frameLine, ResourceConstants.ReadInt32(114528) != 0);

						start = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(width, ResourceConstants.ReadDouble(114532), ResourceConstants.ReadDouble(114540)));
						end = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(width, -bandsDepth, ResourceConstants.ReadDouble(114548)));
						frameLine = Point3dLineFactory.CreateLine(start, end);
						EntityLayerSetter.SetLayer(frameLine, ProfileBorderLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
						BlockRecordEntityAppender.AppendEntity(block, frameLine);
						EntityAdder.AddToTransaction(transaction, frameLine, ResourceConstants.ReadInt32(114556) != 0);

						// The left edge at axisX spans from the frame top to the band bottom.
						start = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(axisX, height, ResourceConstants.ReadDouble(114560)));
						end = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(axisX, -bandsDepth, ResourceConstants.ReadDouble(114568)));
						frameLine = Point3dLineFactory.CreateLine(start, end);
						EntityLayerSetter.SetLayer(frameLine, ProfileBorderLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
						BlockRecordEntityAppender.AppendEntity(block, frameLine);
						EntityAdder.AddToTransaction(transaction, frameLine, ResourceConstants.ReadInt32(114576) != 0);

						// The top edge from axisX and the line at constant height from axisX
						// enclose the area holding the elevation labels and the header.
						start = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(axisX, height, ResourceConstants.ReadDouble(114580)));
						end = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(ResourceConstants.ReadDouble(114588), height, ResourceConstants.ReadDouble(114596)));
						frameLine = Point3dLineFactory.CreateLine(start, end);
						EntityLayerSetter.SetLayer(frameLine, ProfileBorderLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
						BlockRecordEntityAppender.AppendEntity(block, frameLine);
						EntityAdder.AddToTransaction(transaction, frameLine, ResourceConstants.ReadInt32(114604) != 0);

						start = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(axisX, ResourceConstants.ReadDouble(114608), ResourceConstants.ReadDouble(114616)));
						end = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(ResourceConstants.ReadDouble(114624), ResourceConstants.ReadDouble(114632), ResourceConstants.ReadDouble(114640)));
						frameLine = Point3dLineFactory.CreateLine(start, end);
						EntityLayerSetter.SetLayer(frameLine, ProfileBorderLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
						BlockRecordEntityAppender.AppendEntity(block, frameLine);
						EntityAdder.AddToTransaction(transaction, frameLine, ResourceConstants.ReadInt32(114648) != 0);

						// The bottom edge from axisX closes the band frame at -bandsDepth.
						start = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(axisX, -bandsDepth, ResourceConstants.ReadDouble(114652)));
						end = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(ResourceConstants.ReadDouble(114660), -bandsDepth, ResourceConstants.ReadDouble(114668)));
						frameLine = Point3dLineFactory.CreateLine(start, end);
						EntityLayerSetter.SetLayer(frameLine, ProfileBorderLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
						BlockRecordEntityAppender.AppendEntity(block, frameLine);
						EntityAdder.AddToTransaction(transaction, frameLine, ResourceConstants.ReadInt32(114676) != 0);

						// This line runs at a fraction of bandsDepth (bandsDepth divided by a
						// constant) from a constant X to axisX.
						start = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(ResourceConstants.ReadDouble(114680), -bandsDepth / ResourceConstants.ReadDouble(114688), ResourceConstants.ReadDouble(114696)));
						end = Point3dVectorAdder.Add(OriginMappingAndClockFactory.GetOrigin(), new Vector3d(axisX, -bandsDepth / ResourceConstants.ReadDouble(114704), ResourceConstants.ReadDouble(114712)));
						frameLine = Point3dLineFactory.CreateLine(start, end);
						EntityLayerSetter.SetLayer(frameLine, ProfileBorderLayerReader.GetLayerName(ProfileStyleGetter.GetStyle(profile)));
						BlockRecordEntityAppender.AppendEntity(block, frameLine);
						EntityAdder.AddToTransaction(transaction, frameLine, ResourceConstants.ReadInt32(114720) != 0);
					}

					// Block reference with profile data
					BlockReference reference = BlockReferenceCreator.CreateReference(OriginMappingAndClockFactory.GetOrigin(), blockId);
					EntityMatrixTransformer.Transform(reference, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(insertionPoint, OriginMappingAndClockFactory.GetOrigin())));
					BlockRecordEntityAppender.AppendEntity(modelSpace, reference);
					EntityAdder.AddToTransaction(transaction, reference, ResourceConstants.ReadInt32(114724) != 0);
					// The reference has already been appended and added to the transaction, so its
					// ObjectId is a database id when the style data is saved against it.
					ProfileStyleExtensionWriter.Save(DbObjectIdReader.GetObjectId(reference), ProfileStyleGetter.GetStyle(profile));
					// The first xdata value is the application name, followed by the profile name,
					// start Rd, baseElevation and start chainage in that order. Code that reads
					// this xdata must use the same order and type codes.
					ResultBuffer xdata = ResultBufferFactory.Create();
					ResultBufferValueAdder.Add(xdata, new TypedValue(ResourceConstants.ReadInt32(114728), CYLAVIO.Settings.XdataApps.xdataXLSECapp));
					ResultBufferValueAdder.Add(xdata, new TypedValue(ResourceConstants.ReadInt32(114732), ProfileNameGetter.GetName(profile)));
					value = ProfileStartRdReader.GetValue(profile);
					ResultBufferValueAdder.Add(xdata, new TypedValue(ResourceConstants.ReadInt32(114736), DoubleBoxer.ToValue(ref value)));
					// baseElevation is boxed by ref directly, since it is not needed after this
					// point.
					ResultBufferValueAdder.Add(xdata, new TypedValue(ResourceConstants.ReadInt32(114740), DoubleBoxer.ToValue(ref baseElevation)));
					value = ProfileStartChainageReader.GetValue(profile);
					ResultBufferValueAdder.Add(xdata, new TypedValue(ResourceConstants.ReadInt32(114744), DoubleBoxer.ToValue(ref value)));
					DbObjectXDataSetter.SetXData(reference, xdata);
					// Commit is the last step, so every entity and the xdata are saved together or
					// not at all.
					TransactionCommitter.Commit(transaction);
				}
				finally
				{
					// Disposing the transaction here ends it on every path, and discards the
					// changes if the commit was not reached.
					if (transaction != null) ResourceDisposeInvoker.Dispose2(transaction);
				}
			}
			finally
			{
				// The lock is released last, after the transaction is disposed.
				if (documentLock != null) ResourceDisposeInvoker.Dispose2(documentLock);
			}
		}
	}
}
