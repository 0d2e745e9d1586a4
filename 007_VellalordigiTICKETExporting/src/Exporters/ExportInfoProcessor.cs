/*
 * Runs one export for a set of database objects and reports the outcome only through the
 * ExportCompleted event. Export stores the ExportInfo, then picks a path by the exporter's
 * transform type. Xml and Pdf go to ExportToFile and Report goes to ExportToReport, while None and
 * unknown types fail. A file export requests export data and either passes the deserialized item
 * to DownloadExportFileCommand or marks the items at once. A successful download then marks them
 * too. Marking calls the info's delegate and then saves all items, and the save callback raises
 * ExportCompleted with true.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Transformers;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Exporting.Exporters
{
    internal class ExportInfoProcessor<T> where T : IDatabaseObject
    {
        public ICommand DownloadExportFileCommand { get; set; }
        public ICommand GenerateReportCommand { get; set; }
        public event EventHandler<ResultEventArgs<bool>> ExportCompleted;

        /// <summary>
        /// Export sets this before anything else. Exporter, ExporterType and MarkObjectsAsExported
        /// all read it, so they depend on Export having run first.
        /// </summary>
        private ExportInfo<T> _ExportInfo;

        //
        // Methods
        //

        private void CreateExportData(ExportInfo<T> exportInfo)
        {
            // The reader lambda runs once the data layer returns export data. A failure of the
            // request itself goes to the last lambda and ends the export with false.
            DataAccess.Utilities.Exporting.CreateExportDataThen<T>(exportInfo.Credentials, Exporter.ExporterId, exportInfo.ActualExportItems, null, (reader) =>
            {
                Exception error = null;
                var success = false;

                try
                {
                    switch (ExporterType)
                    {
                        case ExporterType.Download:
                            // Deserialized with no extra known types.
                            OnDownloadDataInfo(exportInfo, Serialization.Deserialize<IDataInfo>(reader, new Type[0]));
                            success = true;
                            break;
                        case ExporterType.None:
                            MarkObjectsAsExported(exportInfo);
                            success = true;
                            break;
                        case ExporterType.Proxy:
                            // Proxy exporters cannot produce export data here.
                            error = new InvalidOperationException(string.Format("Invalid exporter type '{0}'", ExporterType));
                            break;
                        default:
                            error = new ArgumentOutOfRangeException();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    error = ex;
                    // A thrown exception and an error set by the switch are both reported below.
                }

                // Success is not reported from here. Download finishes in
                // OnOnDownloadDataInfoCompleted, and None finishes through the save callback, so
                // this lambda raises the event only on errors.
                if (error != null)
                    OnExportCompleted(success, error);
            }, error => OnExportCompleted(false, error));
        }

        public void Export(ExportInfo<T> exportInfo)
        {
            _ExportInfo = exportInfo;

            try
            {
                // This checks AllExportItems, not ActualExportItems. If items are selected but
                // none need export data, the export still goes ahead and only marks them.
                if (!exportInfo.AllExportItems.Any())
                    throw new InvalidOperationException("Nothing selected to export");

                switch (Exporter.TransformType.GetValueOrDefault())
                {
                    case Data.DataFramework.ExporterTransformTypes.None:
                        throw new InvalidOperationException("Cannot create export file for proxy");

                    case Data.DataFramework.ExporterTransformTypes.Xml:
                    case Data.DataFramework.ExporterTransformTypes.Pdf:
                        ExportToFile(exportInfo);
                        break;

                    case Data.DataFramework.ExporterTransformTypes.Report:
                        ExportToReport(exportInfo);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception error)
            {
                // Errors from the checks and from any synchronous step become a failed
                // ExportCompleted instead of reaching the caller.
                OnExportCompleted(false, error);
            }
        }

        private void ExportToFile(ExportInfo<T> exportInfo)
        {
            // When no items need export data, the file step is skipped, but the items are still
            // marked and saved.
            if (exportInfo.ActualExportItems.Any())
                CreateExportData(exportInfo);
            else
                MarkObjectsAsExported(exportInfo);
        }

        private void ExportToReport(ExportInfo<T> exportInfo)
        {
            // Unlike ExportToFile, marking here always follows, right after the report command has
            // run.
            if (exportInfo.ActualExportItems.Any())
                OnGenerateReport(exportInfo);
            MarkObjectsAsExported(exportInfo);
        }

        private void MarkObjectsAsExported(ExportInfo<T> exportInfo)
        {
            try
            {
                // The delegate is taken from _ExportInfo, while the exporter and items come from
                // the argument.
                _ExportInfo.MarkItemAsExportedDelegate(exportInfo.ExportingExporter, exportInfo.AllExportItems);
                // Saving is asynchronous, so ExportCompleted is raised from its callbacks, not
                // from this method.
                SaveExportItemsAndItemsUpdates(exportInfo);
            }
            catch (Exception error)
            {
                OnExportCompleted(false, error);
            }
        }

        private void OnDownloadDataInfo(ExportInfo<T> exportInfo, IDataInfo dataInfo)
        {
            // CanExecute gets the same three-slot array as Execute, with null in the slot where
            // the monitor will go.
            if (DownloadExportFileCommand != null && DownloadExportFileCommand.CanExecute(new object[] { exportInfo, dataInfo, null }))
            {
                // The monitor carries the ExportInfo so the completion handler can mark the right
                // items.
                var asyncStatusMonitor = new AsyncStatusMonitor { AsyncState = exportInfo };
                asyncStatusMonitor.ProcessCompleted += OnOnDownloadDataInfoCompleted;
                DownloadExportFileCommand.Execute(new object[] { exportInfo, dataInfo, asyncStatusMonitor });
            }
            else
                throw new InvalidOperationException("Unable to download");
        }

        protected void OnExportCompleted(bool success, Exception error)
        {
            // The handler is copied first so an unsubscribe between the null check and the call
            // cannot leave a null delegate.
            var exportCompletedHandler = ExportCompleted;
            if (exportCompletedHandler != null)
                exportCompletedHandler(this, new ResultEventArgs<bool>(success, error));
        }

        private void OnGenerateReport(ExportInfo<T> exportInfo)
        {
            if (GenerateReportCommand != null && GenerateReportCommand.CanExecute(exportInfo))
                GenerateReportCommand.Execute(exportInfo);
            else
                throw new InvalidOperationException("Cannot generate report");
        }

        private void OnOnDownloadDataInfoCompleted(object sender, ResultEventArgs<bool> e)
        {
            var asyncStatusMonitor = (AsyncStatusMonitor)sender;
            var downloadCanceled = false;
            // Outcomes: no error with Result true marks the items; no error with Result false is
            // reported as (false, null); an error is reported as (false, error).
            Exception error = ((ExceptionEventArgs)e).Error;
            if (error == null)
            {
                if (e.Result)
                    try
                    {
                        var exportInfo = (ExportInfo<T>)asyncStatusMonitor.AsyncState;
                        MarkObjectsAsExported(exportInfo);
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                else
                    downloadCanceled = true;
            }
            // A successful download raises nothing here; ExportCompleted(true) comes later from
            // the save callback.
            if (error != null || downloadCanceled)
                OnExportCompleted(false, error);
        }

        private void SaveExportItemsAndItemsUpdates(ExportInfo<T> exportInfo)
        {
            // All items are saved, not only the ones that produced export data.
            DataAccess.SaveThen<T>(exportInfo.Credentials, exportInfo.AllExportItems, null, () => OnExportCompleted(true, null), error => OnExportCompleted(false, error));
        }

        //
        // Properties
        //

        private IExporter Exporter
        {
            get
            {
                return _ExportInfo.ExportingExporter;
            }
        }

        private ExporterType ExporterType
        {
            get
            {
                // A null Type falls back to default(ExporterType).
                return Exporter.Type.GetValueOrDefault();
            }
        }
    }
}
