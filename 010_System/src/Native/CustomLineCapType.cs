/*
 * Tells a plain custom line cap apart from an adjustable arrow cap.
 */
using System.Native;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
namespace System.Native
{
    enum CustomLineCapType
    {
        Default = 0,
        AdjustableArrowCap = 1
    }
}
