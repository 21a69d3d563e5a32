using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class CircleEntityFactory
    {
        internal static Circle CreateCircle() => new Circle();
    }
}
