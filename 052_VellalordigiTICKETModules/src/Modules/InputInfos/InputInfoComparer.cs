/*
 * Orders input infos so existing ones come first, sorted by their input elements through
 * InputElementComparer. Non-existing ones follow, and nulls come last.
 */
namespace Vellalor.digiTICKET.Modules.Modules.InputInfos
{
    using System;
    using System.Collections.Generic;
    using Vellalor.digiTICKET.Modules.Modules.InputElements;
    using Vellalor.digiTICKET.Utilities;

    public class InputInfoComparer
        : IComparer<IInputInfo>
    {
        private readonly IComparer<IInputElement> _InputElementComparer = new InputElementComparer();

        public Int32 Compare(IInputInfo x, IInputInfo y)
        {
            Int32 result;
            if (ReferenceEquals(x, y))
            {
                result = 0;
            }
            else if (y == null)
            {
                result = -1;
            }
            else if (x == null)
            {
                result = 1;
            }
            else if (!x.Exists)
            {
                // Two infos that both do not exist compare equal, whatever their inputs.
                result = y.Exists ? 1 : 0;
            }
            else if (!y.Exists)
            {
                result = -1;
            }
            else
            {
                result = _InputElementComparer.Compare(x.Input, y.Input);
            }

            return result;
        }
    }
}
