/*
 * Endpoints take one, two or three typed values through Send, and every generic form also carries
 * the untyped Send(object).
 */
namespace Vellalor.digiTICKET.Exporting.ConnectionsBase.EndPoints
{
  public interface IEndPoint
  {
    void Send(object value);
  }

  public interface IEndPoint<in TIn> : IEndPoint
  {
    void Send(TIn value);
  }

  public interface IEndPoint<in TIn1, in TIn2> : IEndPoint
  {
    void Send(TIn1 value1, TIn2 value2);
  }

  public interface IEndPoint<in TIn1, in TIn2, in TIn3> : IEndPoint
  {
    void Send(TIn1 value1, TIn2 value2, TIn3 value3);
  }
}
