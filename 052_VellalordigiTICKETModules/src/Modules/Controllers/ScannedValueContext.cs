/*
 * Marks every input given to this value context as scanned, then hands it on to the base
 * ValueContext handling.
 */
using System;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Modules.Controllers
{
    public class ScannedValueContext : ValueContext
    {
        #region Public Methods and Operators

        public override void OnInputSet([NotNull] IInputInfo input)
        {
            // The NotNull annotation does not stop null at runtime, so null is rejected here.
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            // Set before the base call, so the input already reads as scanned when base handling
            // runs.
            input.IsScanned = true;
            base.OnInputSet(input);
        }

        #endregion
    }
}
