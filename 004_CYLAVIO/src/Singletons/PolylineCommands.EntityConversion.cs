/*
 * Adds two modal drawing commands that swap entities in model space for newly built polylines
 * inside a single transaction. ConvertToPolyline picks a converter by the runtime type of each
 * selected entity (circle, line, ellipse, spline, arc, region, 2D polyline), then erases the
 * source and appends the result when its flag is set. CreateWidthPolylines prompts for a width and
 * a minimum scale and keeps them in the shared EndWidth and MinimumScale members, which also
 * supply the next run's defaults. It then rebuilds each selected polyline through
 * PolylineBuilder.SimplifyPolyline, copying its display properties and xdata across. Both commands
 * check the license and a database value before asking for anything.
 */
using System;
using System.Collections;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Runtime;

namespace Singletons
{
	internal partial class PolylineCommands
	{
		[CommandMethod("CYLAVIO", "CONPL_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/geometry/conpl/", "Import Raster Image")]
		public static void ConvertToPolyline()
		{
			Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = DocumentDatabaseGetter.GetDatabase(document);
			Editor editor = SingletonHolder1052.GetEditor(document);
			// The license result is turned into 0 or 1 and compared with a stored integer. On a
			// match a message goes to the command line and the command ends before the database is
			// touched.
			if ((SingletonHolder07814.IsLicenseValid(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(217524))
			{
				Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
				return;
			}
			// If the value read from the database equals the stored constant, an error is reported
			// and nothing is selected or changed.
			long num = SlotHolder114.GetEntityId(database);
			if (num == ResourceConstants.ReadInt32(217528))
			{
				SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
				return;
			}
			// The array length, the slot index, the type code and its value all come from stored
			// data. Only one slot is assigned, so the selection is filtered by that single pair.
			TypedValue[] filterValues = new TypedValue[ResourceConstants.ReadInt32(217532)];
			filterValues[ResourceConstants.ReadInt32(217536)] = new TypedValue(ResourceConstants.ReadInt32(217540), StringTable.ReadInternedString(185936));
			PromptSelectionOptions promptSelectionOptions = SelectionPromptOptionsFactory.CreateSelectionOptions();
			SelectionFilter filter = SelectionFilterFactory.CreateSelectionFilter(filterValues);
			PromptSelectionResult promptSelectionResult = FilteredSelectionPrompter.GetSelection(editor, filter);
			// Both counts live across the whole loop. A prompt replaces one only while it still
			// equals its comparison constant, and the entered value is then reused for later
			// circles or arcs in the same selection.
			int arcSegmentCount = ResourceConstants.ReadInt32(217544);
			int circleSegmentCount = ResourceConstants.ReadInt32(217548);
			// This test runs before the document is locked, so leaving here changes nothing.
			if (((int)SelectionStatusReader.GetSelectionStatus(promptSelectionResult) == ResourceConstants.ReadInt32(217552) ? 1 : 0) == ResourceConstants.ReadInt32(217556))
			{
				return;
			}
			// The flag starts from a stored value and is reassigned in each type branch. At the
			// end of each iteration it decides whether the source is erased and the new polyline
			// added.
			bool converted = ResourceConstants.ReadInt32(217560) != 0;
			ObjectId[] objectIds = SelectionIdExtractor.GetObjectIds(PromptSelectionSetGetter.GetSelectionSet(promptSelectionResult));

			// The inner finally disposes the transaction before this outer finally releases the
			// lock.
			DocumentLock documentLock = DocumentLocker.LockDocument(document);
			try
			{
				// Commit runs only after every selected id has been handled. A return from a
				// cancelled count prompt inside the loop skips Commit, and both finally blocks
				// still dispose the transaction and release the lock.
				Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
				try
				{
					BlockTable blockTable = (BlockTable)TransactionObjectOpener.GetObject(transaction, BlockTableIdGetter.GetBlockTableId(database), OpenMode.ForRead);
					// Model space is opened for write because each new polyline is appended to it.
					// The block table itself only needs read access for the lookup.
					BlockTableRecord btr = (BlockTableRecord)TransactionObjectOpener.GetObject(transaction, SymbolTableRecordIdGetter.GetBlockRecordId(blockTable, BlockTableRecord.ModelSpace), OpenMode.ForWrite);
					ObjectId[] array2 = objectIds;
					for (int i = 0; i < array2.Length; i++)
					{
						ObjectId id = array2[i];
						// `as Entity` yields null for non-entity objects. None of the type tests
						// below match null, so such an id only reaches the flag check.
						Entity entity = TransactionObjectOpener.GetObject(transaction, id, OpenMode.ForWrite) as Entity;
						// Starts as an empty polyline, and each matched branch replaces it with
						// its converter's result.
						Polyline polyline2 = EmptyPolylineFactory.CreatePolyline();
						if (entity is Circle)
						{
							Circle circle = entity as Circle;
							if (circleSegmentCount == ResourceConstants.ReadInt32(217580))
							{
								// The two trailing arguments are stored integers passed unchanged
								// to the integer prompt.
								circleSegmentCount = IntegerInputPrompter.GetInteger(SlotHolder076.FormatValue(StringTable.ReadInternedString(186025)), ResourceConstants.ReadInt32(217584), ResourceConstants.ReadInt32(217588));
								// A prompt answer equal to this constant ends the whole command in
								// the middle of the loop. Earlier conversions in the same
								// transaction are then never committed.
								if (circleSegmentCount == ResourceConstants.ReadInt32(217592))
								{
									return;
								}
							}
							polyline2 = CircleSegmentedPolylineConverter.CircleToPolyline(circle, circleSegmentCount);
							converted = ResourceConstants.ReadInt32(217596) != 0;
						}
						else if (entity is Line)
						{
							Line line = entity as Line;
							polyline2 = LineToPolylineConverter.LineToPolyline(line);
							converted = ResourceConstants.ReadInt32(217600) != 0;
						}
						else if (entity is Ellipse)
						{
							Ellipse ellipse = entity as Ellipse;
							polyline2 = EllipsePolylineConverter.EllipseToPolyline(ellipse);
							converted = ResourceConstants.ReadInt32(217604) != 0;
						}
						else if (entity is Spline)
						{
							Spline spline = entity as Spline;
							// The explicit cast throws InvalidCastException if the converter
							// returns a curve that is not a Polyline.
							polyline2 = (Polyline)SplineToPolylineConverter.ToPolyline(spline);
							converted = ResourceConstants.ReadInt32(217608) != 0;
						}
						else if (entity is Arc)
						{
							Arc arc = entity as Arc;
							if (arcSegmentCount == ResourceConstants.ReadInt32(217612))
							{
								arcSegmentCount = IntegerInputPrompter.GetInteger(SlotHolder076.FormatValue(StringTable.ReadInternedString(186046)), ResourceConstants.ReadInt32(217616), ResourceConstants.ReadInt32(217620));
								if (arcSegmentCount == ResourceConstants.ReadInt32(217624))
								{
									return;
								}
							}
							// Unlike the circle branch, the arc converter receives the count
							// reduced by a stored constant, not the count itself.
							polyline2 = ArcPolylineApproximator.ArcToPolyline(arc, arcSegmentCount - ResourceConstants.ReadInt32(217628));
							converted = ResourceConstants.ReadInt32(217632) != 0;
						}
						else if (entity is Region)
						{
							Region region = entity as Region;
							polyline2 = RegionPolylineConverter.RegionToPolyline(region);
							converted = ResourceConstants.ReadInt32(217636) != 0;
						}
						else if (entity is Polyline2d)
						{
							Polyline2d polyline2d = entity as Polyline2d;
							// A 2D polyline is first turned into a curve and then sent through the
							// same converter used for splines.
							polyline2 = (Polyline)SplineToPolylineConverter.ToPolyline(Polyline2dSplineGetter.ToCurve(polyline2d));
							converted = ResourceConstants.ReadInt32(217640) != 0;
						}
						if (converted)
						{
							// Layer, color and xdata are not copied here, so the new polyline
							// keeps only what its converter gave it.
							DbObjectModificationAccess.UpgradeOpen(entity);
							DbObjectEraser.Erase(entity);
							ObjectId objectId = BlockRecordEntityAppender.AppendEntity(btr, polyline2);
							EntityAdder.AddToTransaction(transaction, polyline2, ResourceConstants.ReadInt32(217644) != 0);
						}
					}
					TransactionCommitter.Commit(transaction);
				}
				finally
				{
					if (transaction != null)
					{
						ResourceDisposeInvoker.Dispose2(transaction);
					}
				}
			}
			finally
			{
				if (documentLock != null)
				{
					ResourceDisposeInvoker.Dispose2(documentLock);
				}
			}
			// Runs only when the command completes normally. Every early return above skips it.
			CommandFinisher.Finish();
		}

		[CommandMethod("CYLAVIO", "PLDD_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/geometry/pldd/", "Import Raster Image")]
		public static void CreateWidthPolylines()
		{
			Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = DocumentDatabaseGetter.GetDatabase(document);
			Editor editor = SingletonHolder1052.GetEditor(document);

			if ((SingletonHolder07814.IsLicenseValid(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(217652))
			{
				Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
				return;
			}
			long num = SlotHolder114.GetEntityId(database);
			if (num == ResourceConstants.ReadInt32(217656))
			{
				SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
				return;
			}
			PromptDoubleOptions promptDoubleOptions = PromptDoubleOptionsFactory.CreateDoubleOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(186067))));

			NegativeInputAllowanceSetter.SetAllowNegative(promptDoubleOptions, ResourceConstants.ReadInt32(217660) != 0);
			ZeroInputAllowanceSetter.SetAllowZero(promptDoubleOptions, ResourceConstants.ReadInt32(217664) != 0);
			PromptDoubleDefaultSetter.SetDefaultValue(promptDoubleOptions, EndWidth * ResourceConstants.ReadDouble(217668) / ResourceConstants.ReadDouble(217676));
			PromptDoubleResult promptDoubleResult = EditorDoublePrompter.GetDouble(editor, promptDoubleOptions);
			if (((int)PromptResultStatusReader.GetDoubleStatus(promptDoubleResult) == ResourceConstants.ReadInt32(217684) ? 1 : 0) == ResourceConstants.ReadInt32(217688))
			{
				return;
			}
			EndWidth = PromptDoubleValueGetter.GetDoubleValue(promptDoubleResult) * ResourceConstants.ReadDouble(217692) / ResourceConstants.ReadDouble(217700);
			PromptDoubleOptions promptDoubleOptions2 = PromptDoubleOptionsFactory.CreateDoubleOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(186088))));
			NegativeInputAllowanceSetter.SetAllowNegative(promptDoubleOptions2, ResourceConstants.ReadInt32(217708) != 0);
			ZeroInputAllowanceSetter.SetAllowZero(promptDoubleOptions2, ResourceConstants.ReadInt32(217712) != 0);
			// MinimumScale is offered and stored as is, with no ratio applied.
			PromptDoubleDefaultSetter.SetDefaultValue(promptDoubleOptions2, MinimumScale);
			PromptDoubleResult promptDoubleResult2 = EditorDoublePrompter.GetDouble(editor, promptDoubleOptions2);
			if (((int)PromptResultStatusReader.GetDoubleStatus(promptDoubleResult2) == ResourceConstants.ReadInt32(217716) ? 1 : 0) == ResourceConstants.ReadInt32(217720))
			{
				return;
			}
			MinimumScale = PromptDoubleValueGetter.GetDoubleValue(promptDoubleResult2);
			PromptSelectionOptions options = SelectionPromptOptionsFactory.CreateSelectionOptions();
			TypedValue[] filterValues = new TypedValue[ResourceConstants.ReadInt32(217724)];
			filterValues[ResourceConstants.ReadInt32(217728)] = new TypedValue(ResourceConstants.ReadInt32(217732), StringTable.ReadInternedString(67859));
			SelectionFilter filter = SelectionFilterFactory.CreateSelectionFilter(filterValues);
			// This command passes the selection options to the prompter, unlike ConvertToPolyline,
			// which passes only the filter.
			PromptSelectionResult promptSelectionResult = SelectionWithOptionsPrompter.GetSelection(editor, options, filter);
			if (((int)SelectionStatusReader.GetSelectionStatus(promptSelectionResult) == ResourceConstants.ReadInt32(217736) ? 1 : 0) == ResourceConstants.ReadInt32(217740))
			{
				return;
			}
			SelectionSet selectionSet = PromptSelectionSetGetter.GetSelectionSet(promptSelectionResult);
			// The same formatted text labels both the progress meter and the status bar progress
			// below.
			string option = SlotHolder076.FormatValue(StringTable.ReadInternedString(186109));
			int selectionCount = SelectionSetCounter.GetCount(selectionSet);

