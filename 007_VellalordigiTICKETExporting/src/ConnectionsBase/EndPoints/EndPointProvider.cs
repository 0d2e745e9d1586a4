using Vellalor.digiTICKET.Utilities.Extensibility.Providers;

namespace Vellalor.digiTICKET.Exporting.ConnectionsBase.EndPoints
{
    /// <summary>
    /// Contains static logic for working with <typeparamref name="TIn1"/> endpoints.
    /// </summary>
    /// <typeparam name="TIn1">The type of the object instance being sent.</typeparam>
    public abstract class EndPointProvider<TIn1> : ExtendedItemProvider<IEndPoint<TIn1>>
    {
    }

    /// <summary>
    /// Contains static logic for working with <typeparamref name="TIn1"/> and
    /// <typeparamref name="TIn2"/> endpoints.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first object instance being sent.</typeparam>
    /// <typeparam name="TIn2">The type of the second object instance being sent.</typeparam>
    public abstract class EndPointProvider<TIn1, TIn2> : ExtendedItemProvider<IEndPoint<TIn1, TIn2>>
    {
    }

    /// <summary>
    /// Contains static logic for working with <typeparamref name="TIn1"/>, <typeparamref name="TIn2"/>
    /// and <typeparamref name="TIn3"/> endpoints.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first object instance being sent.</typeparam>
    /// <typeparam name="TIn2">The type of the second object instance being sent.</typeparam>
    /// <typeparam name="TIn3">The type of the third object instance being sent.</typeparam>
    public abstract class EndPointProvider<TIn1, TIn2, TIn3> : ExtendedItemProvider<IEndPoint<TIn1, TIn2, TIn3>>
    {
    }
}
