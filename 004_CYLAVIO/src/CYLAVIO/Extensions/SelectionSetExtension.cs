/*
 * Turns a drawing selection into typed results through extension methods on SelectionSet: plain
 * entities, texts, block references or their ids, point positions, imported survey points, and
 * closed 2D or 3D outlines. Every method follows one pattern: it takes the host application's
 * working database, starts one transaction, opens each selected ObjectId read-only, filters or
 * converts the object by its runtime type, and commits before returning. No state is shared
 * between the methods, so they can be called in any order, and each result keeps the order of the
 * selection set. getPolylines and getPolygons also build new Polyline objects from lines, arcs,
 * splines, circles, ellipses and hatches, so their lists mix selected entities with converted
 * ones.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using CYLAVIO.Models;
using CYLAVIO.Settings;
using System.Collections.Generic;
using System.Web;
using Teigha.DatabaseServices;
using Teigha.Geometry;


namespace CYLAVIO.Extensions
{   
    /// <summary>
    /// Static holder for the selection helpers, called as ss.getBlocks(), ss.getPolygons() and so
    /// on, on a selection the editor returned.
    /// </summary>
    public static class SelectionSetExtension
    {              

        /// <summary>
        /// Gets all valid Entities inside a selection set.
        /// </summary>
        /// <param name="ss">The selection set</param>
        /// <returns></returns>
        public static List<Teigha.DatabaseServices.Entity> getEntityObjects(this SelectionSet ss)
        {
            List<Teigha.DatabaseServices.Entity> entities = new List<Teigha.DatabaseServices.Entity>();
            // The ids in the selection are opened through this database's transaction manager, so
            // the selection is expected to come from the drawing that is the working database when
            // the method runs.
            Teigha.DatabaseServices.Database db = HostApplicationServices.WorkingDatabase;
            // One transaction covers the whole loop, so every selected object is opened once,
            // read-only, inside the same scope.
            using (Teigha.DatabaseServices.Transaction Tr = db.TransactionManager.StartTransaction())
            {
                foreach (SelectedObject ent in ss)
                {
                    // The "as Entity" cast gives null for an object that is not an Entity, and the
                    // result is added without a check, so the returned list always has exactly one
                    // item per selected object, in selection order.
                    Teigha.DatabaseServices.Entity entity = Tr.GetObject(ent.ObjectId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.Entity;
                    entities.Add(entity);
                }

                // Commit is called although nothing was opened for write; the using block then
                // disposes the transaction.
                Tr.Commit();
            }

            return entities;
        }

        /// <summary>
        /// Gets all valid Texts <see cref="Teigha.DatabaseServices.DBText"/> inside a selection set.
        /// </summary>
        /// <param name="ss">The selection set</param>
        /// <returns></returns>
        public static List<Teigha.DatabaseServices.DBText> getTextObjects(this SelectionSet ss)
        {
            // Only DBText objects reach this list; every other selected type is skipped without
            // error, so a selection with no texts gives an empty list.
            List<Teigha.DatabaseServices.DBText> texts = new List<Teigha.DatabaseServices.DBText>();
            Teigha.DatabaseServices.Database db = HostApplicationServices.WorkingDatabase;
            using (Teigha.DatabaseServices.Transaction Tr = db.TransactionManager.StartTransaction())
            {
                foreach (SelectedObject ent in ss)
                {
                    Teigha.DatabaseServices.Entity entity = Tr.GetObject(ent.ObjectId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.Entity;
                    // The type test runs before the cast, so the "as DBText" below cannot yield
                    // null here.
                    if (entity is Teigha.DatabaseServices.DBText)
                    {
                        Teigha.DatabaseServices.DBText text = entity as Teigha.DatabaseServices.DBText;
                        texts.Add(text);
                    }
                }

                Tr.Commit();
            }

            return texts;
        }

        /// <summary>
        /// Gets all valid Blocks <see cref="Teigha.DatabaseServices.BlockReference"/> or points <see cref="Teigha.DatabaseServices.DBPoint"/> inside a selection set.
        /// </summary>
        /// <param name="ss">The selection set</param>
        /// <returns></returns>
        public static List<Point3d> getBlocksAndPoints(this SelectionSet ss)
        {
            // Holds insertion points of blocks and positions of points together, in selection
            // order; the source type of each point is not kept.
            List<Point3d> data = new List<Point3d>();
            Teigha.DatabaseServices.Database db = HostApplicationServices.WorkingDatabase;
            using (Teigha.DatabaseServices.Transaction Tr = db.TransactionManager.StartTransaction())
            {
                foreach (SelectedObject ent in ss)
                {
                    Teigha.DatabaseServices.Entity entity = Tr.GetObject(ent.ObjectId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.Entity;
                    // BlockReference is tested first and DBPoint in the else branch; any other
                    // entity adds nothing. For example, a selection of a block at (10,5,0), a line
                    // and a point at (2,2,1) returns [(10,5,0), (2,2,1)].
                    if (entity is Teigha.DatabaseServices.BlockReference)
                    {
                        Teigha.DatabaseServices.BlockReference block = entity as Teigha.DatabaseServices.BlockReference;
                        // A block contributes its Position, the insertion point, not the location
                        // of any geometry inside the block definition.
                        data.Add(block.Position);
                    }
                    else if (entity is Teigha.DatabaseServices.DBPoint)
                    {
                        Teigha.DatabaseServices.DBPoint point = entity as Teigha.DatabaseServices.DBPoint;
                        data.Add(point.Position);
                    }

                }
                Tr.Commit();
            }
            return data;
        }

        /// <summary>
        /// Gets all valid Blocks <see cref="Teigha.DatabaseServices.BlockReference"/> inside a selection set.
        /// </summary>
        /// <param name="ss">The selection set</param>
        /// <returns></returns>
        public static List<BlockReference> getBlocks(this SelectionSet ss)
        {
            // Returns the opened BlockReference objects themselves rather than copies of their
            // data, unlike getBlocksAndPoints, which keeps only positions.
            List<BlockReference> data = new List<BlockReference>();
            Teigha.DatabaseServices.Database db = HostApplicationServices.WorkingDatabase;
            using (Teigha.DatabaseServices.Transaction Tr = db.TransactionManager.StartTransaction())
            {
                foreach (SelectedObject ent in ss)
                {
                    Teigha.DatabaseServices.Entity entity = Tr.GetObject(ent.ObjectId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.Entity;
                    if (entity is Teigha.DatabaseServices.BlockReference)
                    {
                        Teigha.DatabaseServices.BlockReference block = entity as Teigha.DatabaseServices.BlockReference;
                        data.Add(block);
                    }
                }
                Tr.Commit();
            }
            return data;
        }

        /// <summary>
        /// Gets all valid Blocks ObjectIds <see cref="Teigha.DatabaseServices.ObjectId"/> inside a selection set.
        /// </summary>
        /// <param name="ss">The selection set</param>
        /// <returns></returns>
        public static ObjectIdCollection getBlockIds(this SelectionSet ss)
        {
            // Collects ids instead of objects, so a caller can reopen the blocks in a transaction
            // of its own, for example for write.
            ObjectIdCollection data = new ObjectIdCollection();
            Teigha.DatabaseServices.Database db = HostApplicationServices.WorkingDatabase;
            using (Teigha.DatabaseServices.Transaction Tr = db.TransactionManager.StartTransaction())
            {
                foreach (SelectedObject ent in ss)
                {
                    Teigha.DatabaseServices.Entity entity = Tr.GetObject(ent.ObjectId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.Entity;
                    // The entity is opened only to test its type; the id added is the selection's
                    // own ObjectId.
                    if (entity is Teigha.DatabaseServices.BlockReference)
                        data.Add(ent.ObjectId);
                }
                Tr.Commit();
            }
            return data;
        }

        /// <summary>
        /// Gets all valid point entities <see cref="Teigha.DatabaseServices.DBPoint"/>  inside a selection set.
        /// </summary>
        /// <param name="ss">The selection set</param>
        /// <returns></returns>
        public static List<Point3d> getPoints(this SelectionSet ss)
        {
            // Only DBPoint positions are gathered here; block references are ignored, unlike in
            // getBlocksAndPoints.
            List<Point3d> points = new List<Point3d>();
            Teigha.DatabaseServices.Database db = HostApplicationServices.WorkingDatabase;
            using (Teigha.DatabaseServices.Transaction Tr = db.TransactionManager.StartTransaction())
            {
                foreach (SelectedObject ent in ss)
                {
                    Teigha.DatabaseServices.Entity entity = Tr.GetObject(ent.ObjectId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.Entity;
                    if (entity is Teigha.DatabaseServices.DBPoint)
                    {
                        Teigha.DatabaseServices.DBPoint point = entity as Teigha.DatabaseServices.DBPoint;
                        points.Add(point.Position);
                    }

                }
                Tr.Commit();
            }
            return points;
        }

        /// <summary>
        /// Gets all valid point entities <see cref="Teigha.DatabaseServices.DBPoint"/> or blocks <see cref="Teigha.DatabaseServices.BlockReference"/> with imported point data inside a selection set.
        /// </summary>
        /// <param name="ss">The selection set</param>
        public static List<topoPoint> getTopoPoints(this SelectionSet ss)
        {
            // This method uses the short type names from the using directives; the types are the
            // same Teigha ones the other methods spell out in full.
            Database db = HostApplicationServices.WorkingDatabase;
            List<topoPoint> vertices = new List<topoPoint>();
            using (Transaction Tr = db.TransactionManager.StartTransaction())
            {
                foreach (SelectedObject ent in ss)
                {
                    Entity entity = Tr.GetObject(ent.ObjectId, OpenMode.ForRead) as Entity;

                    // Only entities that carry extended data registered under
                    // XdataApps.importCSVApp count as imported survey points; the returned buffer
                    // is null when the entity has none.
                    ResultBuffer rb = entity.GetXDataForApplication(XdataApps.importCSVApp);

                    // Entities without that data are skipped before the type test, so a plain
                    // point or block placed by hand never becomes a topoPoint.
                    if (rb == null)
                        continue;

                    // The DBPoint case is tested before BlockReference; an entity of any other
                    // type that does carry the data is read but adds nothing.
                    if (entity is DBPoint)
                    {
                        DBPoint point = entity as DBPoint;
                        topoPoint d = new topoPoint(point.Position.X, point.Position.Y, point.Position.Z);
                        var arr = rb.AsArray();
                        // For a point, the code sits at index 2 and the PID at index 3 of the data
                        // array. A missing entry gives an empty string instead of an index error:
                        // with 4 entries both fields are filled, with 3 entries the PID is "" and
                        // with 2 entries both are "".
                        d.code = arr.Length > 2 ? arr[2].Value.ToString() : "";
                        d.PID = arr.Length > 3 ? arr[3].Value.ToString() : "";
                        vertices.Add(d);
                    }
                    else if (entity is BlockReference)
                    {
                        BlockReference block = entity as BlockReference;
                        // X, Y and Z of the topoPoint come from the block's insertion point, so
                        // elevation is kept.
                        topoPoint d = new topoPoint(block.Position.X, block.Position.Y, block.Position.Z);
                        var arr = rb.AsArray();
                        // For a block, the same fields are read further along the array, at index
                        // 5 for the code and index 6 for the PID. With 6 entries the code is
                        // arr[5].Value and the PID is ""; with 7 or more both are filled.
                        d.code = arr.Length > 5 ? arr[5].Value.ToString() : "";
                        d.PID = arr.Length > 6 ? arr[6].Value.ToString() : "";
                        vertices.Add(d);
                    }

                }
                Tr.Commit();
            }
            return vertices;
        }

        /// <summary>
        /// Gets all <see cref="Teigha.DatabaseServices.Polyline3d"/> inside a selection set.
        /// </summary>
        /// <param name="ss">The selection set</param>
        /// <returns></returns>
        public static List<Teigha.DatabaseServices.Polyline3d> get3DPolylines(this SelectionSet ss)
        {
            // The list keeps Polyline3d entities only when their Closed flag is set, so open 3D
            // polylines are dropped and the result matches get3DPolygons.
            List<Teigha.DatabaseServices.Polyline3d> poly3ds = new List<Teigha.DatabaseServices.Polyline3d>();
            Teigha.DatabaseServices.Database db = HostApplicationServices.WorkingDatabase;
            using (Teigha.DatabaseServices.Transaction Tr = db.TransactionManager.StartTransaction())
            {
                foreach (SelectedObject ent in ss)
                {
                    Teigha.DatabaseServices.Entity entity = Tr.GetObject(ent.ObjectId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.Entity;
                    if (entity is Teigha.DatabaseServices.Polyline3d)
                    {
                        Teigha.DatabaseServices.Polyline3d poly = entity as Teigha.DatabaseServices.Polyline3d;
                        // An open Polyline3d is skipped rather than converted or closed.
                        if (poly.Closed == true)
                            poly3ds.Add(poly);
                    }
                }

                Tr.Commit();
            }
            return poly3ds;
        }
        
        /// <summary>
        /// Gets all <see cref="Teigha.DatabaseServices.Polyline"/> inside a selection set.
        /// </summary>
        /// <param name="ss">The selection set</param>
        public static List<Teigha.DatabaseServices.Polyline> getPolylines(this SelectionSet ss)
        {
            // The result mixes selected closed Polylines with new Polylines built from lines, arcs
            // and splines; the new ones are created in memory from the selected curves and
            // returned as they are.
            List<Teigha.DatabaseServices.Polyline> polys = new List<Teigha.DatabaseServices.Polyline>();
            Teigha.DatabaseServices.Database db = HostApplicationServices.WorkingDatabase;
            using (Teigha.DatabaseServices.Transaction Tr = db.TransactionManager.StartTransaction())
            {
                foreach (SelectedObject ent in ss)
                {
                    Teigha.DatabaseServices.Entity entity = Tr.GetObject(ent.ObjectId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.Entity;
                    if (entity is Teigha.DatabaseServices.Polyline)
                    {
                        Teigha.DatabaseServices.Polyline poly = entity as Teigha.DatabaseServices.Polyline;
                        // An open lightweight Polyline is skipped, while lines, arcs and splines
                        // below are converted whether they are closed or not.
                        if (poly.Closed == true)
                            polys.Add(poly);
                    }
                    else if (entity is Teigha.DatabaseServices.Line)
                    {
                        var line = entity as Teigha.DatabaseServices.Line;
                        // Elevation is set from the start point's Z right after conversion, so a
                        // 2D Polyline made from a raised curve stays at that curve's height.
                        var pline = line.toPolyline();
                        pline.Elevation = line.StartPoint.Z;
                        // GripClose is called on the source curve with the new polyline as
                        // argument, before the polyline is added to the result.
                        line.GripClose(pline);
                        polys.Add(pline);

                    }
                    else if (entity is Teigha.DatabaseServices.Arc)
                    {
                        var arc3 = entity as Teigha.DatabaseServices.Arc;
                        // The arc is converted in two steps, first through its Spline property and
                        // then through ToPolyline, rather than directly like a Line.
                        var pline = arc3.Spline.ToPolyline();
                        pline.Elevation = arc3.StartPoint.Z;
                        arc3.GripClose(pline);
                        polys.Add(pline);
                    }
                    else if (entity is Teigha.DatabaseServices.Spline)
                    {
                        Teigha.DatabaseServices.Spline spline = entity as Teigha.DatabaseServices.Spline;
                        // Spline.ToPolyline returns a Curve, so the result is cast to Polyline
                        // before its Elevation can be set.
                        var pline = (spline.ToPolyline() as Teigha.DatabaseServices.Polyline);
                        pline.Elevation = spline.StartPoint.Z;
                        spline.GripClose(pline);
                        polys.Add(pline);
                    }                                 
                }

                Tr.Commit();
            }
            return polys;
        }

        /// <summary>
        /// Gets all closed  <see cref="Teigha.DatabaseServices.Polyline"/> or circles <see cref="Teigha.DatabaseServices.Circle"/>  inside a selection set.
        /// </summary>
        /// <param name="ss">The selection set</param>
        public static List<Teigha.DatabaseServices.Polyline> getPolygons(this SelectionSet ss)
        {
            // Gathers closed 2D outlines: closed Polylines as they are, and circles, ellipses and
            // hatch boundaries turned into new Polylines. Any other entity type adds nothing.
            List<Teigha.DatabaseServices.Polyline> polys = new List<Teigha.DatabaseServices.Polyline>();
            Teigha.DatabaseServices.Database db = HostApplicationServices.WorkingDatabase;
            using (Teigha.DatabaseServices.Transaction Tr = db.TransactionManager.StartTransaction())
            {
                foreach (SelectedObject ent in ss)
                {
                    Teigha.DatabaseServices.Entity entity = Tr.GetObject(ent.ObjectId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.Entity;
                    if (entity is Teigha.DatabaseServices.Polyline)
                    {
                        Teigha.DatabaseServices.Polyline poly = entity as Teigha.DatabaseServices.Polyline;
                        // An open Polyline is skipped, so only closed outlines reach the result.
                        if(poly.Closed)
                            polys.Add(poly);
                    }
                    else if (entity is Teigha.DatabaseServices.Circle)
                    {
                        var circle = (entity as Teigha.DatabaseServices.Circle);
                        Teigha.DatabaseServices.Polyline poly = circle.ToPolyline();

                        // Elevation is taken from the circle's start point Z, so the new polyline
                        // lies at the circle's height.
                        poly.Elevation = circle.StartPoint.Z;
                        circle.GripClose(poly);
                        polys.Add(poly);
                    }
                    else if (entity is Teigha.DatabaseServices.Ellipse)
                    {
                        var ellipse = (entity as Teigha.DatabaseServices.Ellipse);
                        Teigha.DatabaseServices.Polyline poly = ellipse.ToPolyline();
                        // An ellipse follows the same steps as a circle: convert it, copy its
                        // start point Z into Elevation, then call GripClose with the new polyline.
                        poly.Elevation = ellipse.StartPoint.Z;
                        ellipse.GripClose(poly);
                        polys.Add(poly);
                    }
                    else if (entity is Teigha.DatabaseServices.Hatch)
                    {
                        var hatch = entity as Teigha.DatabaseServices.Hatch;
                        // The hatch boundary is rebuilt as geometry: its boundary curves go into a
                        // DBObjectCollection, because Region.CreateFromCurves takes that type.
                        var curves = hatch.GetBoundary();
                        DBObjectCollection dBObjectCollection = new DBObjectCollection();
                        foreach (var item in curves)
                        {
                            dBObjectCollection.Add(item);
                        }
                        var regions = Teigha.DatabaseServices.Region.CreateFromCurves(dBObjectCollection);
                        // Only the first region built from the boundary is used. For a hatch whose
                        // boundary forms more than one region, the other regions add nothing to
                        // the result.
                        var region = regions[0] as Teigha.DatabaseServices.Region;
                        var exploded = new DBObjectCollection(); region.Explode(exploded);
                        // Exploding the region gives a collection, and only its first item is
                        // used, cast to Polyline.
                        var pline = exploded[0] as Teigha.DatabaseServices.Polyline;
                        // Elevation comes from the hatch itself rather than from a start point,
                        // because a hatch has no start point.
                        pline.Elevation = hatch.Elevation;
                        polys.Add(pline);
                    }
                    
                }
                Tr.Commit();
            }
            return polys;
        }

        /// <summary>
        /// Gets all closed <see cref="Teigha.DatabaseServices.Polyline3d"/> inside a selection set.
        /// </summary>
        /// <param name="ss">The selection set</param>
        /// <returns></returns>
        public static List<Teigha.DatabaseServices.Polyline3d> get3DPolygons(this SelectionSet ss)
        {
            // Same loop as get3DPolylines: closed Polyline3d entities are kept as they are, and
            // open ones and every other type are skipped.
            List<Teigha.DatabaseServices.Polyline3d> poly3ds = new List<Teigha.DatabaseServices.Polyline3d>();
            Teigha.DatabaseServices.Database db = HostApplicationServices.WorkingDatabase;
            using (Teigha.DatabaseServices.Transaction Tr = db.TransactionManager.StartTransaction())
            {
                foreach (SelectedObject ent in ss)
                {
                    Teigha.DatabaseServices.Entity entity = Tr.GetObject(ent.ObjectId, Teigha.DatabaseServices.OpenMode.ForRead) as Teigha.DatabaseServices.Entity;
                    if (entity is Teigha.DatabaseServices.Polyline3d)
                    {
                        Teigha.DatabaseServices.Polyline3d poly = entity as Teigha.DatabaseServices.Polyline3d;
                        // The test reads Closed directly instead of comparing it with true; it
                        // keeps the same polylines as get3DPolylines.
                        if (poly.Closed)
                            poly3ds.Add(poly);
                    }
                }

                Tr.Commit();
            }
            return poly3ds;
        }

    }
}
