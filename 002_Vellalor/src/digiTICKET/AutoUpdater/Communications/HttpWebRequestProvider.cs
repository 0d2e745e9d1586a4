using System;
using System.Net;
using Vellalor.digiTICKET.Communications;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.AutoUpdater.Properties;
using Vellalor.digiTICKET.AutoUpdater.Utils;

namespace Vellalor.digiTICKET.AutoUpdater.Communications
{
    /// <summary>
    /// Represents a provider of <see cref="HttpWebRequest"/>s.
    /// </summary>
    internal class HttpWebRequestProvider : IAssociatedItemProvider<Uri, WebRequestMethod, Int32, HttpWebRequest>
    {
        #region Constants

        /// <summary>
        /// Unused in the code shown; KeepAlive below is driven by ContentLength instead.
        /// </summary>
        private const Boolean KEEP_CONNECTIONS_ALIVE = true;

        #endregion

        #region Fields

        private IAssociatedItemProvider<Uri, IWebProxy> _WebProxyProvider;
        /// <summary>
        /// Shared instance built when the type initialises, so every caller of Default shares one
        /// proxy provider.
        /// </summary>
        private static HttpWebRequestProvider _Default = new HttpWebRequestProvider(new WebProxyProvider());

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the HttpWebRequestProvider class.
        /// </summary>
        /// <param name="webProxyProvider">The <see cref="IAssociatedItemProvider&lt;Uri, IWebProxy&gt;"/> to use when creating web requests.</param>
        /// <exception cref="ArgumentNullException">
        /// webProxyProvider is null.
        /// </exception>
        private HttpWebRequestProvider([NotNull] IAssociatedItemProvider<Uri, IWebProxy> webProxyProvider)
        {
            if (webProxyProvider == null)
            {
                throw new ArgumentNullException("webProxyProvider");
            }

            _WebProxyProvider = webProxyProvider;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Attempts to create a <see cref="HttpWebRequest"/> using the passed parameters.
        /// </summary>
        /// <param name="uri">The <see cref="Uri"/> to use for the request.</param>
        /// <param name="method">The <see cref="WebRequestMethod"/> to use for the request.</param>
        /// <param name="contentLength">The length of the content being sent to the endpoint.</param>
        /// <param name="result">When <c>True</c> is returned, contains the newly created <see cref="HttpWebRequest"/>.</param>
        /// <returns><c>True</c> if a <see cref="HttpWebRequest"/> can be created, otherwise <c>False</c>.</returns>
        /// <exception cref="InvalidOperationException">
        /// The <see cref="IWebProxy"/> needed to create the <see cref="HttpWebRequest"/> could not be created or retrieved.
        /// </exception>
        /// <remarks>
        /// If no <see cref="IWebProxy"/> can be retrieved from the instance's <see cref="IAssociatedItemProvider&lt;Uri, IWebProxy&gt;"/>,
        /// but the instance is associated with a valid <see cref="Uri"/> then the method will throw.  If the instance is not associated
        /// with a valid <see cref="Uri"/> the method returns <c>False</c>.
        /// </remarks>
        public System.Boolean TryGetItem(Uri uri, WebRequestMethod method, Int32 contentLength, out HttpWebRequest result)
        {
            result = null;

            if (uri != null)
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                // The enum name is upper-cased to form the HTTP verb, so member names must spell
                // valid verbs, for example Post becomes "POST".
                request.Method = method.ToString().ToUpper();

                // POST always sends a Content-Length, even zero, while other verbs set it only
                // when there is a body.
                if (contentLength > 0 || method == WebRequestMethod.Post)
                {
                    request.ContentLength = contentLength;
                }

                IWebProxy proxy;

                // A null uri returns false, but a proxy lookup failure throws, so callers must
                // handle both outcomes.
                if (!_WebProxyProvider.TryGetItem(uri, out proxy))
                {
                    throw new InvalidOperationException("Unable to get web proxy");
                }

                request.Proxy = proxy;

                request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                // Connections are kept alive only for requests that carry a body; GETs close
                // afterwards.
                request.KeepAlive = request.ContentLength > 0;

                result = request;
            }

            return result != null;
        }

        #endregion

        #region Properties

        public static HttpWebRequestProvider Default { get { return _Default; } }

        #endregion
    }
}
