/*
 * Asks the user through the editor for a first point and then a corner relative to it, and from
 * the rectangle they span derives a width and two opposite corners. Flags read from the view model
 * decide whether the view model's records are drawn as a cross section at an origin derived from
 * the larger-X, smaller-Y corner, written to the view model's file path, or both. Each prompt
 * result is checked before its point is used.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using CYLAVIO.ViewModels.Topography_VMs;
namespace Singletons
{
    internal partial class CrossSectionDrawer
    {
        public CrossSectionDrawer()
        {
        }
        public static void DrawAboveBelow(AV_AboveBelow_VM viewModel)
        {
            Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database database = DocumentDatabaseGetter.GetDatabase(document);
            Editor editor = SingletonHolder1052.GetEditor(document);
            PromptPointOptions pointOptions = PromptPointOptionsFactory.CreatePointOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(33689))));
            PromptPointResult firstResult = EditorPointPrompter.GetPoint(editor, pointOptions);
            // The first pick's status is compared with one stored constant, and the 1/0 outcome
            // with another; on a match the method returns before reading the point, so nothing is
            // drawn or written.
            if (((int)PromptResultStatusReader.GetDoubleStatus(firstResult) == ResourceConstants.ReadInt32(131044) ? 1 : 0) == ResourceConstants.ReadInt32(131048)) return;
            Point3d firstCorner = PromptPointValueGetter.GetValue(firstResult);
            // The corner prompt is anchored at the first point, so the second pick is taken
            // relative to it.
            PromptCornerOptions cornerOptions = PromptCornerOptionsFactory.CreateCornerOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(33710))), firstCorner);
            PromptPointResult secondResult = EditorCornerPrompter.GetCorner(editor, cornerOptions);
            // The same status check as for the first pick, using its own pair of stored constants.
            if (((int)PromptResultStatusReader.GetDoubleStatus(secondResult) == ResourceConstants.ReadInt32(131052) ? 1 : 0) == ResourceConstants.ReadInt32(131056)) return;
            Point3d secondCorner = PromptPointValueGetter.GetValue(secondResult);
            double width, height;
            Point3d framePoint = default, basePoint = default;
            // When the Xs differ, matching Ys take the message branch; when the Xs match, the
            // branch depends on a stored constant. Only the else branch draws or writes.
            if ((byte)(Point3dPlanarCoordinateReader.GetX(ref firstCorner) == Point3dPlanarCoordinateReader.GetX(ref secondCorner) ? ResourceConstants.ReadInt32(131060) : Point3dYReader.GetY(ref firstCorner) == Point3dYReader.GetY(ref secondCorner) ? 1 : 0) != 0)
            {
                Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(33731))));
            }
            else
            {
                // Absolute differences make the size independent of pick order: corners (10,50)
                // and (30,20) give width 20 and height 30.
                width = AbsoluteValueCalculator.Abs(Point3dPlanarCoordinateReader.GetX(ref firstCorner) - Point3dPlanarCoordinateReader.GetX(ref secondCorner));
                height = AbsoluteValueCalculator.Abs(Point3dYReader.GetY(ref firstCorner) - Point3dYReader.GetY(ref secondCorner));
                // Smallest X with largest Y, which is (10,50) for that example.
                Point3dAssigner.Set(ref framePoint, SmallerValuePicker.Combine(Point3dPlanarCoordinateReader.GetX(ref firstCorner), Point3dPlanarCoordinateReader.GetX(ref secondCorner)), DoubleMaximumPicker.Max(Point3dYReader.GetY(ref firstCorner), Point3dYReader.GetY(ref secondCorner)), ResourceConstants.ReadDouble(131064));
                // Largest X with smallest Y, (30,20) in the example, before the fixed vector
                // offset applied next.
                Point3dAssigner.Set(ref basePoint, DoubleMaximumPicker.Max(Point3dPlanarCoordinateReader.GetX(ref firstCorner), Point3dPlanarCoordinateReader.GetX(ref secondCorner)), SmallerValuePicker.Combine(Point3dYReader.GetY(ref firstCorner), Point3dYReader.GetY(ref secondCorner)), ResourceConstants.ReadDouble(131072));
                basePoint = Point3dVectorAdder.Add(basePoint, new Vector3d(ResourceConstants.ReadDouble(131080), ResourceConstants.ReadDouble(131088), ResourceConstants.ReadDouble(131096)));
                if (AboveBelowDrawSectionReader.GetDrawSection(viewModel))
                {
                    // The scale grows in step with the picked width, so a wider rectangle moves
                    // the section origin further along Y.
                    double scale = width / ResourceConstants.ReadDouble(131104);
                    // The section origin is measured from the shifted base corner, whatever the
                    // pick order, and moved along Y by the scaled amount.
                    Point3d sectionOrigin = Point3dVectorAdder.Add(basePoint, new Vector3d(ResourceConstants.ReadDouble(131112), ResourceConstants.ReadDouble(131120) * scale, ResourceConstants.ReadDouble(131128)));
                    DrawCrossSection(CutFillRecordsGetter.GetItems(viewModel), sectionOrigin, width);
                }
                // Checked independently of the draw flag, so records can be written without
                // drawing, and both steps use the same record collection.
                if (AboveBelowWriteRecordsReader.GetWriteRecords(viewModel))
                {
                    WriteCutFillRecords(CutFillRecordsGetter.GetItems(viewModel), AboveBelowFilePathReader.GetFilePath(viewModel));
                }
            }
        }
    }
}
