/*
 * Owns a cursor handle and destroys it through Win32.DestroyCursor on release, returning that
 * call's result. Zero and -1 count as invalid and are never released.
 */
namespace System.Native
{
    using Microsoft.Win32.SafeHandles;

    internal sealed class SafeCursorHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        #region Constructor

        internal SafeCursorHandle(IntPtr handle, Boolean ownsHandle)
            : base(ownsHandle)
        {
            SetHandle(handle);
        }
        #endregion

        #region Methods

        protected override Boolean ReleaseHandle()
        {
            return Win32.DestroyCursor(handle);
        }
        #endregion
    }
}
