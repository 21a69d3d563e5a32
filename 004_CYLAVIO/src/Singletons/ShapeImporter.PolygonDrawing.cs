/*
 * Draws one shapefile polygon record into model space of the active drawing and returns the
 * extents gathered from what it adds. It locks the active document, opens a single transaction,
 * makes the layer name usable, creates the polygon layer and, when labels are shown, the label
 * layer if they are missing, and then adds entities. Depending on the flags, it draws a hatch
 * bounded by closed polylines built by SetZeroHatch from the outer and ring points, or only the
 * outline polylines, then an optional centered text label and an optional center point. The
 * caller's polygon object is changed when its layer name has to be rewritten. Nothing is kept
 * unless the transaction reaches Commit; leaving the using block early discards every addition.
 */
using System;
using System.Text.RegularExpressions;
using LanlaZa.ApplicationServices;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models.SHP;

namespace Singletons
{
    /// <summary>
    /// SHP多边形测图类，用于绘制带属性的多边形对象
    /// </summary>
    /// <remarks>
    /// 功能：绘制多边形，支持填充和边线设置
    /// </remarks>
    partial class ShapeImporter
    {
        /// <summary>
        /// 绘制带属性的多边形
        /// </summary>
        /// <param name="polygon">多边形数据对象</param>
        /// <returns>绘制的多边形范围</returns>
        public static Extents3d draw(shpPolygon polygon)
        {
            ObjectIdCollection objIds = new ObjectIdCollection();
            
            // 使用文档锁确保线程安全
            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = HostApplicationServices.WorkingDatabase;
            // Starts empty and grows only through AddExtents and AddPoint below, so a polygon that
            // adds nothing measurable returns this default value.
            Extents3d extents = new Extents3d();
            // The lock stays held until the transaction below is finished, so every write happens
            // while the document is locked.
            using (DocumentLock loc = doc.LockDocument())
            {
                // 开启事务处理
                using (var ts = db.TransactionManager.StartTransaction())
                {
                    // 获取块表和模型空间块表记录
                    BlockTable bt = ts.GetObject(db.BlockTableId, OpenMode.ForRead, false) as BlockTable;
                    // Model space is opened for write because each new entity is appended to this
                    // record.
                    BlockTableRecord btr = ts.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite, false) as BlockTableRecord;
                    

                    // 校验图层名称
                    string style = "";
                    // ValidateSymbolName throws a Teigha exception when the name is not allowed,
                    // and that exception is what sends control to the cleanup branch.
                    try
                    {
                        // The second argument false asks for validation without vertical-bar
                        // handling; if no exception is thrown the name is used unchanged.
                        SymbolUtilityServices.ValidateSymbolName(polygon.layer_name, false);
                        style = polygon.layer_name;
                    }
                    catch (Teigha.Runtime.Exception)
                    {
                        // 名称无效时替换其中的非法字符，名称为空时使用默认名称
                        if (!string.IsNullOrEmpty(polygon.layer_name)) {
                            // The pattern and its replacement both come from the string table, and
                            // the cleaned name is written back to polygon.layer_name, because
                            // later steps read the layer from the polygon and not from style.
                            Regex re = new Regex(StringTable.Lookup(145582));
                            style = re.Replace(polygon.layer_name, StringTable.Lookup(29131));
                            polygon.layer_name = style;
                        } else {
                            // An empty or null name gets the same string-table value that is used
                            // as the replacement text above.
                            style = StringTable.Lookup(29131);
                            polygon.layer_name = style;
                        }
                    }

                    // 确保图层存在
                    LayerTable layerTable = ts.GetObject(db.LayerTableId, OpenMode.ForWrite) as LayerTable;
                    // The layer is created only when it is missing, so an existing layer keeps its
                    // own color.
                    if (!layerTable.Has(polygon.layer_name))
                    {
                        using (LayerTableRecord layer = new LayerTableRecord())
                        {
                            // 使用随机颜色
                            short colorValue = Convert.ToInt16(new Random().Next(1, 7));
                            // Random.Next(1, 7) has an exclusive upper bound, so the index is one
                            // of ACI colors 1 through 6, for example 3 when Next returns 3.
                            layer.Color = Teigha.Colors.Color.FromColorIndex(ColorMethod.ByAci, colorValue);
                            layer.Name = polygon.layer_name;
                            // The layer table was already opened for write, and the same call is
                            // made before each Add.
                            layerTable.UpgradeOpen();
                            var id = layerTable.Add(layer);
                            // The record has to be registered with the transaction after Add so
                            // that it is committed along with the rest.
                            ts.AddNewlyCreatedDBObject(layer, true);
                        }
                    }

                    // 确保标注图层存在
                    if (polygon.show_label)
                    {
                        // The label layer is created on the same rule as the polygon layer, with
                        // its own random color, and only when labels are shown.
                        if (layerTable.Has(polygon.label_layer) == false)
                        {
                            using (LayerTableRecord layer = new LayerTableRecord())
                            {
                                // 使用随机颜色
                                short colorValue = Convert.ToInt16(new Random().Next(1, 7));
                                layer.Color = Teigha.Colors.Color.FromColorIndex(ColorMethod.ByAci, colorValue);
                                layer.Name = polygon.label_layer;
                                layerTable.UpgradeOpen();
                                var id = layerTable.Add(layer);
                                ts.AddNewlyCreatedDBObject(layer, true);
                            }
                        }
                    }

                    // When show_polygon is false no hatch and no outline is drawn, and only the
                    // label and center point below can still be added.
                    if (polygon.show_polygon)
                    {
                        // 创建填充区域
                        if (polygon.fill)
                        {
                            Hatch hatch = new Hatch();
                            // If setting the pattern or angle fails, the exception is ignored and
                            // the hatch is still added with whatever pattern state it has.
                            try
                            {
                                // 设置填充图案和角度
                                hatch.SetHatchPattern(HatchPatternType.PreDefined, polygon.hatch_pattern);
                                // The angle in degrees is converted to radians, for example 45
                                // gives π·45/180 ≈ 0.785, and it is skipped for the pattern named
                                // by the string-table value.
                                if (polygon.hatch_pattern != StringTable.Lookup(29071))
                                    hatch.PatternAngle = Math.PI * polygon.hatch_angle / 180.0;
                            }
                            catch (Teigha.Runtime.Exception)
                            {
                            }

                            hatch.Normal = new Vector3d(0.0, 0.0, 1.0);
                            hatch.Elevation = 0.0;
                            hatch.Color = polygon.fill_color;
                            hatch.Layer = polygon.layer_name;
                            hatch.HatchStyle = HatchStyle.Normal;
                            // The hatch is appended and registered before loops are added, because
                            // loops are given as ObjectIds of polylines that are also in the
                            // database.
                            var id = btr.AppendEntity(hatch);
                            ts.AddNewlyCreatedDBObject(hatch, true);
                            // Associativity is switched on only after the hatch is in the
                            // database.
                            hatch.Associative = true;

                            // In this branch the outline keeps its default linetype, and each
                            // inner ring can become a hole in the same hatch.
                            if (polygon.tujian)
                            {
                                // 添加外环边界
                                Polyline borderPolyline = SetZeroHatch(polygon.outer);
                                borderPolyline.Closed = true;
                                ObjectIdCollection obj = new ObjectIdCollection();
                                // 添加到块表记录
                                ObjectId borderId = btr.AppendEntity(borderPolyline);
                                ts.AddNewlyCreatedDBObject(borderPolyline, true);
                                borderPolyline.Layer = polygon.layer_name ?? StringTable.Lookup(24620);
                                obj.Add(borderPolyline.ObjectId);
                                // A loop is appended only for a boundary with nonzero area; the
                                // polyline itself stays in model space either way.
                                if (borderPolyline.Area != 0.0)
                                {
                                    // The outer boundary is added as the Outermost loop, and the
                                    // hatch is then evaluated so its geometry follows the loop.
                                    hatch.AppendLoop(HatchLoopTypes.Outermost, obj);
                                    hatch.EvaluateHatch(true);
                                }

                                // 添加内环边界
                                foreach (var ringPoints in polygon.rings)
                                {
                                    // Each ring is turned into its own closed polyline and
                                    // appended in the same way as the outer boundary.
                                    Polyline innerPolyline = SetZeroHatch(ringPoints);
                                    innerPolyline.Closed = true;

                                    // 添加到块表记录
                                    ObjectId Id2 = btr.AppendEntity(innerPolyline);
                                    ts.AddNewlyCreatedDBObject(innerPolyline, true);
                                    innerPolyline.Layer = polygon.layer_name ?? StringTable.Lookup(24620);

                                    // Rings with zero area are left as plain polylines and do not
                                    // become hatch loops.
                                    if (innerPolyline.Area != 0.0)
                                    {
                                        // 将内环线添加到 ObjectIdCollection
                                        ObjectIdCollection innerObjIds = new ObjectIdCollection();
                                        innerObjIds.Add(innerPolyline.ObjectId);

                                        // Each ring is added as a Default loop and the hatch is
                                        // evaluated again after each one, so its extents include
                                        // every loop added so far.
                                        hatch.AppendLoop(HatchLoopTypes.Default, innerObjIds);
                                        hatch.EvaluateHatch(true);
                                        // In this branch the extents grow only here, after each
                                        // ring that has nonzero area.
                                        extents.AddExtents(hatch.GeometricExtents);
                                    }
                                }
                            }
                            else
                            {
                                // 添加外环边界
                                Polyline borderPolyline = SetZeroHatch(polygon.outer);
                                // Without the ring handling, only the outer boundary is used and
                                // the polygon's linetype is applied to it.
                                borderPolyline.Closed = true;
                                borderPolyline.Linetype = polygon.linetype;
                                ObjectIdCollection obj = new ObjectIdCollection();

                                // 添加到块表记录
                                ObjectId id1 = btr.AppendEntity(borderPolyline);
                                ts.AddNewlyCreatedDBObject(borderPolyline, true);
                                borderPolyline.Layer = polygon.layer_name ?? StringTable.Lookup(24620);

                                // 添加到 ObjectIdCollection
                                obj.Add(borderPolyline.ObjectId);

                                // Here the test requires a strictly positive area before the loop
                                // is appended and the hatch extents are recorded.
                                if (borderPolyline.Area > 0.0)
                                {
                                    hatch.AppendLoop(HatchLoopTypes.Outermost, obj);
                                    hatch.EvaluateHatch(true);

                                    //获取包络边线
                                    extents.AddExtents(hatch.GeometricExtents);
                                }
                            }
                        }
                        else
                        {
                            // 无填充时只绘制边线
                            Polyline borderPolyline = SetZeroHatch(polygon.outer);
                            // With no fill, the outer boundary becomes an outline with the
                            // polygon's linetype, and its own extents are added.
                            borderPolyline.Closed = true;
                            borderPolyline.Linetype = polygon.linetype;
                            // 添加到块表记录
                            ObjectId borderId = btr.AppendEntity(borderPolyline);
                            ts.AddNewlyCreatedDBObject(borderPolyline, true);
                            borderPolyline.Layer = polygon.layer_name ?? StringTable.Lookup(24620);

                            // 更新边界框
                            extents.AddExtents(borderPolyline.GeometricExtents);

                            // 添加内环边线（如果有）
                            if (polygon.tujian)
                            {
                                // Ring outlines are added only when tujian is set, with the
                                // default linetype and without changing the extents.
                                foreach (var ringPoints in polygon.rings)
                                {
                                    Polyline innerPolyline = SetZeroHatch(ringPoints);
                                    innerPolyline.Closed = true;

                                    // 添加到块表记录
                                    ObjectId Id2 = btr.AppendEntity(innerPolyline);
                                    ts.AddNewlyCreatedDBObject(innerPolyline, true);
                                    innerPolyline.Layer = polygon.layer_name ?? StringTable.Lookup(24620);
                                }
                            }
                        }
                    }

                    // 如果有文本需要添加
                    if (polygon.show_label)
                    {
                        // A label is placed only when show_label is set and the text is not null
                        // or empty.
                        if (!string.IsNullOrEmpty(polygon.text))
                        {
                            DBText text = new DBText();
                            text.TextString = polygon.text;
                            text.Justify = AttachmentPoint.MiddleCenter;
                            // With MiddleCenter justification the text is positioned by
                            // AlignmentPoint, so the string is centered on polygon.center.
                            text.AlignmentPoint = polygon.center;
                            text.Height = polygon.text_height;
                            // The label goes on label_layer, which the earlier step created when
                            // it was missing.
                            text.Layer = polygon.label_layer;
                            ObjectId id3 = btr.AppendEntity(text);
                            ts.AddNewlyCreatedDBObject(text, true);
                        }
                    }
                    // 添加中心点标记（可选）
                    if (polygon.HasCenter)
                    {
                        // The point marker goes on the polygon layer and is added even when
                        // show_polygon is false.
                        DBPoint centerPoint = new DBPoint(polygon.center);
                        ObjectId id3 = btr.AppendEntity(centerPoint);
                        ts.AddNewlyCreatedDBObject(centerPoint, true);
                        centerPoint.Layer = polygon.layer_name;
                        // The center point is added to the extents, so a record whose only entity
                        // is this point still returns extents that contain it.
                        extents.AddPoint(polygon.center);
                    }
                    
                    // 提交事务
                    ts.Commit(); 
                }
            }
            // The value is returned after the transaction and the lock are released, so the caller
            // gets it only once the entities are committed.
            return extents;
        }
    }
}
