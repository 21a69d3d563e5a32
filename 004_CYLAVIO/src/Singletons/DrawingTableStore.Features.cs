using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Models.DataModel;
using Teigha.DatabaseServices;

namespace Singletons
{
	internal partial class DrawingTableStore
	{
		/// <summary>
		/// Gives the table to the selected entities that don't carry it yet; those that do keep
		/// their own copy (AttachTableToSelection replaces it).
		/// </summary>
		public static void AddFeatures(SP_DataTable value, SelectionSet selection)
		{
			Document doc = Application.DocumentManager.MdiActiveDocument;
			using (doc.LockDocument())
			using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
			{
				byte[] buffer = TableJsonSerializer.SerializeTable(value);
				foreach (ObjectId id in selection.GetObjectIds())
				{
					var entity = tr.GetObject(id, OpenMode.ForWrite) as Entity;
					if (entity == null) continue;
					if (entity.ExtensionDictionary.IsNull) entity.CreateExtensionDictionary();
					var dict = (DBDictionary)tr.GetObject(entity.ExtensionDictionary, OpenMode.ForWrite);
					if (dict.Contains(value.Name)) continue;
					var xRecord = new Xrecord { Data = new ResultBuffer(new TypedValue((int)DxfCode.BinaryData, buffer)) };
					dict.SetAt(value.Name, xRecord);
					tr.AddNewlyCreatedDBObject(xRecord, true);
				}
				tr.Commit();
			}
		}
	}
}
