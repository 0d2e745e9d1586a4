/*
 * Exports a set of database objects of type T. TransformThen asks the subclass for an ExportInfo,
 * checks it, and, when the originating exporter is a proxy, lets a command choose the real
 * exporter. Each automatic exporter then runs in turn from a queue, and the main export runs last,
 * each step through ExportInfoProcessorX. A false result at any step stops the chain and reports
 * false. Exceptions raised inside callbacks go to onFailure, but checks in ValidateExportInfoThen
 * throw directly to the caller.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Transformers;
using Vellalor.digiTICKET.Exporting.Exporters;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

#endregion

namespace Vellalor.digiTICKET.Exporting.Exporters
{
	public abstract class ObjectExporterX<T> : FlexibleTransformerBase<IApplicationCredentials, IExporter, IEnumerable<T>, TemplateParts?, bool> where T : IDatabaseObject
	{
		/// <summary>
		/// This command and GenerateReportCommand are copied into the processor delegates for every
		/// export in the chain.
		/// </summary>
		public ICommand DownloadExportFileCommand { get; set; }

		public ICommand GenerateReportCommand { get; set; }

		/// <summary>
		/// Needed only when the originating exporter is a proxy. If it is null or cannot execute in
		/// that case, an exception is thrown.
		/// </summary>
		public ICommand SelectExporterCommand { get; set; }

		#region Overrides of FlexibleTransformerBase

		protected override void TransformThen([NotNull] IApplicationCredentials credentials, IExporter exporter, IEnumerable<T> value, TemplateParts? templateParts, Action<bool> onSuccess, Action<Exception> onFailure)
		{
			GetExportInfoThen(
				credentials,
				exporter,
				value,
				templateParts,
				exportInfo =>
				{
					var exportInfoProcessorDelegates = new ExportInfoProcessorDelegates { DownloadExportFileCommand = DownloadExportFileCommand, GenerateReportCommand = GenerateReportCommand };

					ValidateExportInfoThen(exportInfo, SelectExporterCommand, exportInfoProcessorDelegates, onSuccess, onFailure);
				}, onFailure);
		}

		#endregion

		private static void ExportThen(ExportInfo<T> exportInfo, ExportInfoProcessorDelegates exportInfoProcessorDelegates, Action<bool> onSuccess, Action<Exception> onFailure)
		{
			// When the two exporters differ, their automatic exporters are merged, repeats are
			// dropped, and the result is ordered by SortOrder with null counted as 0. For example,
			// A(2) and B(null) from one and B and C(1) from the other give B, C, A.
			var automaticExporters = new Queue<IExporter>(exportInfo.OriginatingExporter != exportInfo.ExportingExporter ? ExportManager.GetAutomaticExporters(exportInfo.OriginatingExporter).Concat(ExportManager.GetAutomaticExporters(exportInfo.ExportingExporter)).Distinct().OrderBy(x => x.SortOrder.GetValueOrDefault()) : ExportManager.GetAutomaticExporters(exportInfo.OriginatingExporter).Distinct().OrderBy(x => x.SortOrder.GetValueOrDefault()));

			ProcessAutoExportsThen(
				exportInfo,
				exportInfoProcessorDelegates,
				automaticExporters,
				success =>
				{
					// The main export runs only after every automatic export has succeeded.
					if (success)
					{
						ProcessSingleExportThen(
							exportInfo,
							exportInfoProcessorDelegates,
							onSuccess,
							onFailure);
					}
					else
					{
						onSuccess.Invoke(false);
					}
				},
				onFailure);
		}

		private static void ProcessAutoExportsThen(ExportInfo<T> exportInfo, ExportInfoProcessorDelegates exportInfoProcessorDelegates, Queue<IExporter> automaticExporters, Action<bool> onSuccess, Action<Exception> onFailure)
		{
			// Each call takes one exporter and continues in the completion callback. Because the
			// queue is shared across calls, an empty queue, including one that started empty, ends
			// the chain with true.
			if (automaticExporters.Count > 0)
			{
				// A copy aimed at the dequeued exporter is built, so the original ExportInfo stays
				// unchanged for the main export.
				var newExportInfo = new ExportInfo<T>(exportInfo, automaticExporters.Dequeue());

				ProcessSingleExportThen(
					newExportInfo,
					exportInfoProcessorDelegates,
					success =>
					{
						if (success)
						{
							ProcessAutoExportsThen(
								exportInfo,
								exportInfoProcessorDelegates,
								automaticExporters,
								onSuccess,
								onFailure);
						}
						else
						{
							onSuccess.Invoke(false);
						}
					},
					onFailure);
			}
			else
			{
				onSuccess.Invoke(true);
			}
		}

		private static void ProcessSingleExportThen(ExportInfo<T> exportInfo, ExportInfoProcessorDelegates exportInfoProcessorDelegates, Action<bool> onSuccess, Action<Exception> onFailure)
		{
			new ExportInfoProcessorX<T>().TransformThen(exportInfo, exportInfoProcessorDelegates, (WaitHandle)null, onSuccess, onFailure);
		}

		private static void SelectExporterThen(ExportInfo<T> exportInfo, ICommand selectExporterCommand, Action<IExporter> onSuccess, Action onCancel, Action<Exception> onFailure)
		{
			// The command receives the ExportInfo as its only argument. A null exporter result is
			// treated as the user cancelling.
			new AsyncStatusMonitorHelper<IExporter>().ProcessThen(selectExporterCommand, new Object[] { exportInfo }, exporter =>
			{
				if (exporter != null)
				{
					onSuccess.Invoke(exporter);
				}
				else
				{
					onCancel.Invoke();
				}
			}, onFailure);
		}

		private static void ValidateExportInfoThen([NotNull] ExportInfo<T> exportInfo, ICommand selectExporterCommand, ExportInfoProcessorDelegates exportInfoProcessorDelegates, Action<bool> onSuccess, Action<Exception> onFailure)
		{
			if (exportInfo == null)
			{
				throw new ArgumentNullException("exportInfo");
			}

			// An empty selection throws at once, before any callback runs.
			if (!exportInfo.SelectedItems.Any())
			{
				throw new ValidationException(String.Format(CultureInfo.InvariantCulture, "No {0}'s selected to export", typeof(T).Name));
			}

			var onActualSuccess = new Action<bool>(success =>
			{
				onSuccess.Invoke(success);
			});

			if (ExportManager.IsProxyExporter(exportInfo.OriginatingExporter))
			{
				if (selectExporterCommand == null)
				{
					throw new InvalidOperationException("Cannot select exporter command not specified");
				}

				if (!selectExporterCommand.CanExecute(exportInfo))
				{
					throw new InvalidOperationException("Cannot select exporter cannot execute command");
				}

				SelectExporterThen(
					exportInfo,
					selectExporterCommand,
					exporter =>
					{
						// The choice is stored before ExportThen, so its automatic exporters join
						// the queue and it becomes the target of the main export.
						exportInfo.ExportingExporter = exporter;

						ExportThen(exportInfo, exportInfoProcessorDelegates, onActualSuccess, onFailure);
					},
				() =>
					{
						// Cancelling the selection ends the export with false rather than an
						// exception.
						onSuccess.Invoke(false);
					},
					onFailure);
			}
			else
			{
				ExportThen(exportInfo, exportInfoProcessorDelegates, onActualSuccess, onFailure);
			}
		}

		#region Protected Methods

		/// <summary>
		/// Subclasses build the ExportInfo, including SelectedItems and OriginatingExporter, and
		/// pass it to onSuccess.
		/// </summary>
		protected abstract void GetExportInfoThen([NotNull] IApplicationCredentials credentials, IExporter exporter, IEnumerable<T> value, TemplateParts? templateParts, Action<ExportInfo<T>> onSuccess, Action<Exception> onFailure);

		#endregion
	}
}
