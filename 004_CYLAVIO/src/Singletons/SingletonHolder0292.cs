namespace Singletons
{
    internal static class SingletonHolder0292
    {
        internal static CrossSectionDrawer.Selectors Invoke() => new CrossSectionDrawer.Selectors();
    }
}
