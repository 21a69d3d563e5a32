/*
 * Opens objects through the caller's Teigha transaction for reading and combines their geometry.
 * Two overloads merge the bounding boxes of the entities behind an id array or an
 * ObjectIdCollection, and a third adds up the lengths of lines, polylines and arcs. All of them
 * read through the given transaction, so it must still be active when they are called.
 */
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Extensions
{
    public static class TransactionExtensions
    {
        public static Extents3d GetExtents(this Transaction tr, ObjectId[] ids)
        {
            Extents3d extents = new Extents3d();
            // The first entity's box replaces the default-constructed extents, and later boxes are
            // merged into it, so the default value is never part of the union.
            bool empty = true;

            foreach (ObjectId id in ids)
            {
                if (tr.GetObject(id, OpenMode.ForRead) is Entity entity && entity != null)
                {
                    // Sadece Entity türündeki nesneleri kullan
                    if (empty) { extents = entity.GeometricExtents; empty = false; }
                    else extents.AddExtents(entity.GeometricExtents);
                }
            }

            // If no id opens as an Entity, the default-constructed extents is returned unchanged.
            return extents;
        }

        public static Extents3d GetExtents(this Transaction tr, ObjectIdCollection ids)
        {
            Extents3d extents = new Extents3d();
            bool empty = true;

            // ObjectIdCollection üzerinde doğrudan foreach kullan
            foreach (ObjectId id in ids)
            {
                if (tr.GetObject(id, OpenMode.ForRead) is Entity entity && entity != null)
                {
                    // Unlike the array overload, an entity whose GeometricExtents throws a Teigha
                    // runtime exception is skipped here instead of ending the call.
                    try
                    {
                        // Entity nesnesinin extents'ini ekle
                        Extents3d entityExtents = entity.GeometricExtents;
                        if (empty) { extents = entityExtents; empty = false; }
                        else extents.AddExtents(entityExtents);
                    }
                    catch (Teigha.Runtime.Exception)
                    {
                        // Hata durumunda geçersiz entity'leri atla
                        continue;
                    }
                }
            }

            return extents;
        }

        /// <summary>
        /// Each entity is reopened by its ObjectId, and only Line, Polyline and Arc lengths count.
        /// For example, a line of 10 and an arc of 5 give 15, while an empty list gives 0.
        /// </summary>
        public static double getTotalLength(this Transaction tr, List<Entity> ent)
        {
            double total = 0;

            foreach (Entity e in ent)
            {
                if (e is Line)
                {
                    Line l = tr.GetObject(e.ObjectId, OpenMode.ForRead) as Line;
                    total = total + l.Length;
                }
                if (e is Polyline)
                {
                    Polyline l = tr.GetObject(e.ObjectId, OpenMode.ForRead) as Polyline;
                    total = total + l.Length;
                }
                if (e is Arc)
                {
                    Arc l = tr.GetObject(e.ObjectId, OpenMode.ForRead) as Arc;
                    total = total + l.Length;
                }
            }
            return total;
        }

    }
}
