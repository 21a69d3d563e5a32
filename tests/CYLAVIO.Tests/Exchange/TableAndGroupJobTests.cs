// Tests of the jobs behind the data-table windows (define a table, attach a table to objects)
// and the point-group manager: each runs the code the window's button starts, on a drawing of the
// host stand-in, and checks what the drawing then holds.
using System;
using System.IO;
using System.Linq;
using CYLAVIO.Enums;
using CYLAVIO.Extensions;
using CYLAVIO.Helpers;
using CYLAVIO.Models.DataModel;
using CYLAVIO.Models.PointGroup;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.DataModel_VMs;
using CYLAVIO.ViewModels.PG_VMs;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Singletons;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;
using Assert = Xunit.Assert;

namespace CYLAVIO.Tests.Exchange
{
    [Collection("Console")]
    public class TableAndGroupJobTests
    {
        private static ObjectId Add(Database db, Entity ent)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                ObjectId id = ms.AppendEntity(ent);
                tr.AddNewlyCreatedDBObject(ent, true);
                tr.Commit();
                return id;
            }
        }

        private static SP_DataTable TableOn(Database db, ObjectId id, string name)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ent = (Entity)tr.GetObject(id, OpenMode.ForRead);
                if (ent.ExtensionDictionary.IsNull) return null;
                var dict = (DBDictionary)tr.GetObject(ent.ExtensionDictionary, OpenMode.ForRead);
                if (!dict.Contains(name)) return null;
                var xrec = (Xrecord)tr.GetObject(dict.GetAt(name), OpenMode.ForRead);
                return DrawingTableStore.TableJsonSerializer.DeserializeTable((byte[])xrec.Data.AsArray()[0].Value);
            }
        }

        [Fact]
        public void DefineTableOkStoresTheTypedOrPickedTableWithItsFields()
        {
            Console.SetOut(new StringWriter());
            Document doc = Application.DocumentManager.Add("");
            var parcels = new SP_DataTable { Name = "Parcels" };
            parcels.Fields.Add(new SP_Field { Name = "Owner", FieldType = FieldDataType.Text });
            doc.StoreTableInXRecord(parcels);

            // Picking a stored table fills the grid with its fields; OK stores the edited table.
            var vm = new DataTable_VM(doc.RetrieveTablesFromXRecord());
            bool closed = false;
            vm.CloseAction = () => closed = true;
            vm.SelectedTable = vm.Tables.Single();
            Assert.Equal("Parcels", vm.TableName);
            vm.Fields.Add(new SP_Field { Name = "Area", FieldType = FieldDataType.Decimal, DefaultValue = "0" });
            vm.Ok();
            Assert.True(closed);
            SP_DataTable stored = doc.RetrieveTableFromXRecord("Parcels");
            Assert.Equal(new[] { "Owner", "Area" }, stored.Fields.Select(f => f.Name));
            Assert.Equal(FieldDataType.Decimal, stored.Fields[1].FieldType);

            // A typed name makes a new table.
            var vm2 = new DataTable_VM(doc.RetrieveTablesFromXRecord()) { TableName = "Roads" };
            vm2.Fields.Add(new SP_Field { Name = "Width", FieldType = FieldDataType.Integer });
            vm2.Ok();
            Assert.Equal(new[] { "Parcels", "Roads" }, doc.RetrieveTablesFromXRecord().Select(t => t.Name).OrderBy(n => n));
        }

        [Fact]
        public void AttachGivesTheTableToThePickedObjects()
        {
            Console.SetOut(new StringWriter());
            Document doc = Application.DocumentManager.Add("");
            Database db = doc.Database;
            ObjectId l1 = Add(db, new Line(new Point3d(0, 0, 0), new Point3d(1, 0, 0)));
            ObjectId l2 = Add(db, new Line(new Point3d(0, 1, 0), new Point3d(1, 1, 0)));
            ObjectId l3 = Add(db, new Line(new Point3d(0, 2, 0), new Point3d(1, 2, 0)));
            var table = new SP_DataTable { Name = "Pipes" };
            table.Fields.Add(new SP_Field { Name = "Diameter", FieldType = FieldDataType.Decimal });

            // ATTBL_SP's Select Objects: the picked objects get the table, replacing one of that name.
            Console.SetIn(new StringReader(l1.Handle + " " + l2.Handle + "\n"));
            DrawingTableStore.AttachTableToSelection(table, doc.Editor.GetSelection().Value);
            Assert.Equal("Diameter", TableOn(db, l1, "Pipes").Fields.Single().Name);
            Assert.NotNull(TableOn(db, l2, "Pipes"));
            Assert.Null(TableOn(db, l3, "Pipes"));
        }

        private static ObjectId PointBlock(Database db, ObjectId def, Point3d at, string group)
        {
            var br = new BlockReference(at, def);
            ObjectId id = Add(db, br);
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var ent = (Entity)tr.GetObject(id, OpenMode.ForWrite);
                ent.CreateExtensionDictionary();
                var dict = (DBDictionary)tr.GetObject(ent.ExtensionDictionary, OpenMode.ForWrite);
                var xrec = new Xrecord { Data = new ResultBuffer(new TypedValue((int)DxfCode.Text, group)) };
                dict.SetAt(PointGroupSettings.PointGroupEntryName, xrec);
                tr.AddNewlyCreatedDBObject(xrec, true);
                tr.Commit();
            }
            return id;
        }

        private static void Record(Transaction tr, DBDictionary nod, string key, params TypedValue[] values)
        {
            var xrec = new Xrecord { Data = new ResultBuffer(values) };
            nod.SetAt(key, xrec);
            tr.AddNewlyCreatedDBObject(xrec, true);
        }

        [Fact]
        public void PointGroupManagerListsTheDrawingsGroupsAndItsMenuShowsHidesAndDeletesOne()
        {
            Console.SetOut(new StringWriter());
            Document doc = Application.DocumentManager.Add("");
            Database db = doc.Database;
            ObjectId def;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
                var btr = new BlockTableRecord { Name = "PT" };
                def = bt.Add(btr);
                tr.AddNewlyCreatedDBObject(btr, true);
                var nod = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForWrite);
                Record(tr, nod, PointGroupSettings.PointGroupEntryName, new TypedValue((int)DxfCode.Text, "A"), new TypedValue((int)DxfCode.Text, "B"));
                Record(tr, nod, "A" + PointGroupSettings.PointGroupSuffix, new TypedValue((int)DxfCode.Text, "first"),
                    new TypedValue((int)DxfCode.Text, "s"), new TypedValue((int)DxfCode.Text, "l"), new TypedValue((int)DxfCode.Text, "Group A"));
                Record(tr, nod, "B" + PointGroupSettings.PointGroupSuffix, new TypedValue((int)DxfCode.Text, "second"),
                    new TypedValue((int)DxfCode.Text, "s"), new TypedValue((int)DxfCode.Text, "l"), new TypedValue((int)DxfCode.Text, "Group B"));
                tr.Commit();
            }
            ObjectId a1 = PointBlock(db, def, new Point3d(1, 2, 3), "A");
            ObjectId a2 = PointBlock(db, def, new Point3d(4, 5, 6), "A");
            ObjectId b1 = PointBlock(db, def, new Point3d(7, 8, 9), "B");

            var vm = new PGM_VM(Application.DocumentManager);
            Assert.Equal(new[] { "A", "B" }, vm.PointGroups.Select(g => g.ID));
            PointGroup a = vm.PointGroups[0], b = vm.PointGroups[1];
            Assert.Equal(("Group A", "first"), (a.DisplayName, a.Description));
            Assert.Equal(new[] { 3.0, 6.0 }, a.points.Select(p => p.Elevation));
            Assert.Equal(3, vm.TotalPoints);

            // Ocultar grupo hides only the group's own point blocks.
            a.Visible = false;
            PgStatistics.TogglePointGroup(a);
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                Assert.False(((Entity)tr.GetObject(a1, OpenMode.ForRead)).Visible);
                Assert.False(((Entity)tr.GetObject(a2, OpenMode.ForRead)).Visible);
                Assert.True(((Entity)tr.GetObject(b1, OpenMode.ForRead)).Visible);
            }

            // Eliminar grupo erases the group's blocks and its settings record; the refreshed list
            // no longer holds it, and the other group keeps its blocks.
            b.DeletePointGroup();
            vm.RefreshPointGroups();
            Assert.Equal(new[] { "A" }, vm.PointGroups.Select(g => g.ID));
            Assert.Equal(2, vm.TotalPoints);
            Assert.Equal((false, false, true), (a1.IsErased, a2.IsErased, b1.IsErased));
            using (Transaction tr = db.TransactionManager.StartTransaction())
                Assert.False(((DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead)).Contains("B" + PointGroupSettings.PointGroupSuffix));
        }
    }
}
