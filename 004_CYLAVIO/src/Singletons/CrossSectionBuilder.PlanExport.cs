/*
 * Turns cross-section samples held by view models into output. ExportProfile draws each section's
 * offset and elevation samples into the model space of the active drawing, and Exportxsect writes
 * the same samples as formatted text lines to a file. ExportProfile locks the document and opens
 * one transaction. For each chosen section it finds a station point on the boundary polyline,
 * builds an offset line through that point with CrossSectionDrawer.CreateOffsetLine, and places
 * one entity per sample along the line at the sample's elevation. All new entities are committed
 * together at the end.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Topography_VMs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Application = LanlaZa.ApplicationServices.Application;
namespace Singletons
{
    internal partial class CrossSectionBuilder
    {
        /// <summary>
        /// vm.ObjID must refer to a Polyline or the cast below fails. vm.c_ProfLineList only sets
        /// the progress total, while the sections actually drawn come from vm.c_XSectList.
        /// </summary>
        public static void ExportProfile(XSecPlanViewModel vm)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            ObjectId plineId = vm.ObjID;
            string _Layer = vm.cLayerMapVM.Layer;
            List<XSECLINE> _profLineDat = vm.c_ProfLineList;
            string _AutoCAD_UDUN = LabelsTxt.CURRENCY_UNITS_3;
            if (vm.IsExtended)
            {
                // Runs before the lock and transaction are taken; the block table lookup inside
                // the transaction uses the same SpBlocks.OffsetElevBlock name.
                InsertPageBlock(SpBlocks.OffsetElevBlock);
            }
            // The lock covers the whole write because model space and the block record are opened
            // ForWrite; the nested finally blocks release the transaction first and the lock last.
            DocumentLock docLock = doc.LockDocument();
            try
            {
                Transaction trans = db.TransactionManager.StartTransaction();
                try
                {
                    BoundaryFilter _blockData = new BoundaryFilter();
                    BlockTable _blockTable = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                    BlockTableRecord _modelSpace = trans.GetObject(_blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                    // The boundary polyline both filters the sections and is the path along which
                    // every station is measured.
                    _blockData.Boundary = (Polyline)trans.GetObject(plineId, OpenMode.ForRead);
                    BlockTableRecord _offsetElev_BR = null;
                    if (vm.IsExtended)
                    {
                        // Opened ForWrite once and reused for every block reference created in the
                        // loop.
                        if (_blockTable.Has(SpBlocks.OffsetElevBlock)) _offsetElev_BR = trans.GetObject(_blockTable[SpBlocks.OffsetElevBlock], OpenMode.ForWrite) as BlockTableRecord;
                    }
                    string uuidS41 = "71025AF04245443F9FC005FACE768306";
                    int _cs_Total = _profLineDat.Count;
                    int _cs_matchedCount = 0;
                    Teigha.Runtime.ProgressMeter _progress_meter = new Teigha.Runtime.ProgressMeter();
                    _progress_meter.SetLimit(_profLineDat.Count);
                    _progress_meter.Start(uuidS41);
                    // Only sections for which _blockData.IsOutsideBoundary returns true are drawn;
                    // ToList evaluates the filter once before iterating.
                    List<XSection> XsectExp = vm.c_XSectList.Where(_blockData.IsOutsideBoundary).ToList();
                    foreach (XSection xsection in XsectExp)
                    {
                        _progress_meter.MeterProgress();
                        _cs_matchedCount += 1;
                        // The count is cast to double first to avoid integer division; the 3rd
                        // section against 12 profile entries gives 3 / 12 * 100 = 25.
                        double _perCModified = (double)_cs_matchedCount / _cs_Total * 100;
                        Actions.A_WindowProgress.A_t973rd_Counter(uuidS41, _perCModified);
                        // Lets the progress display repaint during the long loop.
                        Application.DoEvents();
                        Application.UpdateScreen();
                        Point3d _plot3Dpoint;
                        Point3d _XSECpline;
                        Point3d _plane_ped;
                        Line _planeXSEC;
                        double _havDist = xsection.havDist;
                        // These limits feed CreateOffsetLine; Min and Max throw if c_OffsetElevs
                        // is empty, so each section needs at least one sample.
                        double _limit_D_Elev_min = Convert.ToDouble(xsection.c_OffsetElevs.Min(x => x.Elv));
                        double _limit_D_Elev_max = xsection.c_OffsetElevs.Max(x => x.Elv);
                        // A station equal to the value read from resource 148680 takes both
                        // reference points from fixed distances; any other station takes them
                        // relative to _havDist, one distance subtracted and one added.
                        if (_havDist == ResourceConstants.ReadDouble(148680))
                        {
                            _plot3Dpoint = _blockData.Boundary.GetPointAtDist(ResourceConstants.ReadDouble(148688));
                            _XSECpline = _blockData.Boundary.GetPointAtDist(_havDist + ResourceConstants.ReadDouble(148696));
                        }
                        else
                        {
                            _plot3Dpoint = _blockData.Boundary.GetPointAtDist(_havDist - ResourceConstants.ReadDouble(148704));
                            _XSECpline = _blockData.Boundary.GetPointAtDist(_havDist + ResourceConstants.ReadDouble(148712));
                        }       
                        double _rangeDist;
                        try
                        {
                            // GetPointAtDist throws when the distance is not on the polyline; the
                            // catch then falls back to the call with the polyline's EndParam.
                            _plane_ped = _blockData.Boundary.GetPointAtDist(_havDist);
                        }
                        catch (Teigha.Runtime.Exception)
                        {
                            _plane_ped = _blockData.Boundary.GetPointAtDist(_blockData.Boundary.EndParam);
                        }
                        _planeXSEC = CrossSectionDrawer.CreateOffsetLine(_plane_ped, _limit_D_Elev_min, _limit_D_Elev_max, _plot3Dpoint, _XSECpline);
                        Vector3d _offsetVector = _planeXSEC.StartPoint - _plane_ped;
                        // The rounded distance from the station point to the offset line's start.
                        // Each sample's offset is shifted by it: with a start 25 units from the
                        // station, a sample at offset 10 maps to 35 along _planeXSEC.
                        double _distOffset = Math.Round(_offsetVector.Length, ResourceConstants.ReadInt32(148728));
                        foreach (offElv itemOffsetElv in xsection.c_OffsetElevs)
                        {
                            double _convert4D = _distOffset;
                            _rangeDist = Convert.ToDouble(itemOffsetElv.havDist) + _convert4D;
                            Point3d _elvPoint;
                            try
                            {
                                _elvPoint = _planeXSEC.GetPointAtDist(_rangeDist);
                            }
                            catch (Teigha.Runtime.Exception)
                            {
                                // Out-of-range distances are clamped: past the line's length to
                                // its end point, otherwise to the distance read from resource
                                // 148732.
                                if (_rangeDist > _planeXSEC.Length)
                                _elvPoint = _planeXSEC.GetPointAtDist(_planeXSEC.Length);
                        else
                                _elvPoint = _planeXSEC.GetPointAtDist(ResourceConstants.ReadDouble(148732));
                            }
                            if (!vm.IsExtended)
                            {
                                // Without extended mode each sample becomes a DBPoint at the plan
                                // position, with Z set to the sample's elevation.
                                DBPoint _cntPoint = new DBPoint();
                                _cntPoint.Position = new Point3d(_elvPoint.X, _elvPoint.Y, itemOffsetElv.Elv);
                                ObjectId _plotPoint = _modelSpace.AppendEntity(_cntPoint);
                                trans.AddNewlyCreatedDBObject(_cntPoint, true);
                            }
                            else
                            {
                                // Extended mode inserts a reference to the offset-elevation block
                                // at the same 3D position and then fills in its attributes.
                                BlockReference _plotPointRefer = new BlockReference(new Point3d(_elvPoint.X, _elvPoint.Y, itemOffsetElv.Elv), _offsetElev_BR.Id);
                                try
                                {
                                    ObjectId _plotPoint = _modelSpace.AppendEntity(_plotPointRefer);
                                    trans.AddNewlyCreatedDBObject(_plotPointRefer, true);
                                    // Walks the block definition's entities. Each
                                    // AttributeDefinition gets a matching AttributeReference,
                                    // placed through the reference's BlockTransform and starting
                                    // with the definition's text.
                                    using (BlockTableRecordEnumerator _blockTabRecEnum = _offsetElev_BR.GetEnumerator())
                                    {
                                        while (_blockTabRecEnum.MoveNext())
                                        {
                                            ObjectId _objectIdInBlock = _blockTabRecEnum.Current;
                                            DBObject _dBObjectInBlock = trans.GetObject(_objectIdInBlock, OpenMode.ForRead);
                                            AttributeDefinition _attDefinition = _dBObjectInBlock as AttributeDefinition;
                                            if (!(_attDefinition == null))
                                            {
                                                AttributeReference _attRef = new AttributeReference();
                                                _attRef.SetAttributeFromBlock(_attDefinition, _plotPointRefer.BlockTransform);
                                                _attRef.TextString = _attDefinition.TextString;
                                                string _attDefinitionAS_Tag = _attDefinition.Tag.ToUpper();
                                                // The tag is upper-cased before matching. Matching
                                                // tags receive the sample's rounded offset, its
                                                // code, or its rounded elevation, and any other tag
                                                // keeps the definition's text.
                                                switch (_attDefinitionAS_Tag)
                                                {
                                                    case LabelsTxt.DIST: _attRef.TextString = Math.Round(Convert.ToDouble(itemOffsetElv.havDist), ResourceConstants.ReadInt32(148756)).ToString();
                                                        break;
                                                    case LabelsTxt.FEATURECD: _attRef.TextString = itemOffsetElv.Code;
                                                        break;
                                                    case "ELEV": _attRef.TextString = Math.Round(itemOffsetElv.Elv, ResourceConstants.ReadInt32(148760)).ToString();
                                                        break;
                                                }
                                                // The attribute is appended to the reference and
                                                // then registered with the transaction, after the
                                                // reference itself was added to model space.
                                                ObjectId _attRef_Id = _plotPointRefer.AttributeCollection.AppendAttribute(_attRef);
                                                trans.AddNewlyCreatedDBObject(_attRef, true);
                                            }
                                        }
                                    }
                                }
                                finally
                                {
                                    if (_plotPointRefer != null) _plotPointRefer.Dispose();
                                }
                            }
                        }
                    }
                    _progress_meter.Stop();
                    // Commit happens only after every section is placed. An exception before this
                    // point skips it, and disposing the uncommitted transaction discards all new
                    // entities.
                    trans.Commit();
                }
                finally
                {
                    if (trans != null) trans.Dispose();
                }
            }
            finally
            {
                if (docLock != null) docLock.Dispose();
            }
        }
        /// <summary>
        /// Writes one line per sample of every section in _xsectList to _ProfLineData.Path;
        /// File.CreateText replaces any existing file at that path.
        /// </summary>
        public static void Exportxsect(XSEC_Cont_VM _ProfLineData, List<XSection> _xsectList, bool Export_All)
        {
            try
            {
                using (StreamWriter _xsectDataFile = File.CreateText(_ProfLineData.Path))
                {
                    foreach (XSection xsection in _xsectList)
                    {
                        foreach (offElv itemOffsetElv in xsection.c_OffsetElevs)
                        {
                            // The section's station is repeated on every sample line, so each line
                            // can be read on its own.
                            double _slice = xsection.havDist;
                            double _offset = Convert.ToDouble(itemOffsetElv.havDist);
                            double _elev = Convert.ToDouble(itemOffsetElv.Elv);
                            double _xcoord = Convert.ToDouble(itemOffsetElv.X);
                            double _ycoord = Convert.ToDouble(itemOffsetElv.Y);
                            string _datapt = LabelsTxt.CURRENCY_UNITS_4;
                            // auto_p_flg, taken as 0 or 1, is compared with the integer from
                            // resource 148768. On a match the format gets five arguments (station,
                            // offset, elevation, X, Y); otherwise the code is inserted as the
                            // fourth of six. Both cases use the format string CURRENCY_UNITS_4, so
                            // its placeholders decide which values appear.
                            if ((_ProfLineData.auto_p_flg ? 1 : 0) == ResourceConstants.ReadInt32(148768))
                            {
                                string _convet4DataPt = _datapt;
                                object[] _convet4Pars = new object[5];
                                _convet4Pars[0] = _slice;
                                _convet4Pars[1] = _offset;
                                _convet4Pars[2] = _elev;
                                _convet4Pars[3] = _xcoord;
                                _convet4Pars[4] = _ycoord;
                                _datapt = string.Format(_convet4DataPt, _convet4Pars);
                            }
                            else
                            {
                                string _convet4DataPt = _datapt;
                                object[] _convet4Pars = new object[6];
                                _convet4Pars[0] = _slice;
                                _convet4Pars[1] = _offset;
                                _convet4Pars[2] = _elev;
                                _convet4Pars[3] = itemOffsetElv.Code;
                                _convet4Pars[4] = _xcoord;
                                _convet4Pars[5] = _ycoord;
                                _datapt = string.Format(_convet4DataPt, _convet4Pars);
                            }
                            _xsectDataFile.WriteLine(_datapt);
                        }
                    }

                    _xsectDataFile.Close();
                }
            }
            catch (IOException _excp)
            {
                // Only IOException is caught and shown after the CURRENCY_UNITS_5 prefix; other
                // exceptions reach the caller.
                MessageBox.Show(LabelsTxt.CURRENCY_UNITS_5 + _excp.Message);
            }
        }
    }
}
