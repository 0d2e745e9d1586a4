/*
 * Defines synchronous endpoints for zero to eight typed inputs. Each extends IConnection, so a
 * caller can check IsOpen and call Open before Send, and Close afterwards. The untyped form takes
 * an object, and each generic form fixes the argument types in order.
 */
namespace Vellalor.digiTICKET.Utilities.Connections.EndPoints
{
	public interface IEndPoint : IConnection
	{
		void Send(object value);
	}

	public interface IEndPoint<TIn> : IConnection
	{
		void Send(TIn value);
	}

	public interface IEndPoint<TIn1, TIn2> : IConnection
	{
		void Send(TIn1 value1, TIn2 value2);
	}

	public interface IEndPoint<TIn1, TIn2, TIn3> : IConnection
	{
		void Send(TIn1 value1, TIn2 value2, TIn3 value3);
	}

	public interface IEndPoint<TIn1, TIn2, TIn3, TIn4> : IConnection
	{
		void Send(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4);
	}

	public interface IEndPoint<TIn1, TIn2, TIn3, TIn4, TIn5> : IConnection
	{
		void Send(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5);
	}

	public interface IEndPoint<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6> : IConnection
	{
		void Send(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6);
	}

	public interface IEndPoint<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7> : IConnection
	{
		void Send(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7);
	}

	public interface IEndPoint<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8> : IConnection
	{
		void Send(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, TIn8 value8);
	}
}
