/*
 * Writes the attributes of matching block references in the active drawing's model space to a text
 * file chosen by the user, one line per block, while a progress window shows how far the export
 * has gone. ExportBlockAttributes takes the document lock and then a transaction, collects and
 * filters the block references, writes a header line and the rows, and commits only when the rows
 * finish without cancellation. Nested finally blocks release the writer, the transaction and the
 * lock in reverse order on every exit path. ToGpxTrackPoint separately converts a drawing point
 * into a GPX track point through a map projection.
 */
using System;
using System.Runtime.CompilerServices;
using CYLAVIO;
using CYLAVIO.Views.Export_Views;

namespace Singletons;

internal partial class BlockAttributeExporter
{
	/// <summary>
	/// Guard order matters: the source check and the save dialog both run before the progress
	/// window, the lock or the transaction exist, so an early return there leaves nothing to
	/// release.
	/// </summary>
	public static void ExportBlockAttributes(ExportBlocks_VM request)
	{
		BlockNameFilter filter = new BlockNameFilter();
		filter.Target = request;
		global::LanlaZa.ApplicationServices.Document document = global::Singletons.SingletonHolder0838.GetDocument(global::Singletons.SingletonHolder0802.GetApplication());
		global::Teigha.DatabaseServices.Database database = global::Singletons.DocumentDatabaseGetter.GetDatabase(document);
		global::LanlaZa.EditorInput.Editor editor = global::Singletons.SingletonHolder1052.GetEditor(document);
		if (global::Singletons.ExportSelectedBlockReader.GetSource(filter.Target) == null)
		{
			return;
		}
		// An empty string coming back from the dialog is treated as a cancelled save and ends the
		// export.
		string text = global::Singletons.FileSavePathAsker.ShowSaveDialog(StringTable.ReadInternedString(136260), StringTable.ReadInternedString(136267), StringTable.ReadInternedString(136326));
		if (global::Singletons.TextEqualityTester.AreEqual(text, ""))
		{
			return;
		}
		// text2 is formatted once and reused both as the window message and as the status bar
		// label on every row.
		ProgressWindowService progress = global::Singletons.ProgressWindowServiceFactory.Create();
		string text2 = global::Singletons.SlotHolder076.FormatValue(StringTable.ReadInternedString(136357));
		global::Singletons.ProgressMessageSetter.SetMessage(progress, text2);
		// The lock is taken before the transaction starts and is released in the outermost
		// finally, after the transaction has been disposed.
		global::LanlaZa.ApplicationServices.DocumentLock documentLock = global::Singletons.DocumentLocker.LockDocument(document);
		try
		{
			// lookup holds the transaction so that its GetBlockReference method can be passed as a
			// one-argument Select delegate and still open objects in that transaction.
			global::Singletons.BlockAttributeExporter.BlockLookup lookup = new global::Singletons.BlockAttributeExporter.BlockLookup();
			lookup.transaction = global::Singletons.TransactionStarter.StartTransaction(global::Singletons.TransactionManagerAccess.GetTransactionManager(database));
			try
			{
				global::Teigha.DatabaseServices.BlockTable blockTable = (global::Teigha.DatabaseServices.BlockTable)(object)global::Singletons.TransactionObjectOpener.GetObject(lookup.transaction, global::Singletons.BlockTableIdGetter.GetBlockTableId(database), (global::Teigha.DatabaseServices.OpenMode)global::Singletons.ResourceConstants.ReadInt32(91520));
				global::Teigha.DatabaseServices.BlockTableRecord modelSpace = (global::Teigha.DatabaseServices.BlockTableRecord)(object)global::Singletons.TransactionObjectOpener.GetObject(lookup.transaction, global::Singletons.SymbolTableRecordIdGetter.GetBlockRecordId(blockTable, global::Teigha.DatabaseServices.BlockTableRecord.ModelSpace), (global::Teigha.DatabaseServices.OpenMode)global::Singletons.ResourceConstants.ReadInt32(91524));
				global::System.Collections.Generic.IEnumerable<global::Teigha.DatabaseServices.ObjectId> objectIds = global::System.Linq.Enumerable.Cast<global::Teigha.DatabaseServices.ObjectId>((global::System.Collections.IEnumerable)modelSpace);
				// Model space is enumerated as ObjectIds and narrowed by IsNamedBlock before
				// anything is opened. The predicate delegate is created on the first call, stored
				// in a static field and reused on later calls. Because ToList is called here,
				// every block is opened right away rather than lazily.
				global::System.Collections.Generic.List<global::Teigha.DatabaseServices.BlockReference> blockReferences = global::System.Linq.Enumerable.ToList<global::Teigha.DatabaseServices.BlockReference>(global::System.Linq.Enumerable.Select<global::Teigha.DatabaseServices.ObjectId, global::Teigha.DatabaseServices.BlockReference>(global::System.Linq.Enumerable.Where<global::Teigha.DatabaseServices.ObjectId>(objectIds, global::Singletons.BlockAttributeExporter.DelegateCache.BlockIdPredicate ?? (global::Singletons.BlockAttributeExporter.DelegateCache.BlockIdPredicate = new global::System.Func<global::Teigha.DatabaseServices.ObjectId, bool>(global::Singletons.BlockAttributeExporter.DelegateCache.Instance.IsNamedBlock))), new global::System.Func<global::Teigha.DatabaseServices.ObjectId, global::Teigha.DatabaseServices.BlockReference>(lookup.GetBlockReference)));
				// filter carries the request, and MatchesBlockName is run on each block reference.
				// The ExportSelectedBlockReader check above returns early when the request has no source.
				global::System.Collections.Generic.List<global::Teigha.DatabaseServices.BlockReference> matchingBlocks = global::System.Linq.Enumerable.ToList<global::Teigha.DatabaseServices.BlockReference>(global::System.Linq.Enumerable.Where<global::Teigha.DatabaseServices.BlockReference>((global::System.Collections.Generic.IEnumerable<global::Teigha.DatabaseServices.BlockReference>)blockReferences, new global::System.Func<global::Teigha.DatabaseServices.BlockReference, bool>(filter.MatchesBlockName)));
				// When the match count equals the stored constant, the window is closed and the
				// method returns before a file is created. The transaction is then disposed
				// without a commit.
				if (global::Singletons.BlockReferenceListCounter.Count(matchingBlocks) == global::Singletons.ResourceConstants.ReadInt32(91528))
				{
					global::Singletons.ProgressWindowCloser.Close(progress);
					return;
				}
				// The writer is created only after the count check has passed, and the finally
				// block at the end disposes it, which flushes the file before the commit.
				global::System.IO.StreamWriter writer = global::Singletons.PathStreamWriterFactory.CreateWriter(text);
				try
				{
					global::System.Collections.Generic.List<string> headers = global::Singletons.SlotHolder074.CreateList();
					// Column headers come only from the attribute tags of the block at the index
					// held in the stored constant. Rows are never matched to these headers by tag.
					global::Teigha.DatabaseServices.BlockReference firstBlock = global::Singletons.BlockReferenceListItemGetter.ElementAt(matchingBlocks, global::Singletons.ResourceConstants.ReadInt32(91532));
					global::System.Collections.IEnumerator enumerator = global::Singletons.AttributeEnumeratorGetter.GetEnumerator(global::Singletons.AttributeCollectionAccess.GetAttributeCollection(firstBlock));
					global::Teigha.DatabaseServices.ObjectId item;
					global::Teigha.DatabaseServices.AttributeReference attribute;
					System.IDisposable disposable;
					// The try/finally disposes the non-generic attribute enumerator only when it
					// implements IDisposable, just as a foreach loop would.
					try
					{
						while (global::Singletons.EnumeratorMoveNextCaller.MoveNext2(enumerator))
						{
							item = (global::Teigha.DatabaseServices.ObjectId)global::Singletons.EnumeratorCurrentObjectReader.GetCurrentSelectedObject(enumerator);
							attribute = (global::Teigha.DatabaseServices.AttributeReference)(object)global::Singletons.TransactionObjectOpener.GetObject(lookup.transaction, item, (global::Teigha.DatabaseServices.OpenMode)global::Singletons.ResourceConstants.ReadInt32(91536));
							global::Singletons.StringListAdder.AddItem(headers, global::Singletons.AttributeTagGetter.GetTag(attribute));
						}
					}
					finally
					{
						disposable = enumerator as System.IDisposable;
						if (disposable != null)
						{
							global::Singletons.ResourceDisposeInvoker.Dispose2(disposable);
						}
					}
					// The header starts from a fixed string-table entry, and each tag is appended
					// after the same separator entry that later sits between the coordinates.
					string text3 = StringTable.ReadInternedString(136368);
					global::System.Collections.Generic.List<string>.Enumerator enumerator2 = global::Singletons.AttributeHeaderEnumeratorGetter.GetEnumerator(headers);
					string text4;
					try
					{
						while (global::Singletons.StringListEnumeratorAdvancer.MoveNext(ref enumerator2))
						{
							text4 = global::Singletons.AttributeHeaderEnumeratorReader.GetCurrent(ref enumerator2);
							text3 = string.Concat(text3, StringTable.ReadInternedString(29358), text4);
						}
					}
					finally
					{
						enumerator2.Dispose();
					}
					global::Singletons.StreamLineWriter.WriteLine(writer, text3);
					// total is read once, before the loop, and is the divisor for every progress
					// value.
					int total = global::Singletons.BlockReferenceListCounter.Count(matchingBlocks);
					int num = global::Singletons.ResourceConstants.ReadInt32(91540);
					global::System.Collections.Generic.List<global::Teigha.DatabaseServices.BlockReference>.Enumerator enumerator3 = global::Singletons.BlockReferenceEnumeratorFactory.GetEnumerator(matchingBlocks);
					try
					{
						while (global::Singletons.BlockReferenceEnumeratorAdvancer.MoveNext(ref enumerator3))
						{
							global::Teigha.DatabaseServices.BlockReference block = global::Singletons.BlockReferenceEnumeratorCurrentReader.GetCurrent(ref enumerator3);
							string line = "";
							global::Teigha.Geometry.Point3d position = global::Singletons.BlockPositionGetter.GetPosition(block);
							// The X, Y and Z values, along with two copies of that separator, go
							// into the array at slots given by stored constants, and string.Concat
							// then joins them into the start of the row.
							string[] values = new string[global::Singletons.ResourceConstants.ReadInt32(91544)];
							double coordinate = global::Singletons.Point3dPlanarCoordinateReader.GetX(ref position);
							values[global::Singletons.ResourceConstants.ReadInt32(91548)] = global::Singletons.DoubleBoxer.Format(ref coordinate);
							values[global::Singletons.ResourceConstants.ReadInt32(91552)] = StringTable.ReadInternedString(29358);
							coordinate = global::Singletons.Point3dYReader.GetY(ref position);
							values[global::Singletons.ResourceConstants.ReadInt32(91556)] = global::Singletons.DoubleBoxer.Format(ref coordinate);
							values[global::Singletons.ResourceConstants.ReadInt32(91560)] = StringTable.ReadInternedString(29358);
							coordinate = global::Singletons.Point3dZReader.GetZ(ref position);
							values[global::Singletons.ResourceConstants.ReadInt32(91564)] = global::Singletons.DoubleBoxer.Format(ref coordinate);
							line = string.Concat(values);
							// Each row appends its own block's attribute values in collection
							// order, using a different separator entry from the header. Columns
							// line up with the header only when every block lists its attributes
							// in the same order as the first block.
							global::System.Collections.IEnumerator enumerator4 = global::Singletons.AttributeEnumeratorGetter.GetEnumerator(global::Singletons.AttributeCollectionAccess.GetAttributeCollection(block));
							try
							{
								while (global::Singletons.EnumeratorMoveNextCaller.MoveNext2(enumerator4))
								{
									global::Teigha.DatabaseServices.ObjectId item2 = (global::Teigha.DatabaseServices.ObjectId)global::Singletons.EnumeratorCurrentObjectReader.GetCurrentSelectedObject(enumerator4);
									global::Teigha.DatabaseServices.AttributeReference blockAttribute = (global::Teigha.DatabaseServices.AttributeReference)(object)global::Singletons.TransactionObjectOpener.GetObject(lookup.transaction, item2, (global::Teigha.DatabaseServices.OpenMode)global::Singletons.ResourceConstants.ReadInt32(91568));
									line = string.Concat(line, StringTable.ReadInternedString(132369), global::Singletons.DbTextStringGetter.GetTextString(blockAttribute));
								}
							}
							finally
							{
								disposable = enumerator4 as System.IDisposable;
								if (disposable != null)
								{
									global::Singletons.ResourceDisposeInvoker.Dispose2(disposable);
								}
							}
							global::Singletons.StreamLineWriter.WriteLine(writer, line);
							num += global::Singletons.ResourceConstants.ReadInt32(91572);
							// num counts the rows written and is divided by total before scaling
							// by a stored constant. For example, when num is 2 and total is 4 the
							// ratio is 0.5 before scaling. SetProgress receives the value
							// truncated to an int, while the status bar receives the unrounded
							// double.
							double percent = (double)num / (double)total * (double)global::Singletons.ResourceConstants.ReadDouble(91576);
							global::Singletons.ProgressWindowUpdater.SetProgress(progress, (int)percent);
							global::Singletons.StatusBarProgressReporter.UpdateStatus(text2, percent);
							// Cancelling returns straight away. The finally blocks still dispose
							// the writer, the transaction and the document lock, but the commit
							// below is skipped, so the progress window is closed here by hand.
							if (global::Singletons.ProgressCancellationChecker.IsCancelled(progress))
							{
								global::Singletons.ProgressWindowCloser.Close(progress);
								return;
							}
						}
					}
					finally
					{
						enumerator3.Dispose();
					}
				}
				finally
				{
					if (writer != null)
					{
						global::Singletons.ResourceDisposeInvoker.Dispose2(writer);
					}
				}
				// The commit is reached only after the whole loop has finished, and it comes after
				// the writer has been disposed.
				global::Singletons.TransactionCommitter.Commit(lookup.transaction);
			}
			finally
			{
				if (lookup.transaction != null)
				{
					global::Singletons.ResourceDisposeInvoker.Dispose2(lookup.transaction);
				}
			}
		}
		finally
		{
			if (documentLock != null)
			{
				global::Singletons.ResourceDisposeInvoker.Dispose2(documentLock);
			}
		}
		// The window is closed here only on normal completion. If an exception escapes the finally
		// blocks, this line is skipped and the window stays open.
		global::Singletons.ProgressWindowCloser.Close(progress);
	}

