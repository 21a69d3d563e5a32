using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class StaticHolder1075
    {
        internal static bool IsModelType(Layout layout) => layout.ModelType;
    }
}
