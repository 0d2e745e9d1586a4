using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;

namespace Vellalor.digiTICKET.Exporting
{
	public static partial class ExportManager
	{
		/// <summary>
		/// Every active exporter, as loaded by the exporter cache; read once and kept, like the
		/// other exporter sets.
		/// </summary>
		public static IExporter[] Exporters
		{
			get { return _Exporters ?? (_Exporters = ExporterCache.Default.ToArray()); }
		}
	}
}
