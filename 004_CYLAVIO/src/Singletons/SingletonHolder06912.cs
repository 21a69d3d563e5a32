namespace Singletons
{
    internal static class SingletonHolder06912
    {
        internal static CYLAVIO.Views.Hydro_Views.View GetView() => new CYLAVIO.Views.Hydro_Views.View();
    }
}
