namespace Singletons
{
    internal static class Sentinel292
    {
        internal static CYLAVIO.Helpers.Point2dComparer Invoke(double tolerance) => new CYLAVIO.Helpers.Point2dComparer(tolerance);
    }
}
