/*
 * Declares part of an internal partial class with an empty public parameterless constructor.
 */
namespace Singletons
{
    internal partial class ContourBuilder
    {
        public ContourBuilder()
        {
        }
    }
}
