/*
 * Hands the pointer to the VTableInterface_ base with false and uses new to make GetProcDelegate
 * public, so callers can fetch a delegate for any slot by index.
 */
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace System.Native.DirectShow
{
	[ComVisible(false)]
	[SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
	[SecurityPermission(SecurityAction.InheritanceDemand, UnmanagedCode = true)]
	public class UnknownImpl_ : VTableInterface_
	{
		public UnknownImpl_(IntPtr pUnknown) : base(pUnknown, false)
		{
		}

		public new T GetProcDelegate<T>(int nIndex) where T : class
		{
			return base.GetProcDelegate<T>(nIndex);
		}
	}
}
