using System;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Modules.Modules.TypeConverters
{
    /// <summary>
    /// A converter between an input element's text and <typeparamref name="TValue"/> that reads
    /// the element it converts for (held weakly, as in <see cref="ContextfulTypeConverterBase{TContext}"/>).
    /// </summary>
    public abstract class InputElementTypeConverterBase<TValue> : CustomTypeConverter<TValue>
    {
        private readonly WeakValue<IInputElement> _Context;

        protected InputElementTypeConverterBase([NotNull] IInputElement context)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            _Context = new WeakValue<IInputElement>(context);
        }

        public IInputElement Context
        {
            get { return _Context.Value; }
        }
    }
}
