/*
 * Mask handler that applies its mask unchanged and never reports validation errors.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.UserInterface.Layouts.Views.Utils
{
    internal class DefaultMaskHandler : MaskHandlerBase
    {
        public override string AppliedMask
        {
            get
            {
                return this.Mask;
            }
        }

        public DefaultMaskHandler(string mask) : base(mask)
        {
        }

        protected override bool TryGetValidationErrors(string value, out IEnumerable<ValidationResult> result)
        {
            // Returning false with a null result means no validation errors are produced, whatever
            // the value.
            result = null;
            return false;
        }
    }
}
