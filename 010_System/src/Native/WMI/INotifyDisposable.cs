/*
 * Extends IDisposable with a Disposed event and an IsDisposed query.
 */
using System;

namespace System.Native.WMI {
	internal interface INotifyDisposable : IDisposable {
		event EventHandler Disposed;
		bool IsDisposed { get; }
	}
}
