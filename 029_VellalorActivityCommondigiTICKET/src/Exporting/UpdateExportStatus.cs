/*
 * Tells the AutoExport web API that an export is done by posting a JSON payload that carries the
 * keys of the exported items. It builds and checks the base URI, version, user and exporter the
 * same way as RequestExportData. It then uses InputType to choose how to read the ExportedInfo
 * input and turns that input into one comma-separated key string. If a key results, the POST is
 * made, its boolean answer is written to UpdateSucceeded, and a false answer stops the activity
 * with an exception. If no key results, only a log line is written.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Script.Serialization;
using Vellalor.Activity.Common.digiTICKET.Activities.Exporting.Types;
using Vellalor.Activity.Definitions;
using Vellalor.Activity.Instantiables;
using Vellalor.Activity.Security;
using Vellalor.Activity.Utils;
using Vellalor.Activity.Utils.Encoding;

namespace Vellalor.Activity.Common.digiTICKET.Activities.Exporting
{
    public class UpdateExportStatus:Instantiables.Activity
    {
        #region Private Const
        
        /// <summary>
        /// The expected type depends on InputType: a key/export pair, a list of integers or a
        /// single string.
        /// </summary>
        private const string INPUT_EXPORTED_INFO = "ExportedInfo";

        private const string OUTPUT_UPDATE_SUCCEEDED = "UpdateSucceeded";

        private const string DEFAULT_REQUEST_URI_FORMAT = "https://portal.example/{0}_{1}/Request.ashx";
        private const string DEFAULT_REQUEST_URI_LIVE_FORMAT = "https://portal.example/{0}/Request.ashx";
        private const string API_QUERY_STRING_FORMAT = @"api/AutoExport";

        #endregion

        #region Public Properties

        /// <summary>
        /// May be preset by configuration. It is only overwritten when ExportedInfo is found, so a
        /// preset key is used when that input is absent.
        /// </summary>
        public string AutoExportRequestKey { get; set; }
        public string ExporterName { get; set; }
        /// <summary>
        /// Chooses how ExportedInfo is read; null or any unrecognised value is handled like
        /// AutoExportData.
        /// </summary>
        public string InputType { get; set; }
        public string RequestUriFormat { get; set; }
        public string RequestUriLiveFormat { get; set; }
        public int RequestUserId { get; set; }
        public string RequestVersion { get; set; }

        #endregion

        public UpdateExportStatus()
        {
            RequestUriFormat = DEFAULT_REQUEST_URI_FORMAT;
            RequestUriLiveFormat = DEFAULT_REQUEST_URI_LIVE_FORMAT;
        }


        protected override void OnInvoke()
        {
            UpdateAutoExportStatus();
        }
        private void UpdateAutoExportStatus()
        {

            if (string.IsNullOrEmpty(RequestUriFormat))
            {
                throw new InvalidOperationException("RequestUriFormat not defined");
            }
            string requestUri;
            if (ParentSequence.ParentJob.CustomerEnvironment.Environment.Equals("LIVE", StringComparison.OrdinalIgnoreCase))
            {
                requestUri = string.Format(RequestUriLiveFormat, ParentSequence.ParentJob.CustomerEnvironment.Name);
            }
            else
            {
                requestUri = string.Format(RequestUriFormat, ParentSequence.ParentJob.CustomerEnvironment.Name, ParentSequence.ParentJob.CustomerEnvironment.Environment);
            }

            Uri uri;
            if (!Uri.TryCreate(requestUri, UriKind.RelativeOrAbsolute, out uri))
            {
                throw new InvalidOperationException(string.Concat(requestUri, " not a valid URI"));
            }

            if (string.IsNullOrEmpty(RequestVersion))
            {
                throw new InvalidOperationException("RequestVersion not defined");
            }
            Version version;
            if (!Version.TryParse(RequestVersion, out version))
            {
                throw new InvalidOperationException("RequestVersion not a valid Version");
            }

            if (RequestUserId < 0)
            {
                throw new InvalidOperationException("RequestUserId not defined or out of range");
            }

            // Unlike RequestExportData, no Quantity check follows, because nothing here uses a
            // quantity.
            if (string.IsNullOrEmpty(ExporterName))
            {
                throw new InvalidOperationException("ExporterName not defined");
            }

            // Each branch sets the key only when TryGetSourceValue succeeds.
            switch (InputType)
            {
                case "AutoExportData":
                    KeyValuePair<string, AutoExportDataLite> exportData;
                    if (this.TryGetSourceValue(INPUT_EXPORTED_INFO, out exportData))
                    {
                        // Given a single string, string.Join returns XmlKey itself, so the key is
                        // the export's XmlKey unchanged.
                        AutoExportRequestKey = string.Join(",", exportData.Value.XmlKey);
                    }
                    break;
                case "List":
                    System.Collections.Generic.List<int> exportedList;
                    if (this.TryGetSourceValue(INPUT_EXPORTED_INFO, out exportedList))
                    {
                        // A list holding 12, 15 and 20 becomes "12,15,20".
                        AutoExportRequestKey = string.Join(",", exportedList);
                    }
                    break;
                case "SingleValue":
                    string exportedValue;
                    if (this.TryGetSourceValue(INPUT_EXPORTED_INFO, out exportedValue))
                    {
                        AutoExportRequestKey = exportedValue;
                    }
                    break;
                default:
                    KeyValuePair<string, AutoExportDataLite> defaultExportData;
                    if (this.TryGetSourceValue(INPUT_EXPORTED_INFO, out defaultExportData))
                    {
                        AutoExportRequestKey = string.Join(",", defaultExportData.Value.XmlKey);
                    }
                    break;
            }
            // A null or empty key means there is nothing to report, so no call is made and
            // UpdateSucceeded is left unset.
            if (!string.IsNullOrEmpty(AutoExportRequestKey))
            {
                var succeeded = UpdateExportStatusViaWebApi(ParentSequence.Credentials, uri, RequestVersion, RequestUserId, ExporterName, AutoExportRequestKey);
                // The result is stored before the check below, so later steps can see a false
                // value even though the activity then throws.
                this.TrySetTargetValue(OUTPUT_UPDATE_SUCCEEDED, succeeded);
                if (!succeeded)
                {
                    throw new InvalidOperationException();
                }
                ParentSequence.LogInfo("Update Successful: " + AutoExportRequestKey);

            }
            else
            {
                ParentSequence.LogInfo("No RequestKey Found");
            }
        }
        /// <summary>
        /// Returns false for a non-success status. Otherwise the body must parse as a boolean:
        /// "true" or "false" in any case, with surrounding whitespace trimmed. Any other text
        /// throws a FormatException.
        /// </summary>
        private static bool UpdateExportStatusViaWebApi(ExecutionCredentials credentials, Uri uri, string version, int userId, string exporterName, string autoExportRequestKey)
        {
            bool retVal = false;

            using (var client = WebApiClientFactory.Create(credentials))
            {
                // The member names of this anonymous type become the JSON property names. version
                // is the configured string, not the parsed Version.
                var payload = new { uri, version, userId, exporterName, autoExportRequestKey };
                var payloadStr = new JavaScriptSerializer().Serialize(payload);
                var payloadContent = new StringContent(payloadStr, VellalorEncoding.Default, "application/json");

                // The fixed path api/AutoExport is resolved against the client's base address; the
                // uri value travels in the body, not in the address.
                var requestUri = new Uri(client.BaseAddress, new Uri(API_QUERY_STRING_FORMAT, UriKind.Relative));

                // Wait blocks the activity, and request failures come out of it as an
                // AggregateException.
                var t = client.PostAsync(requestUri, payloadContent);
                t.Wait();

                var response = t.Result;
                if (response.IsSuccessStatusCode)
                {
                    var c = response.Content.ReadAsStringAsync();
                    c.Wait();
                    retVal = bool.Parse(c.Result);
                }
            }

            return retVal;
        }
    }
}
