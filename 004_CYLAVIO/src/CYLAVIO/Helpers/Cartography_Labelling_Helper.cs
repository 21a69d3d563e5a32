/*
 * Builds a grid as a new block definition, fills it with geometry chosen by the view model's
 * option name, places one reference to it in model space at the insertion point, and attaches the
 * grid settings to that reference. All database changes happen inside one transaction committed at
 * the end.
 */
using LanlaZa.ApplicationServices;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using LanlaZa.EditorInput;

namespace CYLAVIO.Helpers
{
	public partial class Cartography_Labelling_Helper
	{
		public static void InsertGridAsBlock(CYLAVIO.ViewModels.Cartography_VMs.GridInputViewModel vm)
		{
			Document mdiActiveDocument = Application.DocumentManager.MdiActiveDocument;
			Teigha.DatabaseServices.Database database = mdiActiveDocument.Database;
			string blockName = Cartography_Labelling_Helper.GetUniqueBlockName("Registered_Grid", database);
			// The arrow is drawn before the transaction opens, so it is not part of the block.
			if (vm.Rotation > Singletons.ResourceConstants.ReadDouble(77828))
			{
				Cartography_Labelling_Helper.DrawQGridArrow(vm, Singletons.ResourceConstants.ReadDouble(77840));
			}
			// Disposing in the finally block without reaching Commit abandons every change made
			// here.
			Teigha.DatabaseServices.Transaction transaction = database.TransactionManager.StartTransaction();
			try
			{
				BlockTable blockTable = (BlockTable)transaction.GetObject(database.BlockTableId, OpenMode.ForWrite);
				BlockTableRecord btr = new BlockTableRecord();
				btr.Name = blockName;
				BlockTableRecord blockTableRecord = btr;
				// Setting the origin to the insertion point keeps the grid geometry in place once
				// the reference is inserted there.
				blockTableRecord.Origin = new Point3d(vm.InsertionPoint.X, vm.InsertionPoint.Y, 0.0);
				BlockTableRecord btr2 = blockTableRecord;
				blockTable.Add(btr2);
				// The record must be registered with the transaction before the grid methods add
				// entities to it.
				transaction.AddNewlyCreatedDBObject(btr2, true);
				CYLAVIO.ViewModels.Cartography_VMs.GridOption option = vm.Option;
				string optionName = option == null ? null : option.Name;
				// A null option or an unmatched name leaves the block empty, but it is still
				// inserted.
				if (optionName != null)
				{
					if (!(optionName == "Square"))
					{
						if (!(optionName == "Rectangle"))
						{
							if (optionName == "Q-BAD-Arrow")
							{
								Cartography_Labelling_Helper.CreateArrowQGrid(vm, btr2, transaction);
							}
						}
						else
						{
							Cartography_Labelling_Helper.RectangleGrid(vm, btr2, transaction);
						}
					}
					else
					{
						Cartography_Labelling_Helper.SquareGrid(vm, btr2, transaction);
					}
				}
				BlockTableRecord modelSpace = (BlockTableRecord)transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
				double x = vm.InsertionPoint.X;
				double y = vm.InsertionPoint.Y;
				double width = vm.Size.X;
				double height = vm.Size.Y;
				// The reference sits at the insertion point, which is also the block origin, e.g.
				// insertion (100, 50) gives (100, 50) whatever the grid size.
				Point3d point = new Point3d(x, y, 0.0);
				BlockReference br = new BlockReference(point, btr2.ObjectId);
				modelSpace.AppendEntity(br);
				transaction.AddNewlyCreatedDBObject(br, true);
				// The grid settings are stored on the reference so each placed grid carries its
				// own data.
				ResultBuffer rb = Cartography_Labelling_Helper.SetGridData(vm);
				br.XData = rb;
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
	}
}
