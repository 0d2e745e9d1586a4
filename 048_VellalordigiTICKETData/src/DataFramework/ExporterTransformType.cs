/*
 * Output kinds for an exporter transform: Na, Xml, Pdf or Report.
 */
namespace Vellalor.digiTICKET.Data.DataFramework {
    public enum ExporterTransformType {
        Na,
        Xml,
        Pdf,
        Report
    }
}
