/*
 * A dialog controller typed to a single view class. Its sealed overrides of the untyped base hooks
 * cast the DialogBase to TView and forward to typed virtual methods, which subclasses override
 * instead.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Synchronization;
using Vellalor.digiTICKET.Utilities.Threading;
using Vellalor.digiTICKET.Controls.Mvc.Views;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
  public abstract class DialogController<TView> : DialogController
    where TView : DialogBase
  {
    protected abstract TView ViewCreate();

    protected DialogController() { }

    protected DialogController([NotNull]object parent)
      : base(parent) { }

    public virtual TView View
    {
      get { return (TView)base.View; }
    }

    protected sealed override void ApplyArgsToView(DialogBase view, Object[] args)
    {
      this.ApplyArgsToView((TView)view, args);
    }

    protected virtual void ApplyArgsToView(TView view, Object[] args)
    {
      base.ApplyArgsToView(view, args);
    }

    protected virtual void ViewDestroy(TView value)
    {
      // Calls the base class's own implementation, not the sealed override below, which would loop
      // back here.
      base.ViewDialogDestroy(value);
    }

    protected sealed override DialogBase ViewDialogCreate()
    {
      return (DialogBase)ViewCreate();
    }

    protected sealed override void ViewDialogDestroy(DialogBase value)
    {
      ViewDestroy((TView)value);
    }
  }
}
