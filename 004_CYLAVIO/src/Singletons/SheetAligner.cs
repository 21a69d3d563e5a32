/*
 * Lays out map sheets along a polyline and keeps them in the drawing. AlignSheets reads sizes,
 * scale, label and path from the view model, erases the frames of an earlier run of the same
 * atlas, then calls SplitAlongPolyline, which walks the path and builds a rectangular frame around
 * a straight chord for each sheet. Each frame is then drawn as a polyline with a sheet number
 * text, both carrying the same xdata. BuildSheetOutlines gives a preview set made of a selected
 * sheet and the sheets near it, NumberSheets renumbers a list, and RemoveMatchingLayouts with
 * ReadLayoutTag finds and deletes layouts whose xdata names an atlas.
 */
namespace Singletons {
	internal partial class SheetAligner {
		public SheetAligner() {
		}
		/// <summary>
		/// Draws every sheet of one align atlas into model space. The split into sheets runs first
		/// in its own transaction; drawing then happens in a second transaction that is committed
		/// once, after all sheets are added.
		/// </summary>
		public static void AlignSheets(CYLAVIO.ViewModels.Cartography_VMs.DdAlignVM alignVm) {
			LanlaZa.ApplicationServices.Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Teigha.DatabaseServices.Database database = DocumentDatabaseGetter.GetDatabase(document);
			LanlaZa.EditorInput.Editor editor = SingletonHolder1052.GetEditor(document);
			double width = DdAlignWidthReader.GetWidth(alignVm);
			double height = DdAlignHeightGetter.GetHeight(alignVm);
			double scale = DdAlignScaleReader.GetScale(alignVm);
			string label = AlignmentLabelReader.GetLabel(alignVm);
			Teigha.DatabaseServices.ObjectId pathId = AlignmentPolylineIdReader.GetPolylineId(alignVm);
			double overlap = ResourceConstants.ReadDouble(89636);
			// The unit factor is a resource constant divided by the scale, so each frame size
			// equals the view-model size times the scale over that constant; doubling the scale
			// doubles both frameLength and frameWidth.
			double unitFactor = ResourceConstants.ReadDouble(89644) / scale;
			// Height becomes the length along the path and width the size across it, matching the
			// argument order SplitAlongPolyline expects.
			double frameLength = height / unitFactor;
			double frameWidth = width / unitFactor;
			// Runs before the split and before any drawing, so the erase only sees frames that
			// already carry this atlas name.
			RemovePreviousSheets(AlignAtlasNameReader.GetName(alignVm));
			// Outlines go on a layer named from an interned prefix plus the atlas name, so each
			// atlas gets its own layer; the number texts go on the shared sheets layer instead.
			string layerName = SingletonHolder11812.CreateString(StringTable.ReadInternedString(134020), AlignAtlasNameReader.GetName(alignVm));
			Teigha.DatabaseServices.ObjectId layerId = ColoredLayerCreator.EnsureLayer(database, layerName, ResourceConstants.ReadInt32(89652) != 0, DdAlignColorGetter.GetColor(alignVm));
			// SplitAlongPolyline opens, commits and disposes its own transaction before the
			// drawing transaction below is started.
			System.Collections.Generic.List<CYLAVIO.Models.Carto.CartoAlignSheet> sheets = SplitAlongPolyline(pathId, frameWidth, frameLength, overlap);
			Teigha.DatabaseServices.Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
			try {
				Teigha.DatabaseServices.BlockTable blockTable = TransactionObjectOpener.GetObject(transaction, BlockTableIdGetter.GetBlockTableId(database), (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(89656)) as Teigha.DatabaseServices.BlockTable;
				Teigha.DatabaseServices.BlockTableRecord modelSpace = TransactionObjectOpener.GetObject(transaction, SymbolTableRecordIdGetter.GetBlockRecordId(blockTable, Teigha.DatabaseServices.BlockTableRecord.ModelSpace), (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(89660)) as Teigha.DatabaseServices.BlockTableRecord;
				System.Collections.Generic.List<CYLAVIO.Models.Carto.CartoAlignSheet>.Enumerator sheetEnumerator = CartoSheetEnumeratorGetter.GetEnumerator(sheets);
				try {
					while(CartoSheetEnumeratorAdvancer.MoveNext(ref sheetEnumerator)) {
						CYLAVIO.Models.Carto.CartoAlignSheet sheet = SheetEnumeratorAccess.GetCurrent(ref sheetEnumerator);
						// A new polyline is built from each sheet's outline points; the sheet
						// object itself is not added to the drawing.
						Teigha.DatabaseServices.Polyline outline = PointsToClosablePolylineConverter.ToPolyline(AlignSheetOutlineGetter.GetOutline(sheet), ResourceConstants.ReadInt32(89664) != 0);
						try {
							// Colour, append and transaction registration happen before the layer
							// and xdata are set on the outline.
							EntityColorSetter.SetColor(outline, DdAlignColorGetter.GetColor(alignVm));
							BlockRecordEntityAppender.AppendEntity(modelSpace, outline);
							EntityAdder.AddToTransaction(transaction, outline, ResourceConstants.ReadInt32(89668) != 0);
							EntityLayerSetter.SetLayer(outline, layerName);
							// The buffer holds, in this order, the align atlas application name,
							// the atlas name, the view-model setting and the label.
							Teigha.DatabaseServices.ResultBuffer buffer = ResultBufferFactory.CreateBuffer();
							ResultBufferValueAdder.Add(buffer, new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(89672), CYLAVIO.Settings.XdataApps.AlignAtlasAppName));
							ResultBufferValueAdder.Add(buffer, new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(89676), AlignAtlasNameReader.GetName(alignVm)));
							ResultBufferValueAdder.Add(buffer, new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(89680), DdAlignSettingReader.GetSetting(alignVm)));
							ResultBufferValueAdder.Add(buffer, new Teigha.DatabaseServices.TypedValue(ResourceConstants.ReadInt32(89684), AlignmentLabelReader.GetLabel(alignVm)));
							Teigha.DatabaseServices.ResultBuffer xdata = buffer;
							// The same buffer instance is attached to the outline here and to the
							// number text further down.
							DbObjectXDataSetter.SetXData(outline, xdata);
							Teigha.DatabaseServices.DBText numberText = DbTextFactory.Create2();
							Teigha.DatabaseServices.DBText textTarget = numberText;
							int number = SheetNumberAccess.GetNumber(sheet);
							DbTextStringSetter.SetText(textTarget, IntegerToStringConverter.ToText(ref number));
							EntityColorSetter.SetColor(numberText, DdAlignColorGetter.GetColor(alignVm));
							TextAlignmentPointSetter.SetAlignmentPoint(numberText, AlignSheetCenterReader.GetCenter(sheet));
							// Text height is the sheet size divided by a resource constant, so
							// larger sheets get proportionally larger numbers.
							DbTextHeightColorSetter.SetHeight(numberText, AlignSheetHeightReader.GetSize(sheet) / ResourceConstants.ReadDouble(89688));
							EntityLayerSetter.SetLayer(numberText, CYLAVIO.Settings.Layers.SheetsLayer);
							DbTextStyleIdSetter.SetTextStyle(numberText, CYLAVIO.Settings.TextStyleIds.SHEETNUM_TS_Id);
							DbObjectXDataSetter.SetXData(numberText, xdata);
							Teigha.DatabaseServices.ObjectId textId = BlockRecordEntityAppender.AppendEntity(modelSpace, numberText);
							EntityAdder.AddToTransaction(transaction, numberText, ResourceConstants.ReadInt32(89696) != 0);
							// Alignment is adjusted only after the text has been appended to model
							// space and added to the transaction, with the database passed in.
							DbTextAlignmentAdjuster.AdjustAlignment(numberText, database);
						} finally {
							// Each outline is disposed at the end of its own iteration, whether or
							// not the body throws.
							if(outline != null) {
								ResourceDisposeInvoker.Dispose2(outline);
							}
						}
					}
				} finally {
					sheetEnumerator.Dispose();
				}
				// An exception in the loop skips this commit; the finally below still disposes the
				// transaction.
				TransactionCommitter.Commit(transaction);
			} finally {
				if(transaction != null) ResourceDisposeInvoker.Dispose2(transaction);
			}
			// Written after the drawing transaction is disposed; the second interned string is the
			// same one RemoveMatchingLayouts uses as the layout to switch to.
			HostSystemVariableWriter.SetSystemVariable(StringTable.ReadInternedString(118976), StringTable.ReadInternedString(24217));
		}
		/// <summary>
		/// Builds throw-away entities for a preview: a clone of the selected sheet's outline with
		/// its number label, then a clone and label for each other sheet whose outline intersects a
		/// rectangle grown from the selected sheet's extents. The caller receives clones; every
		/// temporary polyline built here is disposed before returning.
		/// </summary>
		public static System.Collections.Generic.List<Teigha.DatabaseServices.Entity> BuildSheetOutlines(System.Collections.Generic.List<CYLAVIO.Models.Carto.CartoAlignSheet> allSheets, CYLAVIO.Models.Carto.CartoAlignSheet selectedSheet) {
			Teigha.Geometry.Matrix3d ucs = CurrentUcsMatrixGetter.GetUcs(SingletonHolder1052.GetEditor(SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication())));
			System.Collections.Generic.List<Teigha.DatabaseServices.Entity> entities = EntityListFactory.CreateEntityList();
			System.Collections.Generic.List<CYLAVIO.Models.Carto.CartoAlignSheet> source = allSheets;
			System.Collections.Generic.List<CYLAVIO.Models.Carto.CartoAlignSheet> excluded = AlignSheetListFactory.CreateSheetList();
			SheetListAccess.Add(excluded, selectedSheet);
			// Except compares with default equality and yields distinct elements, so the selected
			// sheet and any repeats of a sheet in allSheets appear at most once in others.
			System.Collections.Generic.List<CYLAVIO.Models.Carto.CartoAlignSheet> others = System.Linq.Enumerable.ToList<CYLAVIO.Models.Carto.CartoAlignSheet>(System.Linq.Enumerable.Except<CYLAVIO.Models.Carto.CartoAlignSheet>(source, excluded));
			// Temporary outline used only for measuring and cloning; it is disposed in the outer
			// finally.
			Teigha.DatabaseServices.Polyline selectedOutline = PointsToClosablePolylineConverter.ToPolyline(AlignSheetOutlineGetter.GetOutline(selectedSheet), ResourceConstants.ReadInt32(89700) != 0);
			try {
				Teigha.DatabaseServices.Extents3d extents = EntityExtentsReader.GetExtents(selectedOutline);
				double sizeX, sizeY, offsetDistance;
				Teigha.DatabaseServices.DBObjectCollection offsetCurves;
				Teigha.DatabaseServices.Polyline searchFrame;
				Teigha.Geometry.Point3d center;
				Teigha.DatabaseServices.DBText label;
				Teigha.Geometry.Point3d point = ExtentsMinPointReader.GetMinPoint(ref extents);
				double maxX = Point3dPlanarCoordinateReader.GetX(ref point);
				point = ExtentsMaxPointReader.GetMaxPoint(ref extents);
				// Width and height are absolute differences of the extents' corner coordinates;
				// extents from (0,0) to (200,100) give sizeX 200 and sizeY 100.
				sizeX = AbsoluteValueCalculator.Abs(maxX - Point3dPlanarCoordinateReader.GetX(ref point));
				point = ExtentsMinPointReader.GetMinPoint(ref extents);
				double maxY = Point3dYReader.GetY(ref point);
				point = ExtentsMaxPointReader.GetMaxPoint(ref extents);
				sizeY = AbsoluteValueCalculator.Abs(maxY - Point3dYReader.GetY(ref point));
				double smallerSize;
				// Picks the smaller of the two sizes, taking sizeY on a tie; with the sizes above
				// the offset distance is 100.
				if(!(sizeX < sizeY)) {
					smallerSize = sizeY;
				} else
					smallerSize = sizeX;
				offsetDistance = smallerSize;
				offsetCurves = CurveOffsetBuilder.GetOffsetCurves(selectedOutline, -offsetDistance);
				// The search rectangle is the extents grown by each size times its own resource
				// constant, so the margin scales with the sheet in each direction separately.
				searchFrame = ExtendedRectangleBuilder.CreateRectangle(extents, sizeX * ResourceConstants.ReadDouble(89704), sizeY * ResourceConstants.ReadDouble(89712));
				// A clone goes into the list because selectedOutline itself is disposed at the end
				// of the method.
				EntityListAdder.AddEntity(entities, DbObjectCloner.Clone(selectedOutline) as Teigha.DatabaseServices.Polyline);
				center = PolylineReferencePointGetter.GetCentroid(selectedOutline);
				label = DbTextFactory.Create2();
				point = DbTextPositionReader.GetPosition(label);
				Teigha.Geometry.Point3d transformed = Point3dMatrixTransformer.TransformBy(ref point, ucs);
				Teigha.DatabaseServices.DBText labelTarget = label;
				int number = SheetNumberAccess.GetNumber(selectedSheet);
				DbTextStringSetter.SetText(labelTarget, IntegerToStringConverter.ToText(ref number));
				DbTextHeightColorSetter.SetHeight(label, CartoAlignSheetHeightGetter.GetSize(selectedSheet) / ResourceConstants.ReadDouble(89720));
				DbTextJustifySetter.SetJustify(label, (Teigha.DatabaseServices.AttachmentPoint)ResourceConstants.ReadInt32(89728));
				// The label is placed at the outline's centroid with a z value from a resource
				// constant; its height is the sheet size divided by another constant.
				DbTextPositionSetter.SetPosition(label, new Teigha.Geometry.Point3d(Point3dPlanarCoordinateReader.GetX(ref center), Point3dYReader.GetY(ref center), ResourceConstants.ReadDouble(89732)));
				EntityListAdder.AddEntity(entities, label);
				System.Collections.Generic.List<CYLAVIO.Models.Carto.CartoAlignSheet>.Enumerator otherEnumerator = CartoSheetEnumeratorGetter.GetEnumerator(others);
				try {
					while(CartoSheetEnumeratorAdvancer.MoveNext(ref otherEnumerator)) {
						CYLAVIO.Models.Carto.CartoAlignSheet other = SheetEnumeratorAccess.GetCurrent(ref otherEnumerator);
						Teigha.DatabaseServices.Polyline otherOutline = PointsToClosablePolylineConverter.ToPolyline(AlignSheetOutlineGetter.GetOutline(other), ResourceConstants.ReadInt32(89740) != 0);
						try {
							// Only sheets whose outline intersects the search rectangle
							// contribute; all others add nothing to the list.
							if(PolylineIntersectionChecker.Intersects(otherOutline, searchFrame)) {
								EntityListAdder.AddEntity(entities, DbObjectCloner.Clone(otherOutline) as Teigha.DatabaseServices.Polyline);
								center = PolylineReferencePointGetter.GetCentroid(otherOutline);
								label = DbTextFactory.Create2();
								point = DbTextPositionReader.GetPosition(label);
								Teigha.Geometry.Point3d otherTransformed = Point3dMatrixTransformer.TransformBy(ref point, ucs);
								Teigha.DatabaseServices.DBText otherLabelTarget = label;
								number = SheetNumberAccess.GetNumber(other);
								DbTextStringSetter.SetText(otherLabelTarget, IntegerToStringConverter.ToText(ref number));
								DbTextHeightColorSetter.SetHeight(label, CartoAlignSheetHeightGetter.GetSize(other) / ResourceConstants.ReadDouble(89744));
								DbTextJustifySetter.SetJustify(label, (Teigha.DatabaseServices.AttachmentPoint)ResourceConstants.ReadInt32(89752));
								DbTextPositionSetter.SetPosition(label, new Teigha.Geometry.Point3d(Point3dPlanarCoordinateReader.GetX(ref center), Point3dYReader.GetY(ref center), ResourceConstants.ReadDouble(89756)));
								EntityListAdder.AddEntity(entities, label);
							}
						} finally {
							if(otherOutline != null) ResourceDisposeInvoker.Dispose2(otherOutline);
						}
					}
				} finally {
					otherEnumerator.Dispose();
				}
			} finally {
				if(selectedOutline != null) ResourceDisposeInvoker.Dispose2(selectedOutline);
			}
			// The list order is the selected outline, its label, then an outline and label pair
			// for each hit in the order of allSheets.
			return entities;
		}
		/// <summary>
		/// Renumbers the given sheets in place and returns the same list. Numbers start at one
		/// resource constant and grow by another each step, so with start s and step d three sheets
		/// get s, s+d and s+2d.
		/// </summary>
		public static System.Collections.Generic.List<CYLAVIO.Models.Carto.CartoAlignSheet> NumberSheets(System.Collections.Generic.List<CYLAVIO.Models.Carto.CartoAlignSheet> sheets) {
			int number = ResourceConstants.ReadInt32(90204);
			System.Collections.Generic.List<CYLAVIO.Models.Carto.CartoAlignSheet>.Enumerator sheetEnumerator = CartoSheetEnumeratorGetter.GetEnumerator(sheets);
			try {
				while(CartoSheetEnumeratorAdvancer.MoveNext(ref sheetEnumerator)) {
					CYLAVIO.Models.Carto.CartoAlignSheet sheet = SheetEnumeratorAccess.GetCurrent(ref sheetEnumerator);
					AlignSheetIdSetter.SetNumber(sheet, number);
					number += ResourceConstants.ReadInt32(90208);
				}
			} finally {
				sheetEnumerator.Dispose();
			}
			return sheets;
		}
		/// <summary>
		/// Returns the length subtracted per sheet index when SplitAlongPolyline advances along the
		/// path. The result keeps its constant default unless the ratio, which is replaced by a
		/// constant over the overlap when the overlap exceeds a threshold, itself exceeds a
		/// threshold, in which case the result is frameLength divided by that ratio.
		/// </summary>
		public static double ComputeScaleFactor(double overlap, double frameLength) {
			double result = ResourceConstants.ReadDouble(90268);
			double ratio = ResourceConstants.ReadDouble(90276);
			if(overlap > ResourceConstants.ReadDouble(90284)) {
				ratio = ResourceConstants.ReadDouble(90292) / overlap;
			}
			if(ratio > ResourceConstants.ReadDouble(90300)) {
				result = frameLength / ratio;
			}
			return result;
		}
		/// <summary>
		/// Cuts the polyline into rectangular frames of frameLength by frameWidth. Each frame
		/// surrounds a straight chord from a start point on the path to a point further along; the
		/// next start point is moved back by the overlap length so that neighbouring frames
		/// overlap. Frames are returned inside sheets and not appended to the drawing here.
		/// </summary>
		public static System.Collections.Generic.List<CYLAVIO.Models.Carto.CartoAlignSheet> SplitAlongPolyline(Teigha.DatabaseServices.ObjectId pathId, double frameWidth, double frameLength, double overlap) {
			System.Collections.Generic.List<CYLAVIO.Models.Carto.CartoAlignSheet> result = AlignSheetListFactory.CreateSheetList();
			LanlaZa.ApplicationServices.Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Teigha.DatabaseServices.Database database = DocumentDatabaseGetter.GetDatabase(document);
			LanlaZa.EditorInput.Editor editor = SingletonHolder1052.GetEditor(document);
			// The three layers are ensured before the transaction starts, outside it.
			DrawingLayerCreator.EnsureLayer(CYLAVIO.Settings.Layers.SheetsLayer, ResourceConstants.ReadInt32(90308) != 0, (short)ResourceConstants.ReadInt32(90312));
			DrawingLayerCreator.EnsureLayer(CYLAVIO.Settings.Layers.LabelsLayer, ResourceConstants.ReadInt32(90316) != 0, (short)ResourceConstants.ReadInt32(90320));
			DrawingLayerCreator.EnsureLayer(CYLAVIO.Settings.Layers.LabelsTickLayer, ResourceConstants.ReadInt32(90324) != 0, (short)ResourceConstants.ReadInt32(90328));
			double overlapLength = ComputeScaleFactor(overlap, frameLength);
			Teigha.DatabaseServices.Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
			try {
				Teigha.DatabaseServices.BlockTable blockTable = TransactionObjectOpener.GetObject(transaction, BlockTableIdGetter.GetBlockTableId(database), (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(90332)) as Teigha.DatabaseServices.BlockTable;
				Teigha.DatabaseServices.BlockTableRecord modelSpace = TransactionObjectOpener.GetObject(transaction, SymbolTableRecordIdGetter.GetBlockRecordId(blockTable, Teigha.DatabaseServices.BlockTableRecord.ModelSpace), (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(90336)) as Teigha.DatabaseServices.BlockTableRecord;
				Teigha.DatabaseServices.Polyline path = TransactionObjectOpener.GetObject(transaction, pathId, (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(90340)) as Teigha.DatabaseServices.Polyline;
				// The sheet count is the path length divided by one frame length less a fraction
				// of it set by the overlap, rounded up; a path spanning 3.2 such steps yields 4
				// sheets.
				double sheetCount = System.Math.Ceiling(PolylineLengthMeasurer.GetLength(path) / (frameLength - frameLength * (overlap / ResourceConstants.ReadDouble(90344))));
				// The first chord starts at a vertex of the path chosen by a resource constant.
				Teigha.Geometry.Point3d startPoint = PolylinePoint3dAtIndexGetter.GetPointAt(path, ResourceConstants.ReadInt32(90352));
				Teigha.Geometry.Point3d endPoint;
				endPoint = default(Teigha.Geometry.Point3d);
				Teigha.DatabaseServices.Line axis = EmptyLineFactory.CreateLine();
				for(int index = ResourceConstants.ReadInt32(90356); index < sheetCount; index += ResourceConstants.ReadInt32(90412)) {
					double distance = frameLength * (index + ResourceConstants.ReadInt32(90360));
					Teigha.DatabaseServices.Line leftEdge, rightEdge;
					Teigha.DatabaseServices.Polyline frame;
					CYLAVIO.Models.Carto.CartoAlignSheet sheet;
					Teigha.Geometry.Vector3d direction;
					double remaining, total;
					Teigha.Geometry.Vector3d delta;
					// The loop takes one of two ways to find the chord end: a point a given
					// distance along the path, or the path's end with the chord stretched out to
					// full frame length.
					if((!(distance <= PolylineLengthMeasurer.GetLength(path)) ? 1 : 0) == ResourceConstants.ReadInt32(90364)) {
						// The end lies frameLength times an offset index along the path, less
						// index times the overlap length.
						endPoint = CurvePointAtDistanceGetter.GetPointAtDist(path, frameLength * (index + ResourceConstants.ReadInt32(90368)) - index * overlapLength);
						axis = Point3dLineFactory.CreateLine(startPoint, endPoint);
					} else {
						// The chord ends at the path's end and is extended along its own direction
						// by frameLength minus its length, so its length becomes exactly
						// frameLength.
						endPoint = CurvePointAtDistanceGetter.GetPointAtDist(path, PolylineLengthMeasurer.GetLength(path));
						axis = Point3dLineFactory.CreateLine(startPoint, endPoint);
						delta = Point3dSubtractor.Subtract(CurveEndPointReader.GetEndPoint(axis), CurveStartPointReader.GetStartPoint(axis));
						direction = VectorNormalizer.Normalize(ref delta);
						remaining = frameLength - LineLengthReader.GetLength(axis);
						total = remaining + LineLengthReader.GetLength(axis);
						LineEndPointSetter.SetEndPoint(axis, Point3dVectorAdder.Add(CurveEndPointReader.GetEndPoint(axis), FactorByVectorMultiplier.Multiply(remaining, direction)));
					}
					double shortfall, extended;
					Teigha.Geometry.Vector3d axisDirection;
					// Depending on how the chord length compares with frameLength, the end is
					// moved along the chord by the difference, which leaves the chord exactly
					// frameLength long whether it was shorter or longer.
					if((LineLengthReader.GetLength(axis) == frameLength ? 1 : 0) == ResourceConstants.ReadInt32(90372)) {
						shortfall = frameLength - LineLengthReader.GetLength(axis);
						extended = frameLength + LineLengthReader.GetLength(axis);
						delta = Point3dSubtractor.Subtract(CurveEndPointReader.GetEndPoint(axis), CurveStartPointReader.GetStartPoint(axis));
						axisDirection = VectorNormalizer.Normalize(ref delta);
						LineEndPointSetter.SetEndPoint(axis, Point3dVectorAdder.Add(CurveEndPointReader.GetEndPoint(axis), FactorByVectorMultiplier.Multiply(shortfall, axisDirection)));
					}
					leftEdge = EmptyLineFactory.CreateLine();
					rightEdge = EmptyLineFactory.CreateLine();
					// The two long edges are copies of the chord offset to either side by
					// frameWidth over a resource constant; the frame is built from them and the
					// edge lines are disposed right after.
					leftEdge = LineParallelOffsetter.Offset(axis, frameWidth / ResourceConstants.ReadDouble(90376));
					rightEdge = LineParallelOffsetter.Offset(axis, -frameWidth / ResourceConstants.ReadDouble(90384));
					frame = EdgeLineFrameBuilder.CreateFrame(leftEdge, rightEdge);
					DisposableReleaser.Dispose(leftEdge);
					DisposableReleaser.Dispose(rightEdge);
					// The sheet number is the loop index plus a constant, stored as text alongside
					// the frame.
					int sheetNumber = index + ResourceConstants.ReadInt32(90392);
					sheet = AlignSheetFactory.CreateSheet(IntegerToStringConverter.ToText(ref sheetNumber), frame);
					SheetListAccess.Add(result, sheet);
					// The next start point is only recomputed while more sheets follow, again
					// stepping back by the overlap length times an offset index.
					if(index < sheetCount - ResourceConstants.ReadDouble(90396)) startPoint = CurvePointAtDistanceGetter.GetPointAtDist(path, frameLength * (index + ResourceConstants.ReadInt32(90404)) - (index + ResourceConstants.ReadInt32(90408)) * overlapLength);
				}
				TransactionCommitter.Commit(transaction);
			} finally {
				if(transaction != null) ResourceDisposeInvoker.Dispose2(transaction);
			}
			return result;
		}
		/// <summary>
		/// Deletes every layout whose align-atlas xdata names the given atlas. It works under a
		/// document lock, collects the matching layout ids while enumerating the layout dictionary,
		/// and deletes by name only after enumeration has finished.
		/// </summary>
		public static void RemoveMatchingLayouts(string atlasName) {
			LanlaZa.ApplicationServices.Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Teigha.DatabaseServices.Database database = DocumentDatabaseGetter.GetDatabase(document);
			LanlaZa.EditorInput.Editor editor = SingletonHolder1052.GetEditor(document);
			LanlaZa.ApplicationServices.DocumentLock documentLock = DocumentLocker.LockDocument(document);
			try {
				Teigha.DatabaseServices.ObjectIdCollection removedIds = ObjectIdCollectionFactory.CreateIdCollection();
				Teigha.DatabaseServices.Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
				try {
					Teigha.DatabaseServices.DBDictionary layoutDictionary = TransactionObjectOpener.GetObject(transaction, LayoutDictionaryIdGetter.GetLayoutDictionaryId(database), (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(90436)) as Teigha.DatabaseServices.DBDictionary;
					string currentLayout = CurrentLayoutNameGetter.GetCurrentLayout(CurrentLayoutManagerGetter.GetLayoutManager());
					// The current layout is switched to the same interned layout name that
					// AlignSheets writes to the system variable, before any layout is deleted.
					CurrentLayoutSwitcher.SetCurrentLayout(CurrentLayoutManagerGetter.GetLayoutManager(), StringTable.ReadInternedString(24217));
					Teigha.DatabaseServices.DbDictionaryEnumerator layoutEnumerator = DictionaryEnumeratorFactory.GetEnumerator2(layoutDictionary);
					try {
						while(DbDictionaryEnumeratorMover.MoveNext2(layoutEnumerator)) {
							Teigha.DatabaseServices.DBDictionaryEntry entry = DictionaryEnumeratorEntryReader.ReadEntry(layoutEnumerator);
							Teigha.DatabaseServices.ObjectId layoutId = DictionaryEntryIdReader.GetValue(ref entry);
							// ReadLayoutTag opens its own transaction per call, nested inside the
							// one opened here.
							System.ValueTuple<bool, string> nameResult = ReadLayoutTag(layoutId, atlasName);
							string layoutName = nameResult.Item2;
							System.ValueTuple<bool, string> matchResult = ReadLayoutTag(layoutId, atlasName);
							bool isMatch = matchResult.Item1;
							if(isMatch) {
								// Matching layouts are deleted by name through the layout manager
								// once enumeration of the dictionary has finished.
								int removedIndex = ObjectIdCollectionAdder.Add(removedIds, layoutId);
							}
						}
					} finally {
						if(layoutEnumerator != null) ResourceDisposeInvoker.Dispose2(layoutEnumerator);
					}
					// Each collected id is read once more to get its layout name, since the layout
					// manager deletes by name.
					foreach(Teigha.DatabaseServices.ObjectId removedId in removedIds) {
						LayoutDeleter.DeleteLayout(CurrentLayoutManagerGetter.GetLayoutManager(), ReadLayoutTag(removedId, atlasName).Item2);
					}
					TransactionCommitter.Commit(transaction);
				} finally {
					if(transaction != null) ResourceDisposeInvoker.Dispose2(transaction);
				}
				// The regeneration runs after the commit while the document is still locked.
				DrawingRegenerator.Regen(editor);
			} finally {
				if(documentLock != null) ResourceDisposeInvoker.Dispose2(documentLock);
			}
		}
		/// <summary>The names of the align atlases in the drawing, each once.</summary>
		public static System.Collections.Generic.List<string> GetAlignSheetNames() => SheetDrawingHelper.AtlasNames(CYLAVIO.Settings.XdataApps.AlignAtlasAppName);
		/// <summary>Every atlas of the drawing, flagged true for an align atlas.</summary>
		public static System.Collections.Generic.List<System.ValueTuple<string, bool>> GetAtlasFiles() {
			// Plain sheet atlases come first, flagged false, followed by align atlases flagged
			// true; two plain atlases and one align atlas give three entries with only the last
			// flagged true.
			System.Collections.Generic.List<System.ValueTuple<string, bool>> atlases = new System.Collections.Generic.List<System.ValueTuple<string, bool>>();
			foreach(string name in SheetDrawingHelper.GetSheetNames()) atlases.Add((name, false));
			foreach(string name in GetAlignSheetNames()) atlases.Add((name, true));
			return atlases;
		}
		/// <summary>Erases the frames an earlier run laid out for the named align atlas.</summary>
		public static void RemovePreviousSheets(string atlasName) => SheetDrawingHelper.EraseFrames(CYLAVIO.Settings.XdataApps.AlignAtlasAppName, atlasName);
		/// <summary>
		/// Opens the layout in a short transaction of its own and reads its align-atlas xdata. The
		/// flag and name only change from their starting values when that xdata exists and the
		/// value at a fixed index, passed through FormatMessage, equals atlasName.
		/// </summary>
		public static System.ValueTuple<bool, string> ReadLayoutTag(Teigha.DatabaseServices.ObjectId layoutId, string atlasName) {
			bool isMatch = ResourceConstants.ReadInt32(90440) != 0;
			string layoutName = "";
			LanlaZa.ApplicationServices.Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Teigha.DatabaseServices.Database database = DocumentDatabaseGetter.GetDatabase(document);
			Teigha.DatabaseServices.Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
			try {
				Teigha.DatabaseServices.Layout layout = TransactionObjectOpener.GetObject(transaction, layoutId, (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(90444)) as Teigha.DatabaseServices.Layout;
				Teigha.DatabaseServices.ResultBuffer xdata = ApplicationXDataReader.ReadXData(layout, CYLAVIO.Settings.XdataApps.AlignAtlasAppName);
				// A layout without xdata for the align atlas application leaves both results at
				// their starting values.
				if(ResultBufferInequalityChecker.AreDifferent(xdata, null)) {
					Teigha.DatabaseServices.TypedValue[] values = ResultBufferArrayConverter.GetTypedValues(xdata);
					if(TextEqualityTester.AreEqual(SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(90448)])), atlasName)) {
						isMatch = ResourceConstants.ReadInt32(90452) != 0;
						layoutName = LayoutNameReader.GetLayoutName(layout);
					}
				}
				TransactionCommitter.Commit(transaction);
			} finally {
				if(transaction != null) ResourceDisposeInvoker.Dispose2(transaction);
			}
			// The transaction is committed and disposed before returning, so the layout object
			// read here is not used after this method returns.
			return new System.ValueTuple<bool, string>(isMatch, layoutName);
		}
	}
}
