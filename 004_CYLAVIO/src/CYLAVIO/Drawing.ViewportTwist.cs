namespace CYLAVIO
{
	using System;
	using Teigha.DatabaseServices;
	using Teigha.Geometry;
	using Singletons;

	public partial class Drawing
	{
		/// <summary>
		/// Fits the first viewport of the named layout to the frame given by pnts and turns the
		/// view so the frame's reference edge lies level. The temporary polyline and line are
		/// disposed here; pnts is not kept.
		/// </summary>
		public static void setViewPortZoomWithTwist(Point3dCollection pnts, string layoutName)
		{
			LanlaZa.ApplicationServices.Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = XenonBeacon.GetDatabase(document);
			ObjectId objectId = StaticHolder1115.GetLayoutId(layoutName);
			Polyline pl = InstanceHolder08011.CreatePolyline(pnts);
			try
			{
				Line line = Sentinel113.CreateLine();
				try
				{
					StaticHolder0045.SetStartPoint(line, SingletonHolder1197.GetPoint3dAt(pl, ResourceConstants.ReadInt32(22764)));
					SingletonHolder12611.SetEndPoint(line, SingletonHolder1197.GetPoint3dAt(pl, ResourceConstants.ReadInt32(22768)));
					Viewport vp = null;
					ObjectId objectIdVp = Holder0415.CreateObjectId();
					LanlaZa.ApplicationServices.DocumentLock documentLock = SingletonHolder02316.LockDocument(document);
					try
					{
						Transaction transaction = SingletonHolder0576.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
						try
						{
							Layout layout = (VaultHolder.GetObject(transaction, objectId, (OpenMode)ResourceConstants.ReadInt32(22772)) as Layout);
							ObjectIdCollection viewportIds = Sentinel532.GetViewports(layout);
							// Viewports are picked by position in the layout's viewport list, so
							// the result depends on the order that list returns.
							vp = (VaultHolder.GetObject(transaction, ObjectIdAt.Get(viewportIds, ResourceConstants.ReadInt32(22776)), (OpenMode)ResourceConstants.ReadInt32(22780)) as Viewport);
							objectIdVp = Holder0294.GetObjectId(vp);
							InstanceHolder11914.Commit(transaction);
						}
						finally
						{
							if (transaction != null)
							{
								SingletonHolder10811.Dispose2(transaction);
							}
						}
					}
					finally
					{
						if (documentLock != null)
						{
							SingletonHolder10811.Dispose2(documentLock);
						}
					}
					// Runs after the lock and transaction are released, because ZoomAndFixViewport
					// switches the current layout and opens its own transactions.
					Profile2.ZoomAndFixViewport(objectIdVp, pl, layoutName);
				}
				finally
				{
					if (line != null)
					{
						SingletonHolder10811.Dispose2(line);
					}
				}
			}
			finally
			{
				if (pl != null)
				{
					SingletonHolder10811.Dispose2(pl);
				}
			}
		}

		/// <summary>
		/// Same fit as the point overload, but reads the frame from a polyline already in the
		/// drawing. Any Teigha exception is swallowed, so on failure the viewport is simply left as
		/// it was.
		/// </summary>
		public static void setViewPortZoomWithTwist(ObjectId plId, string layoutName)
		{
			LanlaZa.ApplicationServices.Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = XenonBeacon.GetDatabase(document);
			try
			{
				Polyline pl = StaticHolder0332.CreatePolyline();
				ObjectId layoutId;
				Line line;
				Viewport value;
				ObjectId objectIdVp;
				Transaction transaction = SingletonHolder0576.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
				try
				{
					// A copy of pl is used after this transaction is disposed; the fit reads only its
					// vertices and extents.
					pl = (Polyline)((Polyline)VaultHolder.GetObject(transaction, plId, (OpenMode)ResourceConstants.ReadInt32(22784))).Clone();
					InstanceHolder11914.Commit(transaction);
				}
				finally
				{
					if (transaction != null)
					{
						SingletonHolder10811.Dispose2(transaction);
					}
				}
				layoutId = StaticHolder1115.GetLayoutId(layoutName);
				line = Sentinel113.CreateLine();
				StaticHolder0045.SetStartPoint(line, SingletonHolder1197.GetPoint3dAt(pl, ResourceConstants.ReadInt32(22788)));
				SingletonHolder12611.SetEndPoint(line, SingletonHolder1197.GetPoint3dAt(pl, ResourceConstants.ReadInt32(22792)));
				value = null;
				objectIdVp = Holder0415.CreateObjectId();
				LanlaZa.ApplicationServices.DocumentLock documentLock = SingletonHolder02316.LockDocument(document);
				try
				{
					Transaction transaction2 = SingletonHolder0576.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
					try
					{
						Layout layout = (VaultHolder.GetObject(transaction2, layoutId, (OpenMode)ResourceConstants.ReadInt32(22796)) as Layout);
						ObjectIdCollection viewportIds = Sentinel532.GetViewports(layout);
						value = (VaultHolder.GetObject(transaction2, ObjectIdAt.Get(viewportIds, ResourceConstants.ReadInt32(22800)), (OpenMode)ResourceConstants.ReadInt32(22804)) as Viewport);
						objectIdVp = Holder0294.GetObjectId(value);
						InstanceHolder11914.Commit(transaction2);
					}
					finally
					{
						if (transaction2 != null)
						{
							SingletonHolder10811.Dispose2(transaction2);
						}
					}
				}
				finally
				{
					if (documentLock != null)
					{
						SingletonHolder10811.Dispose2(documentLock);
					}
				}
				// Runs outside the document lock, like the point overload.
				Profile2.ZoomAndFixViewport(objectIdVp, pl, layoutName);
			}
			catch (Teigha.Runtime.Exception)
			{
			}
		}

		/// <summary>
		/// Twists the viewport first and zooms second. The zoom transform below reads the twist
		/// angle, view direction and target that TwistViewport has just written.
		/// </summary>
		public static void ZoomAndFixViewport(ObjectId vpId, Polyline pl, string layoutName)
		{
			Database database = SingletonHolder01115.GetDatabase();
			SingletonHolder05413.SetCurrentLayout(Zephyr.GetLayoutManager(), layoutName);
			Line line = Sentinel113.CreateLine();
			try
			{
				StaticHolder0045.SetStartPoint(line, SingletonHolder1197.GetPoint3dAt(pl, ResourceConstants.ReadInt32(22808)));
				SingletonHolder12611.SetEndPoint(line, SingletonHolder1197.GetPoint3dAt(pl, ResourceConstants.ReadInt32(22812)));
				ViewportClipBinder.TwistViewport(vpId, line);
			}
			finally
			{
				if (line != null)
				{
					SingletonHolder10811.Dispose2(line);
				}
			}
			Transaction transaction = SingletonHolder0576.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
			try
			{
				Viewport viewport = (Viewport)VaultHolder.GetObject(transaction, vpId, (OpenMode)ResourceConstants.ReadInt32(22816));
				StaticHolder0665.UpgradeOpen(viewport);
				// Builds the world-to-display transform from the viewport's view direction, target
				// and negated twist, then inverts it so the frame's extents can be measured in the
				// viewport's own axes.
				Matrix3d wcs2dcs = FieldHolder.PlaneToWorld(InstanceHolder029.GetViewDirection(viewport));
				wcs2dcs = Singleton56.Multiply(SingletonHolder1078.Displacement(SingletonHolder02813.Subtract(ViewportCenter.GetViewTarget(viewport), SingletonHolder0415.GetOrigin())), wcs2dcs);
				wcs2dcs = Singleton56.Multiply(InstanceHolder0826.Rotation(-Vault2.GetTwistAngle(viewport), InstanceHolder029.GetViewDirection(viewport), ViewportCenter.GetViewTarget(viewport)), wcs2dcs);
				wcs2dcs = CedarHolder2.Inverse(ref wcs2dcs);
				Extents3d ext = Sentinel302.GetGeometricExtents(pl);
				// The view height is the distance between two frame vertices, so the frame edge
				// between them fills the viewport's height.
				Vector2d vector = Holder0712.Subtract(InstanceHolder1258.GetPoint2dAt(pl, ResourceConstants.ReadInt32(22820)), InstanceHolder1258.GetPoint2dAt(pl, ResourceConstants.ReadInt32(22824)));
				double magnitude = InstanceHolder1096.GetLength(ref vector);
				// After this transform the extents are axis-aligned in the view, so their midpoint
				// becomes the view centre.
				SingletonHolder0682.TransformBy(ref ext, wcs2dcs);
				Point3d corner = SingletonHolder1204.GetMaxPoint(ref ext);
				double xMax = InstanceHolder0562.GetX(ref corner);
				corner = SlotHolder111.GetMinPoint(ref ext);
				// Midpoint of the transformed extents in X. For example, extents from 10 to 50
				// give a centre of 30 when the factor is one half.
				double centerX = (xMax + InstanceHolder0562.GetX(ref corner)) * ResourceConstants.ReadDouble(22828);
				corner = SingletonHolder1204.GetMaxPoint(ref ext);
				double yMax = SingletonHolder1395.GetY(ref corner);
				corner = SlotHolder111.GetMinPoint(ref ext);
				Point2d center = default(Point2d);
				SingletonHolder133.Initialize(ref center, centerX, (yMax + SingletonHolder1395.GetY(ref corner)) * ResourceConstants.ReadDouble(22836));
				Holder0372.SetViewHeight(viewport, magnitude);
				Sentinel1365.SetViewCenter(viewport, center);
				SingletonHolder55.UpdateDisplay(viewport);
				InstanceHolder11914.Commit(transaction);
			}
			finally
			{
				if (transaction != null)
				{
					SingletonHolder10811.Dispose2(transaction);
				}
			}
		}

		public static void TwistViewport(ObjectId vpId, Line line)
		{
			// The view target is a point along the reference line at a fixed fraction of its
			// length; with a divisor of 2, a 100-unit line gives the point 50 units from its
			// start.
			Point3d center = SharedHolder1072.GetPointAtDist(line, InstanceHolder1007.GetLength(line) / ResourceConstants.ReadDouble(22844));
			Transaction transaction = SingletonHolder0576.StartTransaction(TransactionManagerAccess.GetTransactionManager(SingletonHolder1414.GetDatabase(ref vpId)));
			try
			{
				Viewport viewport = (Viewport)VaultHolder.GetObject(transaction, vpId, (OpenMode)ResourceConstants.ReadInt32(22852));
				StaticHolder0665.UpgradeOpen(viewport);
				StaticHolder1005.SetOn(viewport, ResourceConstants.ReadInt32(22856) != 0);
				// Looks straight down the Z axis, so the twist alone sets the on-screen rotation.
				Sentinel1312.SetViewDirection(viewport, StateHolder1262.GetZAxis());
				SingletonHolder07211.SetViewTarget(viewport, center);
				Sentinel1365.SetViewCenter(viewport, GraniteVault.GetOrigin());
				// The twist is a constant minus the line's angle in the XY plane, which rotates
				// that edge onto a fixed screen direction.
				Nettle.SetTwistAngle(viewport, ResourceConstants.ReadDouble(22860) - InstanceHolder00915.GetAngle(line));
				InstanceHolder11914.Commit(transaction);
			}
			finally
			{
				if (transaction != null)
				{
					SingletonHolder10811.Dispose2(transaction);
				}
			}
		}

		/// <summary>
		/// Creates the named text style, or updates it in place if it already exists, with the
		/// given font, bold and italic flags, width factor and height.
		/// </summary>
		public static void createTextStyle(string name, string font, bool bold, bool italics, double width, double height)
		{
			LanlaZa.ApplicationServices.Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = XenonBeacon.GetDatabase(document);
			Transaction transaction = SingletonHolder0576.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
			try
			{
				TextStyleTable value = (VaultHolder.GetObject(transaction, SingletonHolder803.GetTextStyleTableId(database), (OpenMode)ResourceConstants.ReadInt32(22868)) as TextStyleTable);
				StaticHolder0665.UpgradeOpen(value);
				// Has returns a bool; it is turned into 0 or 1 and compared with a stored constant
				// to choose between the create branch and the update branch.
				if ((InstanceHolder04712.Has(value, name) ? 1 : 0) == ResourceConstants.ReadInt32(22872))
				{
					TextStyleTableRecord textStyleTableRecord = SentinelHolder056.CreateTextStyleRecord();
					SingletonHolder1186.SetFont(textStyleTableRecord, new Teigha.GraphicsInterface.FontDescriptor(font, bold, italics, ResourceConstants.ReadInt32(22876), ResourceConstants.ReadInt32(22880)));
					Kestrel2.SetXScale(textStyleTableRecord, width);
					QuayHolder.SetTextSize(textStyleTableRecord, height);
					SingletonHolder895.SetName(textStyleTableRecord, name);
					BlockRecordIdGetter.Add(value, textStyleTableRecord);
					EntityAdder.AddToTransaction(transaction, textStyleTableRecord, ResourceConstants.ReadInt32(22884) != 0);
				}
				else
				{
					TextStyleTableRecord textStyleTableRecord2 = (TextStyleTableRecord)VaultHolder.GetObject(transaction, InstanceHolder0493.GetBlockRecordId(value, name), (OpenMode)ResourceConstants.ReadInt32(22888));
					StaticHolder0665.UpgradeOpen(textStyleTableRecord2);
					SingletonHolder1186.SetFont(textStyleTableRecord2, new Teigha.GraphicsInterface.FontDescriptor(font, bold, italics, ResourceConstants.ReadInt32(22892), ResourceConstants.ReadInt32(22896)));
					Kestrel2.SetXScale(textStyleTableRecord2, width);
					QuayHolder.SetTextSize(textStyleTableRecord2, height);
					// The name is repeated on the existing record as in the create branch; the
					// record is already in the table.
					SingletonHolder895.SetName(textStyleTableRecord2, name);
				}
				InstanceHolder11914.Commit(transaction);
			}
			finally
			{
				if (transaction != null)
				{
					SingletonHolder10811.Dispose2(transaction);
				}
			}
		}
	}
}
