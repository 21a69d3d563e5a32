/*
 * Fits a layout viewport to a polyline, and creates or updates a text style. Both
 * setViewPortZoomWithTwist overloads get a polyline, either built from points or cloned from a
 * database entity. Each looks up the layout by name and, under a document lock, takes one viewport
 * id from that layout's viewport list. After the lock is released, each passes that id and the
 * polyline to ViewportZoomFixer.ZoomAndFixViewport. ZoomAndFixViewport twists the view along a
 * line between two polyline vertices, then sets the view centre and height from the polyline in
 * display coordinates. createTextStyle stands apart and edits the text style table in its own
 * transaction.
 */
namespace CYLAVIO
{
	using System;
	using Teigha.DatabaseServices;
	using Teigha.Geometry;
	using Singletons;

	public partial class Drawing
	{
		/// <summary>
		/// The polyline is built before any lock is taken and disposed in the outermost finally, so
		/// it stays alive through the zoom step at the end of the body.
		/// </summary>
		public static void setViewPortZoomWithTwist(Point3dCollection pnts, string layoutName)
		{
			LanlaZa.ApplicationServices.Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = DocumentDatabaseGetter.GetDatabase(document);
			ObjectId objectId = LayoutIdFinder.GetLayoutId(layoutName);
			Polyline pl = PointsToPolylineConverter.CreatePolyline(pnts);
			try
			{
				Line line = EmptyLineFactory.CreateLine();
				try
				{
					LineStartPointSetter.SetStartPoint(line, PolylinePoint3dAtIndexGetter.GetPoint3dAt(pl, ResourceConstants.ReadInt32(22764)));
					LineEndPointSetter.SetEndPoint(line, PolylinePoint3dAtIndexGetter.GetPoint3dAt(pl, ResourceConstants.ReadInt32(22768)));
					Viewport vp = null;
					ObjectId objectIdVp = NullObjectIdFactory.CreateObjectId();
					// The lock covers only the reading of the layout's viewport list; it is
					// released before the zoom step, which opens its own transactions.
					LanlaZa.ApplicationServices.DocumentLock documentLock = DocumentLocker.LockDocument(document);
					try
					{
						Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
						try
						{
							Layout layout = (TransactionObjectOpener.GetObject(transaction, objectId, (OpenMode)ResourceConstants.ReadInt32(22772)) as Layout);
							ObjectIdCollection viewportIds = LayoutViewportIdsReader.GetViewports(layout);
							// A viewport is picked by a stored position in the layout's viewport
							// id list. Only its ObjectId is kept past the transaction; the opened
							// Viewport object is not used again.
							vp = (TransactionObjectOpener.GetObject(transaction, ObjectIdAt.Get(viewportIds, ResourceConstants.ReadInt32(22776)), (OpenMode)ResourceConstants.ReadInt32(22780)) as Viewport);
							objectIdVp = DbObjectIdReader.GetObjectId(vp);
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
					// Runs after both the transaction and the lock are disposed, passing the
					// viewport id and the still undisposed polyline.
					ViewportZoomFixer.ZoomAndFixViewport(objectIdVp, pl, layoutName);
				}
				finally
				{
					if (line != null)
					{
						ResourceDisposeInvoker.Dispose2(line);
					}
				}
			}
			finally
			{
				if (pl != null)
				{
					ResourceDisposeInvoker.Dispose2(pl);
				}
			}
		}

		/// <summary>
		/// Same flow as the point overload, but the polyline is read from the database entity plId.
		/// </summary>
		public static void setViewPortZoomWithTwist(ObjectId plId, string layoutName)
		{
			LanlaZa.ApplicationServices.Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = DocumentDatabaseGetter.GetDatabase(document);
			// Teigha runtime exceptions from any step in this block are caught below, and the
			// method returns without rethrowing.
			try
			{
				Polyline pl = EmptyPolylineFactory.CreatePolyline();
				ObjectId layoutId;
				Line line;
				Viewport value;
				ObjectId objectIdVp;
				Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
				try
				{
					// A copy of pl is used after this transaction is disposed; the fit reads only its
					// vertices and extents.
					pl = (Polyline)((Polyline)TransactionObjectOpener.GetObject(transaction, plId, (OpenMode)ResourceConstants.ReadInt32(22784))).Clone();
					TransactionCommitter.Commit(transaction);
				}
				finally
				{
					if (transaction != null)
					{
						ResourceDisposeInvoker.Dispose2(transaction);
					}
				}
				// The layout id is looked up only after the first transaction has been disposed.
				layoutId = LayoutIdFinder.GetLayoutId(layoutName);
				line = EmptyLineFactory.CreateLine();
				LineStartPointSetter.SetStartPoint(line, PolylinePoint3dAtIndexGetter.GetPoint3dAt(pl, ResourceConstants.ReadInt32(22788)));
				LineEndPointSetter.SetEndPoint(line, PolylinePoint3dAtIndexGetter.GetPoint3dAt(pl, ResourceConstants.ReadInt32(22792)));
				value = null;
				objectIdVp = NullObjectIdFactory.CreateObjectId();
				LanlaZa.ApplicationServices.DocumentLock documentLock = DocumentLocker.LockDocument(document);
				try
				{
					Transaction transaction2 = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
					try
					{
						Layout layout = (TransactionObjectOpener.GetObject(transaction2, layoutId, (OpenMode)ResourceConstants.ReadInt32(22796)) as Layout);
						ObjectIdCollection viewportIds = LayoutViewportIdsReader.GetViewports(layout);
						value = (TransactionObjectOpener.GetObject(transaction2, ObjectIdAt.Get(viewportIds, ResourceConstants.ReadInt32(22800)), (OpenMode)ResourceConstants.ReadInt32(22804)) as Viewport);
						objectIdVp = DbObjectIdReader.GetObjectId(value);
						TransactionCommitter.Commit(transaction2);
					}
					finally
					{
						if (transaction2 != null)
						{
							ResourceDisposeInvoker.Dispose2(transaction2);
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
				// The clone is handed on here, after the second transaction and the lock are both
				// gone.
				ViewportZoomFixer.ZoomAndFixViewport(objectIdVp, pl, layoutName);
			}
			catch (Teigha.Runtime.Exception)
			{
			}
		}

		/// <summary>
		/// Makes layoutName the current layout and reads the viewport from the working database, so
		/// vpId must belong to that database for the second transaction to open it.
		/// </summary>
		public static void ZoomAndFixViewport(ObjectId vpId, Polyline pl, string layoutName)
		{
			Database database = WorkingDatabaseGetter.GetDatabase();
			CurrentLayoutSwitcher.SetCurrentLayout(CurrentLayoutManagerGetter.GetLayoutManager(), layoutName);
			Line line = EmptyLineFactory.CreateLine();
			try
			{
				LineStartPointSetter.SetStartPoint(line, PolylinePoint3dAtIndexGetter.GetPoint3dAt(pl, ResourceConstants.ReadInt32(22808)));
				LineEndPointSetter.SetEndPoint(line, PolylinePoint3dAtIndexGetter.GetPoint3dAt(pl, ResourceConstants.ReadInt32(22812)));
				// The twist is applied and committed in its own transaction before the view is
				// measured, so the direction, target and twist read below are the updated values.
				ViewportClipBinder.TwistViewport(vpId, line);
			}
			finally
			{
				if (line != null)
				{
					ResourceDisposeInvoker.Dispose2(line);
				}
			}
			Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
			try
			{
				Viewport viewport = (Viewport)TransactionObjectOpener.GetObject(transaction, vpId, (OpenMode)ResourceConstants.ReadInt32(22816));
				// Opened with a stored mode, then upgraded so the view settings can be written.
				DbObjectModificationAccess.UpgradeOpen(viewport);
				// These three steps build the display-to-world transform: the plane of the view
				// direction, shifted from the origin to the view target, then rotated by the
				// negative twist about the direction through the target.
				Matrix3d wcs2dcs = PlaneToWorldMatrixFactory.PlaneToWorld(ViewportDirectionReader.GetViewDirection(viewport));
				wcs2dcs = Matrix3dMultiplier.Multiply(DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(ViewportCenter.GetViewTarget(viewport), OriginMappingAndClockFactory.GetOrigin())), wcs2dcs);
				wcs2dcs = Matrix3dMultiplier.Multiply(RotationMatrixFactory.Rotation(-ViewportTwistAngleGetter.GetTwistAngle(viewport), ViewportDirectionReader.GetViewDirection(viewport), ViewportCenter.GetViewTarget(viewport)), wcs2dcs);
				// Inverting gives the world-to-display mapping the variable name describes; before
				// this line it holds the reverse.
				wcs2dcs = Matrix3dInverter.Inverse(ref wcs2dcs);
				Extents3d ext = EntityExtentsReader.GetGeometricExtents(pl);
				// View height comes from the distance between two polyline vertices in the
				// polyline's own 2D coordinates, not from the transformed extents. With vertices
				// (0,0) and (3,4), the height is 5.
				Vector2d vector = Point2dSubtractor.Subtract(PolylinePoint2dAtIndexGetter.GetPoint2dAt(pl, ResourceConstants.ReadInt32(22820)), PolylinePoint2dAtIndexGetter.GetPoint2dAt(pl, ResourceConstants.ReadInt32(22824)));
				double magnitude = Vector2dLengthReader.GetLength(ref vector);
				// The extents are moved into display coordinates, so the centre below is measured
				// in the same space as the viewport's view centre.
				ExtentsTransformer.TransformBy(ref ext, wcs2dcs);
				Point3d corner = ExtentsMaxPointReader.GetMaxPoint(ref ext);
				double xMax = Point3dPlanarCoordinateReader.GetX(ref corner);
				corner = ExtentsMinPointReader.GetMinPoint(ref ext);
				// Each centre coordinate is the sum of the max and min along that axis, scaled by
				// a stored factor.
				double centerX = (xMax + Point3dPlanarCoordinateReader.GetX(ref corner)) * ResourceConstants.ReadDouble(22828);
				corner = ExtentsMaxPointReader.GetMaxPoint(ref ext);
				double yMax = Point3dYReader.GetY(ref corner);
				corner = ExtentsMinPointReader.GetMinPoint(ref ext);
				Point2d center = default(Point2d);
				Point2dAssigner.Initialize(ref center, centerX, (yMax + Point3dYReader.GetY(ref corner)) * ResourceConstants.ReadDouble(22836));
				// Only height and centre change here; the direction, target and twist stay as the
				// twist step set them.
				ViewportViewHeightSetter.SetViewHeight(viewport, magnitude);
				ViewportCenterSetter.SetViewCenter(viewport, center);
				ViewportDisplayUpdater.UpdateDisplay(viewport);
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

		/// <summary>
		/// Points the viewport along the Z axis at a point on line, with a twist derived from the
		/// line's angle, so the view turns with the line.
		/// </summary>
		public static void TwistViewport(ObjectId vpId, Line line)
		{
			// The target lies along line at its length divided by a stored divisor. For a line of
			// length 10 and divisor d, it is 10/d units from the start point.
			Point3d center = CurvePointAtDistanceGetter.GetPointAtDist(line, LineLengthReader.GetLength(line) / ResourceConstants.ReadDouble(22844));
			// The transaction is started on the database that owns vpId, not on the working
			// database.
			Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(ObjectIdDatabaseGetter.GetDatabase(ref vpId)));
			try
			{
				Viewport viewport = (Viewport)TransactionObjectOpener.GetObject(transaction, vpId, (OpenMode)ResourceConstants.ReadInt32(22852));
				DbObjectModificationAccess.UpgradeOpen(viewport);
				// The on flag comes from a stored integer tested against zero.
				ViewportOnSetter.SetOn(viewport, ResourceConstants.ReadInt32(22856) != 0);
				ViewportDirectionSetter.SetViewDirection(viewport, ZAxisVectorGetter.GetZAxis());
				ViewportTargetSetter.SetViewTarget(viewport, center);
				// With the target moved, resetting the view centre to the display origin puts the
				// target in the middle of the viewport until a caller sets a new centre.
				ViewportCenterSetter.SetViewCenter(viewport, Point2dOriginFactory.GetOrigin());
				// Twist is a stored angle minus the line's angle, so turning the line one way
				// turns the view by the same amount the other way.
				ViewportTwistAngleSetter.SetTwistAngle(viewport, ResourceConstants.ReadDouble(22860) - LineAngleReader.GetAngle(line));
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

		/// <summary>
		/// Creates or updates the named style in the current document's text style table, with the
		/// given font, bold and italic flags, width factor and fixed size.
		/// </summary>
		public static void createTextStyle(string name, string font, bool bold, bool italics, double width, double height)
		{
			LanlaZa.ApplicationServices.Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = DocumentDatabaseGetter.GetDatabase(document);
			Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
			try
			{
				TextStyleTable value = (TransactionObjectOpener.GetObject(transaction, TextStyleTableIdGetter.GetTextStyleTableId(database), (OpenMode)ResourceConstants.ReadInt32(22868)) as TextStyleTable);
				DbObjectModificationAccess.UpgradeOpen(value);
				// The name check, turned into 0 or 1, is compared with a stored value. The
				// matching branch creates a new record; the other opens the existing one by name,
				// so that path needs the name to be in the table.
				if ((SymbolTableNameChecker.Has(value, name) ? 1 : 0) == ResourceConstants.ReadInt32(22872))
				{
					TextStyleTableRecord textStyleTableRecord = TextStyleRecordFactory.CreateTextStyleRecord();
					// Besides font, bold and italics, the descriptor takes two stored integers.
					TextStyleFontSetter.SetFont(textStyleTableRecord, new Teigha.GraphicsInterface.FontDescriptor(font, bold, italics, ResourceConstants.ReadInt32(22876), ResourceConstants.ReadInt32(22880)));
					TextStyleWidthFactorSetter.SetXScale(textStyleTableRecord, width);
					TextStyleSizeSetter.SetTextSize(textStyleTableRecord, height);
					SymbolRecordNameSetter.SetName(textStyleTableRecord, name);
					// The new record is added to the table and then registered with the
					// transaction, so it is committed along with the table change.
					BlockRecordIdGetter.Add(value, textStyleTableRecord);
					EntityAdder.AddToTransaction(transaction, textStyleTableRecord, ResourceConstants.ReadInt32(22884) != 0);
				}
				else
				{
					TextStyleTableRecord textStyleTableRecord2 = (TextStyleTableRecord)TransactionObjectOpener.GetObject(transaction, SymbolTableRecordIdGetter.GetBlockRecordId(value, name), (OpenMode)ResourceConstants.ReadInt32(22888));
					DbObjectModificationAccess.UpgradeOpen(textStyleTableRecord2);
					// The existing record gets the same font descriptor, width and size as a new
					// one would, replacing its former values.
					TextStyleFontSetter.SetFont(textStyleTableRecord2, new Teigha.GraphicsInterface.FontDescriptor(font, bold, italics, ResourceConstants.ReadInt32(22892), ResourceConstants.ReadInt32(22896)));
					TextStyleWidthFactorSetter.SetXScale(textStyleTableRecord2, width);
					TextStyleSizeSetter.SetTextSize(textStyleTableRecord2, height);
					// The name is repeated on the existing record as in the create branch; the
					// record is already in the table.
					SymbolRecordNameSetter.SetName(textStyleTableRecord2, name);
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
	}
}
