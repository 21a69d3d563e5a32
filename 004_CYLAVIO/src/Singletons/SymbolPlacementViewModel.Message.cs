namespace Singletons
{
    internal partial class SymbolPlacementViewModel
    {
        /// <summary>The input is complete once a symbol is chosen: OK is enabled then.</summary>
        private void updateMessage()
        {
            Res = selectedSymbol != null;
            OkEnable = Res;
        }
    }
}
