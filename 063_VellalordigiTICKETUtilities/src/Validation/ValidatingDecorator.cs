/*
 * Validation rule collections that also act as decorators. The untyped IDecorator.Decorate casts
 * its arguments and forwards them to the typed abstract Decorate, so arguments of the wrong type
 * throw InvalidCastException. The second variant casts only the element and passes the value
 * through as object.
 */
namespace Vellalor.digiTICKET.Utilities.Validation
{
    public abstract class ValidatingDecorator<TElement, TValue> : ValidationRuleCollection<TValue>, IDecorator<TElement, TValue>
    {
        public abstract void Decorate(TElement element, TValue value);

        void IDecorator.Decorate(object element, object value)
        {
            Decorate((TElement)element, (TValue)value);
            return;
        }
    }

    public abstract class ValidatingDecorator<TElement> : ValidationRuleCollection<object>, IValidatingDecorator<TElement>
    {
        public abstract void Decorate(TElement element, object value);

        void IDecorator.Decorate(object element, object value)
        {
            Decorate((TElement)element, value);
            return;
        }
    }
}
