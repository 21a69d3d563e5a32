using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using LanlaZa.ApplicationServices;
using CYLAVIO;
using CYLAVIO.Models.Carto;
using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal partial class SheetGridBuilder
    {
        /// <summary>
        /// The atlas preview of one sheet: the layout of that name (made when missing and made
        /// current) with a viewport the size of the atlas page showing the sheet at scaleFactor
        /// (paper units per drawing unit), and the sheet's grid and labels on the paper.
        /// </summary>
        public static void newLayout(double scaleFactor, string layoutName, LabelSettings lbl, CartoSheet sheet, DdAtlasVM vm)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            using (doc.LockDocument())
            {
                ObjectId layoutId = LayoutManager.Current.CreateAndMakeLayoutCurrent(layoutName);
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    var layout = (Layout)tr.GetObject(layoutId, OpenMode.ForRead);
                    layout.ApplyToViewport(tr, 2, vp =>
                    {
                        vp.CenterPoint = new Point3d(vm.pageWidth / 2, vm.pageHeight / 2, 0);
                        vp.Width = vm.pageWidth;
                        vp.Height = vm.pageHeight;
                        vp.ViewCenter = new Point2d(sheet.Center.X, sheet.Center.Y);
                        vp.CustomScale = scaleFactor;
                    });
                    var paper = (BlockTableRecord)tr.GetObject(layout.BlockTableRecordId, OpenMode.ForWrite);
                    foreach (Entity entity in BuildSheetGridAndLabels(lbl, scaleFactor, sheet))
                    {
                        paper.AppendEntity(entity);
                        tr.AddNewlyCreatedDBObject(entity, true);
                    }
                    tr.Commit();
                }
            }
        }
    }
}
