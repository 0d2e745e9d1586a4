/*
 * Keeps one marshalled copy of a value in an unmanaged block and hands out its raw pointer. The
 * block is reused while the marshalled size stays the same and is replaced when the size changes.
 */
using System.Runtime.InteropServices;

namespace System.Native
{
    // Moved out of Win32.Misc.cs, which can't come in whole.
    public static partial class Win32
    {
        private class TlsEntry : Disposable
        {
            private SafeHandle _Handle;
            private int _Size;

            public IntPtr SetValue(object value)
            {
                int size = value != null ? Marshal.SizeOf(value) : 0;
                // When the size is the same, the value is overwritten in place, so an earlier
                // pointer stays valid. For example, two 16-byte structs in a row share one block,
                // and a 24-byte one then frees it and allocates a new one. A null value gives size
                // 0, frees the block and returns IntPtr.Zero.
                if (_Size == size)
                {
                    if (size > 0)
                    {
                        MarshalSafe.StructToPtr(value, _Handle, true);
                    }
                }
                else
                {
                    if (_Size > 0)
                    {
                        _Handle.Dispose();
                        _Handle = null;
                    }
                    if (size > 0)
                    {
                        _Handle = Win32.Alloc(value);
                    }
                    _Size = size;
                }
                // The entry keeps ownership of the pointer; the next size change or Dispose frees
                // it.
                return _Handle != null ? _Handle.DangerousGetHandle() : IntPtr.Zero;
            }

            protected override void Dispose(bool disposing)
            {
                if(_Handle != null)
                {
                    _Handle.Dispose();
                    _Handle = null;
                }
            }
        }
    }
}
