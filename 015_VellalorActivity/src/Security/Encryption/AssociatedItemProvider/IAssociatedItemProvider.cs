namespace Vellalor.Activity.Security.Encryption.AssociatedItemProvider
{
    /// <summary>
    /// Serves as the base interface for providing an associated item given an input value
    /// </summary>
    public interface IAssociatedItemProvider
    {
        /// <summary>
        /// Try to get the item with the given value
        /// </summary>
        /// <param name="value"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        bool TryGetItem(object value, out object result);
    }

    /// <summary>
    /// Provides an interface for generically returning a value of type <typeparamref name="TOut"/>
    /// </summary>
    /// <typeparam name="TOut"></typeparam>
    public interface IAssociatedItemProvider<TOut> : IAssociatedItemProvider
    {
        /// <summary>
        /// This hides the non-generic method. Callers holding the base interface still reach the
        /// object-returning version.
        /// </summary>
        new bool TryGetItem(object value, out TOut result);
    }

    /// <summary>
    /// Provides an interface for generically returning a value of type <typeparamref name="TOut"/>
    /// given an input of type <typeparamref name="TIn"/>
    /// </summary>
    /// <typeparam name="TIn"></typeparam>
    /// <typeparam name="TOut"></typeparam>
    public interface IAssociatedItemProvider<in TIn, TOut> : IAssociatedItemProvider<TOut>
    {
        /// <summary>
        /// Each arity adds one overload and inherits all the shorter ones. A six-input provider
        /// therefore has to implement every signature from one input up to six.
        /// </summary>
        bool TryGetItem(TIn value, out TOut result);
    }

    /// <summary>
    /// Provides an interface for generically returning a value of type <typeparamref name="TOut"/>
    /// given two inputs of type <typeparamref name="TIn1"/> and <typeparamref name="TIn2"/>
    /// </summary>
    /// <typeparam name="TIn1"></typeparam>
    /// <typeparam name="TIn2"></typeparam>
    /// <typeparam name="TOut"></typeparam>
    public interface IAssociatedItemProvider<in TIn1, in TIn2, TOut> : IAssociatedItemProvider<TIn1, TOut>
    {
        /// <summary>
        /// The inputs are contravariant, so a provider that accepts object can be used where a more
        /// specific input type is asked for.
        /// </summary>
        bool TryGetItem(TIn1 value1, TIn2 value2, out TOut result);
    }

    /// <summary>
    /// Provides an interface for generically returning a value of type <typeparamref name="TOut"/>
    /// given three inputs of type <typeparamref name="TIn1"/>, <typeparamref name="TIn2"/>,
    /// and <typeparamref name="TIn3"/>
    /// </summary>
    /// <typeparam name="TIn1"></typeparam>
    /// <typeparam name="TIn2"></typeparam>
    /// <typeparam name="TIn3"></typeparam>
    /// <typeparam name="TOut"></typeparam>
    public interface IAssociatedItemProvider<in TIn1, in TIn2, in TIn3, TOut> : IAssociatedItemProvider<TIn1, TIn2, TOut>
    {
        bool TryGetItem(TIn1 value1, TIn2 value2, TIn3 value3, out TOut result);
    }

    /// <summary>
    /// Provides an interface for generically returning a value of type <typeparamref name="TOut"/>
    /// given four inputs of type <typeparamref name="TIn1"/>, <typeparamref name="TIn2"/>,
    /// <typeparamref name="TIn3"/>, and <typeparamref name="TIn4"/>
    /// </summary>
    /// <typeparam name="TIn1"></typeparam>
    /// <typeparam name="TIn2"></typeparam>
    /// <typeparam name="TIn3"></typeparam>
    /// <typeparam name="TIn4"></typeparam>
    /// <typeparam name="TOut"></typeparam>
    public interface IAssociatedItemProvider<in TIn1, in TIn2, in TIn3, in TIn4, TOut> : IAssociatedItemProvider<TIn1, TIn2, TIn3, TOut>
    {
        bool TryGetItem(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, out TOut result);
    }

    /// <summary>
    /// Provides an interface for generically returning a value of type <typeparamref name="TOut"/>
    /// given five inputs of type <typeparamref name="TIn1"/>, <typeparamref name="TIn2"/>,
    /// <typeparamref name="TIn3"/>, <typeparamref name="TIn4"/>, and <typeparamref name="TIn5"/>
    /// </summary>
    /// <typeparam name="TIn1"></typeparam>
    /// <typeparam name="TIn2"></typeparam>
    /// <typeparam name="TIn3"></typeparam>
    /// <typeparam name="TIn4"></typeparam>
    /// <typeparam name="TIn5"></typeparam>
    /// <typeparam name="TOut"></typeparam>
    public interface IAssociatedItemProvider<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, TOut> : IAssociatedItemProvider<TIn1, TIn2, TIn3, TIn4, TOut>
    {
        bool TryGetItem(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, out TOut result);
    }

    /// <summary>
    /// Provides an interface for generically returning a value of type <typeparamref name="TOut"/>
    /// given six inputs of type <typeparamref name="TIn1"/>, <typeparamref name="TIn2"/>,
    /// <typeparamref name="TIn3"/>, <typeparamref name="TIn4"/>, <typeparamref name="TIn5"/>,
    /// and <typeparamref name="TIn6"/>
    /// </summary>
    /// <typeparam name="TIn1"></typeparam>
    /// <typeparam name="TIn2"></typeparam>
    /// <typeparam name="TIn3"></typeparam>
    /// <typeparam name="TIn4"></typeparam>
    /// <typeparam name="TIn5"></typeparam>
    /// <typeparam name="TIn6"></typeparam>
    /// <typeparam name="TOut"></typeparam>
    public interface IAssociatedItemProvider<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, in TIn6, TOut> : IAssociatedItemProvider<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>
    {
        bool TryGetItem(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, out TOut result);
    }

}
