/*
 * Fetches one ticket by citation number from a web API and passes the response body on as a stream
 * under SingleTicketIncident, the input that ConvertTicketToTicketId reads. OnInvoke builds the
 * request URI from the job's customer environment and checks the configured version and user id.
 * GetTicketFromWebApi then sends a blocking GET using the sequence's credentials. If the status is
 * not a success, the output stays unset and the activity does not fail.
 */
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Vellalor.Activity.Instantiables;
using Vellalor.Activity.Utils;
using U = System;
using V = System;
using IO = System.IO;
namespace Vellalor.Activity.Exporting.FAST.VelriRix.Activities
{
    public class GetTicketByCitationNumber : Instantiables.Activity
    {
        /// <summary>
        /// Placeholders are filled by position in GetTicketFromWebApi. The path is relative, so it
        /// resolves against the client built by WebApiClientFactory.
        /// </summary>
        private const string API_QUERY_STRING_FORMAT = @"api/Ticket?requesturi={0}&requestversion={1}&requestuserId={2}&citationNumber={3}&isRawCitationNumber={4}&ticketTypeKey={5}";
        private const string DEFAULT_REQUEST_URI_FORMAT = @"https://tickets.example/{0}_{1}/Request.ashx";
        private const string DEFAULT_REQUEST_URI_LIVE_FORMAT = @"https://tickets.example/{0}/Request.ashx";
        private const string INPUT_CITATION_NUMBER = @"CitationNumber";
        private const string OUTPUT_SINGLE_TICKET_INCIDENT = @"SingleTicketIncident";

        public bool IsRawCitationNumber { get; set; }

        public string RequestUriFormat { get; set; }

        public string RequestUriLiveFormat { get; set; }

        public int RequestUserId { get; set; }

        public string RequestVersion { get; set; }

        public string TicketTypeKey { get; set; }

        /// <summary>
        /// RequestVersion starts unset, so it must be configured or OnInvoke throws an
        /// ArgumentException.
        /// </summary>
        public GetTicketByCitationNumber()
        {
            RequestUriFormat = DEFAULT_REQUEST_URI_FORMAT;
            RequestUriLiveFormat = DEFAULT_REQUEST_URI_LIVE_FORMAT;
        }

        private IO::Stream GetTicketFromWebApi(U::Uri uri, V::Version version, int userId, string citationNumber, bool isRawCitationNumber, string ticketTypeKey)
        {
            IO::Stream result = null;

            using (HttpClient client = WebApiClientFactory.Create(ParentSequence.Credentials))
            {
                // Only the citation number is escaped, so AB 12/3 becomes AB%2012%2F3. The bool is
                // written as True or False.
                string apiQueryString = string.Format(API_QUERY_STRING_FORMAT,
                    uri,
                    version,
                    userId,
                    U::Uri.EscapeDataString(citationNumber),
                    isRawCitationNumber,
                    ticketTypeKey);

                Task<HttpResponseMessage> getHttpResponseMessageTask = client.GetAsync(apiQueryString);
                getHttpResponseMessageTask.Wait();

                HttpResponseMessage httpResponseMessage = getHttpResponseMessageTask.Result;

                // A non-success status returns null, and OnInvoke then skips setting the output.
                if (httpResponseMessage.IsSuccessStatusCode)
                {
                    Task<IO::Stream> sreadTask = httpResponseMessage.Content.ReadAsStreamAsync();
                    sreadTask.Wait();

                    result = sreadTask.Result;
                }
            }

            return result;
        }

        protected override void OnInvoke()
        {
            if (string.IsNullOrEmpty(RequestUriFormat))
            {
                throw new System.InvalidOperationException("RequestUriFormat not defined");
            }

            string finalFormatUri;

            // The environment is compared case-insensitively, so live or Live also select the live
            // format.
            if (ParentSequence.ParentJob.CustomerEnvironment.Environment.Equals("LIVE", System.StringComparison.OrdinalIgnoreCase))
            {
                finalFormatUri = string.Format(RequestUriLiveFormat,
                    ParentSequence.ParentJob.CustomerEnvironment.Name);
            }
            else
            {
                finalFormatUri = string.Format(RequestUriFormat,
                    ParentSequence.ParentJob.CustomerEnvironment.Name,
                    ParentSequence.ParentJob.CustomerEnvironment.Environment);
            }

            U::Uri requestUri;

            if (!U::Uri.TryCreate(finalFormatUri, U::UriKind.RelativeOrAbsolute, out requestUri))
            {
                throw new System.InvalidOperationException($"{finalFormatUri} not a valid URI");
            }

            V::Version version;

            // Version.TryParse needs at least a major and a minor part, so 1.2 passes but 1 is
            // rejected.
            if (string.IsNullOrEmpty(RequestVersion) || !V::Version.TryParse(RequestVersion, out version))
            {
                throw new System.ArgumentException(nameof(RequestVersion));
            }

            // Zero is accepted; only negative ids are rejected.
            if (RequestUserId < 0)
            {
                throw new System.ArgumentException(nameof(RequestUserId));
            }

            string citationNumber;

            if (this.TryGetSourceValue(INPUT_CITATION_NUMBER, out citationNumber))
            {
                IO::Stream ticket = GetTicketFromWebApi(requestUri, version, RequestUserId, citationNumber, IsRawCitationNumber, TicketTypeKey);

                if (ticket != null)
                {
                    this.SetTargetValue(OUTPUT_SINGLE_TICKET_INCIDENT, ticket);
                }
            }
            else
            {
                // A missing citation number is logged instead of thrown, so the sequence goes on
                // without this output.
                ParentSequence.LogError(new System.ArgumentException(@"Citation Number Not Defined"));
            }
        }
    }
}
