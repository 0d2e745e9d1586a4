/*
 * COM IPersist declaration, bound by its IID and called through IUnknown-based vtable order.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace System.Native;

[ComVisible(true), ComImport(), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("0000010C-0000-0000-C000-000000000046")]
interface IPersist
{
  [PreserveSig] int GetClassID(out Guid pClassID);
}
