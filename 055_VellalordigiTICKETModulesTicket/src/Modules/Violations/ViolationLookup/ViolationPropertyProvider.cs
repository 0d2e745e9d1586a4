using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.ViolationLookup
{
    /// <summary>
    /// Gives each existing input a <see cref="ViolationProperty"/> panel holding a copy of its view.
    /// </summary>
    public class ViolationPropertyProvider : AssociatedItemProviderBase<IInputInfo, IViolationProperty>
    {
        protected override bool TryGetValue(IInputInfo value, out IViolationProperty result)
        {
            result = value != null && value.Exists ? new ViolationProperty(value) : null;
            return result != null;
        }
    }
}
