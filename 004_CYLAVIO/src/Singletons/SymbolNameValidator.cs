using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SymbolNameValidator
    {
        internal static void ValidateName(string name, bool allowVerticalBar) => SymbolUtilityServices.ValidateSymbolName(name, allowVerticalBar);
    }
}
