/*
 * Posts a request body to a configured address and reports failures by email. OnInvoke validates
 * ClientAddress, parses HeaderCollection into name/value pairs, takes the body from the Body
 * property or the "Body" source, and sends the POST synchronously. Any transport exception or
 * non-2xx status appends a message to AllFailureMessages and calls SendEmail, which mails the
 * collected messages through a temporary NLog configuration. The failure then reaches the sequence
 * as an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using NLog;
using NLog.Config;
using NLog.Targets;
using NLog.Targets.Wrappers;
using Vellalor.Activity.Definitions;
using Vellalor.Activity.Instantiables;
using Vellalor.Activity.Security.Encryption;
using Vellalor.Activity.Utils;
using Vellalor.Activity.Utils.Encoding;

namespace Vellalor.Activity.Common.Activities
{
    public class RestApiPost : Instantiables.Activity
    {
        /// <summary>
        /// The default request timeout in milliseconds, applied through HttpClient.Timeout; when it
        /// expires the send fails with TaskCanceledException.
        /// </summary>
        private const Int32 DEFAULT_TIMEOUT = 10000;
        private const String INPUT_BODY = "Body";
        private const Char HEADER_KEY_VALUE_DELIMITER = ':';

        /// <summary>
        /// Headers are separated by line breaks, and with RemoveEmptyEntries neither CRLF pairs nor
        /// blank lines produce empty headers.
        /// </summary>
        private readonly Char[] HEADER_DELIMITERS = { '\r', '\n' };
        private readonly Char[] HEADER_KEY_VALUE_DELIMITERS = { HEADER_KEY_VALUE_DELIMITER };

        public String? ClientAddress { get; set; }
        public String? HeaderCollection { get; set; }
        public String? ContentType { get; set; }
        public String? Body { get; set; }
        public Int32 TimeoutMs { get; set; }
        public String? Office365UserName { get; set; }
        public String? Office365Password { get; set; }
        public String? EmailTo { get; set; }
        public String? EmailFrom { get; set; }
        public Boolean IsEmailDisabled { get; set; }

        /// <summary>
        /// Messages accumulate for the life of the instance, and nothing in this class clears the
        /// list, so each email repeats the instance's earlier failures along with the new one.
        /// </summary>
        private List<String> AllFailureMessages = new List<String>();

        public RestApiPost()
        {
            TimeoutMs = DEFAULT_TIMEOUT;
        }

        protected override void OnInvoke()
        {
            // If there is no address, that's a paddlin
            if (String.IsNullOrWhiteSpace(ClientAddress))
                throw new InvalidOperationException("ClientAddress not defined");

            // A relative address passes these checks, but assigning it to HttpClient.BaseAddress
            // below throws ArgumentException, because that property requires an absolute URI.
            if (!Uri.IsWellFormedUriString(ClientAddress, UriKind.RelativeOrAbsolute))
                throw new InvalidOperationException("ClientAddress is not in a valid URI format");

            // Already tested if its well form, but this will allow for the object to return if URI is valid
            if (!Uri.TryCreate(ClientAddress, UriKind.RelativeOrAbsolute, out Uri uri))
                throw new InvalidOperationException("ClientAddress could not be converted into a valid URI");

            var headers = new List<KeyValuePair<String, String>>();

            if (!String.IsNullOrEmpty(HeaderCollection))
            {
                var headerArray = HeaderCollection.Split(HEADER_DELIMITERS, StringSplitOptions.RemoveEmptyEntries);

                foreach (var header in headerArray)
                {
                    if (!header.Contains(HEADER_KEY_VALUE_DELIMITER))
                        throw new FormatException($"The following header is missing a delimiter ({HEADER_KEY_VALUE_DELIMITER}) and is invalid: {header}");

                    // A limit of 2 cuts only at the first colon: "Accept: application/json" gives
                    // "Accept" and "application/json" after trimming, and "Ref: a:b" keeps "a:b"
                    // as the value.
                    var splitHeader = header.Split(HEADER_KEY_VALUE_DELIMITERS, 2);

                    // There will always be at least one element. If there is not a key or value, throw exception
                    if (splitHeader.Length < 2 || String.IsNullOrEmpty(splitHeader[0]) || String.IsNullOrEmpty(splitHeader[1]))
                        throw new FormatException($"The following header is not in a valid format: {header}");

                    headers.Add(new KeyValuePair<String, String>(splitHeader[0].Trim(), splitHeader[1].Trim()));
                }
            }

            String? requestBody;

            if (!String.IsNullOrEmpty(Body))
            {
                requestBody = Body;
            }
            else if (this.TryGetSourceValue<String>(INPUT_BODY, out var inputBody))
            {
                requestBody = inputBody;
            }
            else
            {
                throw new ArgumentException("Neither the Body parameter, nor the INPUT_BODY input source contain data.");
            }

            HttpClient request = new HttpClient { BaseAddress = uri, Timeout = TimeSpan.FromMilliseconds(TimeoutMs) };

            using (request)
            {
                foreach (var header in headers)
                {
                    // DefaultRequestHeaders.Add validates header names, so a content header such
                    // as Content-Type here throws; the content type comes from the ContentType
                    // property instead.
                    request.DefaultRequestHeaders.Add(header.Key, header.Value);
                }

                request.DefaultRequestHeaders.Add("User-Agent", "VellalorActivityEngine/1.10.0.0");
                request.DefaultRequestHeaders.Add("Host", uri.Host);

                HttpContent content = new StringContent(requestBody, VellalorEncoding.Default, ContentType);
                Task<HttpResponseMessage> postTask = request.PostAsync(uri, content);
                HttpResponseMessage response;

                try
                {
                    // GetAwaiter().GetResult() rethrows the task's original exception rather than
                    // an AggregateException, which lets the typed catch blocks below match it.
                    response = postTask.GetAwaiter().GetResult();
                }
                catch (HttpRequestException hre)
                {
                    // Each handler records its message and sends the email before logging, then
                    // uses a bare throw so the original exception and stack trace reach the
                    // sequence.
                    var failureMessage = "POST Request failed. A connection could not be established to the host, or the service is unavailable.";
                    AllFailureMessages.Add(failureMessage);
                    SendEmail();
                    ParentSequence.LogError(hre, failureMessage, true);
                    ParentSequence.LogError(hre, hre.StackTrace, true);

                    if (hre.InnerException != null)
                    {
                        ParentSequence.LogError(hre, hre.InnerException.Message, true);
                        ParentSequence.LogError(hre, hre.InnerException.StackTrace, true);
                    }

                    throw;
                }
                catch (TaskCanceledException tce)
                {
                    // HttpClient reports an elapsed TimeoutMs as a canceled task, so timeouts land
                    // here.
                    var failureMessage = "POST Request failed. The task was canceled or timed out.";
                    AllFailureMessages.Add(failureMessage);
                    SendEmail();
                    ParentSequence.LogError(tce, failureMessage, true);
                    ParentSequence.LogError(tce, tce.StackTrace, true);

                    if (tce.InnerException != null)
                    {
                        ParentSequence.LogError(tce, tce.InnerException.Message, true);
                        ParentSequence.LogError(tce, tce.InnerException.StackTrace, true);
                    }

                    throw;
                }
                catch (Exception e)
                {
                    var failureMessage = "POST Request failed. An exception occured while trying to establish a connection to the host.";
                    AllFailureMessages.Add(failureMessage);
                    SendEmail();
                    ParentSequence.LogError(e, failureMessage, true);
                    ParentSequence.LogError(e, e.StackTrace, true);

                    if (e.InnerException != null)
                    {
                        ParentSequence.LogError(e, e.InnerException.Message, true);
                        ParentSequence.LogError(e, e.InnerException.StackTrace, true);
                    }

                    throw;
                }

                // Any 2xx code, such as 200, 201 or 204, counts as success; other codes are treated
                // as failures.
                if (postTask.Status == TaskStatus.RanToCompletion && postTask.Result != null)
                {
                    response = postTask.Result;

                    if (!response.IsSuccessStatusCode)
                    {
                        var errorMessage = $"POST Request failed with Status Code: {(Int32)response.StatusCode}: {response.ReasonPhrase}";
                        AllFailureMessages.Add(errorMessage);
                        SendEmail();
                        // A non-2xx response becomes a WebException that carries the numeric code
                        // and reason, such as "404: Not Found", and the email is sent first.
                        throw new WebException(errorMessage);
                    }
                    else
                    {
                        ParentSequence.LogInfo($"Recieved successful response from server: {(Int32)response.StatusCode}: {response.ReasonPhrase}");
                    }
                }
            }
        }

        private void SendEmail()
        {
            // With IsEmailDisabled set no mail is sent, but messages are still collected in
            // AllFailureMessages.
            if (!IsEmailDisabled)
            {
                try
                {
                    try
                    {
                        // Mail goes through Office 365 SMTP on port 587 with SSL and basic
                        // authentication, and the stored Office365Password is decrypted only here.
                        // The subject takes the part of EmailFrom before '@', so a null EmailFrom
                        // throws and is handled by the catch below.
                        var target = new MailTarget
                        {
                            EnableSsl = true,
                            SmtpServer = "smtp.office365.com",
                            SmtpAuthentication = SmtpAuthenticationMode.Basic,
                            SmtpUserName = Office365UserName,
                            SmtpPassword = EncryptionHelper.Decrypt(Office365Password),
                            From = EmailFrom,
                            To = EmailTo,
                            Html = true,
                            ReplaceNewlineWithBrTagInHtml = true,
                            Subject = string.Format($"POST Request ({ParentSequence.ParentJob.CustomerEnvironment.Name}) - {ParentSequence.ParentJob.CustomerEnvironment.Environment} Failure Report {EmailFrom.Split('@')[0]} ({DateTime.Now})"),
                            Body = "${message}${newline}",
                            SmtpPort = 587,
                            AddNewLines = true
                        };

                        // The buffer size equals the message count, which is at least one because
                        // a message is always added before SendEmail is called; the last Info call
                        // fills the buffer and the mail target receives every message as one
                        // batch.
                        using (var bufferingTarget = new BufferingTargetWrapper(target, AllFailureMessages.Count))
                        {
                            // ConfigureForTargetLogging replaces the process-wide NLog
                            // configuration, which is why the finally block must restore the
                            // default even when building the target fails.
                            SimpleConfigurator.ConfigureForTargetLogging(bufferingTarget, NLog.LogLevel.Info);

                            var log = LogManager.GetLogger("MailLogger");

                            foreach (var failureMessage in AllFailureMessages)
                            {
                                log.Info(failureMessage);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Mail failures are only logged, so they do not replace the request
                        // failure that the caller goes on to rethrow.
                        ParentSequence.LogError(e, "Email Target Failed.");
                    }
                }
                finally
                {
                    // This reloads the default configuration.
                    NLogConfigurationHelper.ReloadDefaultConfiguration();
                }
            }
        }
    }
}
