using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using Vellalor.Activity.digiTICKET.Data;
using Vellalor.Activity.digiTICKET.Utilities.Annotations;
using Vellalor.Activity.digiTICKET.Utilities.Threading;
using Vellalor.Activity.Security.Encryption;
using Vellalor.digiTICKET.Communications.Token;

namespace Vellalor.Activity.digiTICKET.Communications
{
    internal class CommunicationsHelper
    {
        /// <summary>
        /// Bounds only the wait for the request stream; once WriteRequest has claimed success,
        /// copying the body is not timed.
        /// </summary>
        private static readonly TimeSpan _RequestTimeout = TimeSpan.FromSeconds(10);
        /// <summary>
        /// Bounds only the wait for the response to begin; once ReadResponse claims success,
        /// reading the body is not timed.
        /// </summary>
        private static readonly TimeSpan _ResponseTimeout = TimeSpan.FromSeconds(90);
        private const string NOT_CONNECTED_MESSAGE = "Not connected to network.\r\nPlease verify your network status and try again.";
        /// <summary>
        /// Only RUNNING, TIMEOUT and SUCCESS are ever stored here; the caller alone moves RUNNING
        /// to SUCCESS, so seeing NONE or SUCCESS in its own switch means the state is inconsistent.
        /// </summary>
        private const int STATE_NONE = 0;
        private const int STATE_RUNNING = 1;
        private const int STATE_TIMEOUT = 2;
        private const int STATE_SUCCESS = 3;

        /// <summary>
        /// Mutable box so the timer callback and the caller share one int field that Interlocked
        /// can update by ref.
        /// </summary>
        private class ObjectReference<T>
        {
            public T Object;
        }

        /// <summary>
        /// The method name is upper-cased, so "Post" is sent as "POST". Content-Length is set when
        /// there is a body, or for POST even when empty, so an empty POST sends a length of 0.
        /// </summary>
        private static HttpWebRequest CreateWebRequest([NotNull] Uri uri, [NotNull] string method, int contentLength)
        {
            if (uri == null)
                throw new ArgumentNullException(nameof(uri));
            if (method == null)
                throw new ArgumentNullException(nameof(method));
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(uri);
            httpWebRequest.Method = method.ToUpperInvariant();
            if (contentLength > 0 || string.Equals(method, "Post", StringComparison.OrdinalIgnoreCase))
                httpWebRequest.ContentLength = contentLength;
            // Uses the system default proxy with the current user's network credentials unless
            // that proxy bypasses this URI.
            if (!WebRequest.DefaultWebProxy.IsBypassed(uri))
            {
                httpWebRequest.Proxy = WebRequest.DefaultWebProxy;
                httpWebRequest.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
            }
            httpWebRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            // ContentLength stays at its default of -1 when unset and is 0 for an empty POST, so
            // keep-alive is on only when a body of at least one byte is sent.
            httpWebRequest.KeepAlive = httpWebRequest.ContentLength > 0;
            return httpWebRequest;
        }

        /// <summary>
        /// Timer callback. Its state array holds the request and the shared state box. It aborts
        /// only if it can move RUNNING to TIMEOUT, so it does nothing once the caller has claimed
        /// success. Aborting makes the pending End call on the caller's thread throw.
        /// </summary>
        private static void OnTimeout(object state)
        {
            var objArray = (object[])state;
            var httpWebRequest = (HttpWebRequest)objArray[0];
            var reference = (ObjectReference<int>)objArray[1];
            if (Interlocked.CompareExchange(ref reference.Object, STATE_TIMEOUT, STATE_RUNNING) != STATE_RUNNING)
                return;
            Debug.WriteLine("{0}.OnGetRequestStreamTimeout() - {1}", typeof(CommunicationsHelper).Name, httpWebRequest.Method);
            httpWebRequest.Abort();
        }

