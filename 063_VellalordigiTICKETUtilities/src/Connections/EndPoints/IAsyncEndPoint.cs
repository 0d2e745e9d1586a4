/*
 * Defines asynchronous endpoints for zero to eight typed inputs. Each inherits the open and close
 * lifecycle of IConnection and starts a send with SendAsync. Each form declares its own
 * SendCompleted event typed with ExceptionEventArgs, so a class that implements several arities
 * needs explicit implementations to tell the events apart.
 */
using System;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Utilities.Connections.EndPoints
{
	/// <summary>
	/// This untyped form accepts any object, while the generic forms below fix each argument's
	/// type.
	/// </summary>
	public interface IAsyncEndPoint : IConnection
	{
		event EventHandler<ExceptionEventArgs> SendCompleted;

		void SendAsync(object value);
	}

	public interface IAsyncEndPoint<TIn> : IConnection
	{
		event EventHandler<ExceptionEventArgs> SendCompleted;

		void SendAsync(TIn value);
	}

	public interface IAsyncEndPoint<TIn1, TIn2> : IConnection
	{
		event EventHandler<ExceptionEventArgs> SendCompleted;

		void SendAsync(TIn1 value1, TIn2 value2);
	}

	public interface IAsyncEndPoint<TIn1, TIn2, TIn3> : IConnection
	{
		event EventHandler<ExceptionEventArgs> SendCompleted;

		void SendAsync(TIn1 value1, TIn2 value2, TIn3 value3);
	}

	public interface IAsyncEndPoint<TIn1, TIn2, TIn3, TIn4> : IConnection
	{
		event EventHandler<ExceptionEventArgs> SendCompleted;

		void SendAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4);
	}

	public interface IAsyncEndPoint<TIn1, TIn2, TIn3, TIn4, TIn5> : IConnection
	{
		event EventHandler<ExceptionEventArgs> SendCompleted;

		void SendAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5);
	}

	public interface IAsyncEndPoint<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6> : IConnection
	{
		event EventHandler<ExceptionEventArgs> SendCompleted;

		void SendAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6);
	}

	public interface IAsyncEndPoint<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7> : IConnection
	{
		event EventHandler<ExceptionEventArgs> SendCompleted;

		void SendAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7);
	}

	/// <summary>
	/// Eight inputs is the largest arity defined here; larger payloads have to be grouped into
	/// fewer arguments.
	/// </summary>
	public interface IAsyncEndPoint<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8> : IConnection
	{
		event EventHandler<ExceptionEventArgs> SendCompleted;

		void SendAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, TIn8 value8);
	}
}
