/*
 * Tests whether a drawing Line matches an entry in one of the line lists held by two nested tester
 * classes, comparing coordinates by exact floating-point equality. Every method reads its list
 * indices and its fallback result from ResourceConstants.ReadInt32. Which entries are compared is
 * therefore set by those stored integers rather than by the code itself. The tests only read the
 * Line and the lists; none of them changes any state.
 */
using NetTopologySuite.Geometries;
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Lib.Auto_Design;
using Singletons;

namespace CYLAVIO.Extensions
{
    public static partial class Face3DExtenstions
    {
        private sealed partial class FirstLoopEdgeTester
        {
            /// <summary>
            /// Checks start X, start Y and end X against FirstLines entries whose indices are read
            /// separately, so the three checks may refer to different entries. Only when all three
            /// match does end Y equality decide the result.
            /// </summary>
            internal bool IsOnFirstLoop(Line line)
            {
                if (line.StartPoint.X == FirstLines[ResourceConstants.ReadInt32(235260)].StartPoint.X
                    && line.StartPoint.Y == FirstLines[ResourceConstants.ReadInt32(235264)].StartPoint.Y
                    && line.EndPoint.X == FirstLines[ResourceConstants.ReadInt32(235268)].EndPoint.X)
                    return line.EndPoint.Y == FirstLines[ResourceConstants.ReadInt32(235272)].EndPoint.Y;
                // When any of the first three coordinates differs, the result is whether the
                // stored integer is non-zero, not simply false.
                return ResourceConstants.ReadInt32(235276) != 0;
            }

            /// <summary>
            /// Uses the same test as IsOnFirstLoop, applied to SecondLines with its own stored
            /// indices and fallback.
            /// </summary>
            internal bool IsOnSecondLoop(Line line)
            {
                if (line.StartPoint.X == SecondLines[ResourceConstants.ReadInt32(235280)].StartPoint.X
                    && line.StartPoint.Y == SecondLines[ResourceConstants.ReadInt32(235284)].StartPoint.Y
                    && line.EndPoint.X == SecondLines[ResourceConstants.ReadInt32(235288)].EndPoint.X)
                    return line.EndPoint.Y == SecondLines[ResourceConstants.ReadInt32(235292)].EndPoint.Y;
                return ResourceConstants.ReadInt32(235296) != 0;
            }
        }

        private sealed class SecondLoopEdgeTester
        {
            /// <summary>
            /// These lists are indexed by all four tests, so they must be assigned and hold enough
            /// entries before any test is called; indexing a null list throws.
            /// </summary>
            public List<Line> FirstLoopLines;
            public List<Line> SecondLoopLines;
            public Predicate<Line> FirstLoopPredicate;
            public Predicate<Line> SecondLoopPredicate;

            /// <summary>
            /// Compares start X, start Y and end X exactly against FirstLoopLines entries at stored
            /// indices. When all three match, end Y equality is the result; otherwise the result is
            /// whether the stored fallback integer is non-zero.
            /// </summary>
            internal bool IsFirstLoopConvex(Line line)
            {
                if (line.StartPoint.X == FirstLoopLines[ResourceConstants.ReadInt32(235300)].StartPoint.X
                    && line.StartPoint.Y == FirstLoopLines[ResourceConstants.ReadInt32(235304)].StartPoint.Y
                    && line.EndPoint.X == FirstLoopLines[ResourceConstants.ReadInt32(235308)].EndPoint.X)
                    return line.EndPoint.Y == FirstLoopLines[ResourceConstants.ReadInt32(235312)].EndPoint.Y;
                return ResourceConstants.ReadInt32(235316) != 0;
            }

            /// <summary>
            /// Mirrors IsFirstLoopConvex on SecondLoopLines, with a separate block of stored
            /// indices and fallback.
            /// </summary>
            internal bool IsSecondLoopConvex(Line line)
            {
                if (line.StartPoint.X == SecondLoopLines[ResourceConstants.ReadInt32(235320)].StartPoint.X
                    && line.StartPoint.Y == SecondLoopLines[ResourceConstants.ReadInt32(235324)].StartPoint.Y
                    && line.EndPoint.X == SecondLoopLines[ResourceConstants.ReadInt32(235328)].EndPoint.X)
                    return line.EndPoint.Y == SecondLoopLines[ResourceConstants.ReadInt32(235332)].EndPoint.Y;
                return ResourceConstants.ReadInt32(235336) != 0;
            }

            /// <summary>
            /// Has the same shape as IsFirstLoopConvex but reads a different block of stored
            /// indices and fallback, so the two tests can compare against different entries of
            /// FirstLoopLines.
            /// </summary>
            internal bool IsFirstLoopReflex(Line line)
            {
                if (line.StartPoint.X == FirstLoopLines[ResourceConstants.ReadInt32(235340)].StartPoint.X
                    && line.StartPoint.Y == FirstLoopLines[ResourceConstants.ReadInt32(235344)].StartPoint.Y
                    && line.EndPoint.X == FirstLoopLines[ResourceConstants.ReadInt32(235348)].EndPoint.X)
                    return line.EndPoint.Y == FirstLoopLines[ResourceConstants.ReadInt32(235352)].EndPoint.Y;
                return ResourceConstants.ReadInt32(235356) != 0;
            }

            /// <summary>
            /// Mirrors IsFirstLoopReflex on SecondLoopLines.
            /// </summary>
            internal bool IsSecondLoopReflex(Line line)
            {
                if (line.StartPoint.X == SecondLoopLines[ResourceConstants.ReadInt32(235360)].StartPoint.X
                    && line.StartPoint.Y == SecondLoopLines[ResourceConstants.ReadInt32(235364)].StartPoint.Y
                    && line.EndPoint.X == SecondLoopLines[ResourceConstants.ReadInt32(235368)].EndPoint.X)
                    return line.EndPoint.Y == SecondLoopLines[ResourceConstants.ReadInt32(235372)].EndPoint.Y;
                return ResourceConstants.ReadInt32(235376) != 0;
            }
        }
    }

}
