/*
 * Adapts an extension written for one extensible type, TFrom, so that it can be hosted as an
 * initialize behavior on another type, TTo. When the behavior's associated TTo object changes, the
 * wrapper maps that object through the accessor to a TFrom object. It then detaches the wrapped
 * extension from the old object before attaching it to the new one. Begin and end initialization
 * calls are passed on when the wrapped extension implements ISupportInitialize, and XML reading
 * and writing are refused.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Xml;

namespace Vellalor.digiTICKET.UserInterface.Behaviors
{
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "The type stored in _ActualBehavior cannot be disposable though it may or may not actually implement it.")]
    internal class BehaviorWrapper<TFrom, TTo> : InitializeBehavior<TTo> where TFrom : IExtensibleObject<TFrom> where TTo : IExtensibleObject<TTo>
    {
        #region Fields

        /// <summary>
        /// The wrapped extension. The constructor checks it for null, and it is never replaced
        /// afterwards.
        /// </summary>
        private readonly IExtension<TFrom> _ActualBehavior;
        /// <summary>
        /// Maps the associated TTo to the TFrom that the wrapped extension actually attaches to. It
        /// is not null-checked and is only invoked for non-default values.
        /// </summary>
        private readonly Func<TTo, TFrom> _AssociatedObjectAccessor;

        #endregion Fields

        #region Constructors

        public BehaviorWrapper(IExtension<TFrom> behavior, Func<TTo, TFrom> associatedObjectAccessor)
        {
            if (behavior == null)
            {
                throw new ArgumentNullException("behavior");
            }

            _ActualBehavior = behavior;
            _AssociatedObjectAccessor = associatedObjectAccessor;
        }

        #endregion Constructors

        #region Methods

        protected override void OnAssociatedObjectChanged(TTo oldValue, TTo newValue)
        {
            // Detach runs before Attach, so the extension leaves the old object before it joins
            // the new one. On the first assignment the old value is default and only Attach runs;
            // when the object is cleared, only Detach runs.
            if (!Object.Equals(oldValue, default(TTo)))
            {
                _ActualBehavior.Detach(_AssociatedObjectAccessor(oldValue));
            }
            if (!Object.Equals(newValue, default(TTo)))
            {
                _ActualBehavior.Attach(_AssociatedObjectAccessor(newValue));
            }
            base.OnAssociatedObjectChanged(oldValue, newValue);
        }

        protected override void OnBeginInit(TTo associatedObject)
        {
            // Initialization notifications are optional for the wrapped extension; one that does
            // not implement ISupportInitialize gets no call.
            var supportInitialize = _ActualBehavior as ISupportInitialize;
            if (supportInitialize != null)
            {
                supportInitialize.BeginInit();
            }
        }

        protected override void OnEndInit(TTo associatedObject)
        {
            var supportInitialize = _ActualBehavior as ISupportInitialize;
            if (supportInitialize != null)
            {
                supportInitialize.EndInit();
            }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            // The wrapper has no XML form of its own, so writing one throws, and so does reading
            // one below.
            throw new NotSupportedException();
        }

        protected override void SetValueFromXml(System.Xml.XmlReader reader)
        {
            throw new NotSupportedException();
        }

        #endregion Methods
    }
}
