/*
 * Updates the status of an auto-export that is identified by a string key. The exporter and key
 * are checked first, then the key is parsed into ids and passed to
 * TicketExporter.UpdateAutoExportStatusThen. Any completed update reports true, and errors reach
 * the caller only through onFailure.
 */
#region Using Directives

using System;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Exporting.Exporters;
using Vellalor.digiTICKET.Transformers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

#endregion

namespace Vellalor.digiTICKET.Exporting.AutoExport
{
	public class UpdateAutoExportStatus : FlexibleTransformerWithProviderBase<IApplicationUserCredentials, IExporter, string, bool>, INamed
	{
		/// <summary>
		/// Returned by Name.
		/// </summary>
		internal const string NAME = "UpdateAutoExportStatus";

		#region Overrides of FlexibleTransformerWithProviderBase<IApplicationUserCredentials,IExporter,string,bool>

		protected override void TransformThen([NotNull] IApplicationUserCredentials credentials, IExporter exporter, string autoExportKey, Action<bool> onSuccess, Action<Exception> onFailure)
		{
			if (exporter == null)
			{
				throw new ArgumentNullException("exporter");
			}

			if (autoExportKey == null)
			{
				throw new ArgumentNullException("autoExportKey");
			}

			var ids = CreateAutoExportData.ParseAutoExportInfoKey(autoExportKey);

			// The fourth argument is passed as null. The completion callback ignores what the
			// update did and always reports true.
			new TicketExporter().UpdateAutoExportStatusThen(
				credentials,
				exporter,
				ids,
				null,
				() =>
				{
					onSuccess.Invoke(true);
				}, onFailure);
		}

		#endregion

		#region Implementation of INamed

		public string Name
		{
			get { return NAME; }
		}

		#endregion
	}
}
