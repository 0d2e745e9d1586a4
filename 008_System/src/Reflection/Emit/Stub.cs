/*
 * Declares an empty internal class in the System.Reflection.Emit namespace.
 */
using System.Reflection.Emit;

namespace System.Reflection.Emit
{
    class Stub
    {

    }

}
