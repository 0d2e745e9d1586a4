/*
 * Holds the download and report commands that ExportInfoProcessorX takes as its second transform
 * input.
 */
using System.Windows.Input;

namespace Vellalor.digiTICKET.Exporting.Exporters
{
    internal class ExportInfoProcessorDelegates
    {
        public ICommand DownloadExportFileCommand { get; set; }
        public ICommand GenerateReportCommand { get; set; }
    }
}
