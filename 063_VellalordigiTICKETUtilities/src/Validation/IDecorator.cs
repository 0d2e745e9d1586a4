/*
 * Decorators apply a value to an element, and the generic forms add typed overloads alongside the
 * untyped base method.
 */
namespace Vellalor.digiTICKET.Utilities.Validation
{
    public interface IDecorator
    {
        void Decorate(object element, object value);
    }

    /// <summary>
    /// An implementer must supply this overload and also the object-typed one inherited from
    /// IDecorator.
    /// </summary>
    public interface IDecorator<in TElement> : IDecorator
    {
        void Decorate(TElement element, object value);
    }

    public interface IDecorator<in TElement, in TValue> : IDecorator
    {
        void Decorate(TElement element, TValue value);
    }
}
