/*
 * Kinds of exporter. The members are unnumbered, so None is zero and the default.
 */
namespace Vellalor.digiTICKET.Data.DataFramework {
	public enum ExporterType {
		None,
		Download,
		Automatic,
		Proxy,
	}
}
