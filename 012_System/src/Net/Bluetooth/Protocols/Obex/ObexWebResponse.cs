using System.IO;

namespace System.Net.Bluetooth.Protocols.Obex
{
    /// <summary>
    /// Presents an OBEX reply as a WebResponse. The stream and header collection passed in are kept
    /// as references, not copied.
    /// </summary>
    public class ObexWebResponse : WebResponse
    {
        private WebHeaderCollection _ResponseHeaders;
        private MemoryStream _ResponseStream;

        /// <summary>
        /// Gets or sets the length of the content.
        /// </summary>
        /// <value>The length of the content.</value>
        public override long ContentLength
        {
            get
            {
                // Length comes from the "LENGTH" header. A missing or empty value gives 0, and a
                // non-numeric value makes long.Parse throw.
                string contentLength = _ResponseHeaders["LENGTH"];
                return string.IsNullOrEmpty(contentLength) ? 0 : long.Parse(contentLength);
            }
            // Assignments are ignored, because the value is always read from the headers.
            set { }
        }

        /// <summary>
        /// Gets or sets the type of the content.
        /// </summary>
        /// <value>The type of the content.</value>
        public override string ContentType
        {
            get { return _ResponseHeaders["TYPE"]; }
            set { }
        }

        /// <summary>
        /// Returns a collection of the header name/value pairs associated with the response.
        /// </summary>
        /// <returns>A <see cref="T:System.Net.WebHeaderCollection"/> that contains the header name/value pairs associated with this response from the server.</returns>
        public override WebHeaderCollection Headers
        {
            get { return _ResponseHeaders; }
        }

        /// <summary>
        /// Gets the status code.
        /// </summary>
        /// <value>The status code.</value>
        public ObexStatusCode StatusCode { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObexWebResponse"/> class.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="headers">The headers.</param>
        /// <param name="code">The code.</param>
        internal ObexWebResponse(MemoryStream stream, WebHeaderCollection headers, ObexStatusCode code)
        {
            _ResponseStream = stream;
            _ResponseHeaders = headers;
            StatusCode = code;
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public override void Close()
        {
            // A null stream is allowed, so Close works even when the reply had no body.
            if (_ResponseStream != null)
                _ResponseStream.Close();
        }

        /// <summary>
        /// Gets the response stream.
        /// </summary>
        /// <returns>A <see cref="T:System.IO.Stream"/> for reading data from the resource.</returns>
        public override Stream GetResponseStream()
        {
            // The same stream instance is returned on every call, so its read position carries
            // over between callers.
            return _ResponseStream;
        }
    }
}
