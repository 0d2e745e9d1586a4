/*
 * Builds and calls the client for the MoCDExV1 SOAP service. The two header builders fill the same
 * exchange header and differ only in which codes they use as source and destination.
 * CreateServiceClient turns a stored encrypted password into a UsernameToken. It attaches a policy
 * whose client output filter, ShowMeSecurityFilter, rewrites each outgoing message's SOAP header
 * into a WS-Security UsernameToken block. InvokeRequestWithRetry wraps one service call, retries
 * it a configured number of times, and turns lasting failure into one exception.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Web;
using Vellalor.Activity.Exporting.ShowMe_1_1.Proxy;
using Vellalor.Activity.Security.Encryption;
using Microsoft.Web.Services3;
using Microsoft.Web.Services3.Design;
using Microsoft.Web.Services3.Security.Tokens;
using Vellalor.Activity.digiTICKET.Utilities.Annotations;

namespace Vellalor.Activity.Exporting.ShowMe_1_1
{
    internal static class ShowMeServiceHelper
    {
        #region Constants

        private const string SERVICE_HEADER_VERSION = "1.0";
        private const string SERVICE_NAME = "MoCDExV1";
        private const string SERVICE_VERSION = "1.0";
        /// <summary>
        /// Name of the appSettings key that InvokeRequestWithRetry reads for its attempt count.
        /// </summary>
        private const string SYNCHRONOUS_RETRY_ATTEMPTS = "MoCDEx_SynchronousRetry_Attempts";

        #endregion Constants

        #region Public Methods

        /// <summary>
        /// Header for requests sent to a circuit court: the court FIPS code is the destination and
        /// the prosecutor ORI is the source.
        /// </summary>
        public static MoExChangeHeaderType CreateHeader(string circuitCourtFips, string prosecutorOri)
        {
            // Read once so every timestamp part comes from the same instant; the result is local
            // time with no offset, and its parts are not zero-padded, so month 3 is written as 3
            // rather than 03.
            var now = DateTime.Now;

            return new MoExChangeHeaderType
            {
                HeaderVersion = SERVICE_HEADER_VERSION,
                ServiceName = SERVICE_NAME,
                ServiceVersion = SERVICE_VERSION,
                DestinationLogicalName = circuitCourtFips,
                SourceORI = prosecutorOri,
                CreationTimestamp = string.Format("{0}-{1}-{2}T{3}:{4}:{5}", new object[]
                                                                             {
                                                                                 now.Year, now.Month, now.Day,
                                                                                 now.Hour, now.Minute, now.Second
                                                                             })
            };
        }

        /// <summary>
        /// Same header shape as CreateHeader but in the other direction: the agency ORI is the
        /// source and the prosecutor ORI is the destination.
        /// </summary>
        public static MoExChangeHeaderType CreateIncidentArrestHeader(string agencyOri, string prosecutorOri)
        {
            var now = DateTime.Now;

            return new MoExChangeHeaderType
                   {
                       HeaderVersion = SERVICE_HEADER_VERSION,
                       ServiceName = SERVICE_NAME,
                       ServiceVersion = SERVICE_VERSION,
                       DestinationLogicalName = prosecutorOri,
                       SourceORI = agencyOri,
                       CreationTimestamp = string.Format("{0}-{1}-{2}T{3}:{4}:{5}", new object[]
                                                                                       {
                                                                                           now.Year, now.Month, now.Day,
                                                                                           now.Hour, now.Minute, now.Second
                                                                                       })
                   };
        }

        public static MoCDExV1 CreateServiceClient(string userId, string password, string url)
        {
            // The password argument arrives encrypted and is decrypted here, so the token carries
            // the value that ShowMeSecurityFilter later writes into the header.
            var token = new UsernameToken(userId, EncryptionHelper.Decrypt(password));
            var policy = new Policy();

            // The same token instance goes to the policy assertion and to SetClientCredential
            // below.
            policy.Assertions.Add(new ShowMePolicyAssertion(token));

            var client = new MoCDExV1();
            client.SetPolicy(policy);
            client.Url = url;
            client.SetClientCredential(token);

            return client;
        }

        public static MoExchangeResponsePayloadType InvokeRequestWithRetry(
            Func<MoExchangeRequestPayloadType, MoExchangeResponsePayloadType> method,
            MoExchangeRequestPayloadType request)
        {
            MoExchangeResponsePayloadType response = null;
            int tryCount;
            // A missing or non-numeric setting falls back to 3 attempts; a value of 0 or less
            // skips the loop, so the method throws without calling the service and with no inner
            // exception.
            if (!int.TryParse(ConfigurationManager.AppSettings[SYNCHRONOUS_RETRY_ATTEMPTS], out tryCount))
            {
                tryCount = 3;
            }

            Exception exception = null;
            // Stops at the first non-null response, and a call that returns null is retried like a
            // failure. Example: with 3 attempts, if the first call throws and the second returns a
            // payload, the loop ends after two calls.
            for (int i = 0; i < tryCount && response == null; i++)
            {
                try
                {
                    // Cleared on each attempt so the reported exception belongs to the last
                    // attempt; if that attempt returned null without throwing, no inner exception
                    // is attached.
                    exception = null;
                    response = method(request);
                }
                catch (Exception ex)
                {
                    response = null;
                    exception = ex;
                }
            }

            // Throw an exception to indicate failure.
            if (response == null)
            {
                throw new Exception(
                    "An unexpected error occurred while trying to communicate with the service." +
                    (exception == null ? "" : " Please see the inner exception for more information"),
                    exception);
            }

            return response;
        }

        #endregion Public Methods

        #region Nested Types

        /// <summary>
        /// Policy assertion for client use only: outgoing messages get the security filter,
        /// responses pass unfiltered, and asking for service-side filters throws.
        /// </summary>
        internal class ShowMePolicyAssertion : PolicyAssertion
        {
            #region Fields

            private readonly UsernameToken _Token;

            #endregion Fields

            #region Constructors

            public ShowMePolicyAssertion([NotNull] UsernameToken token)
            {
                if (token == null)
                {
                    throw new ArgumentNullException("token");
                }

                _Token = token;
            }

            #endregion Constructors

            #region Overridden Methods

            public override SoapFilter CreateClientInputFilter(FilterCreationContext context)
            {
                // Don't need a client input filter
                return null;
            }

            public override SoapFilter CreateClientOutputFilter(FilterCreationContext context)
            {
                // Creates a new filter on each call, each holding the token given to the
                // constructor.
                return new ShowMeSecurityFilter(_Token);
            }

            public override SoapFilter CreateServiceInputFilter(FilterCreationContext context)
            {
                throw new NotImplementedException();
            }

            public override SoapFilter CreateServiceOutputFilter(FilterCreationContext context)
            {
                throw new NotImplementedException();
            }

            #endregion Overridden Methods
        }

        /// <summary>
        /// Output filter that replaces the outgoing SOAP header with a WS-Security header it builds
        /// itself, carrying the token's username and password.
        /// </summary>
        internal class ShowMeSecurityFilter : SoapFilter
        {
            #region Constants

            private const string ATTRIBUTE_ID = "Id";
            private const string ATTRIBUTE_TYPE = "Type";
            private const string ELEMENT_PASSWORD = "Password";
            private const string ELEMENT_SECURITY = "Security";
            private const string ELEMENT_USERNAME = "Username";
            private const string ELEMENT_USERNAME_TOKEN = "UsernameToken";
            private const string NAMESPACE_WSSE = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
            private const string NAMESPACE_WSU = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
            private const string PREFIX_WSSE = "wsse";
            private const string PREFIX_WSU = "wsu";

            #endregion Constants

            #region Fields

            private readonly UsernameToken _Token;

            #endregion Fields

            #region Constructors

            public ShowMeSecurityFilter([NotNull] UsernameToken token)
            {
                if (token == null)
                {
                    throw new ArgumentNullException("token");
                }

                _Token = token;
            }

            #endregion Constructors

            #region Overridden Methods

            public override SoapFilterResult ProcessMessage(SoapEnvelope envelope)
            {
                // Clears every existing header child first, so the security block built below is
                // the only header content sent.
                envelope.Header.RemoveAll();

                var security = envelope.CreateElement(PREFIX_WSSE, ELEMENT_SECURITY, NAMESPACE_WSSE);

                // Declares the wsu prefix on Security so the wsu:Id attribute on UsernameToken
                // below resolves.
                var wsuNamespaceAttribute = envelope.CreateAttribute(string.Format("xmlns:{0}", PREFIX_WSU));
                wsuNamespaceAttribute.Value = NAMESPACE_WSU;

                // Marks the header as one the receiver must process; the soapenv prefix is written
                // by name and is not declared in this method.
                var soapMustUnderstandAttribute = envelope.CreateAttribute("soapenv:mustUnderstand");
                soapMustUnderstandAttribute.Value = "1";

                if (security.Attributes == null)
                {
                    throw new InvalidOperationException();
                }

                security.Attributes.Append(wsuNamespaceAttribute);
                security.Attributes.Append(soapMustUnderstandAttribute);

                var usernameToken = envelope.CreateElement(PREFIX_WSSE, ELEMENT_USERNAME_TOKEN, NAMESPACE_WSSE);
                var id = envelope.CreateAttribute(string.Format("{0}:{1}", PREFIX_WSU, ATTRIBUTE_ID));
                // A fixed id value; each message gets exactly one UsernameToken, so it does not
                // repeat within a message.
                id.Value = "UsernameToken-1";
                usernameToken.Attributes.Append(id);

                var username = envelope.CreateElement(PREFIX_WSSE, ELEMENT_USERNAME, NAMESPACE_WSSE);
                username.InnerText = _Token.Username;

                var password = envelope.CreateElement(PREFIX_WSSE, ELEMENT_PASSWORD, NAMESPACE_WSSE);
                password.InnerText = _Token.Password;

                var type = envelope.CreateAttribute(ATTRIBUTE_TYPE);
                // Marks the password as PasswordText, the username token profile type for a
                // password sent as the element's text.
                type.Value = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordText";

                password.Attributes.Append(type);

                usernameToken.AppendChild(username);
                usernameToken.AppendChild(password);

                security.AppendChild(usernameToken);

                envelope.Header.AppendChild(security);

                // Continue lets the rest of the pipeline send the modified envelope.
                return SoapFilterResult.Continue;
            }

            #endregion Overridden Methods
        }

        #endregion Nested Types
    }
}
