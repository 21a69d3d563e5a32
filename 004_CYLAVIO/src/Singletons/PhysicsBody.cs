using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PhysicsBody
    {
        internal static Circle CreateCircle() => new Circle();
    }
}