	/// <summary>
	/// The `as` cast returns null for any object that is not a BlockReference, so callers get null
	/// instead of an exception for other entity types.
	/// </summary>
	private static global::Teigha.DatabaseServices.BlockReference GetBlockReference(global::Teigha.DatabaseServices.ObjectId objectId, global::Teigha.DatabaseServices.Transaction transaction)
	{
		return global::Singletons.TransactionObjectOpener.GetObject(transaction, objectId, (global::Teigha.DatabaseServices.OpenMode)global::Singletons.ResourceConstants.ReadInt32(91584)) as global::Teigha.DatabaseServices.BlockReference;
	}

	/// <summary>
	/// Only X and Y go through the projection. Z is copied unchanged into the elevation, with no
	/// conversion by projection or unit.
	/// </summary>
	public static global::Gpx.GpxTrackPoint ToGpxTrackPoint(global::Teigha.Geometry.Point3d point, global::CYLAVIO.Models.Projection projection, global::CYLAVIO.Models.UnitLANNODEX unit)
	{
		global::CYLAVIO.Models.Geodetic.projXY projected = global::Singletons.ProjXyFactory.CreateProjXY(global::Singletons.Point3dPlanarCoordinateReader.GetX(ref point), global::Singletons.Point3dYReader.GetY(ref point));
		// latLon is computed from the planar pair with the given projection and unit, and its lat
		// and lon fields are then copied onto the new track point one by one.
		global::CYLAVIO.Models.Geodetic.LatLon latLon = global::Singletons.ProjectedPointLatLonConverter.ToLatLon(projected, projection, unit);
		global::Gpx.GpxTrackPoint trackPoint = global::Singletons.GpxTrackPointFactory.Create();
		global::Singletons.GpxTrackPointLatitudeSetter.SetLatitude(trackPoint, latLon.lat);
		global::Singletons.GpxTrackPointLongitudeSetter.SetLongitude(trackPoint, latLon.lon);
		global::Singletons.GpxTrackPointElevationSetter.SetElevation(trackPoint, (double?)global::Singletons.Point3dZReader.GetZ(ref point));
		return trackPoint;
	}
}
