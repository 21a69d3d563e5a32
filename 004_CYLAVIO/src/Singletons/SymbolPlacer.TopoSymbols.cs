/*
 * Places point symbols as block references in the active drawing's model space and tags them with
 * extended data under the carto symbol application name. ReplaceSymbolBlock and InsertTopoSymbols
 * both go through InsertSymbolFromFile. It copies a block definition from a source drawing when
 * the block table lacks it, then creates a scaled and rotated reference. For each enabled code
 * point, InsertTopoSymbols also passes every matching topo point to PlaceSymbolAt with its own
 * extended-data buffer. Each database change is done in its own transaction and committed before
 * the next call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using LanlaZa.ApplicationServices;
using CYLAVIO.Models;
using CYLAVIO.Models.Carto;
using CYLAVIO.Settings;

namespace Singletons
{
	internal partial class SymbolPlacer
	{
		/// <summary>
		/// Swaps an existing symbol reference for a fresh one of the given symbol, at the same
		/// insertion point, with the new scale and rotation.
		/// </summary>
		public static void ReplaceSymbolBlock(ObjectId symbolId, PointSymbol symbol, double scale, double rotation)
		{
			Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = DocumentDatabaseGetter.GetDatabase(document);
			// Declared outside the transaction so the position read from the old reference is
			// still available after that reference is erased and the transaction is disposed.
			Point3d position = default(Point3d);
			using (Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database)))
			{
				BlockReference blockReference = (BlockReference)TransactionObjectOpener.GetObject(transaction, symbolId, (OpenMode)ResourceConstants.ReadInt32(70076));
				position = BlockPositionGetter.GetPosition(blockReference);
				// The reference is opened through a resource-defined mode, so it is upgraded
				// before Erase changes it.
				DbObjectModificationAccess.UpgradeOpen(blockReference);
				DbObjectEraser.Erase(blockReference);
				// Committing here makes the erase final before the symbol definition is touched
				// and the new reference is inserted in separate steps below.
				TransactionCommitter.Commit(transaction);
			}
			// Runs before the new insertion, so InsertSymbolFromFile sees the block table state
			// this call leaves behind.
			SymbolPlacer.EraseBlockIfPresent(Paths.symbolsDwgFilePath, PointSymbolBlockNameGetter.GetBlockName(symbol));
			// The rotation argument is multiplied and divided by two resource constants before
			// being stored. Whether the reference is appended to model space also comes from a
			// resource constant.
			SymbolPlacer.InsertSymbolFromFile(SymbolPlacer.ExecutableBlockFullPath, PointSymbolBlockNameGetter.GetBlockName(symbol), position, scale, rotation * ResourceConstants.ReadDouble(70080) / ResourceConstants.ReadDouble(70088), ResourceConstants.ReadInt32(70096) != 0);
		}

		/// <summary>
		/// For each enabled code point, places its symbol at every topo point whose code matches.
		/// Disabled code points are skipped, and an empty list of matches places nothing.
		/// </summary>
		public static void InsertTopoSymbols(List<uniqueCodePoint> codePoints, List<topoPoint> topoPoints)
		{
			List<uniqueCodePoint>.Enumerator enumerator = CodePointEnumeratorFactory.GetEnumerator(codePoints);
			try
			{
				while (CodePointEnumeratorMover.MoveNext(ref enumerator))
				{
					// A new entry per code point gives the MatchesCode predicate its own
					// TargetPoint to filter against.
					SymbolPlacer.CodePointEntry entry = new SymbolPlacer.CodePointEntry();
					entry.TargetPoint = CodePointEnumeratorReader.GetCurrent(ref enumerator);
					SymbolPlacer.FindBlockId(SymbolPlacer.ExecutableBlockFullPath, PointSymbolBlockNameGetter.GetBlockName(CodePointSymbolGetter.GetSymbol(entry.TargetPoint)));
					if (CodePointEnabledChecker.IsEnabled(entry.TargetPoint))
					{
						// The Where filter is materialised with ToList before the loop, so
						// matching runs once per code point.
						List<topoPoint> list = Enumerable.ToList<topoPoint>(Enumerable.Where<topoPoint>(topoPoints, new Func<topoPoint, bool>(entry.MatchesCode)));
						List<topoPoint>.Enumerator enumerator2 = TopoPointEnumeratorFactory.GetEnumerator(list);
						try
						{
							while (TopoPointEnumeratorAdvancer.MoveNext(ref enumerator2))
							{
								topoPoint topoPoint = TopoPointEnumeratorReader.GetCurrent(ref enumerator2);
								Point3d point = default(Point3d);
								// The topo point's own z is kept here. InsertSymbolFromFile still
								// replaces the height with a constant.
								Point3dAssigner.Initialize(ref point, topoPoint.x, topoPoint.y, topoPoint.z);
								SymbolPlacer.InsertSymbolFromFile(SymbolPlacer.ExecutableBlockFullPath, PointSymbolBlockNameGetter.GetBlockName(CodePointSymbolGetter.GetSymbol(entry.TargetPoint)), point, ResourceConstants.ReadDouble(70100), CodePointAngleGetter.GetAngle(entry.TargetPoint) * ResourceConstants.ReadDouble(70108) / ResourceConstants.ReadDouble(70116), ResourceConstants.ReadInt32(70124) != 0);
								ResultBuffer resultBuffer = ResultBufferFactory.Create();
								ResultBufferValueAdder.Add(resultBuffer, new TypedValue(ResourceConstants.ReadInt32(70128), CYLAVIO.Settings.XdataApps.carto_SYM_XDataAppName));
								int xdataCode = ResourceConstants.ReadInt32(70132);
								// The slots are filled by constant indexes, and string.Concat
								// joins them in index order. The stored text is the block name, a
								// separator, a constant number, a separator, the angle and a
								// separator.
								string[] array = new string[ResourceConstants.ReadInt32(70136)];
								array[ResourceConstants.ReadInt32(70140)] = PointSymbolBlockNameGetter.GetBlockName(CodePointSymbolGetter.GetSymbol(entry.TargetPoint));
								array[ResourceConstants.ReadInt32(70144)] = StringTable.ReadInternedString(29128);
								int number = ResourceConstants.ReadInt32(70152);
								array[ResourceConstants.ReadInt32(70148)] = IntegerToStringConverter.Format(ref number);
								array[ResourceConstants.ReadInt32(70156)] = StringTable.ReadInternedString(29128);
								// Uses the same multiply and divide by resource constants as the
								// rotation passed for insertion. The stored angle therefore
								// matches the rotation used for the placed symbol.
								double angle = CodePointAngleGetter.GetAngle(entry.TargetPoint) * ResourceConstants.ReadDouble(70164) / ResourceConstants.ReadDouble(70172);
								array[ResourceConstants.ReadInt32(70160)] = DoubleBoxer.Format(ref angle);
								array[ResourceConstants.ReadInt32(70180)] = StringTable.ReadInternedString(29128);
								ResultBufferValueAdder.Add(resultBuffer, new TypedValue(xdataCode, string.Concat(array)));
								SymbolPlacer.PlaceSymbolAt(SymbolPlacer.ExecutableBlockFullPath, PointSymbolBlockNameGetter.GetBlockName(CodePointSymbolGetter.GetSymbol(entry.TargetPoint)), point, ResourceConstants.ReadDouble(70184), CodePointAngleGetter.GetAngle(entry.TargetPoint) * ResourceConstants.ReadDouble(70192) / ResourceConstants.ReadDouble(70200), resultBuffer);
							}
						}
						finally
						{
							// Both enumerators are disposed in finally blocks so an exception from
							// insertion still releases them.
							enumerator2.Dispose();
						}
					}
				}
			}
			finally
			{
				enumerator.Dispose();
			}
		}

		/// <summary>
		/// Returns the new block reference, or null when the drawing engine throws; other exception
		/// types propagate. When appendToModelSpace is false, the reference is built but not added
		/// to model space or tagged.
		/// </summary>
		public static Entity InsertSymbolFromFile(string sourcePath, string blockName, Point3d position, double scale, double rotation, bool appendToModelSpace = true)
		{
			Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = DocumentDatabaseGetter.GetDatabase(SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication()));
			BlockReference result;
			try
			{
				BlockReference blockReference;
				// The document is locked around the transaction so the database can be written
				// from this context.
				using (DocumentLock documentLock = DocumentLocker.LockDocument(document))
				{
					using (Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database)))
					{
						BlockTable blockTable = (BlockTable)TransactionObjectOpener.GetObject(transaction, BlockTableIdGetter.GetBlockTableId(database), (OpenMode)ResourceConstants.ReadInt32(70208));
						BlockTableRecord modelSpace = TransactionObjectOpener.GetObject(transaction, ModelSpaceIdGetter.GetModelSpaceId(database), (OpenMode)ResourceConstants.ReadInt32(70212)) as BlockTableRecord;
						// The block table lookup is compared with a stored constant to decide
						// whether CopyBlockFromFile must import the definition from sourcePath
						// before its id is fetched.
						if ((SymbolTableNameChecker.Has(blockTable, blockName) ? 1 : 0) == ResourceConstants.ReadInt32(70216))
						{
							SymbolPlacer.CopyBlockFromFile(sourcePath, blockName);
						}
						ObjectId blockId = SymbolTableRecordIdGetter.GetBlockRecordId(blockTable, blockName);
						BlockTableRecord blockTableRecord = ObjectIdOpener.Open(ref blockId, (OpenMode)ResourceConstants.ReadInt32(70220)) as BlockTableRecord;
						// Only x and y of position are used. The height comes from a resource
						// constant, so any z passed in, such as a topo point's elevation, does not
						// appear in the reference.
						blockReference = BlockReferenceCreator.Create(new Point3d(Point3dPlanarCoordinateReader.GetX(ref position), Point3dYReader.GetY(ref position), ResourceConstants.ReadDouble(70224)), DbObjectIdReader.GetObjectId(blockTableRecord));
						// The same factor is applied on all three axes, keeping the symbol
						// uniformly scaled.
						BlockScaleFactorsSetter.SetScaleFactors(blockReference, new Scale3d(scale, scale, scale));
						BlockRotationSetter.SetRotation(blockReference, rotation);
						if (appendToModelSpace)
						{
							BlockRecordEntityAppender.AppendEntity(modelSpace, blockReference);
							// The reference is registered with the transaction right after being
							// appended, so it is committed with it.
							EntityAdder.AddToTransaction(transaction, blockReference, ResourceConstants.ReadInt32(70232) != 0);
							ResultBuffer resultBuffer = ResultBufferFactory.Create();
							ResultBufferValueAdder.Add(resultBuffer, new TypedValue(ResourceConstants.ReadInt32(70236), CYLAVIO.Settings.XdataApps.carto_SYM_XDataAppName));
							int xdataCode = ResourceConstants.ReadInt32(70240);
							string[] array = new string[ResourceConstants.ReadInt32(70244)];
							array[ResourceConstants.ReadInt32(70248)] = blockName;
							array[ResourceConstants.ReadInt32(70252)] = StringTable.ReadInternedString(29128);
							array[ResourceConstants.ReadInt32(70256)] = DoubleBoxer.Format(ref scale);
							array[ResourceConstants.ReadInt32(70260)] = StringTable.ReadInternedString(29128);
							// Reads the rotation back from the reference after setting it, so the
							// extended data records the value the entity actually holds.
							double angle = BlockRotationGetter.GetRotation(blockReference);
							array[ResourceConstants.ReadInt32(70264)] = DoubleBoxer.Format(ref angle);
							array[ResourceConstants.ReadInt32(70268)] = StringTable.ReadInternedString(29128);
							ResultBufferValueAdder.Add(resultBuffer, new TypedValue(xdataCode, string.Concat(array)));
							DbObjectXDataSetter.SetXData(blockReference, resultBuffer);
						}
						TransactionCommitter.Commit(transaction);
					}
				}
				result = blockReference;
			}
			catch (Teigha.Runtime.Exception ex)
			{
				// Reports the engine's message on the document editor instead of throwing. Callers
				// such as ReplaceSymbolBlock do not check the result, so a failed insert after an
				// erase leaves no symbol.
				Holder020.WriteMessage(SingletonHolder1052.GetEditor(document), SingletonHolder11812.CreateString(StringTable.ReadInternedString(129246), ExceptionMessageReader.GetExceptionMessage(ex)));
				result = null;
			}
			return result;
		}
	}
}