        /// <summary>
        /// Appends the response body to outputStream and leaves the position at the end. If the
        /// appended bytes deserialise as an exception, that exception is thrown instead.
        /// </summary>
        private static void ReadResponse([NotNull] WebRequest request, [NotNull] Stream outputStream, TimeSpan timeout)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));
            if (outputStream == null)
                throw new ArgumentNullException(nameof(outputStream));
            // Starts asynchronously so the timer can abort the request; EndGetResponse below
            // blocks until the response arrives or the abort makes it throw.
            var asyncResult = request.BeginGetResponse(null, null);
            var reference = new ObjectReference<int> {Object = STATE_RUNNING};
            using (var safeTimer = new SafeTimer(OnTimeout, new object[] { request, reference }))
            {
                // One shot: the Infinite period stops it repeating.
                safeTimer.Change(timeout, SafeTimer.Infinite);
                using (var response = request.EndGetResponse(asyncResult))
                {
                    // After a timer abort, EndGetResponse normally throws first. Reaching here
                    // with STATE_TIMEOUT means the timer fired just after the response arrived, and it
                    // is still reported as a timeout.
                    switch (Interlocked.CompareExchange(ref reference.Object, STATE_SUCCESS, STATE_RUNNING))
                    {
                        // Unreachable under the protocol, because no other thread writes SUCCESS
                        // and the box starts at RUNNING.
                        case STATE_NONE:
                        case STATE_SUCCESS:
                            throw new InvalidOperationException();
                        // The caller won the race: the timer can no longer abort, and the body is
                        // copied in 4 KB chunks.
                        case STATE_RUNNING:
                            using (var responseStream = response.GetResponseStream())
                            {
                                if (responseStream != null)
                                {
                                    // Remembers where the appended bytes begin, so the exception
                                    // check below reads only this response. For an empty output
                                    // stream that is position 0.
                                    var originalPosition = outputStream.Position;
                                    var buffer = new byte[4096];
                                    int count;
                                    while ((count = responseStream.Read(buffer, 0, buffer.Length)) > 0)
                                        outputStream.Write(buffer, 0, count);
                                    outputStream.Seek(originalPosition, SeekOrigin.Begin);
                                    // The server may reply with a serialised exception in place of
                                    // data; it is raised here on the caller's thread.
                                    if (ExceptionSerialization.TryDeserializeException(outputStream, out var exception))
                                        throw exception;
                                    // Leaves the stream at its end; callers rewind before reading,
                                    // as ExecuteUtility and the token path do.
                                    outputStream.Seek(0, SeekOrigin.End);
                                }
                                break;
                            }
                        case STATE_TIMEOUT:
                            throw new TimeoutException();
                        default:
                            throw new InvalidOperationException();
                    }
                }
            }
        }

        /// <summary>
        /// Returns an undisposed stream positioned at its end, which the caller owns. credentials
        /// is used to get an optional user id, and deviceName may be null.
        /// </summary>
        public static Stream Send([NotNull] Uri uri, [NotNull] Version version, IApplicationCredentials credentials, [CanBeNull] string deviceName, string utilityOption, [CanBeNull] IEnumerable<KeyValuePair<string, object>> options)
        {
            if (uri == null)
                throw new ArgumentNullException(nameof(uri));
            if (version == null)
                throw new ArgumentNullException(nameof(version));
            if (utilityOption == null)
                throw new ArgumentNullException(nameof(utilityOption));
            if (utilityOption == string.Empty)
                throw new ArgumentException(@"Value is empty", nameof(utilityOption));

            // Fails before any token or package request is made.
            if (!NetworkConnectionHelper.IsConnected(uri))
                throw new WebException(NOT_CONNECTED_MESSAGE);

            Stream stream;
            using (var packageStream = new MemoryStream())
            {
                string guidString = null;
                if (version < new Version("1.10.0.0"))
                {
                    using (var tokenRequestBody = new MemoryStream())
                    {
                        Stream tokenStream = null;
                        if (uri.ToString().Contains("localhost"))
                            tokenStream = Send(new Uri(uri.GetLeftPart(UriPartial.Authority) + "/Request.ashx?Token=0"), tokenRequestBody);
                        else
                            tokenStream = Send(new Uri($"{uri}?Token=0"), tokenRequestBody);
                        using (var reader = new StreamReader(tokenStream))
                        {
                            // The response stream comes back positioned at its end, so it is
                            // rewound before reading.
                            tokenStream.Position = 0L;
                            string str = reader.ReadToEnd();
                            // A reply that does not convert to a token aborts the call. "N"
                            // formats the key as 32 hex digits without hyphens.
                            if (TokenInfoTypeHelper.Default.TryConvertTo(str, out var token))
                                guidString = token.Key.ToString("N");
                            else
                                throw new InvalidOperationException("Invalid Token");
                        }
                    }
                }

                string encryptedToken = !string.IsNullOrEmpty(guidString) ? EncryptionHelper.EncryptToken(guidString) : string.Empty;

                // A null user id is passed when the credentials carry no user.
                PackageWriter.WriteUtility(version, credentials.GetUserIdOrDefault(), deviceName, encryptedToken, utilityOption, options, packageStream);
                // The package is copied into the request before the using block ends, so disposing
                // packageStream afterwards is harmless.
                stream = Send(uri, packageStream);
            }
            return stream;
        }

        /// <summary>
        /// Posts the whole input stream, or an empty body when it is null, and returns the response
        /// buffered in a new MemoryStream that the caller owns.
        /// </summary>
        private static Stream Send([NotNull] Uri uri, [CanBeNull] Stream inputStream)
        {
            if (uri == null)
                throw new ArgumentNullException(nameof(uri));
            // The full stream length is declared because WriteRequest rewinds to 0 and sends
            // everything.
            var contentLength = inputStream != null ? (int)inputStream.Length : 0;
            HttpWebRequest request = CreateWebRequest(uri, "Post", contentLength);
            WriteRequest(request, inputStream, _RequestTimeout);
            var outputStream = new MemoryStream();
            ReadResponse(request, outputStream, _ResponseTimeout);
            return outputStream;
        }

        /// <summary>
        /// Copies inputStream into the request body after the request stream has been obtained
        /// within the timeout.
        /// </summary>
        private static void WriteRequest([NotNull] WebRequest request, [CanBeNull] Stream inputStream, TimeSpan timeout)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));
            var asyncResult = request.BeginGetRequestStream(null, null);
            var reference = new ObjectReference<int> {Object = STATE_RUNNING};
            using (var safeTimer = new SafeTimer(OnTimeout, new object[] { request, reference }))
            {
                safeTimer.Change(timeout, SafeTimer.Infinite);
                using (var requestStream = request.EndGetRequestStream(asyncResult))
                {
                    switch (Interlocked.CompareExchange(ref reference.Object, STATE_SUCCESS, STATE_RUNNING))
                    {
                        case STATE_NONE:
                        case STATE_SUCCESS:
                            throw new InvalidOperationException();
                        case STATE_RUNNING:
                            if (inputStream != null)
                            {
                                var buf = new byte[4096];
                                // Rewinds so the bytes sent match the full length declared in
                                // Content-Length, wherever the writer left the position.
                                inputStream.Position = 0;
                                int bytesRead;
                                while ((bytesRead = inputStream.Read(buf, 0, buf.Length)) > 0)
                                    requestStream.Write(buf, 0, bytesRead);
                            }
                            break;
                        case STATE_TIMEOUT:
                            throw new TimeoutException();
                        default:
                            throw new InvalidOperationException();
                    }
                }
            }
        }
    }
}
