/*
 * Holds one shared ExtensibleStore of ExportEndPoint objects. It is created once in a static field
 * and reached through Default.
 */
#region Using Directives

using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;

#endregion

namespace Vellalor.digiTICKET.Exporting.EndPoints
{
	public class ExportEndPointStore : ExtensibleStore<ExportEndPoint>
	{
		public static ExportEndPointStore Default
		{
			get { return _Default; }
		}

		#region Fields

		private static ExportEndPointStore _Default = new ExportEndPointStore();

		#endregion
	}
}
