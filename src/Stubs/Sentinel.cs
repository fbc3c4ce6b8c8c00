/*
 * Holds one internal static method whose body is empty, so calling it has no effect.
 */
namespace Stubs
{
    internal class Sentinel
    {
        internal static void DoNothing()
        {
        }
    }
}
