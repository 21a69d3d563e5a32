/*
 * Places a raster image file into the current drawing's model space and, for georeferenced files,
 * positions it from the image's world file. PlaceGeoReferencedRaster turns the world file's
 * coefficients and the raster's pixel size into a scaling matrix, a corner point and a rotation
 * angle. It passes these to InsertRasterImage, which does all the database work inside one
 * document lock and one transaction. If a boundary is supplied, a clip command built from the
 * owner's handle and the boundary points is sent once that transaction has ended. The caller then
 * zooms to the extents the insertion returns.
 */
using System;
namespace Singletons
{
	internal partial class ShapeImporter
	{
		/// <summary>
		/// Returns the inserted image's geometric extents, read after every transform and before
		/// commit. Image definitions are shared by name through the drawing's image dictionary, so
		/// repeated calls with one imageName add new images that reference a single definition.
		/// ownerId is used only for its handle in the clip command, and the clip only runs when
		/// boundary is non-null.
		/// </summary>
		public static Teigha.DatabaseServices.Extents3d InsertRasterImage(string imageName, string fileName, Teigha.Geometry.Point3d position, double scale, double secondaryScale, double rotation, Teigha.Geometry.Matrix3d transform, Teigha.DatabaseServices.ObjectId ownerId, Teigha.Geometry.Point2dCollection boundary = null)
		{
			string imageDefName = imageName;
			Teigha.DatabaseServices.Extents3d result = default(Teigha.DatabaseServices.Extents3d);
			Teigha.DatabaseServices.RasterImageDef rasterImageDef;
			Teigha.DatabaseServices.ObjectId imageDefId;
			Teigha.DatabaseServices.Database database = DocumentDatabaseGetter.GetDatabase(SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication()));
			LanlaZa.EditorInput.Editor editor = SingletonHolder1052.GetEditor(SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication()));
			LanlaZa.ApplicationServices.Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Teigha.DatabaseServices.ObjectId[] array = new Teigha.DatabaseServices.ObjectId[ResourceConstants.ReadInt32(101752)];
			// The lock is taken before the transaction and released after it, so the transaction's
			// dispose runs while the document is still locked.
			LanlaZa.ApplicationServices.DocumentLock documentLock = DocumentLocker.LockDocument(document);
			try
			{
				Teigha.DatabaseServices.Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
				try
				{
					// A drawing can lack an image dictionary until its first image is inserted, so
					// a null id means one has to be created before it can be opened.
					Teigha.DatabaseServices.ObjectId imageDictionaryId = RasterImageDictionaryFinder.GetImageDictionaryId(database);
					if (ObjectIdEqualityChecker.AreEqual(imageDictionaryId, NullObjectIdFactory.GetNullId()))
					{
						imageDictionaryId = ImageDictionaryCreator.CreateImageDictionary(database);
					}
					Teigha.DatabaseServices.DBDictionary dBDictionary = TransactionObjectOpener.GetObject(transaction, imageDictionaryId, (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(101756)) as Teigha.DatabaseServices.DBDictionary;
					// When the name is already present, the existing definition is reused as it
					// is, and fileName is not written to it; fileName is still used below to read
					// the pixel dimensions.
					if (DictionaryKeyChecker.Contains(dBDictionary, imageDefName))
					{
						imageDefId = DictionaryEntryIdGetter.GetValueId(dBDictionary, imageDefName);
						rasterImageDef = TransactionObjectOpener.GetObject(transaction, imageDefId, (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(101760)) as Teigha.DatabaseServices.RasterImageDef;
					}
					else
					{
						rasterImageDef = RasterImageDefFactory.CreateImageDef();
						ImageDefSourceFileSetter.SetSourceFileName(rasterImageDef, fileName);
						// SetAt writes to the dictionary, so the dictionary must be upgraded from
						// the mode it was opened in just before the new entry is added.
						DbObjectModificationAccess.UpgradeOpen(dBDictionary);
						imageDefId = DbDictionaryEntrySetter.SetAt(dBDictionary, imageDefName, rasterImageDef);
						// The definition is loaded after it has a dictionary id and before the
						// transaction takes ownership of it.
						RasterImageDefLoader.Load(rasterImageDef);
						EntityAdder.AddToTransaction(transaction, rasterImageDef, ResourceConstants.ReadInt32(101764) != 0);
					}
					double imageWidth = ResourceConstants.ReadDouble(101768);
					double imageHeight = ResourceConstants.ReadDouble(101776);
					// The width and height come from the file itself, not from the definition, so
					// reused definitions are measured from fileName too.
					System.ValueTuple<int, int> valueTuple = TerrainCadExporter.ReadRasterDimensions(fileName);
					double width = valueTuple.Item1;
					double height = valueTuple.Item2;
					imageWidth = width;
					imageHeight = height;
					double aspectRatio = (imageWidth > imageHeight) ? (imageHeight / imageWidth) : (imageWidth / imageHeight);
					double s = (imageWidth > imageHeight) ? ResourceConstants.ReadDouble(101784) : aspectRatio;
					double num4 = (imageHeight > imageWidth) ? ResourceConstants.ReadDouble(101792) : aspectRatio;
					num4 = ResourceConstants.ReadDouble(101800);
					s = ResourceConstants.ReadDouble(101808);
					double longerSide = (imageWidth > imageHeight) ? imageWidth : imageHeight;
					double shorterSide = (imageWidth < imageHeight) ? imageWidth : imageHeight;
					Teigha.DatabaseServices.RasterImage rasterImage = RasterImageFactory.CreateImage();
					RasterImageDefIdSetter.SetImageDefId(rasterImage, imageDefId);
					Teigha.Geometry.Vector3d vector = default(Teigha.Geometry.Vector3d);
					// The orientation's U axis length is s and its V axis length is num4, both set
					// from constants just above; this gives the image's size before the transforms
					// below are applied.
					Vector3dInitializer.Initialize(ref vector, s, ResourceConstants.ReadDouble(101816), ResourceConstants.ReadDouble(101824));
					Teigha.Geometry.Vector3d vector2 = default(Teigha.Geometry.Vector3d);
					Vector3dInitializer.Initialize(ref vector2, ResourceConstants.ReadDouble(101832), num4, ResourceConstants.ReadDouble(101840));
					Teigha.Geometry.CoordinateSystem3d coordinateSystem = default(Teigha.Geometry.CoordinateSystem3d);
					CoordinateSystem3dInitializer.Initialize(ref coordinateSystem, OriginMappingAndClockFactory.GetOrigin(), vector, vector2);
					RasterImageOrientationSetter.SetOrientation(rasterImage, coordinateSystem);
					ImageDisplaySetter.SetShowImage(rasterImage, ResourceConstants.ReadInt32(101848) != 0);
					RasterTransparencySetter.SetImageTransparency(rasterImage, ResourceConstants.ReadInt32(101852) != 0);
					Teigha.Geometry.Matrix3d scalingMatrix = ScalingMatrixFactory.Scaling(scale, OriginMappingAndClockFactory.GetOrigin());
					Teigha.Geometry.Matrix3d rotationMatrix = RotationMatrixFactory.Rotation(rotation, ZAxisVectorGetter.GetZAxis(), OriginMappingAndClockFactory.GetOrigin());
					Teigha.Geometry.Matrix3d scaling = DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(position, OriginMappingAndClockFactory.GetOrigin()));
					// Order matters: the caller's transform applies first, then rotation about the
					// Z axis at the origin, then the move from origin to position. Because the
					// move comes last, position is not itself rotated or scaled.
					EntityMatrixTransformer.TransformBy(rasterImage, transform);
					EntityMatrixTransformer.TransformBy(rasterImage, RotationMatrixFactory.Rotation(rotation, ZAxisVectorGetter.GetZAxis(), OriginMappingAndClockFactory.GetOrigin()));
					EntityMatrixTransformer.TransformBy(rasterImage, DisplacementMatrixFactory.Displacement(Point3dSubtractor.Subtract(position, OriginMappingAndClockFactory.GetOrigin())));
					Teigha.DatabaseServices.BlockTable blockTable = TransactionObjectOpener.GetObject(transaction, BlockTableIdGetter.GetBlockTableId(database), (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(101856)) as Teigha.DatabaseServices.BlockTable;
					Teigha.DatabaseServices.BlockTableRecord blockTableRecord = TransactionObjectOpener.GetObject(transaction, SymbolTableRecordIdGetter.GetBlockRecordId(blockTable, Teigha.DatabaseServices.BlockTableRecord.ModelSpace), (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(101860)) as Teigha.DatabaseServices.BlockTableRecord;
					// The image is appended to model space before the transaction adds it, so it
					// already has an owner and an ObjectId when the draw order and extents steps
					// read it.
					BlockRecordEntityAppender.AppendEntity(blockTableRecord, rasterImage);
					EntityAdder.AddToTransaction(transaction, rasterImage, ResourceConstants.ReadInt32(101864) != 0);
					ObjectOpenDowngrader.DowngradeOpen(blockTableRecord);
					Teigha.DatabaseServices.ObjectIdCollection objectIdCollection = ObjectIdCollectionFactory.CreateCollection();
					int num6 = ObjectIdCollectionAdder.Add(objectIdCollection, DbObjectIdReader.GetObjectId(rasterImage));
					Teigha.DatabaseServices.DrawOrderTable drawOrderTable = (Teigha.DatabaseServices.DrawOrderTable)TransactionObjectOpener.GetObject(transaction, DrawOrderTableIdReader.GetDrawOrderTableId(blockTableRecord), (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(101868));
					// Moving the image to the bottom of model space's draw order keeps it beneath
					// entities that are already there.
					DrawOrderBottomMover.MoveToBottom(drawOrderTable, objectIdCollection);
					// The image is linked to its definition only after both objects are
					// database-resident, since the link refers to both ids.
					RasterDefAssociator.AssociateRasterDef(rasterImage, rasterImageDef);
					result = EntityExtentsReader.GetGeometricExtents(rasterImage);
					TransactionCommitter.Commit(transaction);
				}
				finally
				{
					// If an exception skips Commit, the transaction is still disposed here without
					// being committed, and the exception propagates, so no extents are returned.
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
			// This step runs after the lock and transaction are released, so the committed image
			// is in the drawing before the regen and before the sent command acts on it.
			if (NullChecker.AreNotEqual(boundary, null))
			{
				string clipPoints = Point2dListFormatter.FormatPoints(boundary);
				DrawingRegenerator.Regen(editor);
				string ownerHandle = ObjectIdHandleReader.GetHandle(ref ownerId).ToString();
				// The command text is the owner's handle wrapped in two table strings, followed by
				// the formatted boundary points; the document receives it only as text to execute.
				CommandStringSender.SendStringToExecute(document, string.Concat(string.Concat(StringTable.ReadInternedString(146029), ownerHandle, StringTable.ReadInternedString(27551)), clipPoints), ResourceConstants.ReadInt32(101872) != 0, ResourceConstants.ReadInt32(101876) != 0, ResourceConstants.ReadInt32(101880) != 0);
			}
			return result;
		}
		public static void PlaceGeoReferencedRaster(string filePath, string worldFilePath, Teigha.DatabaseServices.ObjectId ownerId, Teigha.Geometry.Point2dCollection boundary = null)
		{
			// The bounds fields are used here as the six affine coefficients of a world file: MinX
			// and MaxX form the step per pixel column, MinZ and MinY the step per pixel row, and
			// MaxY and MaxZ the translation.
			ExtentBounds bounds = ReadWorldFile(worldFilePath);
			string imageName = System.IO.Path.GetFileNameWithoutExtension(filePath);
			double pixelSizeX = Math.Sqrt(bounds.MinX * bounds.MinX + bounds.MaxX * bounds.MaxX);
			double axisAngle = (bounds.MinX > ResourceConstants.ReadDouble(101884)) ? Math.Acos(bounds.MinX / pixelSizeX) : (-Math.Acos(bounds.MinX / pixelSizeX));
			double determinant = bounds.MinX * bounds.MinY - bounds.MaxX * bounds.MinZ;
			double pixelSizeY = AbsoluteValueCalculator.Abs(determinant / pixelSizeX);
			double imageWidth = ResourceConstants.ReadDouble(101892);
			double imageHeight = ResourceConstants.ReadDouble(101900);
			System.ValueTuple<int, int> valueTuple = TerrainCadExporter.ReadRasterDimensions(filePath);
			double width = valueTuple.Item1;
			double height = valueTuple.Item2;
			imageWidth = width;
			imageHeight = height;
			// The rotation is the angle of the column step vector. For example, with MinX 0.5 and
			// MaxX 0 it is atan2(0, 0.5) = 0.
			double rotationAngle = Math.Atan2(bounds.MaxX, bounds.MinX);
			double d = Math.Cos(rotationAngle);
			// Dividing by the cosine gives the true pixel size along the rotated axis, and
			// multiplying by the pixel count gives the ground size. For example, MinX 0.5 at angle
			// 0 across 2000 columns gives c3 = 0.5 / 1 * 2000 = 1000. A rotation of exactly ±90
			// degrees would make d zero.
			double c3 = bounds.MinX / d * imageWidth;
			// The row step is taken as an absolute value because world files usually store it as
			// negative for rows that run downward. For example, MinY -0.5 over 1000 rows gives c4
			// = 500.
			double c4 = AbsoluteValueCalculator.Abs(bounds.MinY) / d * imageHeight;
			double num7 = ResourceConstants.ReadDouble(101908);
			// c6 and c7 evaluate the affine map at pixel column num7 and row c5, where c5 is the
			// image height less a constant. This gives the world point that becomes the image's
			// insertion position.
			double c5 = imageHeight - ResourceConstants.ReadDouble(101916);
			double c6 = bounds.MaxY + num7 * bounds.MinX + c5 * bounds.MinZ;
			double c7 = bounds.MaxZ - num7 * bounds.MaxX + c5 * bounds.MinY;
			// The array is sized by a constant. c3 and c4 and two constant values go into
			// constant-indexed slots, and every other slot keeps the default value of zero. The
			// matrix built from it is the transform that InsertRasterImage applies before rotating
			// and moving the image.
			double[] values = new double[ResourceConstants.ReadInt32(101924)];
			values[ResourceConstants.ReadInt32(101928)] = c3;
			values[ResourceConstants.ReadInt32(101932)] = c4;
			values[ResourceConstants.ReadInt32(101936)] = ResourceConstants.ReadDouble(101940);
			values[ResourceConstants.ReadInt32(101948)] = ResourceConstants.ReadDouble(101952);
			Teigha.Geometry.Matrix3d TransformsValues = default(Teigha.Geometry.Matrix3d);
			MatrixValuesInitializer.Initialize(ref TransformsValues, values);
			Teigha.Geometry.Point3d point3d = default(Teigha.Geometry.Point3d);
			Point3dAssigner.Initialize(ref point3d, c6, c7, ResourceConstants.ReadDouble(101960));
			// The world-file rotation is added to a constant base angle. The returned extents
			// already include the scaling, rotation and displacement.
			Teigha.DatabaseServices.Extents3d extents3d = InsertRasterImage(imageName, filePath, point3d, ResourceConstants.ReadDouble(101968), ResourceConstants.ReadDouble(101976), ResourceConstants.ReadDouble(101984) + rotationAngle, TransformsValues, ownerId, boundary);
			// The zoom uses the inserted image's extents with a constant factor, so the view fits
			// the new image and not the whole drawing.
			ExtentsZoomer.ZoomExtents(extents3d, ResourceConstants.ReadDouble(101992));
		}
	}
}
