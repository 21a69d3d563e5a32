/*
 * Turns selected drawing entities into NetTopologySuite geometry, runs a spatial operation on that
 * geometry, and writes the result back into model space as polylines, 3D faces or points. Most
 * command methods follow the same path. They take the active document, its database and its
 * editor, pass a license gate and a database gate, and prompt for input. They then open one
 * transaction, read the chosen entities, append new entities, commit, and dispose the transaction
 * in a finally block. The shapes built are hulls, constrained and plain triangulations, merged and
 * clipped polygons, polygons built from mixed curves, and parcels split by a cut line.
 * ExtendLineToPolyline, ExtendPointToPolyline and the nested PointDistanceSorter stretch a cut
 * line to its nearest crossings with a boundary for NTS_SP, while ShowTinStatistics and
 * ReadTinPathFromXData work from a named TIN and from document xrecord data.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Overlay;
using CYLAVIO.Helpers;
using CYLAVIO.JIGS;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Runtime;

namespace Singletons
{
	/// <summary>
	/// Holds only static command methods and helpers, plus one nested class. The methods share no
	/// static fields, so each command keeps its state in locals and the commands can run in any
	/// order. The only object with its own field is the PointDistanceSorter that
	/// ExtendPointToPolyline creates for each call.
	/// </summary>
	internal class TopographyCommands2
	{
		/// <summary>
		/// Registers CNH_SP as a modal command in a named group with a help topic. It builds a hull
		/// of the XY positions of the selected points and block references and draws that hull as
		/// one new polyline in model space.
		/// </summary>
		[CommandMethod("CYLAVIO", "CNH_SP", null, CommandFlags.Modal, null, "https://help.dranenia.example/cylavio/docs/spcadhelp/analysis/cnh/", "")]
		public static void CNH_SP()
		{
			// The document is the one that is active when the command starts. The database and
			// editor below come from that same document, so prompts and writes go to one drawing.
			Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = DocumentDatabaseGetter.GetDatabase(document);
			Editor editor = SingletonHolder1052.GetEditor(document);
			// Each command first checks CYLAVIO.EntryPoint.LicenseKey and then a database-level
			// condition, and stops with a message if either fails. No transaction is opened before
			// both pass.
			bool flag = (SingletonHolder07814.Check(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(222836);
			// When the license gate trips, the message goes to the command line through the editor
			// and the command ends before any prompt or transaction.
			if (flag)
			{
				Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
			}
			else
			{
				// The second gate reports through ReportError rather than the editor's message
				// writer, so the two kinds of failure reach the user by different routes.
				bool flag2 = SlotHolder114.GetEntityId(database) == ResourceConstants.ReadInt32(222840);
				if (flag2)
				{
					SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
				}
				else
				{
					// The filter has a single entry. The array length, the slot index and the
					// TypedValue type code all come from stored constants, and the value is a
					// stored string, so which entity types the prompt admits is decided by that
					// stored data.
					TypedValue[] filterValues = new TypedValue[ResourceConstants.ReadInt32(222844)];
					filterValues[ResourceConstants.ReadInt32(222848)] = new TypedValue(ResourceConstants.ReadInt32(222852), StringTable.ReadInternedString(34889));
					TypedValue[] filterList = filterValues;
					// The editor prompts with the filter, and entities the filter rejects never
					// reach the loop below.
					PromptSelectionResult promptSelectionResult = FilteredSelectionPrompter.GetSelection(editor, SelectionFilterFactory.CreateSelectionFilter(filterList));
					// selectionFailed comes from comparing the prompt status with a stored value,
					// and that comparison with a second stored value. When it is true the command
					// returns quietly, with no message and no transaction.
					bool selectionFailed = ((int)SelectionStatusReader.GetSelectionStatus(promptSelectionResult) == ResourceConstants.ReadInt32(222856) ? 1 : 0) == ResourceConstants.ReadInt32(222860);
					if (!selectionFailed)
					{
						// The number of selected objects is tested against a stored bound, and the
						// outcome against a stored flag. When the selection fails this test an
						// error is reported and nothing is drawn.
						bool tooFewSelected = (SelectionSetCounter.GetCount(PromptSelectionSetGetter.GetSelectionSet(promptSelectionResult)) > ResourceConstants.ReadInt32(222864) ? 1 : 0) == ResourceConstants.ReadInt32(222868);
						if (tooFewSelected)
						{
							SlotHolder046.ReportError(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(178380))));
						}
						else
						{
							// Only X and Y are kept for each point, so any elevation in the input
							// is dropped and the hull lies in the XY plane.
							List<Coordinate> pointCoordinates = NtsCoordinateListFactory.CreateCoordinateList();
							// One transaction covers reading the selection, building the hull and
							// appending the result. Because it is disposed in the finally block
							// below, an exception part way through leaves the drawing unchanged.
							Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
							try
							{
								// Model space is opened through its id with a stored open mode.
								// The new polyline is appended to this record later in the same
								// transaction.
								BlockTableRecord blockTableRecord = (BlockTableRecord)TransactionObjectOpener.GetObject(transaction, ModelSpaceIdGetter.GetModelSpaceId(database), (OpenMode)ResourceConstants.ReadInt32(222872));
								IEnumerator enumerator = SelectionSetEnumeratorFactory.GetEnumerator2(PromptSelectionSetGetter.GetSelectionSet(promptSelectionResult));
								try
								{
									// The loop walks the selection in the order the editor returns
									// it. Order does not affect a hull, because the builder sees
									// the whole list at once.
									while (EnumeratorMoveNextCaller.MoveNext2(enumerator))
									{
										SelectedObject selectedObject = (SelectedObject)EnumeratorCurrentObjectReader.GetCurrentSelectedObject(enumerator);
										// Each selected id is opened inside the running
										// transaction, so the Entity is only valid until that
										// transaction is disposed.
										Entity entity = (Entity)TransactionObjectOpener.GetObject(transaction, SelectedObjectIdReader.GetObjectId(selectedObject), (OpenMode)ResourceConstants.ReadInt32(222876));
										bool isDbPoint = entity is DBPoint;
										// A DBPoint contributes its position. Any other entity is
										// read as a BlockReference, and the point
										// BlockPositionGetter returns for it is used.
										if (isDbPoint)
										{
											Teigha.Geometry.Point3d position = DBPointPositionReader.GetPosition((DBPoint)entity);
											double x = Point3dPlanarCoordinateReader.GetX(ref position);
											// The position is read a second time before Y is
											// taken. Both reads come from the same unmodified
											// entity in the same transaction, so X and Y describe
											// one point.
											position = DBPointPositionReader.GetPosition((DBPoint)entity);
											CoordinateListAdder.Add(pointCoordinates, NtsCoordinateFactory.CreateCoordinate(x, Point3dYReader.GetY(ref position)));
										}
										else
										{
											BlockReference br = entity as BlockReference;
											Teigha.Geometry.Point3d position = BlockPositionGetter.GetPosition(br);
											double x = Point3dPlanarCoordinateReader.GetX(ref position);
											position = BlockPositionGetter.GetPosition(br);
											CoordinateListAdder.Add(pointCoordinates, NtsCoordinateFactory.CreateCoordinate(x, Point3dYReader.GetY(ref position)));
										}
									}
								}
								finally
								{
									// As a foreach loop would, the enumerator is disposed only
									// when it implements IDisposable. This runs even if opening or
									// reading an entity throws.
									IDisposable disposable = enumerator as IDisposable;
									if (disposable != null)
									{
										ResourceDisposeInvoker.Dispose2(disposable);
									}
								}
								// The hull is computed once, from the full coordinate list, after
								// the loop. For a convex hull, four corner points plus one point
								// in the middle give a hull through the four corners only.
								Geometry geometry = CoordinateConvexHullBuilder.Build(pointCoordinates);
								Polyline polyline = EmptyPolylineFactory.CreatePolyline();
								// When the hull comes back as a polygon, NetTopologySuite lists
								// its shell with the first coordinate repeated at the end. A
								// four-corner hull therefore yields five coordinates.
								Coordinate[] coordinates = NtsGeometryCoordinatesReader.GetCoordinates(geometry);
								for (int i = ResourceConstants.ReadInt32(222880); i < coordinates.Length; i += ResourceConstants.ReadInt32(222908))
								{
									Coordinate coordinate = coordinates[i];
									// Each visited coordinate is appended at index
									// GetNumberOfVertices, that is after the last vertex so far,
									// so the polyline keeps the array order. Only X and Y are
									// used, and the three stored doubles fill the remaining vertex
									// arguments.
									PolylineVertexAtIndexAdder.AddVertexAt(polyline, PolylineVertexCounter.GetNumberOfVertices(polyline), new Teigha.Geometry.Point2d(NtsCoordinateXReader.GetX(coordinate), NtsCoordinateYReader.GetY(coordinate)), ResourceConstants.ReadDouble(222884), ResourceConstants.ReadDouble(222892), ResourceConstants.ReadDouble(222900));
								}
								// The closed flag is set from a stored constant once every vertex
								// exists.
								PolylineClosureLinetypeSetter.SetClosed(polyline, ResourceConstants.ReadInt32(222912) != 0);
								// AppendEntity puts the new polyline into model space, and
								// AddToTransaction lets the transaction manage it. The polyline
								// reaches the saved drawing only when Commit runs.
								BlockRecordEntityAppender.AppendEntity(blockTableRecord, polyline);
								EntityAdder.AddToTransaction(transaction, polyline, ResourceConstants.ReadInt32(222916) != 0);
								TransactionCommitter.Commit(transaction);
							}
							finally
							{
								// The transaction is disposed on every path, committed or not.
								// Disposing it without a commit discards the appended polyline and
								// everything else done inside it.
								bool hasTransaction = transaction != null;
								if (hasTransaction)
								{
									ResourceDisposeInvoker.Dispose2(transaction);
								}
							}
							// Finish runs only after the transaction has been disposed, and only
							// when no exception escaped the hull work.
							CommandFinisher.Finish();
						}
					}
				}
			}
		}

		/// <summary>
		/// Registered under a command name alone, with no group, flags or help topic. It repeats
		/// the CNH_SP steps but builds a concave hull instead of a convex one.
		/// </summary>
		[CommandMethod("createPolygon_SP")]
		public static void createPolygon_SP()
		{
			Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = DocumentDatabaseGetter.GetDatabase(document);
			Editor editor = SingletonHolder1052.GetEditor(document);
			// The same license gate as CNH_SP, with its own stored comparison value. Failing it
			// writes the same message and stops.
			bool flag = (SingletonHolder07814.Check(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(222920);
			if (flag)
			{
				Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
			}
			else
			{
				bool flag2 = SlotHolder114.GetEntityId(database) == ResourceConstants.ReadInt32(222924);
				if (flag2)
				{
					SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
				}
				else
				{
					// This is the same one-entry filter as CNH_SP, built from this method's own
					// stored constants but with the same stored filter string, so both hull
					// commands accept the same kind of selection.
					TypedValue[] filterValues = new TypedValue[ResourceConstants.ReadInt32(222928)];
					filterValues[ResourceConstants.ReadInt32(222932)] = new TypedValue(ResourceConstants.ReadInt32(222936), StringTable.ReadInternedString(34889));
					TypedValue[] filterList = filterValues;
					PromptSelectionResult promptSelectionResult = FilteredSelectionPrompter.GetSelection(editor, SelectionFilterFactory.CreateSelectionFilter(filterList));
					// A cancelled or failed selection ends the command without a message, as in
					// CNH_SP.
					bool selectionFailed = ((int)SelectionStatusReader.GetSelectionStatus(promptSelectionResult) == ResourceConstants.ReadInt32(222940) ? 1 : 0) == ResourceConstants.ReadInt32(222944);
					if (!selectionFailed)
					{
						// The same count test as CNH_SP. Failing it reports the same error and
						// builds nothing.
						bool tooFewSelected = (SelectionSetCounter.GetCount(PromptSelectionSetGetter.GetSelectionSet(promptSelectionResult)) > ResourceConstants.ReadInt32(222948) ? 1 : 0) == ResourceConstants.ReadInt32(222952);
						if (tooFewSelected)
						{
							SlotHolder046.ReportError(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(178380))));
						}
						else
						{
							// Collects XY only, exactly as CNH_SP does. The two commands differ
							// only in the hull builder and in the appended id being kept.
							List<Coordinate> pointCoordinates = NtsCoordinateListFactory.CreateCoordinateList();
							Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
							try
							{
								BlockTableRecord blockTableRecord = (BlockTableRecord)TransactionObjectOpener.GetObject(transaction, ModelSpaceIdGetter.GetModelSpaceId(database), (OpenMode)ResourceConstants.ReadInt32(222956));
								IEnumerator enumerator = SelectionSetEnumeratorFactory.GetEnumerator2(PromptSelectionSetGetter.GetSelectionSet(promptSelectionResult));
								try
								{
									while (EnumeratorMoveNextCaller.MoveNext2(enumerator))
									{
										SelectedObject selectedObject = (SelectedObject)EnumeratorCurrentObjectReader.GetCurrentSelectedObject(enumerator);
										Entity entity = (Entity)TransactionObjectOpener.GetObject(transaction, SelectedObjectIdReader.GetObjectId(selectedObject), (OpenMode)ResourceConstants.ReadInt32(222960));
										bool isDbPoint = entity is DBPoint;
										// Points and block references are handled the same way
										// here as in CNH_SP: a DBPoint gives its position, and
										// anything else is read as a BlockReference.
										if (isDbPoint)
										{
											Teigha.Geometry.Point3d position = DBPointPositionReader.GetPosition((DBPoint)entity);
											double x = Point3dPlanarCoordinateReader.GetX(ref position);
											position = DBPointPositionReader.GetPosition((DBPoint)entity);
											CoordinateListAdder.Add(pointCoordinates, NtsCoordinateFactory.CreateCoordinate(x, Point3dYReader.GetY(ref position)));
										}
										else
										{
											BlockReference br = entity as BlockReference;
											Teigha.Geometry.Point3d position = BlockPositionGetter.GetPosition(br);
											double x = Point3dPlanarCoordinateReader.GetX(ref position);
											position = BlockPositionGetter.GetPosition(br);
											CoordinateListAdder.Add(pointCoordinates, NtsCoordinateFactory.CreateCoordinate(x, Point3dYReader.GetY(ref position)));
										}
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
								// ConcaveHullBuilder takes the same XY list plus a stored double
								// parameter. Its result is turned into a polyline by the same loop
								// as the convex hull.
								Geometry geometry = ConcaveHullBuilder.Build(pointCoordinates, ResourceConstants.ReadDouble(222964));
								Polyline polyline = EmptyPolylineFactory.CreatePolyline();
								Coordinate[] coordinates = NtsGeometryCoordinatesReader.GetCoordinates(geometry);
								// Coordinates are visited from a stored start index with a stored
								// step, and each visited one becomes the next vertex in array
								// order.
								for (int i = ResourceConstants.ReadInt32(222972); i < coordinates.Length; i += ResourceConstants.ReadInt32(223000))
								{
									Coordinate coordinate = coordinates[i];
									PolylineVertexAtIndexAdder.AddVertexAt(polyline, PolylineVertexCounter.GetNumberOfVertices(polyline), new Teigha.Geometry.Point2d(NtsCoordinateXReader.GetX(coordinate), NtsCoordinateYReader.GetY(coordinate)), ResourceConstants.ReadDouble(222976), ResourceConstants.ReadDouble(222984), ResourceConstants.ReadDouble(222992));
								}
								PolylineClosureLinetypeSetter.SetClosed(polyline, ResourceConstants.ReadInt32(223004) != 0);
								// Appending returns the new entity's ObjectId. The polyline is
								// then given to the transaction and saved at commit.
								ObjectId obId = BlockRecordEntityAppender.AppendEntity(blockTableRecord, polyline);
								EntityAdder.AddToTransaction(transaction, polyline, ResourceConstants.ReadInt32(223008) != 0);
								TransactionCommitter.Commit(transaction);
							}
							finally
							{
								bool hasTransaction = transaction != null;
								if (hasTransaction)
								{
									ResourceDisposeInvoker.Dispose2(transaction);
								}
							}
							CommandFinisher.Finish();
						}
					}
				}
			}
		}

		/// <summary>
		/// Prompts for one polyline and draws a hull of it as a new polyline. The new polyline
		/// copies the source's closed flag and layer, and the source is left untouched. No command
		/// attribute is attached here.
		/// </summary>
		public static void CreateConvexHullFromPolyline()
		{
			Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = DocumentDatabaseGetter.GetDatabase(document);
			Editor editor = SingletonHolder1052.GetEditor(document);
			// Same license gate and message as the registered commands.
			bool flag = (SingletonHolder07814.Check(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(223012);
			if (flag)
			{
				Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
			}
			else
			{
				bool flag2 = SlotHolder114.GetEntityId(database) == ResourceConstants.ReadInt32(223016);
				if (flag2)
				{
					SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
				}
				else
				{
					// The entity prompt is built from a stored prompt string and a stored
					// rejection message. Polyline is the only allowed class, and a stored flag is
					// passed as the exact-match argument.
					PromptEntityOptions promptEntityOptions = EntityPromptOptionsFactory.CreateEntityOptions(StringTable.ReadInternedString(181173));
					PromptMessageSetter.SetMessage(promptEntityOptions, StringTable.ReadInternedString(189867));
					AllowedEntityClassAdder.AddAllowedClass(promptEntityOptions, RuntimeTypeResolver.GetTypeFromHandle(typeof(Polyline).TypeHandle), ResourceConstants.ReadInt32(223020) != 0);
					PromptEntityResult promptEntityResult = EditorEntityPrompter.GetEntity(editor, promptEntityOptions);
					// A cancelled pick, or one of another type, ends the method without a message
					// and before any transaction.
					bool pickFailed = ((int)PromptResultStatusReader.GetDoubleStatus(promptEntityResult) == ResourceConstants.ReadInt32(223024) ? 1 : 0) == ResourceConstants.ReadInt32(223028);
					if (!pickFailed)
					{
						// Only the id is kept from the pick. The polyline itself is opened inside
						// the transaction below.
						ObjectId objectId = PickedEntityIdGetter.GetObjectId(promptEntityResult);
						Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
						try
						{
							BlockTableRecord blockTableRecord = (BlockTableRecord)TransactionObjectOpener.GetObject(transaction, ModelSpaceIdGetter.GetModelSpaceId(database), (OpenMode)ResourceConstants.ReadInt32(223032));
							// The picked polyline is opened in the same transaction as model space
							// and is only read. The hull goes into a separate new polyline.
							Polyline polyline = (Polyline)TransactionObjectOpener.GetObject(transaction, objectId, (OpenMode)ResourceConstants.ReadInt32(223036));
							// PolylineHullBuilder works from this one polyline alone; no other
							// entities take part.
							Geometry geometry = PolylineHullBuilder.Build(polyline);
							Polyline hullPolyline = EmptyPolylineFactory.CreatePolyline();
							Coordinate[] coordinates = NtsGeometryCoordinatesReader.GetCoordinates(geometry);
							// The hull coordinates are walked from a stored start with a stored
							// step and appended in array order using X and Y only.
							for (int i = ResourceConstants.ReadInt32(223040); i < coordinates.Length; i += ResourceConstants.ReadInt32(223068))
							{
								Coordinate coordinate = coordinates[i];
								PolylineVertexAtIndexAdder.AddVertexAt(hullPolyline, PolylineVertexCounter.GetNumberOfVertices(hullPolyline), new Teigha.Geometry.Point2d(NtsCoordinateXReader.GetX(coordinate), NtsCoordinateYReader.GetY(coordinate)), ResourceConstants.ReadDouble(223044), ResourceConstants.ReadDouble(223052), ResourceConstants.ReadDouble(223060));
							}
							// Closure is copied from the source, not from a constant, so an open
							// source gives an open hull. Layer is copied next so the hull sits on
							// the source's layer.
							PolylineClosureLinetypeSetter.SetClosed(hullPolyline, PolylineLinetypeAndClosureReader.IsClosed(polyline));
							PolylineDisplayPropertySetter.SetLayer(hullPolyline, PolylineDisplayPropertyReader.GetLayer(polyline));
							ObjectId obId = BlockRecordEntityAppender.AppendEntity(blockTableRecord, hullPolyline);
							// The hull is appended and given to the transaction before the commit,
							// which is what makes it part of the drawing.
							EntityAdder.AddToTransaction(transaction, hullPolyline, ResourceConstants.ReadInt32(223072) != 0);
							TransactionCommitter.Commit(transaction);
						}
						finally
						{
							bool hasTransaction = transaction != null;
							if (hasTransaction)
							{
								ResourceDisposeInvoker.Dispose2(transaction);
							}
						}
						CommandFinisher.Finish();
					}
				}
			}
		}

		/// <summary>
		/// Builds a conforming Delaunay triangulation from the vertices of the selected polylines
		/// and uses each polyline as a constraint. Every triangle is written as a Face entity while
		/// a progress meter runs. There is no command attribute on this method.
		/// </summary>
		public static void CreateDelaunayTriangulation()
		{
			Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = DocumentDatabaseGetter.GetDatabase(document);
			Editor editor = SingletonHolder1052.GetEditor(document);
			bool flag = (SingletonHolder07814.Check(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(223076);
			if (flag)
			{
				Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
			}
			else
			{
				bool flag2 = SlotHolder114.GetEntityId(database) == ResourceConstants.ReadInt32(223080);
				if (flag2)
				{
					SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
				}
				else
				{
					TypedValue[] filterValues = new TypedValue[ResourceConstants.ReadInt32(223084)];
					// This filter reads a different stored string from the point-based hull
					// commands, so it admits a different kind of selection.
					filterValues[ResourceConstants.ReadInt32(223088)] = new TypedValue(ResourceConstants.ReadInt32(223092), StringTable.ReadInternedString(34876));
					TypedValue[] filterList = filterValues;
					PromptSelectionResult promptSelectionResult = FilteredSelectionPrompter.GetSelection(editor, SelectionFilterFactory.CreateSelectionFilter(filterList));
					bool selectionFailed = ((int)SelectionStatusReader.GetSelectionStatus(promptSelectionResult) == ResourceConstants.ReadInt32(223096) ? 1 : 0) == ResourceConstants.ReadInt32(223100);
					if (!selectionFailed)
					{
						// The count test works as in the hull commands, with this method's own
						// stored bound.
						bool tooFewSelected = (SelectionSetCounter.GetCount(PromptSelectionSetGetter.GetSelectionSet(promptSelectionResult)) > ResourceConstants.ReadInt32(223104) ? 1 : 0) == ResourceConstants.ReadInt32(223108);
						if (tooFewSelected)
						{
							SlotHolder046.ReportError(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(178380))));
						}
						else
						{
							// Of these lists, only allCoordinates (the sites) and lineStrings (the
							// constraints) are passed to the triangulation builder below.
							List<Coordinate> allCoordinates = NtsCoordinateListFactory.CreateCoordinateList();
							List<LineString> lineStrings = LineStringListFactory.CreateList();
							List<NetTopologySuite.Triangulate.ConstraintVertex> constraintVertices = ConstraintVertexListFactory.CreateList();
							List<NetTopologySuite.Triangulate.QuadEdge.Vertex> vertices = QuadEdgeVertexListFactory.CreateList();
							List<NetTopologySuite.Triangulate.Segment> segments = SegmentListFactory.CreateList();
							// The meter is created before the transaction, but its limit and start
							// wait until the triangles exist, because the limit is the triangle
							// count.
							ProgressMeter progressMeter = ProgressMeterFactory.CreateProgressMeter();
							Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
							try
							{
								BlockTableRecord blockTableRecord = (BlockTableRecord)TransactionObjectOpener.GetObject(transaction, ModelSpaceIdGetter.GetModelSpaceId(database), (OpenMode)ResourceConstants.ReadInt32(223112));
								IEnumerator enumerator = SelectionSetEnumeratorFactory.GetEnumerator2(PromptSelectionSetGetter.GetSelectionSet(promptSelectionResult));
								try
								{
									while (EnumeratorMoveNextCaller.MoveNext2(enumerator))
									{
										SelectedObject selectedObject = (SelectedObject)EnumeratorCurrentObjectReader.GetCurrentSelectedObject(enumerator);
										Entity entity = (Entity)TransactionObjectOpener.GetObject(transaction, SelectedObjectIdReader.GetObjectId(selectedObject), (OpenMode)ResourceConstants.ReadInt32(223116));
										// Only Polyline entities contribute. Anything else that
										// passed the filter is opened and then skipped.
										bool isPolyline = entity is Polyline;
										if (isPolyline)
										{
											Polyline polyline = entity as Polyline;
											// The polyline's points are fetched as 3D points, so
											// vertex elevations carry into the sites and
											// constraints.
											Teigha.Geometry.Point3dCollection point3dCollection = PolylinePoint3dCollectionGetter.GetPoints(polyline);
											// Duplicates are removed with a Tolerance built from
											// two stored doubles. This is done per polyline, so a
											// point shared by two polylines can still appear in
											// the sites once for each.
											point3dCollection = PointDuplicateRemover.RemoveDuplicates(point3dCollection, new Teigha.Geometry.Tolerance(ResourceConstants.ReadDouble(223120), ResourceConstants.ReadDouble(223128)));
											List<Coordinate> polylineCoordinates = NtsCoordinateListFactory.CreateCoordinateList();
											IEnumerator pointEnumerator = PointEnumeratorProvider.GetEnumerator(point3dCollection);
											try
											{
												// Points are visited in the order the collection
												// returns them, and that order becomes the vertex
												// order of this polyline's constraint line string.
												while (EnumeratorMoveNextCaller.MoveNext2(pointEnumerator))
												{
													Teigha.Geometry.Point3d point3d = (Teigha.Geometry.Point3d)EnumeratorCurrentObjectReader.GetCurrentSelectedObject(pointEnumerator);
													// The same XYZ is added to four lists.
													// allCoordinates feeds the sites, polylineCoordinates feeds this
													// polyline's constraint line string, and
													// constraintVertices and vertices are filled in
													// step.
													CoordinateListAdder.Add(allCoordinates, CoordinateZFactory.CreateCoordinate(Point3dPlanarCoordinateReader.GetX(ref point3d), Point3dYReader.GetY(ref point3d), Point3dZReader.GetZ(ref point3d)));
													ConstraintVertexListAdder.Add(constraintVertices, ConstraintVertexFactory.CreateConstraintVertex(CoordinateZFactory.CreateCoordinate(Point3dPlanarCoordinateReader.GetX(ref point3d), Point3dYReader.GetY(ref point3d), Point3dZReader.GetZ(ref point3d))));
													CoordinateListAdder.Add(polylineCoordinates, CoordinateZFactory.CreateCoordinate(Point3dPlanarCoordinateReader.GetX(ref point3d), Point3dYReader.GetY(ref point3d), Point3dZReader.GetZ(ref point3d)));
													VertexListAdder.Add(vertices, QuadEdgeVertexFactory.CreateVertex(CoordinateZFactory.CreateCoordinate(Point3dPlanarCoordinateReader.GetX(ref point3d), Point3dYReader.GetY(ref point3d), Point3dZReader.GetZ(ref point3d))));
												}
											}
											finally
											{
												// The point enumerator is disposed on the same terms
												// as the selection enumerator: only if it implements
												// IDisposable, and even when an exception occurs.
												IDisposable disposable = pointEnumerator as IDisposable;
												if (disposable != null)
												{
													ResourceDisposeInvoker.Dispose2(disposable);
												}
											}
											// segments is set from this polyline's own segments
											// each time a polyline is processed.
											segments = PolylineNtsSegmentExtractor.GetSegments(polyline);
											// One constraint line string is made for each
											// polyline, from its deduplicated XYZ coordinates in
											// order.
											LineStringListAppender.Add(lineStrings, NtsLineStringFactory.CreateLineString(CoordinateListArrayConverter.ToArray(polylineCoordinates)));
										}
									}
								}
								finally
								{
									IDisposable disposable2 = enumerator as IDisposable;
									if (disposable2 != null)
									{
										ResourceDisposeInvoker.Dispose2(disposable2);
									}
								}
								// The builder takes a stored tolerance first. Sites and
								// constraints are set next, and only then are the triangles
								// requested, because asking for them runs the triangulation.
								NetTopologySuite.Triangulate.ConformingDelaunayTriangulationBuilder conformingDelaunayTriangulationBuilder = ConformingDelaunayBuilderFactory.CreateBuilder();
								DelaunayToleranceSetter.SetTolerance(conformingDelaunayTriangulationBuilder, ResourceConstants.ReadDouble(223136));
								// A single GeometryFactory builds both the site MultiPoint and the
								// triangle collection, so both use the same factory settings.
								GeometryFactory geometryFactory = NtsGeometryFactoryCreator.CreateFactory();
								// The sites are every deduplicated vertex of every selected
								// polyline, gathered into one MultiPoint. Z values travel with the
								// coordinates.
								DelaunaySiteSetter.SetSites(conformingDelaunayTriangulationBuilder, NtsMultiPointFactory.CreateMultiPoint(geometryFactory, CoordinateListArrayConverter.ToArray(allCoordinates)));
								Geometry[] constraintGeometries = LineStringArrayConverter.ToArray(lineStrings);
								// Each constraint line string becomes one member of the
								// collection, so a constraint is made for every contributing
								// polyline.
								GeometryCollection constraints = NtsGeometryCollectionFactory.CreateCollection(constraintGeometries);
								DelaunayConstraintsSetter.SetConstraints(conformingDelaunayTriangulationBuilder, constraints);
								// The triangles come back as a GeometryCollection. Each member is
								// a polygon whose ring holds four coordinates, the last one
								// repeating the first.
								GeometryCollection triangles = DelaunayTriangleCollector.GetTriangles(conformingDelaunayTriangulationBuilder, geometryFactory);
								// The meter limit equals the triangle count, and the meter steps
								// once per triangle below, so it is full when the loop ends.
								ProgressMeterLimitSetter.SetLimit(progressMeter, NtsGeometryPartCounter.GetNumGeometries(triangles));
								ProgressMeterStarter.Start(progressMeter, StringTable.ReadInternedString(145990));
								IEnumerator<Geometry> triangleEnumerator = GeometryCollectionEnumeratorGetter.GetEnumerator(triangles);
								// Four points are declared once, outside the loop, and refilled in
								// place for each triangle through Point3dAssigner.
								Teigha.Geometry.Point3d point1 = default(Teigha.Geometry.Point3d);
								Teigha.Geometry.Point3d point2 = default(Teigha.Geometry.Point3d);
								Teigha.Geometry.Point3d point3 = default(Teigha.Geometry.Point3d);
								Teigha.Geometry.Point3d point4 = default(Teigha.Geometry.Point3d);
								try
								{
									while (EnumeratorMoveNextCaller.MoveNext2(triangleEnumerator))
									{
										Geometry triangle = GeometryEnumeratorCurrentReader.GetCurrent(triangleEnumerator);
										// Each corner takes X, Y and Z from the triangle's
										// coordinate array at stored indices. The array is fetched
										// again for every component.
										Point3dAssigner.Initialize(ref point1, NtsCoordinateXReader.GetX(NtsGeometryCoordinatesReader.GetCoordinates(triangle)[ResourceConstants.ReadInt32(223144)]), NtsCoordinateYReader.GetY(NtsGeometryCoordinatesReader.GetCoordinates(triangle)[ResourceConstants.ReadInt32(223148)]), NtsCoordinateZReader.GetZ(NtsGeometryCoordinatesReader.GetCoordinates(triangle)[ResourceConstants.ReadInt32(223152)]));
										Point3dAssigner.Initialize(ref point2, NtsCoordinateXReader.GetX(NtsGeometryCoordinatesReader.GetCoordinates(triangle)[ResourceConstants.ReadInt32(223156)]), NtsCoordinateYReader.GetY(NtsGeometryCoordinatesReader.GetCoordinates(triangle)[ResourceConstants.ReadInt32(223160)]), NtsCoordinateZReader.GetZ(NtsGeometryCoordinatesReader.GetCoordinates(triangle)[ResourceConstants.ReadInt32(223164)]));
										Point3dAssigner.Initialize(ref point3, NtsCoordinateXReader.GetX(NtsGeometryCoordinatesReader.GetCoordinates(triangle)[ResourceConstants.ReadInt32(223168)]), NtsCoordinateYReader.GetY(NtsGeometryCoordinatesReader.GetCoordinates(triangle)[ResourceConstants.ReadInt32(223172)]), NtsCoordinateZReader.GetZ(NtsGeometryCoordinatesReader.GetCoordinates(triangle)[ResourceConstants.ReadInt32(223176)]));
										Point3dAssigner.Initialize(ref point4, NtsCoordinateXReader.GetX(NtsGeometryCoordinatesReader.GetCoordinates(triangle)[ResourceConstants.ReadInt32(223180)]), NtsCoordinateYReader.GetY(NtsGeometryCoordinatesReader.GetCoordinates(triangle)[ResourceConstants.ReadInt32(223184)]), NtsCoordinateZReader.GetZ(NtsGeometryCoordinatesReader.GetCoordinates(triangle)[ResourceConstants.ReadInt32(223188)]));
										// The Face is built from point1, point2 and point3 and
										// four stored flags, so the triangle's Z values make it a
										// 3D face.
										Face face = TriangleFaceEntityFactory.CreateFace(point1, point2, point3, ResourceConstants.ReadInt32(223192) != 0, ResourceConstants.ReadInt32(223196) != 0, ResourceConstants.ReadInt32(223200) != 0, ResourceConstants.ReadInt32(223204) != 0);
										// Each face is appended and given to the transaction one
										// at a time. All faces stay uncommitted until the loop
										// ends.
										ObjectId objectId = BlockRecordEntityAppender.AppendEntity(blockTableRecord, face);
										EntityAdder.AddToTransaction(transaction, face, ResourceConstants.ReadInt32(223208) != 0);
										// After every face the meter steps and pending UI events
										// are processed twice, once through each pump, so the
										// meter can redraw during a long run.
										ProgressMeterStepper.MeterProgress(progressMeter);
										PendingUiEventsProcessor.DoEvents();
										WinFormsEventPump.Run();
									}
								}
								finally
								{
									// The triangle enumerator is a generic IEnumerator, which is
									// always IDisposable, so only a null check is needed before
									// disposing it.
									if (triangleEnumerator != null)
									{
										ResourceDisposeInvoker.Dispose2(triangleEnumerator);
									}
								}
								// The meter is stopped before the commit. If the loop throws, this
								// line is skipped and the transaction is disposed without a
								// commit, which discards every face.
								ProgressMeterStopper.Stop(progressMeter);
								TransactionCommitter.Commit(transaction);
							}
							finally
							{
								bool hasTransaction = transaction != null;
								if (hasTransaction)
								{
									ResourceDisposeInvoker.Dispose2(transaction);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Triangulates the XYZ positions of the selected points and block references and writes
		/// each triangle as a Face under a progress meter. Unlike CreateDelaunayTriangulation, no
		/// polyline constraints are involved. There is no command attribute on this method.
		/// </summary>
		public static void CreateFacesFromPolygons()
		{
			Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = DocumentDatabaseGetter.GetDatabase(document);
			Editor editor = SingletonHolder1052.GetEditor(document);
			bool flag = (SingletonHolder07814.Check(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(223212);
			if (flag)
			{
				Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
			}
			else
			{
				bool flag2 = SlotHolder114.GetEntityId(database) == ResourceConstants.ReadInt32(223216);
				if (flag2)
				{
					SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
				}
				else
				{
					TypedValue[] filterValues = new TypedValue[ResourceConstants.ReadInt32(223220)];
					filterValues[ResourceConstants.ReadInt32(223224)] = new TypedValue(ResourceConstants.ReadInt32(223228), StringTable.ReadInternedString(34889));
					TypedValue[] filterList = filterValues;
					PromptSelectionResult promptSelectionResult = FilteredSelectionPrompter.GetSelection(editor, SelectionFilterFactory.CreateSelectionFilter(filterList));
					bool selectionFailed = ((int)SelectionStatusReader.GetSelectionStatus(promptSelectionResult) == ResourceConstants.ReadInt32(223232) ? 1 : 0) == ResourceConstants.ReadInt32(223236);
					if (!selectionFailed)
					{
						// The same kind of count test as the other point commands; failing it
						// reports an error and writes nothing.
						bool tooFewSelected = (SelectionSetCounter.GetCount(PromptSelectionSetGetter.GetSelectionSet(promptSelectionResult)) > ResourceConstants.ReadInt32(223240) ? 1 : 0) == ResourceConstants.ReadInt32(223244);
						if (tooFewSelected)
						{
							SlotHolder046.ReportError(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(178380))));
						}
						else
						{
							// The coordinates here keep Z, unlike the hull commands, so the faces
							// follow the elevation of the input points.
							List<Coordinate> pointCoordinates = NtsCoordinateListFactory.CreateCoordinateList();
							ProgressMeter progressMeter = ProgressMeterFactory.CreateProgressMeter();
							Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
							try
							{
								BlockTableRecord blockTableRecord = (BlockTableRecord)TransactionObjectOpener.GetObject(transaction, ModelSpaceIdGetter.GetModelSpaceId(database), (OpenMode)ResourceConstants.ReadInt32(223248));
								IEnumerator enumerator = SelectionSetEnumeratorFactory.GetEnumerator2(PromptSelectionSetGetter.GetSelectionSet(promptSelectionResult));
								try
								{
									while (EnumeratorMoveNextCaller.MoveNext2(enumerator))
									{
										SelectedObject selectedObject = (SelectedObject)EnumeratorCurrentObjectReader.GetCurrentSelectedObject(enumerator);
										Entity entity = (Entity)TransactionObjectOpener.GetObject(transaction, SelectedObjectIdReader.GetObjectId(selectedObject), (OpenMode)ResourceConstants.ReadInt32(223252));
										// As in CNH_SP, a DBPoint gives its position and anything
										// else is read as a BlockReference. X, Y and Z each come
										// from a fresh read of the same position.
										bool isDbPoint = entity is DBPoint;
										if (isDbPoint)
										{
											Teigha.Geometry.Point3d position = DBPointPositionReader.GetPosition((DBPoint)entity);
											double x = Point3dPlanarCoordinateReader.GetX(ref position);
											position = DBPointPositionReader.GetPosition((DBPoint)entity);
											double y = Point3dYReader.GetY(ref position);
											position = DBPointPositionReader.GetPosition((DBPoint)entity);
											CoordinateListAdder.Add(pointCoordinates, CoordinateZFactory.CreateCoordinate(x, y, Point3dZReader.GetZ(ref position)));
										}
										else
										{
											BlockReference br = entity as BlockReference;
											Teigha.Geometry.Point3d position = BlockPositionGetter.GetPosition(br);
											double x = Point3dPlanarCoordinateReader.GetX(ref position);
											position = BlockPositionGetter.GetPosition(br);
											double y = Point3dYReader.GetY(ref position);
											position = BlockPositionGetter.GetPosition(br);
											CoordinateListAdder.Add(pointCoordinates, CoordinateZFactory.CreateCoordinate(x, y, Point3dZReader.GetZ(ref position)));
										}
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
								// ConformingDelaunayTriangulator works from the point list alone
								// and returns a GeometryCollection.
								GeometryCollection geometry = ConformingDelaunayTriangulator.Triangulate(pointCoordinates);
								// TriFaces and their edge line strings are derived from the
								// collection, while the Face entities below are built straight
								// from the collection's members.
								List<CYLAVIO.Models.Topography.TriFace> triFaces = GeometryTriFaceExtractor.GetTriFaces(geometry);
								List<LineString> triangleEdges = TriFaceEdgeExtractor.GetEdges(triFaces);
								// The limit is the member count, and the meter steps for every
								// member, polygon or not, so limit and steps stay equal.
								ProgressMeterLimitSetter.SetLimit(progressMeter, NtsGeometryPartCounter.GetNumGeometries(geometry));
								ProgressMeterStarter.Start(progressMeter, StringTable.ReadInternedString(145990));
								IEnumerator<Geometry> geometryEnumerator = GeometryCollectionEnumeratorGetter.GetEnumerator(geometry);
								Teigha.Geometry.Point3d point1 = default(Teigha.Geometry.Point3d);
								Teigha.Geometry.Point3d point2 = default(Teigha.Geometry.Point3d);
								Teigha.Geometry.Point3d point3 = default(Teigha.Geometry.Point3d);
								Teigha.Geometry.Point3d point4 = default(Teigha.Geometry.Point3d);
								try
								{
									while (EnumeratorMoveNextCaller.MoveNext2(geometryEnumerator))
									{
										Geometry memberGeometry = GeometryEnumeratorCurrentReader.GetCurrent(geometryEnumerator);
										// Only Polygon members become faces. Any other member type
										// still advances the meter but writes nothing.
										bool isPolygon = memberGeometry is NetTopologySuite.Geometries.Polygon;
										if (isPolygon)
										{
											// A triangle polygon's ring has four coordinates with
											// the first repeated at the end. The corners are read
											// at stored indices from that array.
											Point3dAssigner.Initialize(ref point1, NtsCoordinateXReader.GetX(NtsGeometryCoordinatesReader.GetCoordinates(memberGeometry)[ResourceConstants.ReadInt32(223256)]), NtsCoordinateYReader.GetY(NtsGeometryCoordinatesReader.GetCoordinates(memberGeometry)[ResourceConstants.ReadInt32(223260)]), NtsCoordinateZReader.GetZ(NtsGeometryCoordinatesReader.GetCoordinates(memberGeometry)[ResourceConstants.ReadInt32(223264)]));
											Point3dAssigner.Initialize(ref point2, NtsCoordinateXReader.GetX(NtsGeometryCoordinatesReader.GetCoordinates(memberGeometry)[ResourceConstants.ReadInt32(223268)]), NtsCoordinateYReader.GetY(NtsGeometryCoordinatesReader.GetCoordinates(memberGeometry)[ResourceConstants.ReadInt32(223272)]), NtsCoordinateZReader.GetZ(NtsGeometryCoordinatesReader.GetCoordinates(memberGeometry)[ResourceConstants.ReadInt32(223276)]));
											Point3dAssigner.Initialize(ref point3, NtsCoordinateXReader.GetX(NtsGeometryCoordinatesReader.GetCoordinates(memberGeometry)[ResourceConstants.ReadInt32(223280)]), NtsCoordinateYReader.GetY(NtsGeometryCoordinatesReader.GetCoordinates(memberGeometry)[ResourceConstants.ReadInt32(223284)]), NtsCoordinateZReader.GetZ(NtsGeometryCoordinatesReader.GetCoordinates(memberGeometry)[ResourceConstants.ReadInt32(223288)]));
											Point3dAssigner.Initialize(ref point4, NtsCoordinateXReader.GetX(NtsGeometryCoordinatesReader.GetCoordinates(memberGeometry)[ResourceConstants.ReadInt32(223292)]), NtsCoordinateYReader.GetY(NtsGeometryCoordinatesReader.GetCoordinates(memberGeometry)[ResourceConstants.ReadInt32(223296)]), NtsCoordinateZReader.GetZ(NtsGeometryCoordinatesReader.GetCoordinates(memberGeometry)[ResourceConstants.ReadInt32(223300)]));
											// The face uses the first three assigned points and
											// four stored flags, as in
											// CreateDelaunayTriangulation.
											Face face = TriangleFaceEntityFactory.CreateFace(point1, point2, point3, ResourceConstants.ReadInt32(223304) != 0, ResourceConstants.ReadInt32(223308) != 0, ResourceConstants.ReadInt32(223312) != 0, ResourceConstants.ReadInt32(223316) != 0);
											ObjectId objectId = BlockRecordEntityAppender.AppendEntity(blockTableRecord, face);
											EntityAdder.AddToTransaction(transaction, face, ResourceConstants.ReadInt32(223320) != 0);
										}
										ProgressMeterStepper.MeterProgress(progressMeter);
										PendingUiEventsProcessor.DoEvents();
										WinFormsEventPump.Run();
									}
								}
								finally
								{
									if (geometryEnumerator != null)
									{
										ResourceDisposeInvoker.Dispose2(geometryEnumerator);
									}
								}
								// The meter stops before the commit. An exception skips both, and
								// disposing the transaction then discards the faces.
								ProgressMeterStopper.Stop(progressMeter);
								TransactionCommitter.Commit(transaction);
							}
							finally
							{
								bool hasTransaction = transaction != null;
								if (hasTransaction)
								{
									ResourceDisposeInvoker.Dispose2(transaction);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Turns the selected polylines into polygons, merges them with TouchingPolygonMerger and
		/// draws the results as new coloured polylines. The source polylines are only read and stay
		/// in the drawing. There is no command attribute on this method.
		/// </summary>
		public static void MergePolygons()
		{
			Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = DocumentDatabaseGetter.GetDatabase(document);
			Editor editor = SingletonHolder1052.GetEditor(document);
			bool flag = (SingletonHolder07814.Check(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(223324);
			if (flag)
			{
				Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
			}
			else
			{
				bool flag2 = SlotHolder114.GetEntityId(database) == ResourceConstants.ReadInt32(223328);
				if (flag2)
				{
					SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
				}
				else
				{
					TypedValue[] filterValues = new TypedValue[ResourceConstants.ReadInt32(223332)];
					// The filter string differs from those of the point and triangulation
					// commands. Every selected id is cast to Polyline below, so the filter has to
					// admit only polylines.
					filterValues[ResourceConstants.ReadInt32(223336)] = new TypedValue(ResourceConstants.ReadInt32(223340), StringTable.ReadInternedString(177464));
					TypedValue[] filterList = filterValues;
					PromptSelectionOptions promptSelectionOptions = SelectionPromptOptionsFactory.CreateSelectionOptions();
					SelectionFilter filter = SelectionFilterFactory.CreateSelectionFilter(filterList);
					PromptSelectionResult promptSelectionResult = FilteredSelectionPrompter.GetSelection(editor, filter);
					// Unlike the hull commands, there is no count test here; any successful
					// selection goes on to the merge.
					bool selectionFailed = ((int)SelectionStatusReader.GetSelectionStatus(promptSelectionResult) == ResourceConstants.ReadInt32(223344) ? 1 : 0) == ResourceConstants.ReadInt32(223348);
					if (!selectionFailed)
					{
						// The ids are copied to an array before the transaction starts. The loop
						// below then walks that array with stored start and step values.
						ObjectId[] polylineIds = SelectionIdExtractor.GetObjectIds(PromptSelectionSetGetter.GetSelectionSet(promptSelectionResult));
						Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
						try
						{
							BlockTableRecord blockTableRecord = (BlockTableRecord)TransactionObjectOpener.GetObject(transaction, ModelSpaceIdGetter.GetModelSpaceId(database), (OpenMode)ResourceConstants.ReadInt32(223352));
							List<NetTopologySuite.Geometries.Polygon> polygons = NtsPolygonListFactory.CreateList();
							for (int i = ResourceConstants.ReadInt32(223356); i < polylineIds.Length; i += ResourceConstants.ReadInt32(223364))
							{
								ObjectId objectId = polylineIds[i];
								// Each id is opened in this transaction and cast straight to
								// Polyline.
								Polyline onePolyline = (Polyline)TransactionObjectOpener.GetObject(transaction, objectId, (OpenMode)ResourceConstants.ReadInt32(223360));
								// Each polyline becomes a LinearRing and then a polygon with that
								// ring as its shell and no holes.
								LinearRing linearRing = PolylineLinearRingConverter.CreateLinearRing(onePolyline);
								NetTopologySuite.Geometries.Polygon polygon = NtsPolygonFactory.CreatePolygon(linearRing);
								NtsPolygonListAdder.Add(polygons, polygon);
							}
							// The merge returns two lists. In the first, only Polygon items are
							// drawn. In the second, MultiPolygon items are split into their parts
							// and Polygon items are drawn whole, each ring (shell or hole) as its
							// own polyline.
							ValueTuple<List<Geometry>, List<Geometry>> valueTuple = TouchingPolygonMerger.Merge(polygons);
							List<Geometry> list2 = valueTuple.Item1;
							List<Geometry> list3 = valueTuple.Item2;
							List<Geometry>.Enumerator enumerator = GeometryListEnumeratorFactory.GetEnumerator(list2);
							try
							{
								while (GeometryListEnumeratorMover.MoveNext(ref enumerator))
								{
									Geometry geometry = NtsGeometryEnumeratorCurrentReader.GetCurrent(ref enumerator);
									// Members of list2 that are not Polygon, such as a
									// MultiPolygon, are skipped here and never drawn.
									bool isPolygon = geometry is NetTopologySuite.Geometries.Polygon;
									if (isPolygon)
									{
										Polyline polyline = EmptyPolylineFactory.CreatePolyline();
										// For a polygon, GetCoordinates returns the coordinates of
										// all its rings together. An item of list2 is therefore
										// drawn as one polyline from that combined array.
										Coordinate[] coordinates = NtsGeometryCoordinatesReader.GetCoordinates(geometry);
										for (int j = ResourceConstants.ReadInt32(223368); j < coordinates.Length; j += ResourceConstants.ReadInt32(223396))
										{
											Coordinate coordinate = coordinates[j];
											PolylineVertexAtIndexAdder.AddVertexAt(polyline, PolylineVertexCounter.GetNumberOfVertices(polyline), new Teigha.Geometry.Point2d(NtsCoordinateXReader.GetX(coordinate), NtsCoordinateYReader.GetY(coordinate)), ResourceConstants.ReadDouble(223372), ResourceConstants.ReadDouble(223380), ResourceConstants.ReadDouble(223388));
										}
										// Closure comes from a stored flag. The colour is set
										// after AddToTransaction, while the new polyline is still
										// open, so the colour is saved at commit.
										PolylineClosureLinetypeSetter.SetClosed(polyline, ResourceConstants.ReadInt32(223400) != 0);
										ObjectId obId = BlockRecordEntityAppender.AppendEntity(blockTableRecord, polyline);
										EntityAdder.AddToTransaction(transaction, polyline, ResourceConstants.ReadInt32(223404) != 0);
										EntityColorIndexSetter.SetColorIndex(polyline, ResourceConstants.ReadInt32(223408));
									}
								}
							}
							finally
							{
								enumerator.Dispose();
							}
							List<Geometry>.Enumerator enumerator2 = GeometryListEnumeratorFactory.GetEnumerator(list3);
							try
							{
								while (GeometryListEnumeratorMover.MoveNext(ref enumerator2))
								{
									Geometry geometry2 = NtsGeometryEnumeratorCurrentReader.GetCurrent(ref enumerator2);
									bool isMultiPolygon = geometry2 is NetTopologySuite.Geometries.MultiPolygon;
									if (isMultiPolygon)
									{
										// The parts are visited from a stored start with a stored
										// step. In NetTopologySuite every member of a MultiPolygon
										// is a Polygon, so the cast below holds.
										for (int k = ResourceConstants.ReadInt32(223412); k < GeometryCountProvider.GetCount(geometry2); k += ResourceConstants.ReadInt32(223460))
										{
											NetTopologySuite.Geometries.Polygon polygon2 = (NetTopologySuite.Geometries.Polygon)LineStringAtProvider.GetGeometryN(geometry2, k);
											// The shell and each hole of the part are drawn as separate
											// closed polylines, so a hole is not joined to its shell.
											foreach (LineString ring in new[] { polygon2.ExteriorRing }.Concat(polygon2.InteriorRings))
											{
												Polyline polyline2 = EmptyPolylineFactory.CreatePolyline();
												Coordinate[] coordinates2 = NtsGeometryCoordinatesReader.GetCoordinates(ring);
												// Ring coordinates are appended in array order. A
												// ring repeats its first coordinate at the end, so a
												// square ring gives five vertices before the closed
												// flag is set.
												for (int m = ResourceConstants.ReadInt32(223416); m < coordinates2.Length; m += ResourceConstants.ReadInt32(223444))
												{
													Coordinate coordinate2 = coordinates2[m];
													PolylineVertexAtIndexAdder.AddVertexAt(polyline2, PolylineVertexCounter.GetNumberOfVertices(polyline2), new Teigha.Geometry.Point2d(NtsCoordinateXReader.GetX(coordinate2), NtsCoordinateYReader.GetY(coordinate2)), ResourceConstants.ReadDouble(223420), ResourceConstants.ReadDouble(223428), ResourceConstants.ReadDouble(223436));
												}
												PolylineClosureLinetypeSetter.SetClosed(polyline2, ResourceConstants.ReadInt32(223448) != 0);
												ObjectId obId2 = BlockRecordEntityAppender.AppendEntity(blockTableRecord, polyline2);
												EntityAdder.AddToTransaction(transaction, polyline2, ResourceConstants.ReadInt32(223452) != 0);
												// Every ring polyline from list3 gets the same
												// stored colour index, so shells and holes look
												// alike.
												EntityColorIndexSetter.SetColorIndex(polyline2, ResourceConstants.ReadInt32(223456));
											}
										}
									}
									else
									{
										bool isPolygon = geometry2 is NetTopologySuite.Geometries.Polygon;
										if (isPolygon)
										{
											NetTopologySuite.Geometries.Polygon polygon4 = (NetTopologySuite.Geometries.Polygon)geometry2;
											// Whole polygons in list3 get the same ring-by-ring
											// drawing as MultiPolygon parts. A polygon with one
											// hole gives two closed polylines, one for the shell
											// and one for the hole.
											foreach (LineString ring in new[] { polygon4.ExteriorRing }.Concat(polygon4.InteriorRings))
											{
												Polyline polyline3 = EmptyPolylineFactory.CreatePolyline();
												Coordinate[] coordinates3 = NtsGeometryCoordinatesReader.GetCoordinates(ring);
												for (int n = ResourceConstants.ReadInt32(223464); n < coordinates3.Length; n += ResourceConstants.ReadInt32(223492))
												{
													Coordinate coordinate3 = coordinates3[n];
													PolylineVertexAtIndexAdder.AddVertexAt(polyline3, PolylineVertexCounter.GetNumberOfVertices(polyline3), new Teigha.Geometry.Point2d(NtsCoordinateXReader.GetX(coordinate3), NtsCoordinateYReader.GetY(coordinate3)), ResourceConstants.ReadDouble(223468), ResourceConstants.ReadDouble(223476), ResourceConstants.ReadDouble(223484));
												}
												PolylineClosureLinetypeSetter.SetClosed(polyline3, ResourceConstants.ReadInt32(223496) != 0);
												ObjectId obId3 = BlockRecordEntityAppender.AppendEntity(blockTableRecord, polyline3);
												EntityAdder.AddToTransaction(transaction, polyline3, ResourceConstants.ReadInt32(223500) != 0);
												EntityColorIndexSetter.SetColorIndex(polyline3, ResourceConstants.ReadInt32(223504));
											}
										}
									}
								}
							}
							finally
							{
								enumerator2.Dispose();
							}
							// All merged outlines are committed together. Because the sources were
							// only read, the commit writes the new polylines and nothing else.
							TransactionCommitter.Commit(transaction);
						}
						finally
						{
							bool hasTransaction = transaction != null;
							if (hasTransaction)
							{
								ResourceDisposeInvoker.Dispose2(transaction);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Clips the selected polylines and points against a picked boundary polyline with a
		/// NetTopologySuite overlay and draws each result in a stored colour. There is no command
		/// attribute on this method.
		/// </summary>
		public static void OverlayGeometries()
		{
			Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = DocumentDatabaseGetter.GetDatabase(document);
			Editor editor = SingletonHolder1052.GetEditor(document);
			bool flag = (SingletonHolder07814.Check(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(223508);
			if (flag)
			{
				Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
			}
			else
			{
				bool flag2 = SlotHolder114.GetEntityId(database) == ResourceConstants.ReadInt32(223512);
				if (flag2)
				{
					SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
				}
				else
				{
					TypedValue[] filterValues = new TypedValue[ResourceConstants.ReadInt32(223516)];
					// The selection filter uses its own stored string. The polyline and point
					// branches below decide what actually takes part.
					filterValues[ResourceConstants.ReadInt32(223520)] = new TypedValue(ResourceConstants.ReadInt32(223524), StringTable.ReadInternedString(189898));
					TypedValue[] filterList = filterValues;
					PromptSelectionOptions promptSelectionOptions = SelectionPromptOptionsFactory.CreateSelectionOptions();
					SelectionFilter filter = SelectionFilterFactory.CreateSelectionFilter(filterList);
					PromptSelectionResult promptSelectionResult = FilteredSelectionPrompter.GetSelection(editor, filter);
					bool selectionFailed = ((int)SelectionStatusReader.GetSelectionStatus(promptSelectionResult) == ResourceConstants.ReadInt32(223528) ? 1 : 0) == ResourceConstants.ReadInt32(223532);
					if (!selectionFailed)
					{
						// The selection set is stored before the boundary prompt, which returns a
						// separate result object.
						SelectionSet selectionSet = PromptSelectionSetGetter.GetSelectionSet(promptSelectionResult);
						PromptEntityOptions promptEntityOptions = EntityPromptOptionsFactory.CreateEntityOptions(StringTable.ReadInternedString(181173));
						PromptMessageSetter.SetMessage(promptEntityOptions, StringTable.ReadInternedString(189867));
						AllowedEntityClassAdder.AddAllowedClass(promptEntityOptions, RuntimeTypeResolver.GetTypeFromHandle(typeof(Polyline).TypeHandle), ResourceConstants.ReadInt32(223536) != 0);
						PromptEntityResult promptEntityResult = EditorEntityPrompter.GetEntity(editor, promptEntityOptions);
						// If the boundary pick fails or is cancelled the method ends before any
						// transaction, even when the selection succeeded.
						bool boundaryPickFailed = ((int)PromptResultStatusReader.GetDoubleStatus(promptEntityResult) == ResourceConstants.ReadInt32(223540) ? 1 : 0) == ResourceConstants.ReadInt32(223544);
						if (!boundaryPickFailed)
						{
							ObjectId boundaryId = PickedEntityIdGetter.GetObjectId(promptEntityResult);
							// inputGeometries holds one NetTopologySuite geometry for each usable
							// selected entity, in selection order.
							List<Geometry> inputGeometries = NtsGeometryListFactory.CreateList();
							Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
							try
							{
								ObjectId blockTableId = BlockTableIdGetter.GetBlockTableId(database);
								// Model space is reached by opening the block table and its record
								// through their ids, in the same transaction used for the
								// selected entities.
								BlockTable blockTable = TransactionObjectOpener.GetObject(transaction, blockTableId, (OpenMode)ResourceConstants.ReadInt32(223548)) as BlockTable;
								blockTableId = SymbolTableRecordIdGetter.GetBlockRecordId(blockTable, BlockTableRecord.ModelSpace);
								BlockTableRecord blockTableRecord = TransactionObjectOpener.GetObject(transaction, blockTableId, (OpenMode)ResourceConstants.ReadInt32(223552)) as BlockTableRecord;
								GeometryFactory geometryFactory = NtsGeometryFactoryCreator.CreateFactory();
								IEnumerator enumerator = SelectionSetEnumeratorFactory.GetEnumerator2(selectionSet);
								try
								{
									while (EnumeratorMoveNextCaller.MoveNext2(enumerator))
									{
										SelectedObject selectedObject = (SelectedObject)EnumeratorCurrentObjectReader.GetCurrentSelectedObject(enumerator);
										Entity entity = (Entity)TransactionObjectOpener.GetObject(transaction, SelectedObjectIdReader.GetObjectId(selectedObject), (OpenMode)ResourceConstants.ReadInt32(223556));
										// A polyline is opened a second time by the same id and
										// converted to an open LineString. A closed polyline
										// therefore takes part in the overlay as an outline, not
										// as an area.
										bool isPolyline = entity is Polyline;
										if (isPolyline)
										{
											Polyline polyline = (Polyline)TransactionObjectOpener.GetObject(transaction, SelectedObjectIdReader.GetObjectId(selectedObject), (OpenMode)ResourceConstants.ReadInt32(223560));
											LineString inputLineString = PolylineLineStringConverter.ToLineString(polyline);
											NtsGeometryListAppender.Add(inputGeometries, inputLineString);
										}
										else
										{
											// A point is kept with its Z in the NetTopologySuite
											// Point. Entities that are neither polylines nor
											// points are opened but add nothing.
											bool isDbPoint = entity is DBPoint;
											if (isDbPoint)
											{
												DBPoint dbpoint = entity as DBPoint;
												Teigha.Geometry.Point3d position = DBPointPositionReader.GetPosition(dbpoint);
												double x = Point3dPlanarCoordinateReader.GetX(ref position);
												position = DBPointPositionReader.GetPosition(dbpoint);
												double y = Point3dYReader.GetY(ref position);
												position = DBPointPositionReader.GetPosition(dbpoint);
												NetTopologySuite.Geometries.Point inputPoint = NtsPointFactory.CreatePoint(x, y, Point3dZReader.GetZ(ref position));
												NtsGeometryListAppender.Add(inputGeometries, inputPoint);
											}
										}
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
								// The boundary is opened only after all inputs are converted. It
								// becomes a polygon and is the first operand of every overlay.
								Polyline boundaryPolyline = (Polyline)TransactionObjectOpener.GetObject(transaction, boundaryId, (OpenMode)ResourceConstants.ReadInt32(223564));
								NetTopologySuite.Geometries.Polygon polygon = PolylineToNtsPolygonConverter.ToPolygon(boundaryPolyline);
								// Results are gathered first and drawn in a separate pass, so no
								// new entity is appended while the inputs are still being
								// processed.
								List<Geometry> overlayResults = NtsGeometryListFactory.CreateList();
								List<Geometry>.Enumerator enumerator2 = GeometryListEnumeratorFactory.GetEnumerator(inputGeometries);
								try
								{
									while (GeometryListEnumeratorMover.MoveNext(ref enumerator2))
									{
										Geometry geometry = NtsGeometryEnumeratorCurrentReader.GetCurrent(ref enumerator2);
										try
										{
											// Each input is overlaid with the boundary using a
											// stored spatial function and a precision model built
											// from a stored model type. Each input adds at most
											// one result.
											NtsGeometryListAppender.Add(overlayResults, GeometryOverlayCalculator.Overlay(polygon, geometry, (SpatialFunction)ResourceConstants.ReadInt32(223568), NtsPrecisionModelFactory.CreatePrecisionModel((PrecisionModels)ResourceConstants.ReadInt32(223572))));
										}
										catch (TopologyException)
										{
										}
									}
								}
								finally
								{
									enumerator2.Dispose();
								}
								List<Geometry>.Enumerator enumerator3 = GeometryListEnumeratorFactory.GetEnumerator(overlayResults);
								try
								{
									while (GeometryListEnumeratorMover.MoveNext(ref enumerator3))
									{
										Geometry resultGeometry = NtsGeometryEnumeratorCurrentReader.GetCurrent(ref enumerator3);
										// Results are drawn by their type: points, line strings
										// and multi line strings. Any other type, such as a
										// polygon or a geometry collection, is not drawn.
										bool isPoint = resultGeometry is NetTopologySuite.Geometries.Point;
										if (isPoint)
										{
											NetTopologySuite.Geometries.Point point = resultGeometry as NetTopologySuite.Geometries.Point;
											// The new DBPoint keeps the Z of the result point.
											DBPoint dbpoint2 = DbPointFactory.CreateDBPoint(new Teigha.Geometry.Point3d(NtsPointXReader.GetX(point), NtsPointYReader.GetY(point), NtsPointZReader.GetZ(point)));
											ObjectId objectId = BlockRecordEntityAppender.AppendEntity(blockTableRecord, dbpoint2);
											EntityAdder.AddToTransaction(transaction, dbpoint2, ResourceConstants.ReadInt32(223576) != 0);
											EntityColorIndexSetter.SetColorIndex(dbpoint2, ResourceConstants.ReadInt32(223580));
										}
										// This test is separate from the point test, but a Point
										// is never a LineString, so each result takes at most one
										// drawing branch. In NetTopologySuite a LinearRing is a
										// LineString, so ring results take this branch too.
										bool isLineString = resultGeometry is LineString;
										if (isLineString)
										{
											Polyline polyline3 = EmptyPolylineFactory.CreatePolyline();
											Coordinate[] coordinates = NtsGeometryCoordinatesReader.GetCoordinates(resultGeometry);
											for (int j = ResourceConstants.ReadInt32(223584); j < coordinates.Length; j += ResourceConstants.ReadInt32(223612))
											{
												Coordinate coordinate = coordinates[j];
												PolylineVertexAtIndexAdder.AddVertexAt(polyline3, PolylineVertexCounter.GetNumberOfVertices(polyline3), new Teigha.Geometry.Point2d(NtsCoordinateXReader.GetX(coordinate), NtsCoordinateYReader.GetY(coordinate)), ResourceConstants.ReadDouble(223588), ResourceConstants.ReadDouble(223596), ResourceConstants.ReadDouble(223604));
											}
											// No closed flag is set here, so line results stay
											// open polylines even when their ends meet.
											ObjectId obId = BlockRecordEntityAppender.AppendEntity(blockTableRecord, polyline3);
											EntityAdder.AddToTransaction(transaction, polyline3, ResourceConstants.ReadInt32(223616) != 0);
											EntityColorIndexSetter.SetColorIndex(polyline3, ResourceConstants.ReadInt32(223620));
										}
										else
										{
											bool isMultiLineString = resultGeometry is MultiLineString;
											if (isMultiLineString)
											{
												// Each part of a MultiLineString is cast to
												// LineString and drawn as its own open polyline with
												// the same stored colour.
												for (int i = ResourceConstants.ReadInt32(223624); i < GeometryCountProvider.GetCount(resultGeometry); i += ResourceConstants.ReadInt32(223668))
												{
													LineString lineString = (LineString)LineStringAtProvider.GetGeometryN(resultGeometry, i);
													Polyline polyline4 = EmptyPolylineFactory.CreatePolyline();
													Coordinate[] coordinates2 = NtsGeometryCoordinatesReader.GetCoordinates(lineString);
													for (int k = ResourceConstants.ReadInt32(223628); k < coordinates2.Length; k += ResourceConstants.ReadInt32(223656))
													{
														Coordinate coordinate2 = coordinates2[k];
														PolylineVertexAtIndexAdder.AddVertexAt(polyline4, PolylineVertexCounter.GetNumberOfVertices(polyline4), new Teigha.Geometry.Point2d(NtsCoordinateXReader.GetX(coordinate2), NtsCoordinateYReader.GetY(coordinate2)), ResourceConstants.ReadDouble(223632), ResourceConstants.ReadDouble(223640), ResourceConstants.ReadDouble(223648));
													}
													BlockRecordEntityAppender.AppendEntity(blockTableRecord, polyline4);
													EntityAdder.AddToTransaction(transaction, polyline4, ResourceConstants.ReadInt32(223660) != 0);
													EntityColorIndexSetter.SetColorIndex(polyline4, ResourceConstants.ReadInt32(223664));
												}
											}
										}
									}
								}
								finally
								{
									enumerator3.Dispose();
								}
								// One commit saves every drawn result. An exception anywhere after
								// the transaction opened discards them all.
								TransactionCommitter.Commit(transaction);
							}
							finally
							{
								bool hasTransaction = transaction != null;
								if (hasTransaction)
								{
									ResourceDisposeInvoker.Dispose2(transaction);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds polygons from the selected polylines, lines, splines, circles and ellipses by
		/// polygonizing their line strings. It draws those polygons, then unites them as regions
		/// and draws the exploded outline pieces. There is no command attribute on this method.
		/// </summary>
		public static void BuildPolygonsFromEntities()
		{
			Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = DocumentDatabaseGetter.GetDatabase(document);
			Editor editor = SingletonHolder1052.GetEditor(document);
			bool flag = (SingletonHolder07814.Check(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(223672);
			if (flag)
			{
				Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
			}
			else
			{
				bool flag2 = SlotHolder114.GetEntityId(database) == ResourceConstants.ReadInt32(223676);
				if (flag2)
				{
					SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
				}
				else
				{
					TypedValue[] filterValues = new TypedValue[ResourceConstants.ReadInt32(223680)];
					filterValues[ResourceConstants.ReadInt32(223684)] = new TypedValue(ResourceConstants.ReadInt32(223688), StringTable.ReadInternedString(189923));
					TypedValue[] filterList = filterValues;
					PromptSelectionOptions promptSelectionOptions = SelectionPromptOptionsFactory.CreateSelectionOptions();
					SelectionFilter filter = SelectionFilterFactory.CreateSelectionFilter(filterList);
					PromptSelectionResult promptSelectionResult = FilteredSelectionPrompter.GetSelection(editor, filter);
					bool selectionFailed = ((int)SelectionStatusReader.GetSelectionStatus(promptSelectionResult) == ResourceConstants.ReadInt32(223692) ? 1 : 0) == ResourceConstants.ReadInt32(223696);
					if (!selectionFailed)
					{
						SelectionSet selectionSet = PromptSelectionSetGetter.GetSelectionSet(promptSelectionResult);
						// flag4 starts from a stored value and is overwritten with another stored
						// value whenever a polyline, spline, circle or ellipse passes
						// PolylineClosedCheck. After the loop it selects which of two ways each
						// polygon is drawn.
						bool flag4 = ResourceConstants.ReadInt32(223700) != 0;
						List<LineString> lineStrings = LineStringListFactory.CreateList();
						Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
						try
						{
							// Model space is reached by opening the block table and then its model
							// space record, both in this transaction, as in OverlayGeometries.
							ObjectId blockTableId = BlockTableIdGetter.GetBlockTableId(database);
							BlockTable blockTable = TransactionObjectOpener.GetObject(transaction, blockTableId, (OpenMode)ResourceConstants.ReadInt32(223704)) as BlockTable;
							blockTableId = SymbolTableRecordIdGetter.GetBlockRecordId(blockTable, BlockTableRecord.ModelSpace);
							BlockTableRecord blockTableRecord2 = TransactionObjectOpener.GetObject(transaction, blockTableId, (OpenMode)ResourceConstants.ReadInt32(223708)) as BlockTableRecord;
							List<Entity> selectedEntities = EntityListFactory.CreateEntityList();
							IEnumerator enumerator = SelectionSetEnumeratorFactory.GetEnumerator2(selectionSet);
							try
							{
								while (EnumeratorMoveNextCaller.MoveNext2(enumerator))
								{
									SelectedObject selectedObject = (SelectedObject)EnumeratorCurrentObjectReader.GetCurrentSelectedObject(enumerator);
									Entity entity = (Entity)TransactionObjectOpener.GetObject(transaction, SelectedObjectIdReader.GetObjectId(selectedObject), (OpenMode)ResourceConstants.ReadInt32(223712));
									bool isPolyline = entity is Polyline;
									if (isPolyline)
									{
										// The polyline is cloned, so bulge conversion and reversal
										// change only the copy and the drawing entity stays as it
										// was.
										Polyline polyline = DbObjectCloner.Clone(entity) as Polyline;
										bool flag6 = PolylineClosedCheck.Check(polyline);
										if (flag6)
										{
											// When the check passes, the copy is replaced by
											// PolylineBulgeReducer's output, then reversed when
											// PolylineClosedChecker's result matches a stored
											// flag.
											polyline = PolylineBulgeReducer.Convert(polyline);
											bool flag7 = (PolylineClosedChecker.Check(polyline) ? 1 : 0) == ResourceConstants.ReadInt32(223716);
											if (flag7)
											{
												CurveDirectionReverser.Apply(polyline);
											}
											flag4 = (ResourceConstants.ReadInt32(223720) != 0);
										}
										// The copy, converted or not, becomes one open LineString
										// for the polygonizer.
										LineString lineString = PolylineLineStringConverter.ToLineString(polyline);
										LineStringListAppender.Add(lineStrings, lineString);
									}
									else
									{
										bool isLine = entity is Line;
										if (isLine)
										{
											Line line = entity as Line;
											// A Line is converted straight to a LineString and
											// never changes flag4.
											LineString lineString2 = LineToLineStringConverter.ToLineString(line);
											LineStringListAppender.Add(lineStrings, lineString2);
										}
										else
										{
											bool isSpline = entity is Spline;
											if (isSpline)
											{
												// A spline is cloned and converted to a polyline,
												// then handled like a polyline: optional conversion,
												// optional reversal and a possible flag4 change.
												Spline spline = DbObjectCloner.Clone(entity) as Spline;
												Polyline polyline2 = (Polyline)SplineToPolylineConverter.ToPolyline(spline);
												bool flag10 = PolylineClosedCheck.Check(polyline2);
												if (flag10)
												{
													polyline2 = PolylineBulgeReducer.Convert(polyline2);
													bool flag11 = (PolylineClosedChecker.Check(polyline2) ? 1 : 0) == ResourceConstants.ReadInt32(223724);
													if (flag11)
													{
														CurveDirectionReverser.Apply(polyline2);
													}
													flag4 = (ResourceConstants.ReadInt32(223728) != 0);
												}
												LineString lineString3 = PolylineLineStringConverter.ToLineString(polyline2);
												LineStringListAppender.Add(lineStrings, lineString3);
											}
											else
											{
												bool isCircle = entity is Circle;
												if (isCircle)
												{
													Circle circle = entity as Circle;
													// A circle is turned into a new polyline by a
													// converter that takes a stored integer. Because the
													// converter produces a new object, the circle itself
													// needs no clone.
													Polyline polyline3 = CircleSegmentedPolylineConverter.ToPolyline(circle, ResourceConstants.ReadInt32(223732));
													bool flag13 = PolylineClosedCheck.Check(polyline3);
													if (flag13)
													{
														polyline3 = PolylineBulgeReducer.Convert(polyline3);
														bool flag14 = (PolylineClosedChecker.Check(polyline3) ? 1 : 0) == ResourceConstants.ReadInt32(223736);
														if (flag14)
														{
															CurveDirectionReverser.Apply(polyline3);
														}
														flag4 = (ResourceConstants.ReadInt32(223740) != 0);
													}
													LineString lineString4 = PolylineLineStringConverter.ToLineString(polyline3);
													LineStringListAppender.Add(lineStrings, lineString4);
												}
												else
												{
													bool isEllipse = entity is Ellipse;
													if (isEllipse)
													{
														Ellipse ellipse = entity as Ellipse;
														// An ellipse goes through EllipsePolylineConverter
														// and then the same closed-curve handling.
														Polyline polyline4 = EllipsePolylineConverter.ToPolyline(ellipse);
														bool flag16 = PolylineClosedCheck.Check(polyline4);
														if (flag16)
														{
															polyline4 = PolylineBulgeReducer.Convert(polyline4);
															bool flag17 = (PolylineClosedChecker.Check(polyline4) ? 1 : 0) == ResourceConstants.ReadInt32(223744);
															if (flag17)
															{
																CurveDirectionReverser.Apply(polyline4);
															}
															flag4 = (ResourceConstants.ReadInt32(223748) != 0);
														}
														LineString lineString5 = PolylineLineStringConverter.ToLineString(polyline4);
														LineStringListAppender.Add(lineStrings, lineString5);
													}
												}
											}
										}
									}
									// Every opened entity is added to selectedEntities, whichever
									// branch it took, including entities that matched no branch.
									EntityListAdder.AddEntity(selectedEntities, entity);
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
							// All line strings are polygonized together, so edges from different
							// entities can bound one polygon. For example, a single closed square
							// polyline yields one square polygon.
							List<NetTopologySuite.Geometries.Polygon> polygons = LineStringPolygonizer.Polygonize(lineStrings);
							// drawnPolylines records every polyline drawn from a polygon. It is
							// the input for the region step that follows.
							List<Polyline> drawnPolylines = PolylineListFactory.CreateList();
							List<NetTopologySuite.Geometries.Polygon>.Enumerator polygonEnumerator = NtsPolygonEnumeratorFactory.GetEnumerator(polygons);
							try
							{
								while (PolygonEnumeratorMover.MoveNext(ref polygonEnumerator))
								{
									Geometry geometry = NtsPolygonEnumeratorReader.GetCurrent(ref polygonEnumerator);
									bool isMultiPolygon = geometry is NetTopologySuite.Geometries.MultiPolygon;
									if (isMultiPolygon)
									{
										// A MultiPolygon is drawn only when its part count exceeds
										// a stored bound. Its parts are then visited from a stored
										// start with a stored step.
										bool flag19 = GeometryCountProvider.GetCount(geometry) > ResourceConstants.ReadInt32(223752);
										if (flag19)
										{
											for (int i = ResourceConstants.ReadInt32(223756); i < GeometryCountProvider.GetCount(geometry); i += ResourceConstants.ReadInt32(223824))
											{
												NetTopologySuite.Geometries.Polygon polygon2 = (NetTopologySuite.Geometries.Polygon)LineStringAtProvider.GetGeometryN(geometry, i);
												Polyline polyline6 = EmptyPolylineFactory.CreatePolyline();
												// For a part, GetCoordinates returns all its rings
												// together, so the polyline is built from shell and
												// hole coordinates in array order.
												Coordinate[] coordinates = NtsGeometryCoordinatesReader.GetCoordinates(polygon2);
												for (int j = ResourceConstants.ReadInt32(223760); j < coordinates.Length; j += ResourceConstants.ReadInt32(223788))
												{
													Coordinate coordinate = coordinates[j];
													PolylineVertexAtIndexAdder.AddVertexAt(polyline6, PolylineVertexCounter.GetNumberOfVertices(polyline6), new Teigha.Geometry.Point2d(NtsCoordinateXReader.GetX(coordinate), NtsCoordinateYReader.GetY(coordinate)), ResourceConstants.ReadDouble(223764), ResourceConstants.ReadDouble(223772), ResourceConstants.ReadDouble(223780));
												}
												// When flag4 matches the stored value, the polyline
												// is appended, closed and coloured. Otherwise a
												// point is drawn at the polygon's centroid at a
												// stored Z, and the polyline is appended and
												// coloured without the closing call. Both branches
												// record the polyline in drawnPolylines.
												bool flag20 = (flag4 ? 1 : 0) == ResourceConstants.ReadInt32(223792);
												if (flag20)
												{
													ObjectId obId = BlockRecordEntityAppender.AppendEntity(blockTableRecord2, polyline6);
													EntityAdder.AddToTransaction(transaction, polyline6, ResourceConstants.ReadInt32(223796) != 0);
													PolylineClosureLinetypeSetter.SetClosed(polyline6, ResourceConstants.ReadInt32(223800) != 0);
													EntityColorIndexSetter.SetColorIndex(polyline6, ResourceConstants.ReadInt32(223804));
													PolylineListAppender.Add(drawnPolylines, polyline6);
												}
												else
												{
													NetTopologySuite.Geometries.Point centroid = PolygonCentroidReader.GetCentroid(polygon2);
													// ModelSpacePointDrawer gets the editor and the
													// centroid at a stored elevation, and the entity it
													// returns is kept in item.
													Entity item = ModelSpacePointDrawer.DrawPoint(editor, new Teigha.Geometry.Point3d(NtsPointXReader.GetX(centroid), NtsPointYReader.GetY(centroid), ResourceConstants.ReadDouble(223808)));
													ObjectId obId2 = BlockRecordEntityAppender.AppendEntity(blockTableRecord2, polyline6);
													EntityAdder.AddToTransaction(transaction, polyline6, ResourceConstants.ReadInt32(223816) != 0);
													PolylineListAppender.Add(drawnPolylines, polyline6);
													EntityColorIndexSetter.SetColorIndex(polyline6, ResourceConstants.ReadInt32(223820));
												}
											}
										}
									}
									else
									{
										bool isPolygon = geometry is NetTopologySuite.Geometries.Polygon;
										if (isPolygon)
										{
											// A plain Polygon takes the same two branches as a
											// MultiPolygon part, chosen by the same flag4 test.
											NetTopologySuite.Geometries.Polygon polygon3 = (NetTopologySuite.Geometries.Polygon)geometry;
											Polyline polyline7 = EmptyPolylineFactory.CreatePolyline();
											Coordinate[] coordinates2 = NtsGeometryCoordinatesReader.GetCoordinates(polygon3);
											for (int k = ResourceConstants.ReadInt32(223828); k < coordinates2.Length; k += ResourceConstants.ReadInt32(223856))
											{
												Coordinate coordinate2 = coordinates2[k];
												PolylineVertexAtIndexAdder.AddVertexAt(polyline7, PolylineVertexCounter.GetNumberOfVertices(polyline7), new Teigha.Geometry.Point2d(NtsCoordinateXReader.GetX(coordinate2), NtsCoordinateYReader.GetY(coordinate2)), ResourceConstants.ReadDouble(223832), ResourceConstants.ReadDouble(223840), ResourceConstants.ReadDouble(223848));
											}
											bool flag22 = (flag4 ? 1 : 0) == ResourceConstants.ReadInt32(223860);
											if (flag22)
											{
												ObjectId obId3 = BlockRecordEntityAppender.AppendEntity(blockTableRecord2, polyline7);
												EntityAdder.AddToTransaction(transaction, polyline7, ResourceConstants.ReadInt32(223864) != 0);
												PolylineClosureLinetypeSetter.SetClosed(polyline7, ResourceConstants.ReadInt32(223868) != 0);
												EntityColorIndexSetter.SetColorIndex(polyline7, ResourceConstants.ReadInt32(223872));
												PolylineListAppender.Add(drawnPolylines, polyline7);
											}
											else
											{
												NetTopologySuite.Geometries.Point centroid2 = PolygonCentroidReader.GetCentroid(polygon3);
												Entity item2 = ModelSpacePointDrawer.DrawPoint(editor, new Teigha.Geometry.Point3d(NtsPointXReader.GetX(centroid2), NtsPointYReader.GetY(centroid2), ResourceConstants.ReadDouble(223876)));
												ObjectId obId4 = BlockRecordEntityAppender.AppendEntity(blockTableRecord2, polyline7);
												EntityAdder.AddToTransaction(transaction, polyline7, ResourceConstants.ReadInt32(223884) != 0);
												EntityColorIndexSetter.SetColorIndex(polyline7, ResourceConstants.ReadInt32(223888));
												PolylineListAppender.Add(drawnPolylines, polyline7);
											}
										}
									}
								}
							}
							finally
							{
								polygonEnumerator.Dispose();
							}
							// The polylines drawn above are gathered into a DBObjectCollection,
							// because CreateRegions takes a collection of curves. The polylines
							// are already in model space at this point.
							DBObjectCollection curves = DbObjectCollectionFactory.CreateObjectCollection();
							List<Polyline>.Enumerator polylineEnumerator = PolylineListEnumeratorFactory.GetEnumerator(drawnPolylines);
							try
							{
								while (PolylineEnumeratorMover.MoveNext(ref polylineEnumerator))
								{
									Polyline polyline8 = PolylineEnumeratorCurrentGetter.GetCurrent(ref polylineEnumerator);
									int item3 = DbObjectCollectionAppender.Add(curves, polyline8);
								}
							}
							finally
							{
								polylineEnumerator.Dispose();
							}
							// Regions are made from the drawn curves. The region at a stored index
							// is the base, and the regions from a stored start index onward, at a
							// stored step, are combined into it with a stored boolean operation.
							DBObjectCollection regions = CurveRegionBuilder.CreateRegions(curves);
							Region region = (Region)DbObjectCollectionIndexer.GetItem(regions, ResourceConstants.ReadInt32(223892));
							for (int m = ResourceConstants.ReadInt32(223896); m < DbObjectCollectionCounter.GetCount(regions); m += ResourceConstants.ReadInt32(223904))
							{
								RegionBooleanOperator.BooleanOperation(region, (BooleanOperationType)ResourceConstants.ReadInt32(223900), (Region)DbObjectCollectionIndexer.GetItem(regions, m));
							}
							// The base region is exploded before any region is disposed. It is
							// itself an item of regions and is disposed in the next loop.
							DBObjectCollection explodedParts = ExplodedPartsCollector.Explode(region);
							IEnumerator regionEnumerator = DbObjectCollectionEnumeratorGetter.GetEnumerator(regions);
							try
							{
								while (EnumeratorMoveNextCaller.MoveNext2(regionEnumerator))
								{
									DBObject dbobject = (DBObject)EnumeratorCurrentObjectReader.GetCurrentSelectedObject(regionEnumerator);
									// The regions were created by CreateRegions and never appended
									// to the database, so each one is disposed here. Only the
									// exploded pieces reach the drawing.
									DisposableReleaser.Dispose(dbobject);
								}
							}
							finally
							{
								IDisposable disposable2 = regionEnumerator as IDisposable;
								if (disposable2 != null)
								{
									ResourceDisposeInvoker.Dispose2(disposable2);
								}
							}
							IEnumerator explodedEnumerator = DbObjectCollectionEnumeratorGetter.GetEnumerator(explodedParts);
							try
							{
								while (EnumeratorMoveNextCaller.MoveNext2(explodedEnumerator))
								{
									DBObject dbobject2 = (DBObject)EnumeratorCurrentObjectReader.GetCurrentSelectedObject(explodedEnumerator);
									// Pieces that are not polylines, such as lines and arcs, are
									// added as they are with the same colour. Only polylines get
									// the closed flag.
									Polyline polyline9 = dbobject2 as Polyline;
									if (polyline9 == null)
									{
										Entity piece = (Entity)dbobject2;
										BlockRecordEntityAppender.AppendEntity(blockTableRecord2, piece);
										EntityAdder.AddToTransaction(transaction, piece, ResourceConstants.ReadInt32(223908) != 0);
										EntityColorIndexSetter.SetColorIndex(piece, ResourceConstants.ReadInt32(223912));
										continue;
									}
									// Polyline pieces are appended, given to the transaction,
									// coloured and then closed. This is the same colour index that
									// the non-polyline pieces get above.
									ObjectId obId5 = BlockRecordEntityAppender.AppendEntity(blockTableRecord2, polyline9);
									EntityAdder.AddToTransaction(transaction, polyline9, ResourceConstants.ReadInt32(223908) != 0);
									EntityColorIndexSetter.SetColorIndex(polyline9, ResourceConstants.ReadInt32(223912));
									PolylineClosureLinetypeSetter.SetClosed(polyline9, ResourceConstants.ReadInt32(223916) != 0);
								}
							}
							finally
							{
								IDisposable disposable3 = explodedEnumerator as IDisposable;
								if (disposable3 != null)
								{
									ResourceDisposeInvoker.Dispose2(disposable3);
								}
							}
							// One commit saves the polygon outlines, any centroid points and the
							// exploded pieces together. The original curves are only read.
							TransactionCommitter.Commit(transaction);
						}
						finally
						{
							bool hasTransaction = transaction != null;
							if (hasTransaction)
							{
								ResourceDisposeInvoker.Dispose2(transaction);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Registered command that splits closed polylines with a drawn cut polyline. It writes the
		/// pieces on each parcel's layer and colour and erases every parcel that was actually
		/// split.
		/// </summary>
		[CommandMethod("CYLAVIO", "CTPL_SP", null, CommandFlags.Modal, null, "https://help.dranenia.example/cylavio/docs/spcadhelp/analysis/ctpl/", "")]
		public static void CTPL_SP()
		{
			Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = DocumentDatabaseGetter.GetDatabase(document);
			Editor editor = SingletonHolder1052.GetEditor(document);
			bool flag = (SingletonHolder07814.Check(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(223920);
			if (flag)
			{
				Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
			}
			else
			{
				bool flag2 = SlotHolder114.GetEntityId(database) == ResourceConstants.ReadInt32(223924);
				if (flag2)
				{
					SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
				}
				else
				{
					TypedValue[] filterValues = new TypedValue[ResourceConstants.ReadInt32(223928)];
					// This filter reads the same stored string as CreateDelaunayTriangulation.
					// Each selected object is cast to Polyline below.
					filterValues[ResourceConstants.ReadInt32(223932)] = new TypedValue(ResourceConstants.ReadInt32(223936), StringTable.ReadInternedString(34876));
					TypedValue[] filterList = filterValues;
					PromptSelectionOptions promptSelectionOptions = SelectionPromptOptionsFactory.CreateSelectionOptions();
					SelectionFilter filter = SelectionFilterFactory.CreateSelectionFilter(filterList);
					PromptSelectionResult promptSelectionResult = FilteredSelectionPrompter.GetSelection(editor, filter);
					bool selectionFailed = ((int)SelectionStatusReader.GetSelectionStatus(promptSelectionResult) == ResourceConstants.ReadInt32(223940) ? 1 : 0) == ResourceConstants.ReadInt32(223944);
					if (!selectionFailed)
					{
						SelectionSet selectionSet = PromptSelectionSetGetter.GetSelectionSet(promptSelectionResult);
						// The current UCS matrix is read and a jig is built from it before the cut
						// line is requested.
						Teigha.Geometry.Matrix3d ucs = CurrentUcsMatrixGetter.GetUcs(editor);
						PlineJig plineJig = PlineJigFactory.CreateJig(ucs);
						Polyline cutPolyline = null;
						// The cut line comes from CreateOpenPolyline, called with a stored flag.
						// It is created before any transaction opens.
						cutPolyline = PolylineCommands2.CreateOpenPolyline(ResourceConstants.ReadInt32(223948) != 0);
						// A null cut line sets noCutLine from a stored flag. Otherwise noCutLine
						// is true when the line's length equals a stored double, and then nothing
						// is split.
						bool noCutLine = ObjectReferenceComparer.IsEqual(cutPolyline, null) ? ResourceConstants.ReadInt32(223960) != 0 : PolylineLengthMeasurer.GetLength(cutPolyline) == ResourceConstants.ReadDouble(223952);
						if (!noCutLine)
						{
							// parcelGeometries is created once and cleared for every parcel, so
							// the split loop below only ever holds that parcel's polygon.
							List<Geometry> parcelGeometries = NtsGeometryListFactory.CreateList();
							Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
							try
							{
								ObjectId blockTableId = BlockTableIdGetter.GetBlockTableId(database);
								BlockTable blockTable = TransactionObjectOpener.GetObject(transaction, blockTableId, (OpenMode)ResourceConstants.ReadInt32(223964)) as BlockTable;
								blockTableId = SymbolTableRecordIdGetter.GetBlockRecordId(blockTable, BlockTableRecord.ModelSpace);
								BlockTableRecord blockTableRecord2 = TransactionObjectOpener.GetObject(transaction, blockTableId, (OpenMode)ResourceConstants.ReadInt32(223968)) as BlockTableRecord;
								// The cut polyline is converted to a LineString once and reused
								// for every parcel.
								LineString lineString = PolylineLineStringConverter.ToLineString(cutPolyline);
								IEnumerator enumerator = SelectionSetEnumeratorFactory.GetEnumerator2(selectionSet);
								try
								{
									while (EnumeratorMoveNextCaller.MoveNext2(enumerator))
									{
										SelectedObject selectedObject = (SelectedObject)EnumeratorCurrentObjectReader.GetCurrentSelectedObject(enumerator);
										Polyline parcel = (Polyline)TransactionObjectOpener.GetObject(transaction, SelectedObjectIdReader.GetObjectId(selectedObject), (OpenMode)ResourceConstants.ReadInt32(223972));
										// Only closed parcels are processed. Open polylines in the
										// selection are left alone and never erased.
										bool isClosed = PolylineLinetypeAndClosureReader.IsClosed(parcel);
										if (isClosed)
										{
											// The clone is what gets converted, so the parcel in
											// the drawing keeps its bulges. The layer and colour
											// for the pieces are still read from the original
											// parcel.
											Polyline parcelCopy = DbObjectCloner.Clone(parcel) as Polyline;
											bool flag6 = PolylineClosedCheck.Check(parcelCopy);
											if (flag6)
											{
												parcelCopy = PolylineBulgeReducer.Convert(parcelCopy);
											}
											NetTopologySuite.Geometries.Polygon polygon = PolylineToNtsPolygonConverter.ToPolygon(parcelCopy);
											parcelGeometries.Clear();
											NtsGeometryListAppender.Add(parcelGeometries, polygon);
											List<Geometry> splitResults = NtsGeometryListFactory.CreateList();
											bool piecesWritten = false;
											List<Geometry>.Enumerator enumerator2 = GeometryListEnumeratorFactory.GetEnumerator(parcelGeometries);
											try
											{
												while (GeometryListEnumeratorMover.MoveNext(ref enumerator2))
												{
													Geometry geometry = NtsGeometryEnumeratorCurrentReader.GetCurrent(ref enumerator2);
													NetTopologySuite.Geometries.Polygon polygon2 = geometry as NetTopologySuite.Geometries.Polygon;
													// Only a parcel that the cut line intersects is
													// split. SplitPolygon returns a single geometry for
													// it.
													bool crossesParcel = NtsIntersectionChecker.Intersects(lineString, polygon2);
													if (crossesParcel)
													{
														NtsGeometryListAppender.Add(splitResults, NTS_Helper.SplitPolygon(geometry, lineString));
													}
												}
											}
											finally
											{
												enumerator2.Dispose();
											}
											List<Geometry>.Enumerator enumerator3 = GeometryListEnumeratorFactory.GetEnumerator(splitResults);
											try
											{
												while (GeometryListEnumeratorMover.MoveNext(ref enumerator3))
												{
													Geometry splitResult = NtsGeometryEnumeratorCurrentReader.GetCurrent(ref enumerator3);
													// Only a MultiPolygon result whose part count
													// exceeds a stored bound counts as a split. Any
													// other result writes nothing and leaves
													// piecesWritten false.
													bool isMultiPolygon = splitResult is NetTopologySuite.Geometries.MultiPolygon;
													if (isMultiPolygon)
													{
														bool flag12 = GeometryCountProvider.GetCount(splitResult) > ResourceConstants.ReadInt32(223976);
														if (flag12)
														{
															// piecesWritten is set before the pieces are drawn,
															// and the erase decision below depends on it.
															piecesWritten = true;
															for (int i = ResourceConstants.ReadInt32(223980); i < GeometryCountProvider.GetCount(splitResult); i += ResourceConstants.ReadInt32(224024))
															{
																NetTopologySuite.Geometries.Polygon polygon3 = (NetTopologySuite.Geometries.Polygon)LineStringAtProvider.GetGeometryN(splitResult, i);
																Polyline polyline4 = EmptyPolylineFactory.CreatePolyline();
																// Each piece is rebuilt from all of its polygon's
																// coordinates in array order, then closed and given
																// the original parcel's layer and colour index.
																Coordinate[] coordinates = NtsGeometryCoordinatesReader.GetCoordinates(polygon3);
																for (int j = ResourceConstants.ReadInt32(223984); j < coordinates.Length; j += ResourceConstants.ReadInt32(224012))
																{
																	Coordinate coordinate = coordinates[j];
																	PolylineVertexAtIndexAdder.AddVertexAt(polyline4, PolylineVertexCounter.GetNumberOfVertices(polyline4), new Teigha.Geometry.Point2d(NtsCoordinateXReader.GetX(coordinate), NtsCoordinateYReader.GetY(coordinate)), ResourceConstants.ReadDouble(223988), ResourceConstants.ReadDouble(223996), ResourceConstants.ReadDouble(224004));
																}
																ObjectId obId = BlockRecordEntityAppender.AppendEntity(blockTableRecord2, polyline4);
																EntityAdder.AddToTransaction(transaction, polyline4, ResourceConstants.ReadInt32(224016) != 0);
																PolylineClosureLinetypeSetter.SetClosed(polyline4, ResourceConstants.ReadInt32(224020) != 0);
																EntityLayerSetter.SetLayer(polyline4, EntityLayerNameGetter.GetLayer(parcel));
																EntityColorIndexSetter.SetColorIndex(polyline4, EntityColorIndexReader.GetColorIndex(parcel));
															}
														}
													}
												}
											}
											finally
											{
												enumerator3.Dispose();
											}
											// The same intersection test decides the erase, so the
											// parcel is removed only when the line crosses it and
											// split pieces were written.
											bool eraseParcel = NtsIntersectionChecker.Intersects(polygon, lineString) && piecesWritten;
											if (eraseParcel)
											{
												// The parcel was opened with a stored mode.
												// UpgradeOpen raises that to write access so Erase
												// can change it inside the same transaction.
												DbObjectModificationAccess.UpgradeOpen(parcel);
												DbObjectEraser.Erase(parcel);
											}
										}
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
								TransactionCommitter.Commit(transaction);
							}
							finally
							{
								bool hasTransaction = transaction != null;
								if (hasTransaction)
								{
									ResourceDisposeInvoker.Dispose2(transaction);
								}
							}
							// Finish runs once, after every parcel has been handled and the
							// transaction disposed.
							CommandFinisher.Finish();
						}
					}
				}
			}
		}

		/// <summary>
		/// Cuts a closed polyline with a line derived from an open polyline. ParcelCutLineBuilder
		/// supplies the cut line, which is stretched to the closed polyline's edges, used to split
		/// it and then drawn together with the pieces. The closed polyline itself stays in the
		/// drawing.
		/// </summary>
		[CommandMethod("NTS_SP")]
		public static void NTS_SP()
		{
			Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = DocumentDatabaseGetter.GetDatabase(document);
			Editor editor = SingletonHolder1052.GetEditor(document);
			bool flag = (SingletonHolder07814.Check(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(224028);
			if (flag)
			{
				Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
			}
			else
			{
				bool flag2 = SlotHolder114.GetEntityId(database) == ResourceConstants.ReadInt32(224032);
				if (flag2)
				{
					SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
				}
				else
				{
					// Settings are read and then ensured before the first prompt.
					CadasterSettingsReader.ReadSettings();
					CadasterSettingsEnsurer.Create();
					// The first prompt, and its rejection message, come from formatted stored
					// strings. Polyline is the only allowed class.
					PromptEntityOptions promptEntityOptions = EntityPromptOptionsFactory.CreateEntityOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(181497))));
					PromptMessageSetter.SetMessage(promptEntityOptions, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(181369))));
					AllowedEntityClassAdder.AddAllowedClass(promptEntityOptions, RuntimeTypeResolver.GetTypeFromHandle(typeof(Polyline).TypeHandle), ResourceConstants.ReadInt32(224036) != 0);
					PromptEntityResult promptEntityResult = EditorEntityPrompter.GetEntity(editor, promptEntityOptions);
					bool firstPickFailed = ((int)PromptResultStatusReader.GetDoubleStatus(promptEntityResult) == ResourceConstants.ReadInt32(224040) ? 1 : 0) == ResourceConstants.ReadInt32(224044);
					if (!firstPickFailed)
					{
						// The first pick is kept as an id. The prompt options variable is then
						// rebuilt with a different prompt for the second pick.
						ObjectId objectId = PickedEntityIdGetter.GetObjectId(promptEntityResult);
						promptEntityOptions = EntityPromptOptionsFactory.CreateEntityOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(181350))));
						PromptMessageSetter.SetMessage(promptEntityOptions, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(181369))));
						AllowedEntityClassAdder.AddAllowedClass(promptEntityOptions, RuntimeTypeResolver.GetTypeFromHandle(typeof(Polyline).TypeHandle), ResourceConstants.ReadInt32(224048) != 0);
						PromptEntityResult promptEntityResult2 = EditorEntityPrompter.GetEntity(editor, promptEntityOptions);
						bool secondPickFailed = ((int)PromptResultStatusReader.GetDoubleStatus(promptEntityResult2) == ResourceConstants.ReadInt32(224052) ? 1 : 0) == ResourceConstants.ReadInt32(224056);
						if (!secondPickFailed)
						{
							ObjectId objectId2 = PickedEntityIdGetter.GetObjectId(promptEntityResult2);
							// Both picks are opened outside any transaction and cloned. The clones
							// are not in the database, so converting them does not change the
							// drawing.
							Polyline closedPolyline = DbObjectCloner.Clone(DbObjectReadOpener.Open(objectId)) as Polyline;
							Polyline openPolyline = DbObjectCloner.Clone(DbObjectReadOpener.Open(objectId2)) as Polyline;
							// The first pick has to be closed and the second open. Otherwise the
							// method ends without a message.
							bool firstNotClosed = (PolylineLinetypeAndClosureReader.IsClosed(closedPolyline) ? 1 : 0) == ResourceConstants.ReadInt32(224060);
							if (!firstNotClosed)
							{
								bool secondClosed = PolylineLinetypeAndClosureReader.IsClosed(openPolyline);
								if (!secondClosed)
								{
									// Each clone is converted on its own when PolylineClosedCheck
									// passes for it.
									bool flag7 = PolylineClosedCheck.Check(closedPolyline);
									if (flag7)
									{
										closedPolyline = PolylineBulgeReducer.Convert(closedPolyline);
									}
									bool flag8 = PolylineClosedCheck.Check(openPolyline);
									if (flag8)
									{
										openPolyline = PolylineBulgeReducer.Convert(openPolyline);
									}
									double sideClip = ResourceConstants.ReadDouble(224064);
									// Points are taken along the open polyline using sideClip and
									// a second stored double. With a third stored double they are
									// passed to ParcelCutLineBuilder together with the SP_Polyline
									// made from the open polyline.
									Teigha.Geometry.Point3dCollection point3dCollection = PolylinePointsAtDistanceGetter.GetPoints(openPolyline, sideClip, ResourceConstants.ReadDouble(224072));
									CYLAVIO.Models.Cadaster.SP_Polyline polyLineParcel = SpPolylineFactory.Create(openPolyline);
									List<CYLAVIO.Models.Cadaster.CutLine> cutLines = ParcelCutLineBuilder.GetCutLines(polyLineParcel, point3dCollection, ResourceConstants.ReadDouble(224080));
									List<Geometry> parcelGeometries = NtsGeometryListFactory.CreateList();
									NetTopologySuite.Geometries.Polygon polygon = PolylineToNtsPolygonConverter.ToPolygon(closedPolyline);
									NtsGeometryListAppender.Add(parcelGeometries, polygon);
									// One cut line is taken from the list at a stored index and
									// converted to a Line. ExtendLineToPolyline then stretches
									// both ends until they meet the closed polyline.
									Line lineCut = CutLineToLineConverter.ToLine(CutLineListIndexer.GetItem(cutLines, ResourceConstants.ReadInt32(224088)));
									lineCut = ExtendLineToPolyline(lineCut, closedPolyline);
									LineString cutLineString = LineToLineStringConverter.ToLineString(lineCut);
									// The split works on geometry only and runs before any
									// transaction is opened.
									List<Geometry> splitResults = NtsGeometryListFactory.CreateList();
									List<Geometry>.Enumerator enumerator = GeometryListEnumeratorFactory.GetEnumerator(parcelGeometries);
									try
									{
										while (GeometryListEnumeratorMover.MoveNext(ref enumerator))
										{
											Geometry geometry = NtsGeometryEnumeratorCurrentReader.GetCurrent(ref enumerator);
											NetTopologySuite.Geometries.Polygon polygon2 = geometry as NetTopologySuite.Geometries.Polygon;
											bool crossesParcel = NtsIntersectionChecker.Intersects(cutLineString, polygon2);
											if (crossesParcel)
											{
												NtsGeometryListAppender.Add(splitResults, NTS_Helper.SplitPolygon(geometry, cutLineString));
											}
										}
									}
									finally
									{
										enumerator.Dispose();
									}
									// The transaction opens only after the split results exist,
									// and it only appends.
									Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
									try
									{
										ObjectId blockTableId = BlockTableIdGetter.GetBlockTableId(database);
										BlockTable blockTable = TransactionObjectOpener.GetObject(transaction, blockTableId, (OpenMode)ResourceConstants.ReadInt32(224092)) as BlockTable;
										blockTableId = SymbolTableRecordIdGetter.GetBlockRecordId(blockTable, BlockTableRecord.ModelSpace);
										BlockTableRecord blockTableRecord2 = TransactionObjectOpener.GetObject(transaction, blockTableId, (OpenMode)ResourceConstants.ReadInt32(224096)) as BlockTableRecord;
										List<Geometry>.Enumerator enumerator2 = GeometryListEnumeratorFactory.GetEnumerator(splitResults);
										try
										{
											while (GeometryListEnumeratorMover.MoveNext(ref enumerator2))
											{
												Geometry splitResult = NtsGeometryEnumeratorCurrentReader.GetCurrent(ref enumerator2);
												// A split result is drawn only when its part count
												// passes a stored comparison. Each part becomes a
												// closed polyline, without the parcel's layer or
												// colour.
												bool flag10 = (GeometryCountProvider.GetCount(splitResult) < ResourceConstants.ReadInt32(224100) ? 1 : 0) == ResourceConstants.ReadInt32(224104);
												if (flag10)
												{
													for (int m = ResourceConstants.ReadInt32(224108); m < GeometryCountProvider.GetCount(splitResult); m += ResourceConstants.ReadInt32(224152))
													{
														NetTopologySuite.Geometries.Polygon polygon3 = (NetTopologySuite.Geometries.Polygon)LineStringAtProvider.GetGeometryN(splitResult, m);
														Polyline polyline3 = EmptyPolylineFactory.CreatePolyline();
														Coordinate[] coordinates = NtsGeometryCoordinatesReader.GetCoordinates(polygon3);
														for (int n = ResourceConstants.ReadInt32(224112); n < coordinates.Length; n += ResourceConstants.ReadInt32(224140))
														{
															Coordinate coordinate2 = coordinates[n];
															PolylineVertexAtIndexAdder.AddVertexAt(polyline3, PolylineVertexCounter.GetNumberOfVertices(polyline3), new Teigha.Geometry.Point2d(NtsCoordinateXReader.GetX(coordinate2), NtsCoordinateYReader.GetY(coordinate2)), ResourceConstants.ReadDouble(224116), ResourceConstants.ReadDouble(224124), ResourceConstants.ReadDouble(224132));
														}
														ObjectId obId = BlockRecordEntityAppender.AppendEntity(blockTableRecord2, polyline3);
														EntityAdder.AddToTransaction(transaction, polyline3, ResourceConstants.ReadInt32(224144) != 0);
														PolylineClosureLinetypeSetter.SetClosed(polyline3, ResourceConstants.ReadInt32(224148) != 0);
													}
												}
											}
										}
										finally
										{
											enumerator2.Dispose();
										}
										// The extended cut line is a new Line that was never in
										// the database. Appending it here puts it in the drawing
										// next to the pieces.
										ObjectId obId2 = BlockRecordEntityAppender.AppendEntity(blockTableRecord2, lineCut);
										EntityAdder.AddToTransaction(transaction, lineCut, ResourceConstants.ReadInt32(224156) != 0);
										TransactionCommitter.Commit(transaction);
									}
									finally
									{
										bool hasTransaction = transaction != null;
										if (hasTransaction)
										{
											ResourceDisposeInvoker.Dispose2(transaction);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns a new Line whose two ends are pushed outward, along the line's own direction, to
		/// the nearest crossing with polyLine. The start is extended against the normalized
		/// start-to-end direction and the end along it. For example, a line from (0,0) to (10,0)
		/// whose nearest hits lie at x = -5 behind the start and x = 20 past the end becomes (-5,0)
		/// to (20,0). An end with no hit keeps its position, and lineCut itself is never modified.
		/// </summary>
		public static Line ExtendLineToPolyline(Line lineCut, Polyline polyLine)
		{
			Teigha.Geometry.Vector3d direction = Point3dSubtractor.Subtract(CurveEndPointReader.GetEndPoint(lineCut), CurveStartPointReader.GetStartPoint(lineCut));
			// Normalizing makes each extension independent of the line's length, and backward is
			// the same unit vector reversed.
			Teigha.Geometry.Vector3d forward = VectorNormalizer.Normalize(ref direction);
			Teigha.Geometry.Vector3d backward = Vector3dNegator.Negate(forward);
			Teigha.Geometry.Point3d newStart = ExtendPointToPolyline(CurveStartPointReader.GetStartPoint(lineCut), backward, polyLine);
			Teigha.Geometry.Point3d newEnd = ExtendPointToPolyline(CurveEndPointReader.GetEndPoint(lineCut), forward, polyLine);
			return Point3dLineFactory.CreateLine(newStart, newEnd);
		}

		/// <summary>
		/// Casts a ray from startPoint along direction and returns the nearest intersection with
		/// intersector. If direction's length equals the stored zero value, or the ray hits
		/// nothing, startPoint comes back unchanged.
		/// </summary>
		private static Teigha.Geometry.Point3d ExtendPointToPolyline(Teigha.Geometry.Point3d startPoint, Teigha.Geometry.Vector3d direction, Polyline intersector)
		{
			// The sorter holds the origin in a field, so its DistanceFromOrigin method can serve
			// directly as the ordering key further down.
			TopographyCommands2.PointDistanceSorter sorter = new TopographyCommands2.PointDistanceSorter();
			sorter.Origin = startPoint;
			bool zeroDirection = Vector3dLengthReader.GetLength(ref direction) == ResourceConstants.ReadDouble(224160);
			Teigha.Geometry.Point3d result;
			if (zeroDirection)
			{
				result = sorter.Origin;
			}
			else
			{
				Ray ray = RayEntityFactory.CreateRay();
				try
				{
					RayBasePointSetter.SetBasePoint(ray, sorter.Origin);
					// The second point is the origin plus direction scaled by a stored factor. It
					// only fixes which way the ray points, because a ray runs on without end past
					// that point.
					RaySecondPointSetter.SetSecondPoint(ray, Point3dVectorAdder.Add(sorter.Origin, VectorByFactorMultiplier.Multiply(direction, ResourceConstants.ReadDouble(224168))));
					Teigha.Geometry.Point3dCollection hitPoints = Point3dCollectionFactory.CreatePointCollection();
					// Hits are collected into hitPoints. The polyline's own segments
					// decide where the cut end lands, including any interior edge the ray crosses
					// first.
					EntityIntersector.IntersectWith(intersector, ray, (Intersect)ResourceConstants.ReadInt32(224176), hitPoints, IntPtr.Zero, IntPtr.Zero);
					// With no hit, the origin is returned, so that end of the line stays where it
					// was.
					bool noHits = Point3dCollectionCounter.GetCount(hitPoints) == ResourceConstants.ReadInt32(224180);
					if (noHits)
					{
						result = sorter.Origin;
					}
					else
					{
						// Hits are ordered by distance from the origin and the first one is taken.
						// OrderBy is stable, so among equally distant hits the earliest in
						// hitPoints wins. For example, hits 3 and 8 units away return the one 3
						// units away.
						result = System.Linq.Enumerable.First<Teigha.Geometry.Point3d>(System.Linq.Enumerable.OrderBy<Teigha.Geometry.Point3d, double>(System.Linq.Enumerable.Cast<Teigha.Geometry.Point3d>(hitPoints), new Func<Teigha.Geometry.Point3d, double>(sorter.DistanceFromOrigin)));
					}
				}
				finally
				{
					// The ray is a temporary entity that is never added to the database, so it is
					// disposed here on every path.
					bool hasRay = ray != null;
					if (hasRay)
					{
						ResourceDisposeInvoker.Dispose2(ray);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Prompts for a TIN name and, when the name is not empty, reads that TIN's faces as
		/// NetTopologySuite triangles and shows statistics for them. It starts straight away with
		/// the name prompt, without the license and database checks the other methods use, and it
		/// works on the working database rather than on a document.
		/// </summary>
		public static void ShowTinStatistics()
		{
			string tinName = TinNamePrompter.GetString(StringTable.ReadInternedString(189990));
			bool nameEmpty = TextEqualityTester.AreEqual(tinName, "");
			if (!nameEmpty)
			{
				TinStatistics tinStatistics = TinStatisticsFactory.Create(tinName);
				// The face ids and a boundary polyline are gathered by name before the transaction
				// opens.
				ObjectIdCollection objectIds = TinFaceIdCollector.GetFaceIds(tinName);
				Polyline polyline = TinOutlineBuilder.GetBoundary(objectIds);
				List<NetTopologySuite.Triangulate.Tri.Tri> triangles = TriListFactory.CreateList();
				Database database = WorkingDatabaseGetter.GetDatabase();
				// The transaction is used only to open faces for reading; nothing is appended or
				// erased inside it.
				Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
				try
				{
					IEnumerator enumerator = ObjectIdEnumeratorGetter.GetEnumerator(objectIds);
					try
					{
						while (EnumeratorMoveNextCaller.MoveNext2(enumerator))
						{
							ObjectId id = (ObjectId)EnumeratorCurrentObjectReader.GetCurrentSelectedObject(enumerator);
							// Each id is cast to Face and converted to one Tri. The list keeps the
							// order of the id collection.
							Face face = (Face)TransactionObjectOpener.GetObject(transaction, id, (OpenMode)ResourceConstants.ReadInt32(224184));
							NtsTriListAdder.Add(triangles, FaceToTriConverter.ToTri(face));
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
					TransactionCommitter.Commit(transaction);
				}
				finally
				{
					bool hasTransaction = transaction != null;
					if (hasTransaction)
					{
						ResourceDisposeInvoker.Dispose2(transaction);
					}
				}
				// The statistics are shown after the transaction has been disposed, working only
				// from the Tri list, which holds no database objects.
				TinStatisticsPresenter.Show(triangles);
			}
		}

		/// <summary>
		/// Checks the license, reads an xrecord from the document under two stored keys, reports an
		/// error when the buffer is null, and otherwise prompts for a file name.
		/// </summary>
		public static void ReadTinPathFromXData()
		{
			Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = DocumentDatabaseGetter.GetDatabase(document);
			Editor editor = SingletonHolder1052.GetEditor(document);
			bool flag = (SingletonHolder07814.Check(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(224188);
			if (flag)
			{
				Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
			}
			else
			{
				ResultBuffer resultBuffer = DocumentXrecordReader.ReadXRecord(document, StringTable.ReadInternedString(23940), StringTable.ReadInternedString(23959));
				// A null buffer is reported through ReportError and ends the method before the
				// file prompt.
				bool noXData = ResultBufferIdentityComparer.AreSame(resultBuffer, null);
				if (noXData)
				{
					SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(23966)));
				}
				else
				{
					// The save-file prompt takes two stored strings, and its answer is compared
					// with the empty string.
					string value = SaveFileNamePrompter.GetValue(StringTable.ReadInternedString(190023), StringTable.ReadInternedString(190030));
					bool valueEmpty = TextEqualityTester.AreEqual(value, "");
					if (!valueEmpty)
					{
						// For a non-empty answer, a path is built by combining the system temp
						// folder with a stored file name.
						string path = InstanceHolder0039.Combine(System.IO.Path.GetTempPath(), StringTable.ReadInternedString(190081));
					}
				}
			}
		}

		/// <summary>
		/// Holds the origin for distance ordering in ExtendPointToPolyline. Origin has to be set
		/// before DistanceFromOrigin is used, because otherwise distances are measured from the
		/// default point at (0,0,0).
		/// </summary>
		private sealed class PointDistanceSorter
		{
			public Teigha.Geometry.Point3d Origin;

			/// <summary>
			/// Returns the 3D distance from point to Origin. For example, Origin (0,0,0) and point
			/// (3,4,0) give 5.
			/// </summary>
			internal double DistanceFromOrigin(Teigha.Geometry.Point3d point)
			{
				return Point3dDistanceMeasurer.DistanceTo(ref point, Origin);
			}
		}
	}
}
