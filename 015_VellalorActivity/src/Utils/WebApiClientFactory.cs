/*
 * Builds HttpClient instances pointed at the activity engine web API and preset with a Basic
 * Authorization header. The base address comes from the webApiUri app setting, falling back to a
 * built-in default when the setting is missing, empty or unreadable. The credentials overload only
 * checks for null and forwards to the string overload, and the caller owns and disposes the
 * returned client.
 */
using Vellalor.Activity.Security;
using System;
using System.Configuration;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Vellalor.Activity.Utils.Encoding;

namespace Vellalor.Activity.Utils
{
    public static class WebApiClientFactory
    {
        private const string DEFAULT_API_URI = "https://api.example/ActivityEngineWebAPI/";

        private static string ApiUri
        {
            get
            {
                string returnValue = string.Empty;
                try
                {
                    // Any configuration read error is swallowed; the finally block then
                    // substitutes the default, so this getter never returns null or empty.
                    try
                    {
                        returnValue = ConfigurationManager.AppSettings["webApiUri"];
                    }
                    catch (Exception) { }
                }
                finally
                {
                    if (string.IsNullOrEmpty(returnValue))
                    {
                        returnValue = DEFAULT_API_URI;
                    }
                }
                return returnValue;
            }
        }

        public static HttpClient Create(string username, string password)
        {
            Uri baseUri = null;
            Exception outsideScopeException = null;
            try
            {
                if (string.IsNullOrEmpty(ApiUri)) outsideScopeException = new InvalidOperationException("ApiUri must be defined");
                // ApiUri is read again here, rereading configuration; RelativeOrAbsolute means a
                // relative string also passes, though HttpClient needs an absolute BaseAddress.
                if (!Uri.TryCreate(ApiUri, UriKind.RelativeOrAbsolute, out baseUri)) outsideScopeException = new InvalidOperationException(ApiUri + " not a valid URI");
            }
            catch (Exception x)
            {
                outsideScopeException = x;
            }
            // Errors are collected and thrown after the try block so the InvalidOperationException
            // built above is not caught and replaced by the generic handler.
            if (outsideScopeException != null) throw outsideScopeException;

            var apiClient = new HttpClient
            {
                BaseAddress = baseUri
            };

            // Basic credentials are "user:password" encoded as UTF-8 without BOM, then Base64;
            // e.g. "u:p" becomes the header value "Basic dTpw".
            string auth = username + ":" + password;
            byte[] byteData = VellalorEncoding.Default.GetBytes(auth);
            apiClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteData));

            return apiClient;
        }

        public static HttpClient Create(ExecutionCredentials credentials)
        {
            if (credentials == null) throw new ArgumentNullException("credentials");
            // The header carries EncryptedPassword exactly as the credentials object holds it; no
            // decryption happens here.
            return WebApiClientFactory.Create(credentials.Username, credentials.EncryptedPassword);
        }
    }
}
