namespace Singletons
{
    internal static class Sentinel314
    {
        internal static ProgressForm CreateProgressForm() => new ProgressForm();
    }
}
