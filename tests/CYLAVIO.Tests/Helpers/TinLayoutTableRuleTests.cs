// Tests of the rules the data-table jobs and the double-click handler rest on: the drawing's data
// tables, and the command a double-clicked block opens.
using System;
using System.IO;
using System.Linq;
using CYLAVIO.Enums;
using CYLAVIO.Extensions;
using CYLAVIO.Helpers;
using CYLAVIO.Models.DataModel;
using CYLAVIO.Settings;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Xunit;
using Assert = Xunit.Assert;

namespace CYLAVIO.Tests.Helpers
{
    [Collection("Console")]
    public class TinLayoutTableRuleTests
    {
        [Fact]
        public void DataTablesWithoutFieldsAreNotListed()
        {
            Console.SetOut(new StringWriter());
            Document doc = Application.DocumentManager.Add("");
            var table = new SP_DataTable { Name = "Parcels" };
            table.Fields.Add(new SP_Field { Name = "Owner", FieldType = FieldDataType.Text, DefaultValue = "-" });
            doc.StoreTableInXRecord(table);
            doc.StoreTableInXRecord(new SP_DataTable { Name = "Empty" });

            // The data-table windows list the drawing's tables from here; one without fields is left out.
            Assert.Equal(new[] { "Parcels" }, doc.RetrieveTablesFromXRecord().Select(t => t.Name));
        }

        [Fact]
        public void DoubleClickedBlocksMapToTheirCommandsByName()
        {
            Console.SetOut(new StringWriter());
            Database db = Application.DocumentManager.Add("").Database;
            ObjectId Insert(string blockName)
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForWrite);
                    var def = new BlockTableRecord { Name = blockName };
                    ObjectId defId = bt.Add(def);
                    tr.AddNewlyCreatedDBObject(def, true);
                    var br = new BlockReference(Point3d.Origin, defId);
                    var ms = (BlockTableRecord)tr.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForWrite);
                    ObjectId id = ms.AppendEntity(br);
                    tr.AddNewlyCreatedDBObject(br, true);
                    tr.Commit();
                    return id;
                }
            }
            // The key is the block name's second piece, between the first '_' and a '('.
            var mappers = CYLAVIO.DoubleClickHandler.CustomCommandsFactory.CreateDefaultCustomCommandMappers();
            Assert.Equal("CYLAVIO_SUITE_OPEN_FIRELINES", mappers.getclass(Insert("X_FIRELINE(2)")));
            Assert.Equal("CYLAVIO_SUITE_OPEN_LINECOLORS", mappers.getclass(Insert("Z_LINECOLOR")));
            Assert.Null(mappers.getclass(Insert("PLAIN")));
            Assert.Null(mappers.getclass(Insert("A_OTHER")));
        }
    }
}
