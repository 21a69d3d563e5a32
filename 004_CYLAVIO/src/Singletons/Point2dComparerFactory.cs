namespace Singletons
{
    internal static class Point2dComparerFactory
    {
        internal static CYLAVIO.Helpers.Point2dComparer Invoke(double tolerance) => new CYLAVIO.Helpers.Point2dComparer(tolerance);
    }
}
