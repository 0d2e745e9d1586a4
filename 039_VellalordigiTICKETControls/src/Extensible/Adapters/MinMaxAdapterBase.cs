/*
 * Exposes a component's integer Maximum and Minimum through the adapter interface. Every read and
 * write goes through InvokeSync with the associated component. The actual access is left to four
 * abstract hooks that derived adapters implement, each backed by a cached field.
 */
using System;
using System.Windows.Forms;
using System.ServiceModel;
using System.ComponentModel;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    abstract class MinMaxAdapterBase<TComponent> : Behaviors.InvokeRequiredBehaviorBase<TComponent>, IMinMaxAdapter
        where TComponent : Component, ISynchronizable, IExtensibleObject<TComponent>
    {
        private int _Maximum;
        public int Maximum
        {
            get
            {
                // The value read by MaximumGet is stored in _Maximum inside the callback, and the
                // field is returned afterwards, so the getter yields whatever the callback last
                // wrote.
                this.InvokeSync(new Action<TComponent>(x => _Maximum = this.MaximumGet(x)), this.AssociatedObject);

                return _Maximum;
            }
            set
            {
                // The field is assigned before the call because MaximumSet receives it by ref. An
                // implementation may rewrite it, for example by clamping 150 to 100, and the field
                // then keeps the adjusted value.
                _Maximum = value;

                this.InvokeSync(new Action<TComponent>(x => this.MaximumSet(x, ref _Maximum)), this.AssociatedObject);
            }
        }

        private int _Minimum;
        public int Minimum
        {
            get
            {
                this.InvokeSync(new Action<TComponent>(x => _Minimum = this.MinimumGet(x)), this.AssociatedObject);

                return _Minimum;
            }
            set
            {
                _Minimum = value;

                // As with Maximum, MinimumSet can change _Minimum through the ref argument.
                this.InvokeSync(new Action<TComponent>(x => this.MinimumSet(x, ref _Minimum)), this.AssociatedObject);
            }
        }

        protected MinMaxAdapterBase()
        {

        }

        protected abstract int MaximumGet(TComponent component);
        /// <summary>
        /// The ref parameter is the adapter's backing field, so any change made here persists in
        /// the adapter.
        /// </summary>
        protected abstract void MaximumSet(TComponent component, ref int value);

        protected abstract int MinimumGet(TComponent component);
        protected abstract void MinimumSet(TComponent component, ref int value);
    }
}
