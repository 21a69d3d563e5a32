namespace Singletons
{
    internal static class HydroViewFactory
    {
        internal static CYLAVIO.Views.Hydro_Views.View GetView() => new CYLAVIO.Views.Hydro_Views.View();
    }
}
