using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Models.DataModel;
using Teigha.DatabaseServices;

namespace Singletons
{
	internal partial class DrawingTableStore
	{
		/// <summary>
		/// The detach of DeATTBL_SP (AttachData_View outside add mode): takes the table off the
		/// selected entities that carry it; the others are left as they are.
		/// </summary>
		public static void AddFeatures(SP_DataTable value, SelectionSet selection)
		{
			Document doc = Application.DocumentManager.MdiActiveDocument;
			using (doc.LockDocument())
			using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
			{
				foreach (ObjectId id in selection.GetObjectIds())
				{
					var entity = tr.GetObject(id, OpenMode.ForWrite) as Entity;
					if (entity == null || entity.ExtensionDictionary.IsNull) continue;
					var dict = (DBDictionary)tr.GetObject(entity.ExtensionDictionary, OpenMode.ForWrite);
					if (dict.Contains(value.Name)) dict.Remove(value.Name);
				}
				tr.Commit();
			}
		}
	}
}
