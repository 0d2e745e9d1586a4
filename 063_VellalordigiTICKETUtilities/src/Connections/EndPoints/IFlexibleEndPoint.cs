/*
 * Combines the synchronous and asynchronous endpoints of matching arity, for up to four inputs,
 * and adds SendThen, which takes a WaitHandle, a success action and a failure action that receives
 * the exception. Both parents derive from IConnection, so an implementer provides a single IsOpen,
 * Open and Close.
 */
using System;
using System.Threading;

namespace Vellalor.digiTICKET.Utilities.Connections.EndPoints
{
	public interface IFlexibleEndPoint : IEndPoint, IAsyncEndPoint
	{
		void SendThen(object value, WaitHandle waitHandle, Action onSuccess, Action<Exception> onFailure);
	}

	public interface IFlexibleEndPoint<TIn> : IEndPoint<TIn>, IAsyncEndPoint<TIn>
	{
		void SendThen(TIn value, WaitHandle waitHandle, Action onSuccess, Action<Exception> onFailure);
	}

	public interface IFlexibleEndPoint<TIn1, TIn2> : IEndPoint<TIn1, TIn2>, IAsyncEndPoint<TIn1, TIn2>
	{
		void SendThen(TIn1 value1, TIn2 value2, WaitHandle waitHandle, Action onSuccess, Action<Exception> onFailure);
	}

	public interface IFlexibleEndPoint<TIn1, TIn2, TIn3> : IEndPoint<TIn1, TIn2, TIn3>, IAsyncEndPoint<TIn1, TIn2, TIn3>
	{
		void SendThen(TIn1 value1, TIn2 value2, TIn3 value3, WaitHandle waitHandle, Action onSuccess, Action<Exception> onFailure);
	}

	public interface IFlexibleEndPoint<TIn1, TIn2, TIn3, TIn4> : IEndPoint<TIn1, TIn2, TIn3, TIn4>, IAsyncEndPoint<TIn1, TIn2, TIn3, TIn4>
	{
		void SendThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, WaitHandle waitHandle, Action onSuccess, Action<Exception> onFailure);
	}
}
