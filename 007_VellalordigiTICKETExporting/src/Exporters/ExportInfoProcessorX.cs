/*
 * Runs an export as a callback-based transform. TransformThen checks the inputs and the needed
 * command up front, then runs a file or report export that ends in onSuccess or onFailure. A
 * shared exportCompleted callback either marks all items and saves them, or reports false without
 * saving. File exports request export data from the data layer. Download exporters pass the
 * deserialized item and the ExportInfo to the download command through AsyncStatusMonitorHelper,
 * while exporters of type None finish at once. Report exports run the report command
 * synchronously.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Transformers;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Exporting.Exporters
{
    internal class ExportInfoProcessorX<T> : FlexibleTransformerBase<ExportInfo<T>, ExportInfoProcessorDelegates, bool> where T : IDatabaseObject
    {
        //
        // Overrides
        //

        protected override void TransformThen([NotNull] ExportInfo<T> exportInfo, [NotNull] ExportInfoProcessorDelegates exportInfoProcessorDelegates, [NotNull] Action<bool> onSuccess, [NotNull] Action<Exception> onFailure)
        {
            if (exportInfo == null)
                throw new ArgumentNullException("exportInfo");
            if (exportInfoProcessorDelegates == null)
                throw new ArgumentNullException("exportInfoProcessorDelegates");
            if (onSuccess == null)
                throw new ArgumentNullException("onSuccess");
            if (onFailure == null)
                throw new ArgumentNullException("onFailure");

            // This and the checks below throw out of TransformThen; they are not passed to
            // onFailure.
            if (!exportInfo.AllExportItems.Any())
                throw new InvalidOperationException("Nothing selected to export");

            // Example: if a step reports false, onSuccess(false) is called and nothing is marked
            // or saved. If it reports true, every item in AllExportItems is marked, and
            // onSuccess(true) follows only after the save completes.
            Action<bool> exportCompleted = success =>
            {
                if (success)
                {
                    exportInfo.MarkItemAsExportedDelegate(exportInfo.ExportingExporter, exportInfo.AllExportItems);
                    DataAccess.SaveThen(exportInfo.Credentials, exportInfo.AllExportItems, null, () => onSuccess(true), onFailure);
                }
                else
                    onSuccess(false);
            };

            var transformType = exportInfo.ExportingExporter.TransformType.GetValueOrDefault();
            switch (transformType)
            {
                case Data.DataFramework.ExporterTransformTypes.None:
                    throw new InvalidOperationException("Cannot create export file for proxy");

                case Data.DataFramework.ExporterTransformTypes.Xml:
                case Data.DataFramework.ExporterTransformTypes.Pdf:
                    // Only download exporters need the command. Other types pass it along
                    // unchecked and never use it.
                    if (exportInfo.ExportingExporter.Type == ExporterType.Download)
                    {
                        if (exportInfoProcessorDelegates.DownloadExportFileCommand == null)
                        {
                            throw new InvalidOperationException("Cannot download export command not specified");
                        }

                        // CanExecute is checked with the ExportInfo alone. Execution later
                        // receives the array of ExportInfo, data item and monitor.
                        if (!exportInfoProcessorDelegates.DownloadExportFileCommand.CanExecute(exportInfo))
                        {
                            throw new InvalidOperationException("Cannot download export cannot execute command");
                        }
                    }

                    TransformToFileThen(exportInfo, exportInfoProcessorDelegates.DownloadExportFileCommand, exportCompleted, onFailure);
                    break;

                case Data.DataFramework.ExporterTransformTypes.Report:
                    if (exportInfoProcessorDelegates.GenerateReportCommand == null)
                    {
                        throw new InvalidOperationException("Cannot generate report command not specified");
                    }

                    if (!exportInfoProcessorDelegates.GenerateReportCommand.CanExecute(exportInfo))
                    {
                        throw new InvalidOperationException("Cannot generate report cannot execute command");
                    }

                    TransformToReportThen(exportInfo, exportInfoProcessorDelegates.GenerateReportCommand, exportCompleted, onFailure);
                    break;

                default:
                    throw new InvalidOperationException(string.Format("Invalid transform type '{0}'", transformType));
            }
        }

        //
        // Methods
        //

        private static void TransformToFileThen(ExportInfo<T> exportInfo, ICommand downloadExportFileCommand, Action<bool> onSuccess, Action<Exception> onFailure)
        {
            Action<System.IO.TextReader> responseProcessor = null;
            // A null Type is read as default(ExporterType).
            var exporterType = exportInfo.ExportingExporter.Type.GetValueOrDefault();
            switch (exporterType)
            {
                case ExporterType.Download:
                    // This runs once the export data arrives. The command's bool result goes to
                    // onSuccess through the helper, and its error goes to onFailure.
                    responseProcessor = reader =>
                                            {
                                                var dataInfo = Serialization.Deserialize<IDataInfo>(reader, new Type[0]);
                                                new AsyncStatusMonitorHelper().ProcessThen(downloadExportFileCommand, new object[] { exportInfo, dataInfo }, onSuccess, onFailure);
                                            };
                    break;
                case ExporterType.None:
                    // No download is needed, so the export counts as a success as soon as the data
                    // layer responds, and the reader is left unread.
                    responseProcessor = reader => onSuccess(true);
                    break;
                case ExporterType.Proxy:
                    // Proxy and unknown types throw before any data is requested.
                    throw new InvalidOperationException(string.Format("Invalid exporter type '{0}'", exporterType));
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // A failed request goes straight to onFailure. Exceptions thrown inside
            // responseProcessor are not caught in this method.
            DataAccess.Utilities.Exporting.CreateExportDataThen(exportInfo.Credentials, exportInfo.ExportingExporter.ExporterId, exportInfo.ActualExportItems, null, responseProcessor, onFailure);
        }

        private static void TransformToReportThen(ExportInfo<T> exportInfo, ICommand generateReportCommand, Action<bool> onSuccess, Action<Exception> onFailure)
        {
            try
            {
                // Execute is treated as finished when it returns, so success is reported at once.
                // An exception from onSuccess itself, such as one from marking items, also goes to
                // onFailure.
                generateReportCommand.Execute(exportInfo);
                onSuccess(true);
            }
            catch (Exception ex)
            {
                onFailure(ex);
            }
        }
    }
}
