using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace System.Native.DirectShow
{
    /// <summary>
    /// Use this class to derive a home-brew interface. If you have a COM Interface which isn't supported by
    /// the library, derive from this class and get the function pointers to used functions into VTable in the constructor:
    /// <code>
    /// public class IMyInterface : UnknownImpl
    /// {
    ///     public IMyInterface(IntPtr pUnknown) : base(pUnknown)
    ///     {
    ///         OnCallMethod = (OnCallMethodDelegate) GetProcAddress(0);
    ///     }
    /// }
    /// </code>
    /// </summary>
    [SecurityPermission(SecurityAction.InheritanceDemand, UnmanagedCode = true)]
    [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
    [ComVisible(false)]
    public class UnknownImpl : VTableInterface
    {
        public UnknownImpl(IntPtr pUnknown) : base(pUnknown) { }

        /// <summary>
        /// Exposes the base class's lookup publicly. nIndex is a slot number in the interface's
        /// function table, as in the example above.
        /// </summary>
        public T GetProcDelegate<T>(int nIndex) where T : class
        {
            return base.GetProcDelegate<T>(nIndex);
        }
    }
}
