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
		/// Removes the symbol reference given by symbolId and inserts the symbol's block at the
		/// same insertion point with the new scale and rotation.
		/// </summary>
		public static void ReplaceSymbolBlock(ObjectId symbolId, PointSymbol symbol, double scale, double rotation)
		{
			Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = XenonBeacon.GetDatabase(document);
			// Declared outside the transaction so the insertion point is still available after the
			// old reference is erased.
			Point3d position = default(Point3d);
			using (Transaction transaction = SingletonHolder0576.StartTransaction(TransactionManagerAccess.GetTransactionManager(database)))
			{
				BlockReference blockReference = (BlockReference)VaultHolder.GetObject(transaction, symbolId, (OpenMode)ResourceConstants.ReadInt32(70076));
				// The position must be read before the erase below, because the erased reference
				// is no longer used after that.
				position = SingletonHolder120.GetPosition(blockReference);
				StaticHolder0665.UpgradeOpen(blockReference);
				EmberHolder2.Erase(blockReference);
				// The erase is committed in its own transaction so it is finished before the
				// replacement is inserted.
				InstanceHolder11914.Commit(transaction);
			}
			SymbolPlacer.EraseBlockIfPresent(Paths.symbolsDwgFilePath, StaticHolder1183.GetBlockName(symbol));
			// The rotation passed in is multiplied and divided by two stored constants before use,
			// so callers supply it in the unit those constants convert from.
			SymbolPlacer.InsertSymbolFromFile(SymbolPlacer.ExecutableBlockFullPath, StaticHolder1183.GetBlockName(symbol), position, scale, rotation * ResourceConstants.ReadDouble(70080) / ResourceConstants.ReadDouble(70088), ResourceConstants.ReadInt32(70096) != 0);
		}

		/// <summary>
		/// Places one symbol for every topo point that matches each enabled code point. Code points
		/// that are not enabled are skipped.
		/// </summary>
		public static void InsertTopoSymbols(List<uniqueCodePoint> codePoints, List<topoPoint> topoPoints)
		{
			List<uniqueCodePoint>.Enumerator enumerator = SingletonHolder0516.GetEnumerator(codePoints);
			try
			{
				while (InstanceHolder090.MoveNext(ref enumerator))
				{
					SymbolPlacer.CodePointEntry entry = new SymbolPlacer.CodePointEntry();
					entry.TargetPoint = Holder046.GetCurrent(ref enumerator);
					SymbolPlacer.FindBlockId(SymbolPlacer.ExecutableBlockFullPath, StaticHolder1183.GetBlockName(SingletonHolder07018.GetSymbol(entry.TargetPoint)));
					if (StaticHolder0456.IsEnabled(entry.TargetPoint))
					{
						// Only topo points accepted by entry.MatchesCode for this code point get a
						// symbol.
						List<topoPoint> list = Enumerable.ToList<topoPoint>(Enumerable.Where<topoPoint>(topoPoints, new Func<topoPoint, bool>(entry.MatchesCode)));
						List<topoPoint>.Enumerator enumerator2 = InstanceHolder10811.GetEnumerator(list);
						try
						{
							while (SharedHolder126.MoveNext(ref enumerator2))
							{
								topoPoint topoPoint = SingletonHolder0186.GetCurrent(ref enumerator2);
								// The point's x, y and z are copied here, but InsertSymbolFromFile
								// keeps only x and y and takes z from a stored constant.
								Point3d point = default(Point3d);
								SingletonHolder07616.Initialize(ref point, topoPoint.x, topoPoint.y, topoPoint.z);
								SymbolPlacer.InsertSymbolFromFile(SymbolPlacer.ExecutableBlockFullPath, StaticHolder1183.GetBlockName(SingletonHolder07018.GetSymbol(entry.TargetPoint)), point, ResourceConstants.ReadDouble(70100), SingletonHolder04914.GetAngle(entry.TargetPoint) * ResourceConstants.ReadDouble(70108) / ResourceConstants.ReadDouble(70116), ResourceConstants.ReadInt32(70124) != 0);
								// The xdata holds the registered application name followed by one
								// string made from the block name, a number and the converted
								// angle, with a separator string between them.
								ResultBuffer resultBuffer = SingletonHolder11420.Create();
								InstanceHolder67.Add(resultBuffer, new TypedValue(ResourceConstants.ReadInt32(70128), CYLAVIO.Settings.XdataApps.carto_SYM_XDataAppName));
								int xdataCode = ResourceConstants.ReadInt32(70132);
								string[] array = new string[ResourceConstants.ReadInt32(70136)];
								array[ResourceConstants.ReadInt32(70140)] = StaticHolder1183.GetBlockName(SingletonHolder07018.GetSymbol(entry.TargetPoint));
								array[ResourceConstants.ReadInt32(70144)] = StringTable.ReadInternedString(29128);
								int number = ResourceConstants.ReadInt32(70152);
								array[ResourceConstants.ReadInt32(70148)] = InstanceHolder12.Format(ref number);
								array[ResourceConstants.ReadInt32(70156)] = StringTable.ReadInternedString(29128);
								double angle = SingletonHolder04914.GetAngle(entry.TargetPoint) * ResourceConstants.ReadDouble(70164) / ResourceConstants.ReadDouble(70172);
								array[ResourceConstants.ReadInt32(70160)] = DoubleBoxer.Format(ref angle);
								array[ResourceConstants.ReadInt32(70180)] = StringTable.ReadInternedString(29128);
								InstanceHolder67.Add(resultBuffer, new TypedValue(xdataCode, UrsaToken.Concat(array)));
								SymbolPlacer.PlaceSymbolAt(SymbolPlacer.ExecutableBlockFullPath, StaticHolder1183.GetBlockName(SingletonHolder07018.GetSymbol(entry.TargetPoint)), point, ResourceConstants.ReadDouble(70184), SingletonHolder04914.GetAngle(entry.TargetPoint) * ResourceConstants.ReadDouble(70192) / ResourceConstants.ReadDouble(70200), resultBuffer);
							}
						}
						finally
						{
							// Enumerators are disposed in finally blocks so they are released even
							// if an insertion throws.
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
		/// Inserts a reference to blockName, copying the block definition from sourcePath first if
		/// the drawing does not have it yet. Returns the new reference, or null if a Teigha
		/// exception occurs.
		/// </summary>
		public static Entity InsertSymbolFromFile(string sourcePath, string blockName, Point3d position, double scale, double rotation, bool appendToModelSpace = true)
		{
			Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database database = XenonBeacon.GetDatabase(SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication()));
			BlockReference result;
			try
			{
				BlockReference blockReference;
				// The document is locked so the database can be changed from outside a command
				// context.
				using (DocumentLock documentLock = SingletonHolder02316.LockDocument(document))
				{
					using (Transaction transaction = SingletonHolder0576.StartTransaction(TransactionManagerAccess.GetTransactionManager(database)))
					{
						BlockTable blockTable = (BlockTable)VaultHolder.GetObject(transaction, InstanceHolder0532.GetBlockTableId(database), (OpenMode)ResourceConstants.ReadInt32(70208));
						BlockTableRecord modelSpace = VaultHolder.GetObject(transaction, StaticHolder031.GetModelSpaceId(database), (OpenMode)ResourceConstants.ReadInt32(70212)) as BlockTableRecord;
						// The block is copied in only when the name is missing, so an existing
						// definition in the drawing is reused rather than replaced.
						if ((InstanceHolder04712.Has(blockTable, blockName) ? 1 : 0) == ResourceConstants.ReadInt32(70216))
						{
							SymbolPlacer.CopyBlockFromFile(sourcePath, blockName);
						}
						ObjectId blockId = InstanceHolder0493.GetBlockRecordId(blockTable, blockName);
						BlockTableRecord blockTableRecord = StaticHolder0154.Open(ref blockId, (OpenMode)ResourceConstants.ReadInt32(70220)) as BlockTableRecord;
						// Only the X and Y of position are kept. The Z value always comes from a
						// stored constant.
						blockReference = SingletonHolder03515.Create(new Point3d(InstanceHolder0562.GetX(ref position), SingletonHolder1395.GetY(ref position), ResourceConstants.ReadDouble(70224)), Holder0294.GetObjectId(blockTableRecord));
						MesaMarker.SetScaleFactors(blockReference, new Scale3d(scale, scale, scale));
						Sentinel1314.SetRotation(blockReference, rotation);
						// When appendToModelSpace is false, the reference is never added to model
						// space and gets no xdata. The caller receives an object that is not in
						// the database.
						if (appendToModelSpace)
						{
							InstanceHolder0295.AppendEntity(modelSpace, blockReference);
							EntityAdder.AddToTransaction(transaction, blockReference, ResourceConstants.ReadInt32(70232) != 0);
							ResultBuffer resultBuffer = SingletonHolder11420.Create();
							InstanceHolder67.Add(resultBuffer, new TypedValue(ResourceConstants.ReadInt32(70236), CYLAVIO.Settings.XdataApps.carto_SYM_XDataAppName));
							int xdataCode = ResourceConstants.ReadInt32(70240);
							string[] array = new string[ResourceConstants.ReadInt32(70244)];
							array[ResourceConstants.ReadInt32(70248)] = blockName;
							array[ResourceConstants.ReadInt32(70252)] = StringTable.ReadInternedString(29128);
							array[ResourceConstants.ReadInt32(70256)] = DoubleBoxer.Format(ref scale);
							array[ResourceConstants.ReadInt32(70260)] = StringTable.ReadInternedString(29128);
							// The angle is read back from the reference rather than taken from the
							// argument, so the xdata stores the rotation the reference actually
							// holds.
							double angle = SingletonHolder04710.GetRotation(blockReference);
							array[ResourceConstants.ReadInt32(70264)] = DoubleBoxer.Format(ref angle);
							array[ResourceConstants.ReadInt32(70268)] = StringTable.ReadInternedString(29128);
							InstanceHolder67.Add(resultBuffer, new TypedValue(xdataCode, UrsaToken.Concat(array)));
							Yoke.SetXData(blockReference, resultBuffer);
						}
						InstanceHolder11914.Commit(transaction);
					}
				}
				result = blockReference;
			}
			catch (Teigha.Runtime.Exception ex)
			{
				// Only Teigha exceptions are reported to the editor and turned into a null result.
				// Any other exception still goes to the caller.
				Holder020.WriteMessage(SingletonHolder1052.GetEditor(document), SingletonHolder11812.CreateString(StringTable.ReadInternedString(129246), InstanceHolder118.GetExceptionMessage(ex)));
				result = null;
			}
			return result;
		}
	}
}
