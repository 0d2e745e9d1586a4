/*
 * Base TypeConverter that holds a required context object, by default through a WeakValue wrapper,
 * and exposes it as Context.
 */
using System;
using System.ComponentModel;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Modules.TypeConverters
{
    public abstract class ContextfulTypeConverterBase<TContext> : TypeConverter where TContext : class
    {
        private TContext _Context;
        private WeakValue<TContext> _WeakContext;

        public TContext Context
        {
            // Exactly one of the two fields is set, chosen by the constructor's referenceIsWeak
            // flag, and this reads whichever one was set.
            get { return _WeakContext != null ? _WeakContext.Value : _Context; }
        }

        /// <summary>
        /// The single-argument form always asks for the weak reference.
        /// </summary>
        protected ContextfulTypeConverterBase([NotNull] TContext context)
            : this(context, true)
        {
        }

        protected ContextfulTypeConverterBase([NotNull] TContext context, Boolean referenceIsWeak)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            if (referenceIsWeak)
            {
                _WeakContext = new WeakValue<TContext>(context);
            }
            else
            {
                _Context = context;
            }
        }
    }
}
