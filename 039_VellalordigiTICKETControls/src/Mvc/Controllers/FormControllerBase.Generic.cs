/*
 * Adapts the non-generic form controller base to a concrete view type TView. Sealed overrides of
 * the hooks typed as FormViewBase cast their argument and forward to typed virtual or abstract
 * counterparts, so subclasses deal only with TView. The Try methods delegate to the base lookups
 * and report false when the view is missing or of another type.
 */
namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
    using System.Windows.Forms;

    using Vellalor.digiTICKET.Controls.Mvc.Views;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;

    public abstract class FormControllerBase<TView>
        : FormControllerBase, IVisualController<TView>
        where TView : FormViewBase
    {

        #region Constructors and Destructors

        protected FormControllerBase()
        {
        }

        protected FormControllerBase([NotNull] IController parent)
            : base(parent)
        {
        }

        #endregion

        #region Methods

        protected abstract bool TryCreateView(ViewContext context, out TView result);

        public bool TryGetExistingView(out TView result)
        {
            Control view;
            // The as cast turns a view of another FormViewBase subtype into null, so the method
            // returns false instead of throwing.
            result = !TryGetExistingView(out view) ? default(TView) : (view as TView);
            return result != null;
        }

        public bool TryGetOrCreateView(ViewContext context, out TView result)
        {
            Control view;
            result = !TryGetOrCreateView(context, out view) ? default(TView) : (view as TView);
            return result != null;
        }

        protected sealed override void ApplyArgsToView(FormViewBase view, object[] args)
        {
            // A direct cast, so a view that is not a TView throws InvalidCastException here
            // instead of being skipped.
            ApplyArgsToView(((TView)(view)), args);
        }

        protected virtual void ApplyArgsToView(TView view, object[] args)
        {
            base.ApplyArgsToView(view, args);
        }

        protected virtual void DestroyView([NotNull] TView value)
        {
            if (value == null) {
                throw new System.ArgumentNullException("value");
            }
            base.DestroyView(value);
        }

        protected sealed override void DestroyView(FormViewBase value)
        {
            DestroyView(((TView)(value)));
        }

        protected sealed override bool TryCreateView(ViewContext context, out FormViewBase result)
        {
            TView view;
            // When the typed factory returns false, result becomes null and the method returns
            // false even if view was assigned.
            result = !TryCreateView(context, out view) ? null : view;
            return result != null;
        }

        #endregion

    }

}
