/*
 * Adds entities to the model space of the current drawing and formats a distance as a
 * "thousands+remainder" string. Each draw method opens its own transaction, appends the entity,
 * registers it with AddNewlyCreatedDBObject and commits, so every call is a separate database
 * change. If anything throws before Commit, disposing the transaction discards the change.
 * drawEntity(Entity) and drawLine(Line) lock the active document around their transaction; the
 * other overloads take no lock and rely on the caller's context.
 */
namespace CYLAVIO { 
using System;
using System.Collections.Generic;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

public partial class Drawing
{
	/// <summary>
	/// Appends an entity that is not yet in any database to model space. The lock is taken on the
	/// active document but the write goes to WorkingDatabase, so both must be the same drawing.
	/// Because the finally blocks are nested, the transaction is disposed before the lock is
	/// released.
	/// </summary>
	public static void drawEntity(Entity ent)
	{
		Database database = HostApplicationServices.WorkingDatabase;
		LanlaZa.ApplicationServices.Document document = Application.DocumentManager.MdiActiveDocument;
		DocumentLock documentLock = document.LockDocument();
		try
		{
			Transaction transaction = database.TransactionManager.StartTransaction();
			try
			{
				BlockTable blockTable = (BlockTable)transaction.GetObject(database.BlockTableId, OpenMode.ForWrite);
				BlockTableRecord blockTableRecord = (BlockTableRecord)transaction.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(database), OpenMode.ForWrite);
				blockTableRecord.AppendEntity(ent);
				transaction.AddNewlyCreatedDBObject(ent, true);
				transaction.Commit();
			}
			finally
			{
				if (transaction != null)
				{
					transaction.Dispose();
				}
			}
		}
		finally
		{
			if (documentLock != null)
			{
				documentLock.Dispose();
			}
		}
	}
	/// <summary>
	/// Assigns the layer and, when rb is given, the XData before the entity is appended, so it
	/// enters the database already configured. Unlike the one-argument overload, this takes no
	/// document lock.
	/// </summary>
	public static void drawEntity(Entity ent, string layer, ResultBuffer rb = null)
	{
		Database database = HostApplicationServices.WorkingDatabase;
		Transaction transaction = database.TransactionManager.StartTransaction();
		try
		{
			BlockTable blockTable = (BlockTable)transaction.GetObject(database.BlockTableId, OpenMode.ForWrite);
			BlockTableRecord blockTableRecord = (BlockTableRecord)transaction.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(database), OpenMode.ForWrite);
			ent.Layer = layer;
			if (rb != null)
			{
				ent.XData = rb;
			}
			// Colour index 256 is ByLayer, so the entity shows the colour of the layer assigned
			// just above.
			ent.ColorIndex = 256;
			blockTableRecord.AppendEntity(ent);
			transaction.AddNewlyCreatedDBObject(ent, true);
			transaction.Commit();
		}
		finally
		{
			if (transaction != null)
			{
				transaction.Dispose();
			}
		}
	}
	/// <summary>
	/// Appends all texts in one transaction, so they are committed together when the loop ends, and
	/// nothing is committed if any text throws. The default empty layer leaves each text's own
	/// layer unchanged.
	/// </summary>
	public static void drawTextObjects(List<DBText> txts, string layer = "")
	{
		LanlaZa.ApplicationServices.Document doc = Application.DocumentManager.MdiActiveDocument;
		Database database = doc.Database;
		ProgressMeter progressMeter = new ProgressMeter();
		string cmdEcho = "Drawing text objects";
		int totalObjects = txts.Count;
		int currentProgress = 0;
		progressMeter.SetLimit(txts.Count);
		progressMeter.Start("Drawing text objects");
		Transaction transaction = database.TransactionManager.StartTransaction();
		try
		{
			BlockTable blockTable = (BlockTable)transaction.GetObject(database.BlockTableId, OpenMode.ForWrite);
			BlockTableRecord blockTableRecord = (BlockTableRecord)transaction.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(database), OpenMode.ForWrite);
			foreach (DBText text in txts)
			{
				if (layer != "")
				{
					text.Layer = layer;
				}
				text.SetDatabaseDefaults(database);
				ObjectId objectId = blockTableRecord.AppendEntity(text);
				transaction.AddNewlyCreatedDBObject(text, true);
				progressMeter.MeterProgress();
				currentProgress += 1;
				// Percentage after each text, e.g. with 4 texts the values are 25, 50, 75 and 100.
				// An empty list never enters the loop, so totalObjects is never used as a zero
				// divisor.
				double num = (double)currentProgress / (double)totalObjects * 100.0;
				Functions.setProgressValue(cmdEcho, num);
				// Repaints and pumps Windows messages after each text, so the progress display
				// updates during a long loop.
				Application.UpdateScreen();
				System.Windows.Forms.Application.DoEvents();
			}
			transaction.Commit();
		}
		finally
		{
			if (transaction != null)
			{
				transaction.Dispose();
			}
		}
		progressMeter.Stop();
	}
	/// <summary>
	/// Single-text form of drawTextObjects with the same empty-string rule for layer. It uses the
	/// active document's database and takes no lock.
	/// </summary>
	public static void drawText(DBText txt, string layer = "")
	{
		LanlaZa.ApplicationServices.Document doc = Application.DocumentManager.MdiActiveDocument;
		Database database = doc.Database;
		Transaction transaction = database.TransactionManager.StartTransaction();
		try
		{
			BlockTable blockTable = (BlockTable)transaction.GetObject(database.BlockTableId, OpenMode.ForWrite);
			BlockTableRecord blockTableRecord = (BlockTableRecord)transaction.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(database), OpenMode.ForWrite);
			if (layer != "")
			{
				txt.Layer = layer;
			}
			txt.SetDatabaseDefaults(database);
			ObjectId objectId = blockTableRecord.AppendEntity(txt);
			transaction.AddNewlyCreatedDBObject(txt, true);
			transaction.Commit();
		}
		finally
		{
			if (transaction != null)
			{
				transaction.Dispose();
			}
		}
	}
	/// <summary>
	/// Same locking and nested-disposal pattern as drawEntity(Entity), limited to Line.
	/// </summary>
	public static void drawLine(Line l)
	{
		LanlaZa.ApplicationServices.Document document = Application.DocumentManager.MdiActiveDocument;
		Database database = HostApplicationServices.WorkingDatabase;
		DocumentLock documentLock = document.LockDocument();
		try
		{
			Transaction transaction = database.TransactionManager.StartTransaction();
			try
			{
				BlockTable blockTable = (BlockTable)transaction.GetObject(database.BlockTableId, OpenMode.ForWrite);
				BlockTableRecord blockTableRecord = (BlockTableRecord)transaction.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(database), OpenMode.ForWrite);
				blockTableRecord.AppendEntity(l);
				transaction.AddNewlyCreatedDBObject(l, true);
				transaction.Commit();
			}
			finally
			{
				if (transaction != null)
				{
					transaction.Dispose();
				}
			}
		}
		finally
		{
			if (documentLock != null)
			{
				documentLock.Dispose();
			}
		}
	}
	/// <summary>
	/// Builds a line in the XY plane at z = 0. It finds model space by name in the block table
	/// rather than through SymbolUtilityServices; both lead to the same record.
	/// </summary>
	public static void drawLine(double x1, double y1, double x2, double y2)
	{
		Point3d location = new Point3d(x1, y1, 0.0);
		Point3d location2 = new Point3d(x2, y2, 0.0);
		Line l = new Line(location, location2);
		Database database = HostApplicationServices.WorkingDatabase;
		Transaction transaction = database.TransactionManager.StartTransaction();
		try
		{
			BlockTable blockTable = (BlockTable)transaction.GetObject(database.BlockTableId, OpenMode.ForWrite);
			BlockTableRecord blockTableRecord = (BlockTableRecord)transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
			blockTableRecord.AppendEntity(l);
			transaction.AddNewlyCreatedDBObject(l, true);
			transaction.Commit();
		}
		finally
		{
			if (transaction != null)
			{
				transaction.Dispose();
			}
		}
	}
	/// <summary>
	/// Three-dimensional form of the overload above, with explicit z values for both ends.
	/// </summary>
	public static void drawLine(double x1, double y1, double z1, double x2, double y2, double z2)
	{
		Point3d location = new Point3d(x1, y1, z1);
		Point3d location2 = new Point3d(x2, y2, z2);
		Line l = new Line(location, location2);
		Database database = HostApplicationServices.WorkingDatabase;
		Transaction transaction = database.TransactionManager.StartTransaction();
		try
		{
			BlockTable blockTable = (BlockTable)transaction.GetObject(database.BlockTableId, OpenMode.ForWrite);
			BlockTableRecord blockTableRecord = (BlockTableRecord)transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
			ObjectId objectId = blockTableRecord.AppendEntity(l);
			transaction.AddNewlyCreatedDBObject(l, true);
			transaction.Commit();
		}
		finally
		{
			if (transaction != null)
			{
				transaction.Dispose();
			}
		}
	}
	/// <summary>
	/// Creates multiline text at location, with textHeight in drawing units. Any property not set
	/// here keeps the new MText's default value.
	/// </summary>
	public static void DrawMText(Point3d location, string textContent, double textHeight)
	{
		LanlaZa.ApplicationServices.Document doc = Application.DocumentManager.MdiActiveDocument;
		Database database = doc.Database;
		Transaction transaction = database.TransactionManager.StartTransaction();
		try
		{
			BlockTable blockTable = (BlockTable)transaction.GetObject(database.BlockTableId, OpenMode.ForWrite);
			BlockTableRecord blockTableRecord = (BlockTableRecord)transaction.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(database), OpenMode.ForWrite);
			MText mText = new MText();
			mText.Contents = textContent;
			mText.TextHeight = textHeight;
			mText.Location = location;
			MText entity = mText;
			ObjectId objectId = blockTableRecord.AppendEntity(entity);
			transaction.AddNewlyCreatedDBObject(entity, true);
			transaction.Commit();
		}
		finally
		{
			if (transaction != null)
			{
				transaction.Dispose();
			}
		}
	}
	public static string getRdString(double d)
	{
		string text = "";
		// Convert.ToInt32 rounds to the nearest integer, with ties going to the even value, so
		// 1049.5 and 1050.5 both become 1050. Values outside the Int32 range throw
		// OverflowException.
		int num = Convert.ToInt32(d);
		string text2 = "";
		// Integer division splits the value into thousands and remainder, e.g. 12346 gives 12 and
		// 346.
		int num2 = num / 1000;
		int num3 = num % 1000;
		// The metres after the "+" are padded to three digits, so 1050 gives "1+050" and 0 gives
		// "000". A negative remainder matches no branch and leaves text2 empty.
		if (num3 >= 100 && num3 < 1000)
		{
			text2 = num3.ToString();
		}
		else if (num3 >= 10 && num3 < 100)
		{
			text2 = "0" + num3;
		}
		else if (num3 >= 0 && num3 < 10)
		{
			text2 = "00" + num3;
		}
		// The part before "+" is not padded, so 500 gives "0+500" and 12346 gives "12+346".
		text = string.Concat(num2.ToString(), "+", text2);
		return text;
	}
}
}
