using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

public static class PolylineUtils
{
    public static Polyline GetSegmentBetweenPoints(
        Polyline pl,
        Point3d p1,
        Point3d p2,
        int arcDivisions = 8)
    {
        // Клонируем исходный Polyline, чтобы не менять оригинал
        var clone = (Polyline)pl.Clone();

        // Приводим p1 и p2 к ближайшим точкам на Polyline
        p1 = clone.GetClosestPointTo(p1, false);
        p2 = clone.GetClosestPointTo(p2, false);

        // Получаем параметры на кривой
        double param1 = clone.GetParameterAtPoint(p1);
        double param2 = clone.GetParameterAtPoint(p2);

        // Если параметр1 больше параметра2, переворачиваем кривую,
        // чтобы нарезка шла в порядке возрастания параметра
        bool isReverse = false;
        // Reversing keeps the walk below going forward from the lower parameter, so the result
        // always runs in the reversed curve's direction whichever point came first.
        if (param1 > param2)
        {
            clone.ReverseCurve();
            // После реверса геометрия поменялась, заново ищем точки и параметры
            p1 = clone.GetClosestPointTo(p1, false);
            p2 = clone.GetClosestPointTo(p2, false);
            param1 = clone.GetParameterAtPoint(p1);
            param2 = clone.GetParameterAtPoint(p2);
            isReverse = true;
        }

        // Новый Polyline, в который будем добавлять вершины
        Polyline subPolyline = new Polyline();
        int subIndex = 0;

        // Первая точка сегмента
        subPolyline.AddVertexAt(
            subIndex++,
            new Point2d(p1.X, p1.Y),
            bulge: 0.0,
            startWidth: 0.0,
            endWidth: 0.0
        );

        // Проходим по сегментам исходного Polyline
        double currentParam = param1;
        // When p1 and p2 map to the same parameter the loop never runs and a single-vertex
        // polyline is returned.
        while (currentParam < param2)
        {
            // Whole part of the parameter is the segment index; e.g. 2.4 lies on segment 2,
            // between vertices 2 and 3.
            int segIndex = (int)(Math.Floor(currentParam));
            // Если выходим за пределы кривой, выходим
            if (segIndex >= (clone.Closed ? clone.NumberOfVertices : clone.NumberOfVertices - 1))
                break;

            // Исходный сегмент
            Point3d start3d = clone.GetPoint3dAt(segIndex);
            Point3d end3d = clone.GetPoint3dAt((segIndex + 1) % clone.NumberOfVertices);
            double bulge = clone.GetBulgeAt(segIndex);

            // Локальные параметры t0..t1 для данного кусочка
            double t0 = currentParam;
            // Next whole parameter, the end of the current segment; t01 clips it to param2 on the
            // last piece.
            double t1 = Math.Floor(currentParam) + 1;

            // Но не дальше param2
            double t01 = Math.Min(t1, param2);

            var pt0 = clone.GetPointAtParameter(t0);
            var pt1 = clone.GetPointAtParameter(t01);

            // Если bulge != 0, значит сегмент - дуга
            if (Math.Abs(bulge) > 1e-9)
            {
                // The arc object is not used afterwards; the points come from GetPointAtParameter.
                CircularArc2d arcSegment = clone.GetArcSegment2dAt(segIndex);

                List<Point2d> arcPoints = new List<Point2d>();
                // Добавляем начало дуги
                arcPoints.Add(new Point2d(pt0.X, pt0.Y));

                // Промежуточные точки
                for (int i = 1; i < arcDivisions; i++)
                {
                    // The arc is sampled in arcDivisions equal parameter steps, giving
                    // arcDivisions straight chords; e.g. 8 divisions give points at t0,
                    // t0+0.125(t01-t0), ... t01.
                    double frac = (double)i / arcDivisions;
                    // Параметр внутри диапазона [t0..t01]
                    double param = t0 + frac * (t01 - t0);
                    Point3d pMid = clone.GetPointAtParameter(param);
                    arcPoints.Add(new Point2d(pMid.X, pMid.Y));
                }

                // Добавляем конец
                arcPoints.Add(new Point2d(pt1.X, pt1.Y));

                // Начальная точка уже добавлена, добавляем остальные как хорды
                foreach (Point2d pt  in arcPoints.Skip(1))
                {
                    subPolyline.AddVertexAt(subIndex++, pt, 0.0, 0.0, 0.0);
                }
            }
            else
            {
                // Сегмент без bulge, просто линия от pt0..pt1
                // Добавим конец
                subPolyline.AddVertexAt(
                    subIndex++,
                    new Point2d(pt1.X, pt1.Y),
                    0.0, 0.0, 0.0
                );
            }

            // Переходим к следующему сегменту
            currentParam = t1;
        }

        // Не забыть убрать временный клон
        clone.Dispose();

        return subPolyline;
    }

    /// <summary>
    /// Расширяющий метод для Polyline, который удаляет все вершины,
    /// оставляя только одну.
    /// </summary>
    public static void Clear(this Polyline pl)
    {
        // Пока есть больше одной вершины, удаляем последнюю
        while (pl.NumberOfVertices > 1)
            pl.RemoveVertexAt(pl.NumberOfVertices - 1);

        // В итоге остаётся ровно 1 вершина (если исходно было >= 1)
        // Если вершин изначально нет, будет 0
        if (pl.NumberOfVertices == 1)
        {
            // The remaining vertex's bulge is reset so a later appended vertex starts a straight
            // segment.
            pl.SetBulgeAt(0, 0.0);
        }

        pl.Closed = false;
    }
}
