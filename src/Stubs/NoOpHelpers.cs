/*
 * Holds an empty static method marked so the runtime will not inline it.
 */
namespace Stubs
{
    internal class NoOpHelpers
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Noop()
        {
        }
    }
}
