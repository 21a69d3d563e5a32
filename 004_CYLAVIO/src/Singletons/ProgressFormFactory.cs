namespace Singletons
{
    internal static class ProgressFormFactory
    {
        internal static ProgressForm CreateProgressForm() => new ProgressForm();
    }
}
