/*
 * Abstract fingerprint capture view that adds nothing to MultiCaptureViewBase; its one constructor
 * passes the view context to the base, leaving capture behaviour to the base and subclasses.
 */
using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Modules.Modules.MultiCapture.Views;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Modules.FingerprintCapture.Views {
    public abstract class FingerprintCaptureView : MultiCaptureViewBase {
        #region Constructors

        public FingerprintCaptureView([NotNull] ViewContext context) : base(context){ }

        #endregion 
    }
}
