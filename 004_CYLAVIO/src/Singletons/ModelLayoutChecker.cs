using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ModelLayoutChecker
    {
        internal static bool IsModelType(Layout layout) => layout.ModelType;
    }
}
