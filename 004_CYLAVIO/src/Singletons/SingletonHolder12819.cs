using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder12819
    {
        internal static string GetTag(AttributeReference attribute) => attribute.Tag;
    }
}
