using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.TypeConverters
{
	/// <summary>
	/// An incident number of three parts joined through a format string with three arguments.
	/// </summary>
	public class ThreePartIncidentNumberConverter : TwoPartIncidentNumberConverter
	{
		public ThreePartIncidentNumberConverter([NotNull] IInputElement context, int partIndex, [NotNull] string format, bool pad)
			: base(context, partIndex, format, pad)
		{
		}
	}
}
