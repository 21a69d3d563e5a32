namespace Singletons
{
    internal static class CrossSectionSelectorsFactory
    {
        internal static CrossSectionDrawer.Selectors Invoke() => new CrossSectionDrawer.Selectors();
    }
}
