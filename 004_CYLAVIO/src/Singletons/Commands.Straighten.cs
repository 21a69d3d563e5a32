/*
 * Two modal commands that each add a polyline to model space, and both stop with a message when
 * the stored license key is empty. STRPL_SP asks for a polyline and an interactively drawn line,
 * builds a straightened copy from the line's two endpoints, gives it the original's layer and
 * linetype, and erases the original. BESTFITLINE_SP gathers the positions of points and block
 * references on the SP_LAYER layer, asks for a fit type and a decimal precision, and appends the
 * polyline that the chosen fit helper returns. Each command makes all its database changes inside
 * one transaction, committed only on success.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;

namespace Singletons
{
    internal partial class PolylineCommands
    {
        [CommandMethod("CYLAVIO", "STRPL_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/geometry/strpl/", "Straighten the polyline")]
        public static void StraightenPolyline()
        {
            Document document = Application.DocumentManager.MdiActiveDocument;
            Database database = document.Database;
            Editor editor = document.Editor;
            if (string.IsNullOrEmpty(CYLAVIO.EntryPoint.LicenseKey))
            {
                editor.WriteMessage("\nOperation is locked!");
                return;
            }
            PromptEntityOptions entityOptions = new PromptEntityOptions("\nEnter polyline:");
            entityOptions.SetRejectMessage("\nSelect polyline!");
            // The false argument also lets classes derived from Polyline through; other picks are
            // refused with the reject message.
            entityOptions.AddAllowedClass(typeof(Polyline), false);
            entityOptions.AllowNone = false;
            PromptEntityResult entityResult = editor.GetEntity(entityOptions);
            if (entityResult.Status != PromptStatus.OK) return;
            ObjectId polylineId = entityResult.ObjectId;
            // The jig returns null when the user does not finish the line; only the returned
            // line's start and end points are used afterwards.
            Line line = CYLAVIO.JIGS.LineJigger.Jig();
            if (line == null) return;
            Point3d startPoint = line.StartPoint;
            Point3d endPoint = line.EndPoint;
            // The finally block disposes the transaction on every exit, so any return before
            // Commit discards all changes made through it.
            Transaction transaction = database.TransactionManager.StartTransaction();
            try
            {
                BlockTable blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord modelSpace = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                Polyline polyline = transaction.GetObject(polylineId, OpenMode.ForWrite) as Polyline;
                Polyline straightened = CYLAVIO.Helpers.StraightSegmentsHelper.StraightSegmentsOfPolyline(polyline, startPoint, endPoint);
                // An empty result returns before Commit, so the original polyline stays and
                // nothing is added.
                if (straightened.NumberOfVertices == 0) return;
                straightened.Layer = polyline.Layer;
                straightened.Linetype = polyline.Linetype;
                modelSpace.AppendEntity(straightened);
                transaction.AddNewlyCreatedDBObject(straightened, true);
                // The original is erased only after its replacement is appended, and both changes
                // take effect together at Commit.
                polyline.Erase();
                polyline.Dispose();
                transaction.Commit();
            }
            finally
            {
                if (transaction != null) transaction.Dispose();
            }
        }

        [CommandMethod("CYLAVIO", "BESTFITLINE_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/geometry/bestfit/", "")]
        public static void BestFitLine()
        {
            Document document = Application.DocumentManager.MdiActiveDocument;
            Database database = document.Database;
            Editor editor = document.Editor;
            if (string.IsNullOrEmpty(CYLAVIO.EntryPoint.LicenseKey))
            {
                editor.WriteMessage("\nOperation is locked!");
                return;
            }
            // A zero count from SlotHolder114.GetEntityId ends the command with an alert before
            // any selection prompt.
            long count = SlotHolder114.GetEntityId(database);
            if (count == 0)
            {
                Application.ShowAlertDialog("No points or blocks found");
                return;
            }
            TypedValue[] filterValues = new TypedValue[1];
            // Group code 8 is the DXF layer name, so the selection accepts only entities on the
            // layer named SP_LAYER.
            filterValues[0] = new TypedValue(8, "SP_LAYER");
            TypedValue[] filterList = filterValues;
            PromptSelectionOptions selectionOptions = new PromptSelectionOptions();
            SelectionFilter selectionFilter = new SelectionFilter(filterList);
            PromptSelectionResult selectionResult = editor.GetSelection(selectionFilter);
            if (selectionResult.Status != PromptStatus.OK) return;
            SelectionSet selectionSet = selectionResult.Value;
            // Two selected entities is the minimum here. The point list can still end up shorter,
            // because only points and block references add positions.
            if (selectionSet.Count < 2) return;
            editor.WriteMessage("\nInclude Polyline/3d Polyline?");
            PromptIntegerOptions typeOptions = new PromptIntegerOptions("\nNumber of vertices:");
            typeOptions.DefaultValue = 1;
            typeOptions.AllowNone = true;
            typeOptions.AllowNegative = true;
            typeOptions.AllowZero = false;
            PromptIntegerResult typeResult = editor.GetInteger(typeOptions);
            if (typeResult.Status != PromptStatus.OK) return;
            // Values outside 1 to 250 end the command. Within that range only 1 to 4 pick a fit: 1
            // linear, 2 quadratic, 3 cubic, 4 quartic. For example, 7 passes this check, leaves
            // fitted null, and the command returns at the null check without adding anything.
            if (typeResult.Value < 1 || typeResult.Value > 250) return;
            int fitType = typeResult.Value;
            editor.WriteMessage("\nCoordinates with precision?");
            PromptIntegerOptions precisionOptions = new PromptIntegerOptions("\nPrecision (number after decimal):");
            precisionOptions.DefaultValue = 2;
            precisionOptions.AllowNone = true;
            precisionOptions.AllowNegative = true;
            precisionOptions.AllowZero = true;
            PromptIntegerResult precisionResult = editor.GetInteger(precisionOptions);
            if (precisionResult.Status != PromptStatus.OK) return;
            // Precision has no range check, so zero and negative values reach the quadratic, cubic
            // and quartic helpers unchanged; the linear fit (type 1) does not receive it.
            int precision = precisionResult.Value;
            Transaction transaction = database.TransactionManager.StartTransaction();
            try
            {
                BlockTable blockTable = transaction.GetObject(database.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord modelSpace = transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                ObjectId[] objectIds = selectionSet.GetObjectIds();
                List<Point3d> points = new List<Point3d>();
                for (int index = 0; index < objectIds.Length; index++)
                {
                    ObjectId objectId = objectIds[index];
                    Entity entity = (Entity)transaction.GetObject(objectId, OpenMode.ForRead);
                    // DBPoint entities contribute their position and block references their
                    // insertion point. Other entities the layer filter lets through add nothing.
                    if (entity is DBPoint)
                    {
                        DBPoint point = (DBPoint)entity;
                        points.Add(point.Position);
                    }
                    else if (entity is BlockReference)
                    {
                        BlockReference blockReference = (BlockReference)entity;
                        points.Add(blockReference.Position);
                    }
                }
                Polyline fitted = null;
                if (fitType == 1) fitted = CYLAVIO.Helpers.BestFitLineHelper.CalculateBestFitLine(points);
                else if (fitType == 2) fitted = CYLAVIO.Helpers.BestFitLineHelper.GetBestFitQuadraticPolyline(points, precision);
                else if (fitType == 3) fitted = CYLAVIO.Helpers.BestFitLineHelper.GetBestFitCubicPolyline(points, precision);
                else if (fitType == 4) fitted = CYLAVIO.Helpers.BestFitLineHelper.GetBestFitQuarticPolyline(points, precision);
                // A null result, whether from a type above 4 or from a helper, returns before
                // Commit, so nothing is added.
                if (fitted == null) return;
                modelSpace.AppendEntity(fitted);
                transaction.AddNewlyCreatedDBObject(fitted, true);
                transaction.Commit();
            }
            finally
            {
                if (transaction != null) transaction.Dispose();
            }
        }
    }
}
