/*
 * Managed interface shape of IUnknown, bound to the well-known IUnknown GUID; every method returns
 * an int.
 */
using System.Runtime.InteropServices;

namespace System.Native;

[Guid ("00000000-0000-0000-C000-000000000046")]
public interface IUnknown
{
  int AddReference ();
  int QueryInterface (ref Guid guid, out nint comObject);
  int Release ();
}
