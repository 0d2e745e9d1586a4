/*
 * Describes a dialog controller over a DialogBase view that has a header, can approve closing and
 * offers a generic invoke attempt.
 */
using Vellalor.digiTICKET.Controls.Mvc.Views;
using System;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
    public interface IDialogController
        : IVisualController<DialogBase>,
            Vellalor.digiTICKET.Controls.Mvc.IHeadered,
            Mvc.ICloseApprover
    {
        Boolean TryInvoke<TOut>(Object[] args, out TOut result);
    }
}
