/*
 * Builds a cross-section from block markers that sit near a section line. The section line's start
 * and end become a temporary two-vertex polyline, which is buffered by the scaled offset into a
 * polygon that drives a crossing selection in the editor. Matching marker blocks are read in one
 * transaction into points carrying position and three attribute values. Each point's signed
 * distance from a rotated baseline becomes its offset, and the sorted offset/elevation list is
 * stored on a new XSection along with its title, section line and mid offset.
 */
using LanlaZa.EditorInput;
using CYLAVIO.Models;
using CYLAVIO.Models.Topography;
using System;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal partial class CrossSectionBuilder
    {
        /// <summary>
        /// Returns null only when the buffer polygon cannot be built; a failed or empty selection
        /// still returns the XSection created from the section key, with no offset/elevation data
        /// set.
        /// </summary>
        public static XSection BuildCrossSection(
                XSECLINE xSec,
                double offset)
        {
            var doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            var tr = DocumentDatabaseGetter.GetDatabase(doc);
            var ed = SingletonHolder1052.GetEditor(doc);
            // The polyline exists only in memory as the shape to buffer; `using var` disposes it
            // when the method returns, so it is never added to the drawing.
            using var tempPl = EmptyPolylineFactory.CreatePolyline();
            PolylineVertexAtIndexAdder.AddVertexAt(tempPl, ResourceConstants.ReadInt32(147192), Point3dTo2dConverter.ToPoint2d(SectionLineStartPointGetter.GetStartPoint(xSec)), ResourceConstants.ReadDouble(147196), ResourceConstants.ReadDouble(147204), ResourceConstants.ReadDouble(147212));
            PolylineVertexAtIndexAdder.AddVertexAt(tempPl, ResourceConstants.ReadInt32(147220), Point3dTo2dConverter.ToPoint2d(SectionLineEndPointGetter.GetEndPoint(xSec)), ResourceConstants.ReadDouble(147224), ResourceConstants.ReadDouble(147232), ResourceConstants.ReadDouble(147240));
            // The polyline's first point is the pivot for the rotation below, so the baseline is
            // turned around it rather than around the line's own start.
            var PL_1stPt = SectionLineFirstPointReader.GetPolylineFirstPoint(xSec);
            using var xs = Point3dLineFactory.CreateLine(
                SectionLineStartPointGetter.GetStartPoint(xSec),
                SectionLineEndPointGetter.GetEndPoint(xSec)
            );
            // The rotated line is the reference that every marker's distance is measured against;
            // only its X and Y are kept when the baseline is built.
            EntityMatrixTransformer.TransformBy(
                xs,
                RotationMatrixFactory.CreateRotation(ResourceConstants.ReadDouble(147248), ZAxisVectorGetter.GetRotationAxis(), PL_1stPt)
            );
            var startPt = CurveStartPointReader.GetStartPoint(xs);
            var pnt_Min = PlanModelPointFactory.CreatePoint(
                    Point3dPlanarCoordinateReader.GetX(ref startPt),
                    Point3dYReader.GetY(ref startPt));
            var endPt = CurveEndPointReader.GetEndPoint(xs);
            var pnt_Sec = PlanModelPointFactory.CreatePoint(
                    Point3dPlanarCoordinateReader.GetX(ref endPt),
                    Point3dYReader.GetY(ref endPt));
            // The baseline exposes the A, B and C coefficients of a line equation, which the
            // distance formula further down relies on.
            var line = BaselineFactory.CreateBaseline(pnt_Min, pnt_Sec);
            var peo = SelectionPromptOptionsFactory.CreateSelectionOptions();
            // The filter array's size and the slot filled both come from constants, and each slot
            // must hold a TypedValue before the filter is built from it.
            TypedValue[] fl = new TypedValue[ResourceConstants.ReadInt32(147256)];
            fl[ResourceConstants.ReadInt32(147260)] = new TypedValue(ResourceConstants.ReadInt32(147264), StringTable.ReadInternedString(45084));
            var selectionFilter = SelectionFilterFactory.CreateSelectionFilter(fl);
            // The offset is scaled before buffering, so the selection width is the caller's value
            // times this factor.
            offset *= ResourceConstants.ReadDouble(147268);
            var ext = PolylineBufferBuilder.GetBufferPolygon(tempPl, offset, ResourceConstants.ReadInt32(147276), ResourceConstants.ReadInt32(147280) != 0);
            // A null buffer means there is no polygon to select with, so the method stops before
            // touching the editor.
            if (ObjectReferenceComparer.AreEqual(ext, null)) return null;
            var ptsCol = ProfileBuilder.GetPolylinePoints(ext);
            var res = CrossingPolygonSelector.SelectByPolygon(ed, ptsCol, selectionFilter);
            // The section is created before the selection check so that a caller gets a keyed,
            // empty section when nothing is selected.
            var data = XSectionFactory.CreateSection(SectionLineChainageReader.GetSectionKey(xSec));
            // Only this one selection status leads to reading markers; any other result skips
            // straight to the return.
            if ((int)SelectionStatusReader.GetSelectionStatus(res) == ResourceConstants.ReadInt32(147284))
            {
                var selSet = PromptSelectionSetGetter.GetSelectionSet(res);
                var offElvs = ModelPointListFactory.CreatePointList();
                // Every block and attribute opened below belongs to this transaction, so they must
                // not be used after it ends; if an exception is thrown before the commit, disposal
                // ends it uncommitted.
                using (var tr2 = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(tr)))
                {
                    var bt = (BlockTable)TransactionObjectOpener.GetObject(tr2, BlockTableIdGetter.GetBlockTableId(tr), (OpenMode)ResourceConstants.ReadInt32(147288));
                    var btr = (BlockTableRecord)TransactionObjectOpener.GetObject(tr2, SymbolTableRecordIdGetter.GetBlockRecordId(bt, BlockTableRecord.ModelSpace), (OpenMode)ResourceConstants.ReadInt32(147292));
                    foreach (SelectedObject selObj in selSet)
                    {
                        var idObj = SelectedObjectIdReader.GetObjectId(selObj);
                        // Null object ids are skipped before opening, and an entity that is not a
                        // BlockReference is ignored by the type check.
                        if (ObjectIdIsNull.Check(ref idObj)) continue;
                        var ent = TransactionObjectOpener.GetObject(tr2, SelectedObjectIdReader.GetObjectId(selObj), (OpenMode)ResourceConstants.ReadInt32(147296)) as Entity;
                        if (ent is BlockReference blRef)
                        {
                            // Blocks are kept only if their name matches the configured
                            // offset-elevation block name.
                            if (!TextContainmentChecker.AreEqual(BlockReferenceNameReader.GetBlockName(blRef), CYLAVIO.Settings.SpBlocks.OffsetElevBlock)) continue;
                            var loc = BlockPositionGetter.GetPosition(blRef);
                            // The block's insertion point gives the marker's X, Y and Z; the
                            // attribute loop then fills in its three text values.
                            var LocPnt = ModelPointFactory.CreatePoint(
                                Point3dPlanarCoordinateReader.GetX(ref loc),
                                Point3dYReader.GetY(ref loc),
                                Point3dZReader.GetZ(ref loc)
                                );
                            foreach (ObjectId idAtt in AttributeCollectionAccess.GetAttributeCollection(blRef))
                            {
                                var subEnt = TransactionObjectOpener.GetObject(tr2, idAtt, (OpenMode)ResourceConstants.ReadInt32(147300));
                                if (subEnt is AttributeReference subAtt)
                                {
                                    using (subAtt)
                                    {
                                        // Tags are upper-cased before they are compared, and an
                                        // attribute whose tag matches none of the three cases is
                                        // ignored. A later attribute with the same tag overwrites
                                        // the earlier value.
                                        var tag_Postfix = TextUpperCaseConverter.ToUpper(AttributeTagGetter.GetTag(subAtt));
                                        switch (tag_Postfix)
                                        {
                                            case string n when TextEqualityTester.AreEqual(n, StringTable.ReadInternedString(146066)):
                                                {
                                                    ModelPointCodeSetter.SetFirstValue(LocPnt, DbTextStringGetter.GetTextString(subAtt));
                                                    break;
                                                }
                                            case string n when TextEqualityTester.AreEqual(n, StringTable.ReadInternedString(78606)):
                                                {
                                                    ModelPointPidSetter.SetSecondValue(LocPnt, DbTextStringGetter.GetTextString(subAtt));
                                                    break;
                                                }
                                            case string n when TextEqualityTester.AreEqual(n, StringTable.ReadInternedString(29205)):
                                                {
                                                    ModelPointElevationTextSetter.SetThirdValue(LocPnt, DbTextStringGetter.GetTextString(subAtt));
                                                    break;
                                                }
                                        }
                                    }
                                }
                            }
                            // A matching block is added even when none of its attributes matched,
                            // so its text values may stay unset.
                            CutPointListAppender.AddPoint(offElvs, LocPnt);
                        }
                    }
                    // The commit comes after the loop so that all reads share one transaction.
                    TransactionCommitter.Commit(tr2);
                }
                // Points are turned into a section only when the count exceeds this threshold;
                // otherwise the section keeps no offset/elevation list.
                if (ModelPointListCounter.GetCount(offElvs) > ResourceConstants.ReadInt32(147304))
                {
                    foreach (ModelPoint ptsLin in offElvs)
                    {
                        var x = ptsLin.x;
                        var y = ptsLin.y;
                        // Signed perpendicular distance to the line Ax + By + C = 0: with A=0, B=1
                        // and C=-5 (the line y=5), a point at y=8 gives (8-5)/1 = 3, while y=2
                        // gives -3, so the sign tells which side of the baseline the point lies
                        // on.
                        ptsLin.Distance = (line.CoeffA * x + line.CoeffB * y + line.CoeffC) / Math.Sqrt(line.CoeffA * line.CoeffA + line.CoeffB * line.CoeffB);
                    }
                    // The comparison delegate is created once and cached in a static field, and
                    // the sort puts the points in order before they become offset/elevation pairs.
                    ListComparisonSorter.SortPoints(offElvs, (ElevationSelectors.PntComparer ?? (ElevationSelectors.PntComparer = new Comparison<ModelPoint>(ElevationSelectors.Instance.ComparePoints))));
                    var Xsec = OffsetElevationListFactory.CreateOffElvList();
                    foreach (var offElv in offElvs)
                    {
                        // Offset and elevation are rounded to decimal places read from constants,
                        // while the unrounded values stay on the ModelPoint.
                        var oelev = OffsetElevationPairFactory.CreateOffElv(Math.Round(offElv.Distance, ResourceConstants.ReadInt32(147308)), Math.Round(offElv.ZCoordinate, ResourceConstants.ReadInt32(147312)));
                        OffsetElevationCodeSetter.SetCode(oelev, ModelPointCodeReader.GetCode(offElv));
                        OffsetElevationPidSetter.SetPid(oelev, ModelPointIdGetter.GetSecondary(offElv));
                        OffsetElevationTextSetter.SetElevationText(oelev, ModelPointElevationTextGetter.GetTertiary(offElv));
                        OffElvXAccess.SetX(oelev, Math.Round(offElv.x, ResourceConstants.ReadInt32(147316)));
                        OffsetElevationYSetter.SetY(oelev, Math.Round(offElv.y, ResourceConstants.ReadInt32(147320)));
                        var xp = oelev;
                        OffElvListAdder.AddOffElv(Xsec, xp);
                    }
                    // The offset/elevation list must be set before Update runs so that the derived
                    // properties are computed from it.
                    SectionNameSetter.SetTitle(data, StringTable.ReadInternedString(161672));
                    SectionOffElvSetter.SetOffElvs(data, Xsec);
                    XSectionPropertyUpdater.Update(data);
                    XSectionLineSetter.SetSectionLine(data, xSec);
                    // If no entry matches the sentinel predicate, a default elevation is added by
                    // interpolation, which means the Max and Min below also see that entry.
                    if (OffsetElevationFinder.FindOffElv(SectionOffsetElevationReader.GetOffElvs(data), (ElevationSelectors.OffElvPredicate ?? (ElevationSelectors.OffElvPredicate = new Predicate<offElv>(ElevationSelectors.Instance.IsSentinelElevation)))) == null) XSectionZeroOffsetInterpolator.AddDefaultElevation(data);
                    // Zmax is the largest value returned by the base selector, and Zmin is the
                    // absolute value of the smallest value returned by the top selector.
                    var Zmax = SectionOffsetElevationReader.GetOffElvs(data).Max(ElevationSelectors.OffElvMaxSelectorG ?? (ElevationSelectors.OffElvMaxSelectorG = new Func<offElv, double>(ElevationSelectors.Instance.ElevationOfBase)));
                    var Zmin = AbsoluteValueCalculator.Abs(SectionOffsetElevationReader.GetOffElvs(data).Min(ElevationSelectors.OffElvMaxSelectorH ?? (ElevationSelectors.OffElvMaxSelectorH = new Func<offElv, double>(ElevationSelectors.Instance.ElevationOfTop))));
                    // With Zmax 10 and Zmin 4, the sum 14 is divided by the constant and then 4 is
                    // subtracted to give the mid offset.
                    XSectionOffsetSetter.SetMidOffset(data, (Zmax + Zmin) / ResourceConstants.ReadDouble(147324) - Zmin);
                }
            }
            // The same section object is returned whether or not any points were read into it.
            return data;
        }
    }
}
