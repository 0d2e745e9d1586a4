namespace System.Native.DirectShow
{
  /// <summary>
  /// Provides a strongly-typed base class for all the DirectShow wrapper classes.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public abstract class DsWrapperBase_<T> where T : class
  {
    /// <summary>
    /// True once Allocate has run and until Release is called.
    /// </summary>
    internal bool IsAllocated
    {
      get { return Value != null; }
    }

    protected T Value { get; private set; }

    internal virtual void Allocate(IGraphBuilder_ value)
    {
      // The graph builder itself is cast to T, so Allocate throws InvalidCastException when the
      // graph does not implement T.
      Value = (T)(object)value;
    }

    internal virtual void Release()
    {
      Value = null;
    }
  }
}