			int processedCount = ResourceConstants.ReadInt32(217744);
			ProgressMeter progressMeter = ProgressMeterFactory.CreateProgressMeter();
			ProgressMeterStarter.Start(progressMeter, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(186109))));
			// The meter limit equals the selection count, so it advances once for each selected
			// polyline.
			ProgressMeterLimitSetter.SetLimit(progressMeter, SelectionSetCounter.GetCount(selectionSet));
			int num4 = ResourceConstants.ReadInt32(217748);

			// If an exception is thrown in the loop, Stop and Commit are skipped, while the
			// finally blocks still dispose the enumerator and the transaction.
			Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
			try
			{
				BlockTable blockTable = (BlockTable)TransactionObjectOpener.GetObject(transaction, BlockTableIdGetter.GetBlockTableId(database), OpenMode.ForRead);
				BlockTableRecord btr = (BlockTableRecord)TransactionObjectOpener.GetObject(transaction, SymbolTableRecordIdGetter.GetBlockRecordId(blockTable, BlockTableRecord.ModelSpace), OpenMode.ForWrite);
				// The enumerator is driven by hand and disposed in the finally block when it
				// implements IDisposable, mirroring what a foreach loop does.
				IEnumerator enumerator = SelectionSetEnumeratorFactory.GetEnumerator2(selectionSet);
				try
				{
					while (EnumeratorMoveNextCaller.MoveNext2(enumerator))
					{
						SelectedObject id = (SelectedObject)EnumeratorCurrentObjectReader.GetCurrentSelectedObject(enumerator);
						// The cast throws InvalidCastException if the selection filter let through
						// anything other than a Polyline.
						Polyline polyline = (Polyline)TransactionObjectOpener.GetObject(transaction, SelectedObjectIdReader.GetObjectId(id), OpenMode.ForWrite);
						// Layer, color, linetype scale and xdata are read before the rebuild,
						// because the source is erased once the replacement is ready.
						string layerName = EntityLayerNameGetter.GetLayer(polyline);
						int colorIndex = EntityColorIndexReader.GetColorIndex(polyline);
						double linetypeScale = PolylineDisplayPropertyReader.GetScale(polyline);
						ResultBuffer resultBuffer = DbObjectXDataReader.GetXData(polyline);
						Polyline polyline2 = PolylineBuilder.SimplifyPolyline(polyline, MinimumScale, EndWidth);
						EntityColorIndexSetter.SetColorIndex(polyline2, colorIndex);
						EntityLayerSetter.SetLayer(polyline2, layerName);
						PolylineDisplayPropertySetter.SetLinetypeScale(polyline2, linetypeScale);
						PolylineClosureLinetypeSetter.SetLinetype(polyline2, PolylineLinetypeAndClosureReader.GetLinetype(polyline));
						// Xdata is copied only when the source had some, so a null buffer is never
						// written.
						if (ResultBufferInequalityChecker.AreDifferent(resultBuffer, null))
						{
							DbObjectXDataSetter.SetXData(polyline2, resultBuffer);
						}
						// Erasing comes after all properties have been copied from the source,
						// since they are read from it up to this point.
						DbObjectModificationAccess.UpgradeOpen(polyline);
						DbObjectEraser.Erase(polyline);
						ObjectId objectId = BlockRecordEntityAppender.AppendEntity(btr, polyline2);
						EntityAdder.AddToTransaction(transaction, polyline2, ResourceConstants.ReadInt32(217764) != 0);
						num4 += ResourceConstants.ReadInt32(217768);
						ProgressMeterStepper.MeterProgress(progressMeter);
						processedCount += ResourceConstants.ReadInt32(217772);
						// This is the processed fraction times a stored factor; for example, the
						// first of 4 polylines gives 0.25 times that factor. An empty selection
						// never enters the loop, so selectionCount is never zero here.
						double percent = (double)processedCount / (double)selectionCount * ResourceConstants.ReadDouble(217776);
						StatusBarProgressReporter.ShowProgress(option, percent);
						// Pending UI events are handled and the screen refreshed on each pass, so
						// the progress shows while the loop runs.
						PendingUiEventsProcessor.DoEvents();
						WinFormsEventPump.UpdateScreen();
					}
				}
				finally
				{
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						ResourceDisposeInvoker.Dispose2(disposable);
					}
				}

				ProgressMeterStopper.Stop(progressMeter);
				TransactionCommitter.Commit(transaction);
			}
			finally
			{
				if (transaction != null)
				{
					ResourceDisposeInvoker.Dispose2(transaction);
				}
			}
		}
	}
}
