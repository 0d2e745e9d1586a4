/*
 * Binds a layout to its view by wrapping each in an entity coercer and linking named properties
 * between them. Bind creates a property-changed coercer for the layout and a subclass-made coercer
 * for the view, attaches both and then registers the coercions. Unbind detaches the objects, and
 * Dispose or the finalizer releases the coercers. The class also acts as its own provider keyed by
 * view type, handing out either itself or a fresh instance.
 */
using System;
using System.ServiceModel;
using Vellalor.digiTICKET.UserInterface.Coercion.EntityCoercers;
using Vellalor.digiTICKET.UserInterface.Coercion.EntityCoercers.NotifyPropertyChanged;
using Vellalor.digiTICKET.UserInterface.Coercion.ValueCoercion;
using Vellalor.digiTICKET.UserInterface.Components.Stores;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Attributes;
using Vellalor.digiTICKET.Utilities.Extensibility.Providers;

namespace Vellalor.digiTICKET.UserInterface.Components.LayoutViewSynchronizers
{
    public abstract class LayoutViewSynchronizer<TView> : SelfProvider<Type, ILayoutViewSynchronizer<TView>>, ILayoutViewSynchronizer<TView>
        where TView : ILayoutView, IExtensibleObject<TView>
    {
        /// <summary>
        /// These are property names shared by layout and view; the coercions look up and link
        /// properties by these strings.
        /// </summary>
        private const string BACK_COLOR = "BackColor";
        private const string FORE_COLOR = "ForeColor";
        private const string IS_SELECTED = "IsSelected";
        private const string VALUE = "Value";
        private const string VISIBLE = "Visible";

        ~LayoutViewSynchronizer()
        {
            Dispose(false);
        }

        #region  IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion  #region IDisposable Members

        /// <summary>
        /// Subclasses supply the coercer that wraps the concrete view, and Bind attaches it to that
        /// same view right after.
        /// </summary>
        protected abstract IEntityCoercer<TView> CreateLayoutViewCoercer(object layoutView);

        private void Dispose(bool disposing)
        {
            if (LayoutCoercer != null)
            {
                LayoutCoercer.Dispose();
                LayoutCoercer = null;
            }
            if (LayoutViewCoercer != null)
            {
                LayoutViewCoercer.Dispose();
                LayoutViewCoercer = null;
            }
        }

        public void Bind(ILayout layout, TView layoutView)
        {
            if (Equals(layoutView, default(TView)))
            {
                throw new ArgumentNullException("layoutView");
            }
            // Only the first call while unbound does any work; a second Bind before Unbind is
            // ignored, even when it is given other arguments.
            if (!IsBound)
            {
                DebugX.WriteLine("{0}.Bind()", GetType().FriendlyName());
                LayoutCoercer = new NotifyPropertyChangedCoercer<ILayout>();
                LayoutCoercer.Attach(layout);
                LayoutViewCoercer = CreateLayoutViewCoercer(layoutView);
                LayoutViewCoercer.Attach(layoutView);
                // Coercions are added after both Attach calls because OnAddCoercions reads
                // layoutCoercer.AssociatedObject to decide whether Value is linked.
                OnAddCoercions(LayoutCoercer, LayoutViewCoercer);
                IsBound = true;
            }
        }

        public void Unbind(ILayout layout, TView layoutView)
        {
            if (IsBound)
            {
                // Unbind detaches the given objects but keeps the coercer instances, which Dispose
                // releases later.
                LayoutCoercer.Detach(layout);
                LayoutViewCoercer.Detach(layoutView);
                IsBound = false;
            }
        }

        protected bool IsBound { get; private set; }

        protected IEntityCoercer<ILayout> LayoutCoercer { get; private set; }

        protected IEntityCoercer<TView> LayoutViewCoercer { get; private set; }

        protected virtual void OnAddCoercions(IEntityCoercer<ILayout> layoutCoercer, IEntityCoercer<TView> layoutViewCoercer)
        {
            // IsSelected flows both ways, so a selection on either side updates the other.
            // BackColor, ForeColor and Visible use the coercion's default mode, with the layout as
            // source.
            layoutViewCoercer.AddCoercion(IS_SELECTED, new ValueCoercion<ILayout, TView> { Source = layoutCoercer[IS_SELECTED], Mode = ValueCoercionMode.TwoWay });
            layoutViewCoercer.AddCoercion(BACK_COLOR, new ValueCoercion<ILayout, TView> { Source = layoutCoercer[BACK_COLOR] });
            layoutViewCoercer.AddCoercion(FORE_COLOR, new ValueCoercion<ILayout, TView> { Source = layoutCoercer[FORE_COLOR] });
            layoutViewCoercer.AddCoercion(VISIBLE, new ValueCoercion<ILayout, TView> { Source = layoutCoercer[VISIBLE] });
            // Value is linked, two-way, only when the attached layout implements IValuedLayout.
            if (layoutCoercer.AssociatedObject is IValuedLayout)
            {
                layoutViewCoercer.AddCoercion(VALUE, new ValueCoercion<ILayout, TView> { Source = layoutCoercer[VALUE], Mode = ValueCoercionMode.TwoWay });
            }
        }

        #region  SelfProvider<Type,ILayoutViewSynchronizer> Members

        protected override bool TryCreateItem(Type value, out ILayoutViewSynchronizer<TView> result)
        {
            // A null type, or one not assignable to TView, yields no synchronizer. Types marked
            // reusable share this instance; otherwise Activator builds a new one of the same
            // concrete type, which needs a public parameterless constructor.
            if ((value != null) && typeof(TView).IsAssignableFrom(value))
            {
                if (GetType().GetIsReusable())
                {
                    result = this;
                }
                else
                {
                    result = (ILayoutViewSynchronizer<TView>)Activator.CreateInstance(GetType());
                }
            }
            else
            {
                result = null;
            }
            return (result != null);
        }

        #endregion  #region SelfProvider<Type,ILayoutViewSynchronizer> Members
    }
}
