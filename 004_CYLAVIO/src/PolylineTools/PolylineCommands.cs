/*
 * Collects polyline vertices through a drag jig and turns them into a polyline entity, and lists
 * the text style and layer names of the working drawing. DrawPolyline and DrawBoundary share the
 * same input loop: each accepted point adds a vertex, and Cancel ends input while keeping the
 * vertices gathered so far. DrawPolyline returns the built entity, while DrawBoundary appends it
 * to model space and returns its id. The two name lookups read their symbol table inside a
 * transaction and return the names in table order.
 */
using System.Collections.Generic;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using LanlaZa.EditorInput;
using Teigha.Geometry;
using CYLAVIO.JIGS;
using CYLAVIO.Settings;

namespace PolylineTools;

internal class PolylineCommands
{
    public static Polyline DrawPolyline()
    {
        var document = Application.DocumentManager.MdiActiveDocument;
        var editor = document.Editor;
        var database = document.Database;
        Polyline polylineEntity = null;
        var polyID = ObjectId.Null;
        var ucs = editor.CurrentUserCoordinateSystem;
        var plineJig = new PlineJig(ucs, false);
        var status = true;
        var cancel = false;

        // The loop repeats while each drag ends OK. Cancel is the normal way to finish, and the
        // jig's last vertex is dropped only when its point list holds any. Any other status ends
        // the loop with cancel false, so the method returns null.
        do
        {
            var dres = editor.Drag(plineJig);
            status = dres.Status == PromptStatus.OK;
            if (status) plineJig.AddLatestVertex();
            cancel = dres.Status == PromptStatus.Cancel;
            if (cancel)
                if (plineJig.m_pts.Count > 0)
                    plineJig.RemoveLastVertex();
        } while (status && !cancel);

        if (cancel)
        {
            var docLock = document.LockDocument();
            try
            {
                using (docLock)
                {
                    polylineEntity = (Polyline)plineJig.GetEntity();

                    using (var trans = database.TransactionManager.StartTransaction())
                    {
                        var bt = (BlockTable)trans.GetObject(database.BlockTableId, OpenMode.ForRead);
                        var btr = trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                        trans.Commit();
                    }
                }
            }
            catch (Teigha.Runtime.Exception)
            {
                return null;
            }

            polyID = polylineEntity.ObjectId;
        }

        return polylineEntity;
    }

    public static ObjectId DrawBoundary(string layername, ResultBuffer XData = null)
    {
        var document = Application.DocumentManager.MdiActiveDocument;
        var editor = document.Editor;
        var database = document.Database;
        Polyline polylineEntity;
        var polyID = ObjectId.Null;
        var ucs = editor.CurrentUserCoordinateSystem;
        var plineJig = new PlineJig(ucs);
        var status = true;
        var cancel = false;

        do
        {
            var dres = editor.Drag(plineJig);
            status = dres.Status == PromptStatus.OK;
            if (status) plineJig.AddLatestVertex();
            cancel = dres.Status == PromptStatus.Cancel;
            if (cancel) plineJig.RemoveLastVertex();
        } while (status && !cancel);

        // Only input ended by Cancel creates an entity. Any other ending leaves polyID at
        // ObjectId.Null, which is returned.
        if (cancel)
        {
            var docLock = document.LockDocument();

            using (docLock)
            {
                polylineEntity = (Polyline)plineJig.GetEntity();

                using (var trans = database.TransactionManager.StartTransaction())
                {
                    var bt = (BlockTable)trans.GetObject(database.BlockTableId, OpenMode.ForRead);
                    var btr = trans.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                    btr.AppendEntity(polylineEntity);
                    trans.AddNewlyCreatedDBObject(polylineEntity, true);
                    // The layer always comes from the plot-boundary setting. Assigning a layer
                    // name that is absent from the layer table throws, so that layer must exist.
                    // Color index 256 means ByLayer.
                    polylineEntity.Layer = Cadaster_Settings.PLOT_BOUNDARY;
                    polylineEntity.ColorIndex = 256;
                    if (XData != null) polylineEntity.XData = XData;
                    trans.Commit();
                    // The id is valid here because the entity was appended to model space and
                    // registered with the transaction before Commit.
                    polyID = polylineEntity.ObjectId;
                }
            }
        }

        return polyID;
    }

    public static List<string> GetTextStyleNames()
    {
        var db = HostApplicationServices.WorkingDatabase;
        var result = new List<string>();
        using (var trans = db.TransactionManager.StartTransaction())
        {
            var textStyles = (SymbolTable)trans.GetObject(db.TextStyleTableId, OpenMode.ForRead);
            foreach (ObjectId item in textStyles)
            {
                var textStyle = (TextStyleTableRecord)trans.GetObject(item, OpenMode.ForRead);
                // The comparison is exact and case-sensitive, so only a style named exactly "SHX
                // Text Style" is left out.
                if (textStyle.Name != "SHX Text Style") result.Add(textStyle.Name);
            }

            trans.Commit();
        }

        return result;
    }

    public static List<string> GetLayerNames()
    {
        var db = HostApplicationServices.WorkingDatabase;
        var result = new List<string>();
        using (var trans = db.TransactionManager.StartTransaction())
        {
            var layerTable = (SymbolTable)trans.GetObject(db.LayerTableId, OpenMode.ForRead);
            foreach (ObjectId layerId in layerTable)
            {
                var layerTableRecord = (LayerTableRecord)trans.GetObject(layerId, OpenMode.ForRead);
                // Every record in the layer table is listed, in table order, with no filtering.
                result.Add(layerTableRecord.Name);
            }

            trans.Commit();
        }

        return result;
    }
}
