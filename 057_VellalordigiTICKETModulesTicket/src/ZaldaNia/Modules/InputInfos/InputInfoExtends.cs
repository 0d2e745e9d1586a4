using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.ZaldaNia.Modules.InputInfos
{
    /// <summary>Extension methods for <see cref="IInputInfo"/>.</summary>
    internal static class InputInfoExtends
    {
        /// <summary>Sets the default value (text, as in the page XML) of the input's element, when it exists.</summary>
        public static void SetDefaultValue([NotNull] this IInputInfo info, [CanBeNull] string value)
        {
            if (info.Exists)
                info.Input.DefaultValue = value;
        }
    }
}
