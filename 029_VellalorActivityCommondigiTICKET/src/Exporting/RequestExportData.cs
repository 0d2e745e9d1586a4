/*
 * Asks a remote AutoExport web API for a batch of tickets to export and passes the result to later
 * activities in the sequence. The request base URI is built from the job's customer environment,
 * the configured properties are checked, and optional filters are read from source values before
 * one blocking GET is sent. A reply with content is stored as two outputs: the whole result keyed
 * by its XmlKey, and the decoded bytes. An empty or failed reply logs a message and routes the
 * sequence to NoTicketsToExportSequenceId instead. The stored pair has the same shape that
 * UpdateExportStatus reads back in its AutoExportData case.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Web.Script.Serialization;
using Vellalor.Activity.Common.digiTICKET.Activities.Exporting.Types;
using Vellalor.Activity.Instantiables;
using Vellalor.Activity.Security;
using Vellalor.Activity.Utils;

namespace Vellalor.Activity.Common.digiTICKET.Activities.Exporting
{
  public class RequestExportData : Instantiables.Activity
  {
    #region Private  Const

    private const string INPUT_BECAME_CITATION_NUMBERS_TO_EXCLUDE = "CitationNumbersToExclude";
    private const string INPUT_BECAME_ELIGIBLE_FROM = "BecameEligibleFrom";
    private const string INPUT_BECAME_ELIGIBLE_TO = "BecameEligibleTo";
    private const string INPUT_INCLUDE_PREVIOUSLY_EXPORTED = "IncludePreviouslyExported";
    private const string INPUT_IS_CITATION_NUMBERS_TO_EXCLUDE_RAW = "IsCitationNumbersToExcludeRaw";
    private const string OUPUT_DATA_INFO = "DataInfo";

    private const string OUPUT_EXPORT_DATA = "ExportData";

    private const string DEFAULT_REQUEST_URI_FORMAT = "https://portal.example/{0}_{1}/Request.ashx";
    /// <summary>
    /// Used when the environment is LIVE, with only the name filled in.
    /// </summary>
    private const string DEFAULT_REQUEST_URI_LIVE_FORMAT = "https://portal.example/{0}/Request.ashx";
    /// <summary>
    /// Positions {0} to {9} are filled in the argument order used in GetAutoExportDataViaWebApi.
    /// </summary>
    private const string API_QUERY_STRING_FORMAT =
      @"api/AutoExport/?requesturi={0}&requestversion={1}&requestuserid={2}&exporterName={3}&quantity={4}&becameEligibleFrom={5}&becameEligibleTo={6}&citationNumbersToExclude={7}&isCitationNumbersToExcludeRaw={8}&includePreviouslyExported={9}";

    #endregion

    #region Public Properties

    public string ExporterName { get; set; }
    /// <summary>
    /// Sequence step to jump to when the API returns nothing to export.
    /// </summary>
    public int NoTicketsToExportSequenceId { get; set; }
    /// <summary>
    /// Sent as the quantity parameter and must be at least 1.
    /// </summary>
    public int Quantity { get; set; }
    public string RequestUriFormat { get; set; }
    public string RequestUriLiveFormat { get; set; }
    /// <summary>
    /// Zero is accepted; only negative values are rejected.
    /// </summary>
    public int RequestUserId { get; set; }
    public string RequestVersion { get; set; }

    #endregion

    /// <summary>
    /// Sets the default URI formats, so configuration only has to override them.
    /// </summary>
    public RequestExportData()
    {
      RequestUriFormat = DEFAULT_REQUEST_URI_FORMAT;
      RequestUriLiveFormat = DEFAULT_REQUEST_URI_LIVE_FORMAT;
    }

    protected override void OnInvoke()
    {
        GetAutoExportData();
    }
    
    private void AddToRepository(string repositoryKey, object autoExportData)
    {
      this.SetTargetValue(repositoryKey, autoExportData);
    }
    /// <summary>
    /// The checks run in order and stop at the first failure with an InvalidOperationException,
    /// before any request is made.
    /// </summary>
    private void GetAutoExportData()
    {

      if (string.IsNullOrEmpty(RequestUriFormat))
      {
        throw new InvalidOperationException("RequestUriFormat not defined");
      }
      string requestUri;
      // The LIVE match ignores case, so "live" and "Live" also take the live format.
      if (ParentSequence.ParentJob.CustomerEnvironment.Environment.Equals("LIVE", StringComparison.OrdinalIgnoreCase))
      {
        requestUri = string.Format(RequestUriLiveFormat, ParentSequence.ParentJob.CustomerEnvironment.Name);
      }
      else
      {
        requestUri = string.Format(RequestUriFormat, ParentSequence.ParentJob.CustomerEnvironment.Name, ParentSequence.ParentJob.CustomerEnvironment.Environment);
      }
      
      Uri uri;
      // RelativeOrAbsolute also accepts relative strings, so only text that is neither form is
      // rejected.
      if (!Uri.TryCreate(requestUri, UriKind.RelativeOrAbsolute, out uri))
      {
        throw new InvalidOperationException(string.Concat(requestUri, " not a valid URI"));
      }

      if (string.IsNullOrEmpty(RequestVersion))
      {
        throw new InvalidOperationException("RequestVersion not defined");
      }
      Version version;
      // Version.TryParse needs two to four numeric parts, so "1" alone fails while "1.0" passes.
      if (!Version.TryParse(RequestVersion, out version))
      {
        throw new InvalidOperationException("RequestVersion not a valid Version");
      }

      if (RequestUserId < 0)
      {
        throw new InvalidOperationException("RequestUserId not defined or out of range");
      }

      if (string.IsNullOrEmpty(ExporterName))
      {
        throw new InvalidOperationException("ExporterName not defined");
      }

      if (Quantity <= 0)
      {
        throw new InvalidOperationException("Quantity not defined or out of range");
      }
      //NOT Required BecameEligibleFrom
      //NOT Required BecameEligibleTo
      //NOT Required CitationsNumbersToExclude
      //NOT Required IsCitationNumbersToExcludeRaw
      //NOT Required IncludePreviouslyExported

      DateTime? becameEligibleFrom;
      // The success flags of these reads are ignored because none of these inputs is required.
      this.TryGetSourceValue(INPUT_BECAME_ELIGIBLE_FROM, out becameEligibleFrom);
      DateTime? becameEligibleTo;
      this.TryGetSourceValue(INPUT_BECAME_ELIGIBLE_TO, out becameEligibleTo);
      string[] citationNumbersToExclude;
      this.TryGetSourceValue(INPUT_BECAME_CITATION_NUMBERS_TO_EXCLUDE, out citationNumbersToExclude);
      bool isCitationNumbersToExcludeRaw;
      this.TryGetSourceValue(INPUT_IS_CITATION_NUMBERS_TO_EXCLUDE_RAW, out isCitationNumbersToExcludeRaw);
      bool includePreviouslyExported;
      this.TryGetSourceValue(INPUT_INCLUDE_PREVIOUSLY_EXPORTED, out includePreviouslyExported);

        var autoExportData = GetAutoExportDataViaWebApi(uri, version, RequestUserId, ExporterName, Quantity, becameEligibleFrom, becameEligibleTo, citationNumbersToExclude, isCitationNumbersToExcludeRaw, includePreviouslyExported);

        // A null reply (which includes any non-success status) or a null Base64Content counts as
        // no tickets, as does content that decodes to zero bytes. Content is decoded here and
        // again below, because each read builds a new stream.
        if (autoExportData?.Base64Content == null || autoExportData.Content.Length < 1)
        {
            ParentSequence.LogInfo("No Tickets to Export");
            // Setting NextId sends the sequence to the configured step instead of carrying on with
            // the export.
            ParentSequence.NextId = NoTicketsToExportSequenceId;
            return;
        }
        else
        {
            // This pair, keyed by XmlKey, is the value that UpdateExportStatus reads from its
            // ExportedInfo input.
            var exportData = new KeyValuePair<string, AutoExportDataLite>(autoExportData.XmlKey, autoExportData);
            AddToRepository(OUPUT_EXPORT_DATA, exportData);
            // DataInfo receives the decoded bytes as a plain array.
            AddToRepository(OUPUT_DATA_INFO, exportData.Value.Content.ToArray());
            ParentSequence.LogInfo(
              string.Format("Tickets to Export: {0}", exportData.Key));
        }
    }
    /// <summary>
    /// Returns null when the status is not a success, and the caller treats that as no tickets.
    /// Request failures come out of Wait as an AggregateException.
    /// </summary>
    private AutoExportDataLite GetAutoExportDataViaWebApi(Uri uri, Version version, int userId,string exporterName, int quantity, DateTime? becameEligibleFrom, DateTime? becameEligibleTo, string[] citationNumbersToExclude, bool isCitationNumbersToExcludeRaw, bool includePreviouslExported)
    {
      AutoExportDataLite retVal = null;

      var citationNumbersToCsv = string.Empty;
      if (citationNumbersToExclude != null &&
        citationNumbersToExclude.Length > 0)
      {
        // Citation numbers are sent as one comma list: A1 and B2 become "A1,B2", which escaping
        // turns into "A1%2CB2".
        citationNumbersToCsv = string.Join(",", citationNumbersToExclude);
      }
      using (var client = WebApiClientFactory.Create(ParentSequence.Credentials))
      {
        // The base URI goes into the query unescaped. The dates use the invariant sortable
        // format, and a null date becomes an empty value.
        var requestUri =
          string.Format(API_QUERY_STRING_FORMAT,
            uri,
            version,
            userId,
            Uri.EscapeDataString(exporterName),
            quantity,
            Uri.EscapeDataString(becameEligibleFrom?.ToString("s", CultureInfo.InvariantCulture) ?? string.Empty),
            Uri.EscapeDataString(becameEligibleTo?.ToString("s", CultureInfo.InvariantCulture) ?? string.Empty),
            Uri.EscapeDataString(citationNumbersToCsv),
            isCitationNumbersToExcludeRaw,
            includePreviouslExported);
        // Wait blocks the activity until the response arrives.
        var t = client.GetAsync(requestUri);
        t.Wait();

        var response = t.Result;

        if (response.IsSuccessStatusCode)
        {
          var c = response.Content.ReadAsStringAsync();
          c.Wait();
          var serializer = new JavaScriptSerializer();
          // JavaScriptSerializer fills Base64Content, Name and XmlKey from the JSON properties of
          // the same names.
          retVal = serializer.Deserialize<AutoExportDataLite>(c.Result);
        }
      }

      return retVal;
    }
  }
}
