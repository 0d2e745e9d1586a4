/*
 * Runs one export step. It takes the auto-export payload bound to the DataToParse input and passes
 * its content, with ExportFilePath, to TellefenInterface.InsertDataFromXml. It then publishes the
 * returned processed-id list as ProcessedData. An Exception returned by the interface is logged,
 * not thrown, and the id count is still logged and the list still published.
 */
using Vellalor.Activity.Common.digiTICKET.Activities.Exporting.Types;
using Vellalor.Activity.Instantiables;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.Activity.Exporting.TELLEFEN
{
    public class ProcessTellefen: Instantiables.Activity
    {
		#region INPUT_VALUES
		private const string INPUT_DATA_TO_PROCESS = "DataToParse";
		#endregion

		#region OUTPUT_VALUES
		private const string OUPUT_PROCESSED_DATA = "ProcessedData";
        #endregion

        #region PROPERTIES
        /// <summary>
        /// File path handed to TellefenInterface along with the data; it is set on the activity.
        /// </summary>
        public string ExportFilePath { get; set; }
        #endregion

        protected override void OnInvoke()
        {
            try
            {
				KeyValuePair<string, AutoExportDataLite> keyValuePair;
				// A missing input or a null payload skips the whole step, so ProcessedData is not
				// set at all.
				if (this.TryGetSourceValue(INPUT_DATA_TO_PROCESS, out keyValuePair))
				{
					AutoExportDataLite autoExportData = keyValuePair.Value;
					if (autoExportData != null)
					{
                        TellefenInterface tellefenInterface = new TellefenInterface(this);
                        Exception exception;
                        List<int> processedIds;
                        // The content is copied to an array before the call; processedIds is
                        // filled by the interface through the out parameter.
                        exception = tellefenInterface.InsertDataFromXml(autoExportData.Content.ToArray(), this.ExportFilePath, out processedIds);
                        if (exception != null)
                        {
                            this.ParentSequence.LogError(exception, "TELLEFENInterface returned exception");
                        }
                        //Logging to see how many tickets are being returned from TELLEFEN Interface
                        this.ParentSequence.LogInfo(string.Format("Number of tickets returned by TELLEFENInterface - {0}", processedIds.Count));
                        this.SetTargetValue(OUPUT_PROCESSED_DATA, processedIds);
                    }
				}
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
