using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder05816
    {
        internal static void ValidateName(string name, bool allowVerticalBar) => SymbolUtilityServices.ValidateSymbolName(name, allowVerticalBar);
    }
}
