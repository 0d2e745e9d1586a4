/*
 * Turns WCF client configuration into live binding and endpoint objects, and lets callers swap
 * which configuration file is read. Lookups by name go through the ServiceModel property, which
 * reads the cached _CurrentConfiguration. SetConfiguration copies a stream into a file in the data
 * directory and points that cache at the file. RestoreConfiguration deletes that file and points
 * the cache back at the application or machine configuration. CreateBinding picks a typed overload
 * from the element's runtime type, and each overload copies settings field by field, using the
 * private Cast overloads for nested security, session and quota elements. GetBindings instead
 * converts every entry of one binding section, read from the application configuration or from a
 * stream staged in a temporary file, and directories created along the way get an inheritable rule
 * for the built-in Users group.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.Security.Authentication.ExtendedProtection.Configuration;
using System.ServiceModel.Security.Tokens;
using System.Xml;
using Configuration = System.Configuration.Configuration;
using System.Security.Authentication.ExtendedProtection;
using System.IdentityModel.Tokens;
using System.ServiceModel.MsmqIntegration;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;

namespace Vellalor.Activity.Utils
{
    /// <summary>
    /// All state is held in static fields, chiefly _CurrentConfiguration, so every caller in the
    /// process sees the same selected configuration, and a SetConfiguration call from one place
    /// changes what later name lookups find everywhere.
    /// </summary>
    public static class ServiceModelConfigurationHelper
    {
        /// <summary>
        /// The section group is fetched again on every access, so a later SetConfiguration or
        /// RestoreConfiguration is seen at once. It reads _CurrentConfiguration, which is set to the
        /// application's own configuration on first access unless SetConfiguration or
        /// RestoreConfiguration has assigned it already. FindBinding and
        /// FindChannelEndpointElement both read through this property.
        /// </summary>
        public static ServiceModelSectionGroup ServiceModel
        {
            get
            {
                return ServiceModelSectionGroup.GetSectionGroup(_CurrentConfiguration ?? (_CurrentConfiguration = System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None)));
            }
        }

        /// <summary>
        /// Converts a quotas element into the runtime quotas object. A zero MaxArrayLength is taken
        /// to mean the element was never configured, and then no field is copied and the library
        /// defaults are used.
        /// </summary>
        private static XmlDictionaryReaderQuotas Cast(System.ServiceModel.Configuration.XmlDictionaryReaderQuotasElement value)
        {
            XmlDictionaryReaderQuotas result;

            // Only MaxArrayLength decides the branch. For example, an element with MaxArrayLength
            // 0 and MaxDepth 64 still yields default quotas, so the 64 is dropped; with
            // MaxArrayLength 16384, all five limits are copied as written.
            if (value.MaxArrayLength == 0)
            {
                result = new XmlDictionaryReaderQuotas();
            }
            else
            {
                result = new XmlDictionaryReaderQuotas
                {
                    MaxArrayLength = value.MaxArrayLength,
                    MaxBytesPerRead = value.MaxBytesPerRead,
                    MaxDepth = value.MaxDepth,
                    MaxNameTableCharCount = value.MaxNameTableCharCount,
                    MaxStringContentLength = value.MaxStringContentLength
                };
            }

            return result;
        }

        /// <summary>
        /// Used for bindings whose reliable session can be switched on or off, so the Enabled flag
        /// is carried over along with the timeout and ordering.
        /// </summary>
        private static OptionalReliableSession Cast(System.ServiceModel.Configuration.StandardBindingOptionalReliableSessionElement value)
        {
            var result = new OptionalReliableSession
            {
                Enabled = value.Enabled,
                InactivityTimeout = value.InactivityTimeout,
                Ordered = value.Ordered,
            };

            return result;
        }
        /// <summary>
        /// The non-optional session type has no Enabled flag, so only the inactivity timeout and
        /// ordering are copied; the dual HTTP binding is the only caller here.
        /// </summary>
        private static ReliableSession Cast(System.ServiceModel.Configuration.StandardBindingReliableSessionElement value)
        {
            var result = new ReliableSession
            {
                InactivityTimeout = value.InactivityTimeout,
                Ordered = value.Ordered,
            };

            return result;
        }
        /// <summary>
        /// The security Cast overloads all follow one shape: copy the mode, then convert the nested
        /// message and transport elements through further Cast overloads. Overloads for bindings
        /// without a transport part, such as federation and dual HTTP, set only Message and Mode.
        /// </summary>
        private static BasicHttpSecurity Cast(System.ServiceModel.Configuration.BasicHttpSecurityElement value)
        {
            var result = new BasicHttpSecurity
            {
                Message = Cast(value.Message),
                Mode = value.Mode,
                Transport = Cast(value.Transport),
            };

            return result;
        }
        /// <summary>
        /// MSMQ integration security has no message part, so only the mode and the MSMQ transport
        /// settings are converted.
        /// </summary>
        private static MsmqIntegrationSecurity Cast(System.ServiceModel.Configuration.MsmqIntegrationSecurityElement value)
        {
            var result = new MsmqIntegrationSecurity
            {
                Mode = value.Mode,
                Transport = Cast(value.Transport),
            };

            return result;
        }
        private static NetMsmqSecurity Cast(System.ServiceModel.Configuration.NetMsmqSecurityElement value)
        {
            var result = new NetMsmqSecurity
            {
                Message = Cast(value.Message),
                Mode = value.Mode,
                Transport = Cast(value.Transport),
            };

            return result;
        }
        private static NetNamedPipeSecurity Cast(System.ServiceModel.Configuration.NetNamedPipeSecurityElement value)
        {
            var result = new NetNamedPipeSecurity
            {
                Mode = value.Mode,
                Transport = Cast(value.Transport),
            };

            return result;
        }
        /// <summary>
        /// Peer security is built as PeerSecuritySettings from the mode and the peer transport
        /// credential type; NetPeerTcp is its only user here.
        /// </summary>
        private static PeerSecuritySettings Cast(System.ServiceModel.Configuration.PeerSecurityElement value)
        {
            var result = new PeerSecuritySettings
            {
                Mode = value.Mode,
                Transport = Cast(value.Transport),
            };

            return result;
        }
        private static NetTcpSecurity Cast(System.ServiceModel.Configuration.NetTcpSecurityElement value)
        {
            var result = new NetTcpSecurity
            {
                Message = Cast(value.Message),
                Mode = value.Mode,
                Transport = Cast(value.Transport),
            };

            return result;
        }
        private static WSFederationHttpSecurity Cast(System.ServiceModel.Configuration.WSFederationHttpSecurityElement value)
        {
            var result = new WSFederationHttpSecurity
            {
                Message = Cast(value.Message),
                Mode = value.Mode,
            };

            return result;
        }
        private static WSHttpSecurity Cast(System.ServiceModel.Configuration.WSHttpSecurityElement value)
        {
            var result = new WSHttpSecurity
            {
                Message = Cast(value.Message),
                Mode = value.Mode,
                Transport = Cast(value.Transport),
            };

            return result;
        }
        private static WSDualHttpSecurity Cast(System.ServiceModel.Configuration.WSDualHttpSecurityElement value)
        {
            var result = new WSDualHttpSecurity
            {
                Message = Cast(value.Message),
                Mode = value.Mode,
            };

            return result;
        }

        /// <summary>
        /// The message-level overloads copy the algorithm suite and credential type, plus the
        /// negotiation and security-context flags where the runtime type has them.
        /// </summary>
        private static BasicHttpMessageSecurity Cast(System.ServiceModel.Configuration.BasicHttpMessageSecurityElement value)
        {
            var result = new BasicHttpMessageSecurity
            {
                AlgorithmSuite = value.AlgorithmSuite,
                ClientCredentialType = value.ClientCredentialType,
            };

            return result;
        }
        /// <summary>
        /// The extended protection policy is rebuilt from its own element through the
        /// ExtendedProtectionPolicyElement overload, not assigned directly, because configuration
        /// and runtime use different types.
        /// </summary>
        private static HttpTransportSecurity Cast(System.ServiceModel.Configuration.HttpTransportSecurityElement value)
        {
            var result = new HttpTransportSecurity
            {
                ClientCredentialType = value.ClientCredentialType,
                ExtendedProtectionPolicy = Cast(value.ExtendedProtectionPolicy),
                ProxyCredentialType = value.ProxyCredentialType,
                Realm = value.Realm,
            };

            return result;
        }
        private static MsmqTransportSecurity Cast(System.ServiceModel.Configuration.MsmqTransportSecurityElement value)
        {
            var result = new MsmqTransportSecurity
            {
                MsmqAuthenticationMode = value.MsmqAuthenticationMode,
                MsmqEncryptionAlgorithm = value.MsmqEncryptionAlgorithm,
                MsmqProtectionLevel = value.MsmqProtectionLevel,
                MsmqSecureHashAlgorithm = value.MsmqSecureHashAlgorithm,
            };

            return result;
        }
        private static MessageSecurityOverMsmq Cast(System.ServiceModel.Configuration.MessageSecurityOverMsmqElement value)
        {
            var result = new MessageSecurityOverMsmq
            {
                AlgorithmSuite = value.AlgorithmSuite,
                ClientCredentialType = value.ClientCredentialType,
            };

            return result;
        }
        private static NamedPipeTransportSecurity Cast(System.ServiceModel.Configuration.NamedPipeTransportSecurityElement value)
        {
            var result = new NamedPipeTransportSecurity
            {
                ProtectionLevel = value.ProtectionLevel,
            };

            return result;
        }
        private static PeerTransportSecuritySettings Cast(System.ServiceModel.Configuration.PeerTransportSecurityElement value)
        {
            var result = new PeerTransportSecuritySettings
            {
                CredentialType = value.CredentialType,
            };

            return result;
        }
        private static MessageSecurityOverTcp Cast(System.ServiceModel.Configuration.MessageSecurityOverTcpElement value)
        {
            var result = new MessageSecurityOverTcp
            {
                AlgorithmSuite = value.AlgorithmSuite,
                ClientCredentialType = value.ClientCredentialType,
            };

            return result;
        }
        private static TcpTransportSecurity Cast(System.ServiceModel.Configuration.TcpTransportSecurityElement value)
        {
            var result = new TcpTransportSecurity
            {
                ClientCredentialType = value.ClientCredentialType,
                ExtendedProtectionPolicy = Cast(value.ExtendedProtectionPolicy),
                ProtectionLevel = value.ProtectionLevel,
            };

            return result;
        }
        /// <summary>
        /// Federated message security carries the most nested data. The issuer and issuer metadata
        /// addresses become EndpointAddress objects, the issuer binding name goes through the
        /// string overload, and the two collections are filled afterwards because the runtime
        /// object exposes them as read-only collection properties to add to.
        /// </summary>
        private static FederatedMessageSecurityOverHttp Cast(System.ServiceModel.Configuration.FederatedMessageSecurityOverHttpElement value)
        {
            var result = new FederatedMessageSecurityOverHttp
            {
                AlgorithmSuite = value.AlgorithmSuite,
                EstablishSecurityContext = value.EstablishSecurityContext,
                IssuedKeyType = value.IssuedKeyType,
                IssuedTokenType = value.IssuedTokenType,
                IssuerAddress = Cast(value.Issuer.Address),
                IssuerBinding = Cast(value.Issuer.Binding),
                IssuerMetadataAddress = Cast(value.IssuerMetadata.Address),
                NegotiateServiceCredential = value.NegotiateServiceCredential,
            };

            // Each claim type element becomes a ClaimTypeRequirement and is appended in
            // configuration order, so the resulting list matches the order in the file.
            foreach (ClaimTypeElement x in value.ClaimTypeRequirements)
            {
                result.ClaimTypeRequirements.Add(Cast(x));
            }

            // Token request parameters are appended as the XmlElement each configuration entry
            // holds, again in configuration order.
            foreach (XmlElementElement x in value.TokenRequestParameters)
            {
                result.TokenRequestParameters.Add(x.XmlElement);
            }

            return result;
        }
        private static NonDualMessageSecurityOverHttp Cast(System.ServiceModel.Configuration.NonDualMessageSecurityOverHttpElement value)
        {
            var result = new NonDualMessageSecurityOverHttp
            {
                AlgorithmSuite = value.AlgorithmSuite,
                ClientCredentialType = value.ClientCredentialType,
                EstablishSecurityContext = value.EstablishSecurityContext,
                NegotiateServiceCredential = value.NegotiateServiceCredential,
            };

            return result;
        }
        /// <summary>
        /// The WS HTTP transport element maps to the same HttpTransportSecurity type and the same
        /// four fields as the basic HTTP transport element above.
        /// </summary>
        private static HttpTransportSecurity Cast(System.ServiceModel.Configuration.WSHttpTransportSecurityElement value)
        {
            var result = new HttpTransportSecurity
            {
                ClientCredentialType = value.ClientCredentialType,
                ExtendedProtectionPolicy = Cast(value.ExtendedProtectionPolicy),
                ProxyCredentialType = value.ProxyCredentialType,
                Realm = value.Realm,
            };

            return result;
        }
        private static MessageSecurityOverHttp Cast(System.ServiceModel.Configuration.MessageSecurityOverHttpElement value)
        {
            var result = new MessageSecurityOverHttp
            {
                AlgorithmSuite = value.AlgorithmSuite,
                ClientCredentialType = value.ClientCredentialType,
                NegotiateServiceCredential = value.NegotiateServiceCredential,
            };

            return result;
        }
        /// <summary>
        /// Chooses the constructor by enforcement mode. For Never, only the enforcement value is
        /// passed, so any protection scenario and custom service names in the configuration are
        /// dropped; for Always or WhenSupported, all three are passed on.
        /// </summary>
        private static ExtendedProtectionPolicy Cast(System.Security.Authentication.ExtendedProtection.Configuration.ExtendedProtectionPolicyElement value)
        {
            ExtendedProtectionPolicy result;

            if (value.PolicyEnforcement == PolicyEnforcement.Never)
            {
                result = new ExtendedProtectionPolicy(value.PolicyEnforcement);
            }
            else
            {
                result = new ExtendedProtectionPolicy(value.PolicyEnforcement, value.ProtectionScenario, value.CustomServiceNames);
            }

            return result;
        }
        /// <summary>
        /// A claim requirement keeps its claim type and whether it is optional; nothing else on the
        /// element is read.
        /// </summary>
        private static ClaimTypeRequirement Cast(System.ServiceModel.Configuration.ClaimTypeElement value)
        {
            return new ClaimTypeRequirement(value.ClaimType, value.IsOptional);
        }
        /// <summary>
        /// Wraps a configured URI as an endpoint address with no identity or headers.
        /// </summary>
        private static EndpointAddress Cast(Uri value)
        {
            return new EndpointAddress(value);
        }
        private static Binding Cast(string value)
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// Section names probed by FindBinding, in this order. The first section that contains the
        /// requested configuration name wins. For example, "Default" defined under both
        /// netTcpBinding and wsHttpBinding resolves to the netTcpBinding entry. Some listed
        /// sections, such as customBinding and webHttpBinding, have no branch in
        /// CreateBinding(IBindingConfigurationElement), so a name found there ends in its
        /// InvalidOperationException.
        /// </summary>
        private static readonly string[] _BindingNames = new[]
                                                             {
                                                                 "basicHttpBinding",
                                                                 "customBinding",
                                                                 "msmqIntegrationBinding",
                                                                 "netMsmqBinding",
                                                                 "netNamedPipeBinding",
                                                                 "netPeerTcpBinding",
                                                                 "netTcpBinding",
                                                                 "wsDualHttpBinding",
                                                                 "wsFederationHttpBinding",
                                                                 "ws2007FederationHttpBinding",
                                                                 "wsHttpBinding",
                                                                 "ws2007HttpBinding",
                                                                 "mexHttpBinding",
                                                                 "mexHttpsBinding",
                                                                 "mexNamedPipeBinding",
                                                                 "mexTcpBinding",
                                                                 "wsHttpContextBinding",
                                                                 "netTcpContextBinding",
                                                                 "webHttpBinding",
                                                                 "basicHttpContextBinding",
                                                             };

        /// <summary>
        /// Returns the first configured binding of the requested element type whose name equals the
        /// collection's BindingName; First throws InvalidOperationException when none matches.
        /// </summary>
        private static TBindingConfiguration Cast<TBindingConfiguration>(BindingCollectionElement binding) where TBindingConfiguration : IBindingConfigurationElement
        {
            return binding.ConfiguredBindings.OfType<TBindingConfiguration>().First(x => x.Name == binding.BindingName);
        }

        /// <summary>
        /// Resolves the name across all sections listed in _BindingNames and then builds the typed
        /// binding. An unknown name makes FindBinding throw InvalidOperationException before any
        /// binding is built.
        /// </summary>
        public static Binding CreateBinding(String bindingConfigurationName)
        {
            return CreateBinding(FindBinding(bindingConfigurationName));
        }

        /// <summary>
        /// Uses the endpoint's BindingConfiguration name, not its binding section name, so the
        /// binding is found by searching every listed section for that configuration name.
        /// </summary>
        public static Binding CreateBinding(this ChannelEndpointElement value)
        {
            return CreateBinding(value.BindingConfiguration);
        }

        /// <summary>
        /// Dispatches on the runtime type of the configuration element to the matching typed
        /// overload and returns the result as a plain Binding.
        /// </summary>
        public static Binding CreateBinding(this IBindingConfigurationElement value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            // The checks run in a fixed order, and the first type test that succeeds decides the
            // result.
            Binding result;
            var basicHttp = value as BasicHttpBindingElement;
            if (basicHttp != null)
                result = CreateBinding(basicHttp);
            else
            {
                var msmqIntegration = value as System.ServiceModel.Configuration.MsmqIntegrationBindingElement;
                if (msmqIntegration != null)
                    result = CreateBinding(msmqIntegration);
                else
                {
                    var netMsmq = value as NetMsmqBindingElement;
                    if (netMsmq != null)
                        result = CreateBinding(netMsmq);
                    else
                    {
                        var netNamedPipe = value as NetNamedPipeBindingElement;
                        if (netNamedPipe != null)
                            result = CreateBinding(netNamedPipe);
                        else
                        {
                            var netPeerTcp = value as NetPeerTcpBindingElement;
                            if (netPeerTcp != null)
                                result = CreateBinding(netPeerTcp);
                            else
                            {
                                // The WS2007 elements are tested before the WS federation and WS
                                // HTTP elements. WS2007FederationHttpBindingElement derives from
                                // WSFederationHttpBindingElement, and WS2007HttpBindingElement
                                // from WSHttpBindingElement, so testing the base types first would
                                // turn WS2007 settings into the older binding types.
                                var ws2007FederationHttp = value as WS2007FederationHttpBindingElement;
                                if (ws2007FederationHttp != null)
                                    result = CreateBinding(ws2007FederationHttp);
                                else
                                {
                                    var ws2007Http = value as WS2007HttpBindingElement;
                                    if (ws2007Http != null)
                                        result = CreateBinding(ws2007Http);
                                    else
                                    {
                                        var wsDualHttp = value as WSDualHttpBindingElement;
                                        if (wsDualHttp != null)
                                            result = CreateBinding(wsDualHttp);
                                        else
                                        {
                                            var wsFederationHttp = value as WSFederationHttpBindingElement;
                                            if (wsFederationHttp != null)
                                                result = CreateBinding(wsFederationHttp);
                                            else
                                            {
                                                var wsHttp = value as WSHttpBindingElement;
                                                if (wsHttp != null)
                                                    result = CreateBinding(wsHttp);
                                                else
                                                {
                                                    // An element matching none of the tested types, such
                                                    // as a custom binding, raises
                                                    // InvalidOperationException naming its type.
                                                    var netTcp = value as NetTcpBindingElement;
                                                    if (netTcp != null)
                                                        result = CreateBinding(netTcp);
                                                    else
                                                        throw new InvalidOperationException("Unexpected binding type \"" + value.GetType().Name + "\"");
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds a basic HTTP binding by copying each listed setting one to one. Reader quotas and
        /// security are converted through Cast, so an unset quota element yields default quotas as
        /// described there.
        /// </summary>
        public static BasicHttpBinding CreateBinding(this BasicHttpBindingElement value)
        {
            return new BasicHttpBinding
            {
                AllowCookies = value.AllowCookies,
                BypassProxyOnLocal = value.BypassProxyOnLocal,
                CloseTimeout = value.CloseTimeout,
                HostNameComparisonMode = value.HostNameComparisonMode,
                MaxBufferPoolSize = value.MaxBufferPoolSize,
                MaxBufferSize = value.MaxBufferSize,
                MaxReceivedMessageSize = value.MaxReceivedMessageSize,
                MessageEncoding = value.MessageEncoding,
                Name = value.Name,
                OpenTimeout = value.OpenTimeout,
                ProxyAddress = value.ProxyAddress,
                ReaderQuotas = Cast(value.ReaderQuotas),
                ReceiveTimeout = value.ReceiveTimeout,
                Security = Cast(value.Security),
                SendTimeout = value.SendTimeout,
                TextEncoding = value.TextEncoding,
                TransferMode = value.TransferMode,
                UseDefaultWebProxy = value.UseDefaultWebProxy,
            };
        }

        /// <summary>
        /// Copies queue, retry and timeout settings into an MSMQ integration binding. Security goes
        /// through the MSMQ integration Cast, which carries only mode and transport. This binding
        /// type gets no reader quotas here.
        /// </summary>
        public static MsmqIntegrationBinding CreateBinding(this System.ServiceModel.Configuration.MsmqIntegrationBindingElement value)
        {
            return new MsmqIntegrationBinding
            {
                CloseTimeout = value.CloseTimeout,
                CustomDeadLetterQueue = value.CustomDeadLetterQueue,
                DeadLetterQueue = value.DeadLetterQueue,
                Durable = value.Durable,
                ExactlyOnce = value.ExactlyOnce,
                MaxReceivedMessageSize = value.MaxReceivedMessageSize,
                MaxRetryCycles = value.MaxRetryCycles,
                Name = value.Name,
                OpenTimeout = value.OpenTimeout,
                ReceiveContextEnabled = value.ReceiveContextEnabled,
                ReceiveErrorHandling = value.ReceiveErrorHandling,
                ReceiveRetryCount = value.ReceiveRetryCount,
                ReceiveTimeout = value.ReceiveTimeout,
                RetryCycleDelay = value.RetryCycleDelay,
                Security = Cast(value.Security),
                SendTimeout = value.SendTimeout,
                TimeToLive = value.TimeToLive,
                SerializationFormat = value.SerializationFormat,
                UseMsmqTracing = value.UseMsmqTracing,
                UseSourceJournal = value.UseSourceJournal,
                ValidityDuration = value.ValidityDuration,
            };
        }

        /// <summary>
        /// Same queue and retry settings as the integration binding, plus buffer pool size,
        /// transfer protocol, Active Directory use and reader quotas. Security includes both
        /// message and transport parts.
        /// </summary>
        public static NetMsmqBinding CreateBinding(this NetMsmqBindingElement value)
        {
            return new NetMsmqBinding
            {
                CloseTimeout = value.CloseTimeout,
                CustomDeadLetterQueue = value.CustomDeadLetterQueue,
                DeadLetterQueue = value.DeadLetterQueue,
                Durable = value.Durable,
                ExactlyOnce = value.ExactlyOnce,
                MaxBufferPoolSize = value.MaxBufferPoolSize,
                MaxReceivedMessageSize = value.MaxReceivedMessageSize,
                MaxRetryCycles = value.MaxRetryCycles,
                Name = value.Name,
                OpenTimeout = value.OpenTimeout,
                QueueTransferProtocol = value.QueueTransferProtocol,
                ReaderQuotas = Cast(value.ReaderQuotas),
                ReceiveContextEnabled = value.ReceiveContextEnabled,
                ReceiveErrorHandling = value.ReceiveErrorHandling,
                ReceiveRetryCount = value.ReceiveRetryCount,
                ReceiveTimeout = value.ReceiveTimeout,
                RetryCycleDelay = value.RetryCycleDelay,
                Security = Cast(value.Security),
                SendTimeout = value.SendTimeout,
                UseActiveDirectory = value.UseActiveDirectory,
                TimeToLive = value.TimeToLive,
                UseMsmqTracing = value.UseMsmqTracing,
                UseSourceJournal = value.UseSourceJournal,
                ValidityDuration = value.ValidityDuration,
            };
        }

        /// <summary>
        /// Named pipe settings are copied directly. Security carries only the mode and the pipe
        /// protection level, since named pipe security has no message part.
        /// </summary>
        public static NetNamedPipeBinding CreateBinding(this NetNamedPipeBindingElement value)
        {
            return new NetNamedPipeBinding
            {
                CloseTimeout = value.CloseTimeout,
                HostNameComparisonMode = value.HostNameComparisonMode,
                MaxBufferSize = value.MaxBufferSize,
                MaxBufferPoolSize = value.MaxBufferPoolSize,
                MaxConnections = value.MaxConnections,
                MaxReceivedMessageSize = value.MaxReceivedMessageSize,
                Name = value.Name,
                OpenTimeout = value.OpenTimeout,
                ReaderQuotas = Cast(value.ReaderQuotas),
                ReceiveTimeout = value.ReceiveTimeout,
                Security = Cast(value.Security),
                SendTimeout = value.SendTimeout,
                TransactionFlow = value.TransactionFlow,
                TransactionProtocol = value.TransactionProtocol,
                TransferMode = value.TransferMode,
            };
        }

        /// <summary>
        /// Peer bindings take their listen address and port from configuration; security is
        /// converted to PeerSecuritySettings.
        /// </summary>
        public static NetPeerTcpBinding CreateBinding(this NetPeerTcpBindingElement value)
        {
            return new NetPeerTcpBinding
            {
                CloseTimeout = value.CloseTimeout,
                ListenIPAddress = value.ListenIPAddress,
                MaxBufferPoolSize = value.MaxBufferPoolSize,
                MaxReceivedMessageSize = value.MaxReceivedMessageSize,
                Name = value.Name,
                OpenTimeout = value.OpenTimeout,
                Port = value.Port,
                ReaderQuotas = Cast(value.ReaderQuotas),
                ReceiveTimeout = value.ReceiveTimeout,
                Security = Cast(value.Security),
                SendTimeout = value.SendTimeout,
            };
        }

        /// <summary>
        /// The TCP reliable session uses the optional session Cast, so an Enabled value of true or
        /// false in configuration is kept.
        /// </summary>
        public static NetTcpBinding CreateBinding(this NetTcpBindingElement value)
        {
            return new NetTcpBinding
            {
                CloseTimeout = value.CloseTimeout,
                HostNameComparisonMode = value.HostNameComparisonMode,
                ListenBacklog = value.ListenBacklog,
                MaxBufferSize = value.MaxBufferSize,
                MaxBufferPoolSize = value.MaxBufferPoolSize,
                MaxConnections = value.MaxConnections,
                MaxReceivedMessageSize = value.MaxReceivedMessageSize,
                Name = value.Name,
                OpenTimeout = value.OpenTimeout,
                ReaderQuotas = Cast(value.ReaderQuotas),
                ReceiveTimeout = value.ReceiveTimeout,
                ReliableSession = Cast(value.ReliableSession),
                Security = Cast(value.Security),
                SendTimeout = value.SendTimeout,
                PortSharingEnabled = value.PortSharingEnabled,
                TransactionFlow = value.TransactionFlow,
                TransactionProtocol = value.TransactionProtocol,
                TransferMode = value.TransferMode,
            };
        }

        /// <summary>
        /// Field for field the same as the WS federation overload below but producing the WS2007
        /// binding type; reached only because CreateBinding(IBindingConfigurationElement) tests
        /// this element type first.
        /// </summary>
        public static WS2007FederationHttpBinding CreateBinding(this WS2007FederationHttpBindingElement value)
        {
            return new WS2007FederationHttpBinding
            {
                BypassProxyOnLocal = value.BypassProxyOnLocal,
                CloseTimeout = value.CloseTimeout,
                HostNameComparisonMode = value.HostNameComparisonMode,
                MessageEncoding = value.MessageEncoding,
                MaxBufferPoolSize = value.MaxBufferPoolSize,
                MaxReceivedMessageSize = value.MaxReceivedMessageSize,
                Name = value.Name,
                OpenTimeout = value.OpenTimeout,
                PrivacyNoticeAt = value.PrivacyNoticeAt,
                PrivacyNoticeVersion = value.PrivacyNoticeVersion,
                ProxyAddress = value.ProxyAddress,
                ReaderQuotas = Cast(value.ReaderQuotas),
                ReceiveTimeout = value.ReceiveTimeout,
                ReliableSession = Cast(value.ReliableSession),
                Security = Cast(value.Security),
                SendTimeout = value.SendTimeout,
                TextEncoding = value.TextEncoding,
                TransactionFlow = value.TransactionFlow,
                UseDefaultWebProxy = value.UseDefaultWebProxy,
            };
        }

        /// <summary>
        /// Same copy as the WS HTTP overload but producing WS2007HttpBinding, so the newer protocol
        /// defaults of that type apply.
        /// </summary>
        public static WS2007HttpBinding CreateBinding(this WS2007HttpBindingElement value)
        {
            return new WS2007HttpBinding
               {
                   AllowCookies = value.AllowCookies,
                   BypassProxyOnLocal = value.BypassProxyOnLocal,
                   CloseTimeout = value.CloseTimeout,
                   HostNameComparisonMode = value.HostNameComparisonMode,
                   MessageEncoding = value.MessageEncoding,
                   MaxBufferPoolSize = value.MaxBufferPoolSize,
                   MaxReceivedMessageSize = value.MaxReceivedMessageSize,
                   Name = value.Name,
                   OpenTimeout = value.OpenTimeout,
                   ProxyAddress = value.ProxyAddress,
                   ReaderQuotas = Cast(value.ReaderQuotas),
                   ReceiveTimeout = value.ReceiveTimeout,
                   ReliableSession = Cast(value.ReliableSession),
                   Security = Cast(value.Security),
                   SendTimeout = value.SendTimeout,
                   TextEncoding = value.TextEncoding,
                   TransactionFlow = value.TransactionFlow,
                   UseDefaultWebProxy = value.UseDefaultWebProxy,
               };
        }

        /// <summary>
        /// Dual HTTP adds the client base address used for callbacks. Its reliable session goes
        /// through the non-optional Cast, so only timeout and ordering are copied.
        /// </summary>
        public static WSDualHttpBinding CreateBinding(this WSDualHttpBindingElement value)
        {
            return new WSDualHttpBinding
            {
                ClientBaseAddress = value.ClientBaseAddress,
                BypassProxyOnLocal = value.BypassProxyOnLocal,
                CloseTimeout = value.CloseTimeout,
                HostNameComparisonMode = value.HostNameComparisonMode,
                MessageEncoding = value.MessageEncoding,
                MaxBufferPoolSize = value.MaxBufferPoolSize,
                MaxReceivedMessageSize = value.MaxReceivedMessageSize,
                Name = value.Name,
                OpenTimeout = value.OpenTimeout,
                ProxyAddress = value.ProxyAddress,
                ReaderQuotas = Cast(value.ReaderQuotas),
                ReceiveTimeout = value.ReceiveTimeout,
                ReliableSession = Cast(value.ReliableSession),
                Security = Cast(value.Security),
                SendTimeout = value.SendTimeout,
                TextEncoding = value.TextEncoding,
                TransactionFlow = value.TransactionFlow,
                UseDefaultWebProxy = value.UseDefaultWebProxy,
            };
        }

        /// <summary>
        /// Federation security is converted through the federated message Cast, which also fills
        /// claim requirements and token request parameters.
        /// </summary>
        public static WSFederationHttpBinding CreateBinding(this WSFederationHttpBindingElement value)
        {
            return new WSFederationHttpBinding
            {
                BypassProxyOnLocal = value.BypassProxyOnLocal,
                CloseTimeout = value.CloseTimeout,
                HostNameComparisonMode = value.HostNameComparisonMode,
                MessageEncoding = value.MessageEncoding,
                MaxBufferPoolSize = value.MaxBufferPoolSize,
                MaxReceivedMessageSize = value.MaxReceivedMessageSize,
                Name = value.Name,
                OpenTimeout = value.OpenTimeout,
                PrivacyNoticeAt = value.PrivacyNoticeAt,
                PrivacyNoticeVersion = value.PrivacyNoticeVersion,
                ProxyAddress = value.ProxyAddress,
                ReaderQuotas = Cast(value.ReaderQuotas),
                ReceiveTimeout = value.ReceiveTimeout,
                ReliableSession = Cast(value.ReliableSession),
                Security = Cast(value.Security),
                SendTimeout = value.SendTimeout,
                TextEncoding = value.TextEncoding,
                TransactionFlow = value.TransactionFlow,
                UseDefaultWebProxy = value.UseDefaultWebProxy,
            };
        }

        /// <summary>
        /// Copies the WS HTTP settings, with security converted from the WSHttpSecurityElement
        /// including the WS HTTP transport element.
        /// </summary>
        public static WSHttpBinding CreateBinding(this WSHttpBindingElement value)
        {
            return new WSHttpBinding
            {
                AllowCookies = value.AllowCookies,
                BypassProxyOnLocal = value.BypassProxyOnLocal,
                CloseTimeout = value.CloseTimeout,
                HostNameComparisonMode = value.HostNameComparisonMode,
                MessageEncoding = value.MessageEncoding,
                MaxBufferPoolSize = value.MaxBufferPoolSize,
                MaxReceivedMessageSize = value.MaxReceivedMessageSize,
                Name = value.Name,
                OpenTimeout = value.OpenTimeout,
                ProxyAddress = value.ProxyAddress,
                ReaderQuotas = Cast(value.ReaderQuotas),
                ReceiveTimeout = value.ReceiveTimeout,
                ReliableSession = Cast(value.ReliableSession),
                Security = Cast(value.Security),
                SendTimeout = value.SendTimeout,
                TextEncoding = value.TextEncoding,
                TransactionFlow = value.TransactionFlow,
                UseDefaultWebProxy = value.UseDefaultWebProxy,
            };
        }

        /// <summary>
        /// Creates a directory and any missing ancestors, parent first. Recursion stops at the
        /// first ancestor that already exists, and only newly created directories get the added
        /// access rule. A chain with no existing ancestor reaches a null Parent and throws
        /// ArgumentNullException.
        /// </summary>
        private static void CreateAll(DirectoryInfo source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            if (!(source.Exists))
            {
                // The parent must exist before this directory can be created, which is why the
                // recursive call comes first.
                ServiceModelConfigurationHelper.CreateAll(source.Parent);
                CreateDirectory(source);
            }
        }

        /// <summary>
        /// Creates the directory, then adds an allow rule for the built-in Users group and writes
        /// the access list back. The rule is inherit-only, so it applies to files and
        /// subdirectories created inside rather than to the directory itself.
        /// </summary>
        private static void CreateDirectory(DirectoryInfo directoryInfo)
        {
            directoryInfo.Create();
            var security = directoryInfo.GetAccessControl();
            bool modified;
            // ModifyAccessRule only changes the in-memory copy; nothing reaches the file system
            // until SetAccessControl below.
            security.ModifyAccessRule(
                AccessControlModification.Add,
                GetDefaultDirectoryPermissions(WellKnownSidType.BuiltinUsersSid),
                out modified);
            // If the rule could not be merged into the access list, an IOException is raised and
            // the directory stays without the rule.
            if (!modified)
                throw new IOException(string.Format(CultureInfo.InvariantCulture, "Unable to set folder permissions on '{0}'", directoryInfo.FullName));
            directoryInfo.SetAccessControl(security);
            // Refresh updates the cached state of this DirectoryInfo, so its Exists reports the
            // new directory to later checks.
            directoryInfo.Refresh();
        }

        /// <summary>
        /// Looks up a client endpoint by its binding configuration name, not by the endpoint's own
        /// name, and returns its address.
        /// </summary>
        public static EndpointAddress CreateEndpointAddress(String configurationName)
        {
            return CreateEndpointAddress(FindChannelEndpointElement(configurationName));
        }

        public static EndpointAddress CreateEndpointAddress(this ChannelEndpointElement value)
        {
            // Only the configured URI is used; identity and headers from the endpoint element are
            // not carried over.
            return new EndpointAddress(value.Address);
        }

        /// <summary> Bindings </summary>
        private static IBindingConfigurationElement FindBinding(string configurationName)
        {
            // Probes each section in _BindingNames order for the configuration name. ServiceModel
            // is re-read on each probe, so the lookup always reflects the configuration currently
            // selected, and First throws InvalidOperationException when no section holds the name.
            var bindingName = _BindingNames.First(x => ServiceModel.Bindings[x].ContainsKey(configurationName));
            // The first pass only finds the section; this second pass fetches the matching element
            // from it.
            return ServiceModel.Bindings[bindingName].ConfiguredBindings.First(x => x.Name == configurationName);
        }

        /// <summary> Endpoints </summary>
        private static ChannelEndpointElement FindChannelEndpointElement(String configurationName)
        {
            // Matches on BindingConfiguration, so if several client endpoints share one binding
            // configuration the first in file order is returned; none at all gives
            // InvalidOperationException.
            return ServiceModel.Client.Endpoints.Cast<ChannelEndpointElement>().First(x => x.BindingConfiguration == configurationName);
        }

        /// <summary>
        /// Reads the bindings section through ConfigurationManager.GetSection, that is, from the
        /// application's own configuration. A file selected by SetConfiguration is not consulted
        /// here.
        /// </summary>
        public static Binding[] GetBindings(ServiceModelConfigurationHelper.BindingType type)
        {
            return GetBindings(type, (BindingsSection)System.Configuration.ConfigurationManager.GetSection(BINDINGS_CONFIGURATION_PATH));
        }
        /// <summary>
        /// Stages the stream in a temporary configuration file for the duration of the call.
        /// ToArray in the section overload forces every binding to be built before the using block
        /// disposes the temporary configuration and deletes its file.
        /// </summary>
        public static Binding[] GetBindings(BindingType type, System.IO.Stream configuration)
        {
            using (var temporary = new TempConfiguration(configuration))
            {
                return GetBindings(type, temporary.Configuration);
            }
        }
        private static Binding[] GetBindings(ServiceModelConfigurationHelper.BindingType type, Configuration configuration)
        {
            return GetBindings(type, (BindingsSection)configuration.GetSection(BINDINGS_CONFIGURATION_PATH));
        }
        /// <summary>
        /// Converts every entry of one binding section into a runtime binding. Select resolves
        /// CreateBinding to the typed overload for each element type, and Cast&lt;Binding&gt;
        /// widens the results to the common base. A section with no entries yields an empty array.
        /// </summary>
        private static Binding[] GetBindings(ServiceModelConfigurationHelper.BindingType type, BindingsSection bindingSection)
        {
            switch (type)
            {
                case BindingType.BasicHttp:
                    return bindingSection
                        .BasicHttpBinding.Bindings.Cast<BasicHttpBindingElement>().Select(CreateBinding)
                        .Cast<Binding>()
                        .ToArray();
                case BindingType.MsmqIntegration:
                    return bindingSection
                        .MsmqIntegrationBinding.Bindings.Cast<System.ServiceModel.Configuration.MsmqIntegrationBindingElement>().Select(CreateBinding)
                        .Cast<Binding>()
                        .ToArray();
                case BindingType.NetMsmq:
                    return bindingSection
                        .NetMsmqBinding.Bindings.Cast<NetMsmqBindingElement>().Select(CreateBinding)
                        .Cast<Binding>()
                        .ToArray();
                case BindingType.NetNamedPipe:
                    return bindingSection
                        .NetNamedPipeBinding.Bindings.Cast<NetNamedPipeBindingElement>().Select(CreateBinding)
                        .Cast<Binding>()
                        .ToArray();
                case BindingType.NetPeerTcp:
                    return bindingSection
                        .NetPeerTcpBinding.Bindings.Cast<NetPeerTcpBindingElement>().Select(CreateBinding)
                        .Cast<Binding>()
                        .ToArray();
                case BindingType.NetTcp:
                    return bindingSection
                        .NetTcpBinding.Bindings.Cast<NetTcpBindingElement>().Select(CreateBinding)
                        .Cast<Binding>()
                        .ToArray();
                case BindingType.Ws2007FederationHttp:
                    return bindingSection
                        .WS2007FederationHttpBinding.Bindings.Cast<WS2007FederationHttpBindingElement>().Select(CreateBinding)
                        .Cast<Binding>()
                        .ToArray();
                case BindingType.Ws2007Http:
                    return bindingSection
                        .WS2007HttpBinding.Bindings.Cast<WS2007HttpBindingElement>().Select(CreateBinding)
                        .Cast<Binding>()
                        .ToArray();
                case BindingType.WsDualHttp:
                    return bindingSection
                        .WSDualHttpBinding.Bindings.Cast<WSDualHttpBindingElement>().Select(CreateBinding)
                        .Cast<Binding>()
                        .ToArray();
                case BindingType.WsFederationHttp:
                    return bindingSection
                        .WSFederationHttpBinding.Bindings.Cast<WSFederationHttpBindingElement>().Select(CreateBinding)
                        .Cast<Binding>()
                        .ToArray();
                case BindingType.WsHttp:
                    return bindingSection
                        .WSHttpBinding.Bindings.Cast<WSHttpBindingElement>().Select(CreateBinding)
                        .Cast<Binding>()
                        .ToArray();
                // Any value outside the eleven BindingType members lands here; a new member needs
                // its own case or it will throw.
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }

        /// <summary>
        /// Full control, inherited by child containers and files but not applied to the directory
        /// itself because of InheritOnly. The null domain argument is accepted for built-in SIDs.
        /// </summary>
        private static FileSystemAccessRule GetDefaultDirectoryPermissions(WellKnownSidType type)
        {
            return new FileSystemAccessRule(
                new SecurityIdentifier(type, null),
                FileSystemRights.FullControl,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                PropagationFlags.InheritOnly,
                AccessControlType.Allow);
        }

        /// <summary>
        /// Reads only the first named pipe binding in the given configuration and copies just its
        /// name and open and close timeouts. Every other setting keeps the NetNamedPipeBinding
        /// default, and the section must hold at least one entry.
        /// </summary>
        public static Binding GetNetNamedPipeBindingFromConfiguration(Configuration configuration)
        {
            var bindings = (BindingsSection)configuration.GetSection(BINDINGS_CONFIGURATION_PATH);
            var netNamedPipeBinding = bindings.NetNamedPipeBinding;

            var result = new NetNamedPipeBinding
            {
                Name = netNamedPipeBinding.Bindings[0].Name,
                CloseTimeout = netNamedPipeBinding.Bindings[0].CloseTimeout,
                OpenTimeout = netNamedPipeBinding.Bindings[0].OpenTimeout,
            };

            return result;
        }

        /// <summary>
        /// The saved copy is named after the enum member, for example "Exe.config" or
        /// "Machine.config" in the data directory. The cache is reset only when that copy exists;
        /// with no copy, nothing changes, including the currently selected configuration.
        /// </summary>
        public static void RestoreConfiguration(ConfigurationType type)
        {
            var file = ApplicationDirectoryHelper.GetFile(ApplicationDirectoryHelper.DataDirectory, String.Format("{0}.config", type));
            if (file.Exists)
            {
                // The file is deleted before the cache is reset, so a later SetConfiguration of
                // the same type writes the new stream rather than reusing the old copy.
                file.Delete();

                switch (type)
                {
                    case ConfigurationType.Exe:
                        // For Exe, the application's own configuration is selected again, the same
                        // one ServiceModel would open on first use.
                        _CurrentConfiguration = System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                        break;
                    case ConfigurationType.Machine:
                        // For Machine, later lookups read the machine-wide configuration instead
                        // of the application's.
                        _CurrentConfiguration = ConfigurationManager.OpenMachineConfiguration();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("type");
                }
            }
        }
        /// <summary>
        /// Shorthand for restoring the application configuration.
        /// </summary>
        public static void RestoreConfiguration()
        {
            RestoreConfiguration(ConfigurationType.Exe);
        }
        /// <summary>
        /// Shorthand that treats the stream as an application configuration file.
        /// </summary>
        public static void SetConfiguration(Stream configuration)
        {
            SetConfiguration(ConfigurationType.Exe, configuration);
        }

        /// <summary>
        /// Writes the stream to "Exe.config" or "Machine.config" in the data directory and selects
        /// that file for later lookups through ServiceModel.
        /// </summary>
        public static void SetConfiguration(ConfigurationType type, Stream configuration)
        {
            var file = ApplicationDirectoryHelper.GetFile(ApplicationDirectoryHelper.DataDirectory, String.Format("{0}.config", type));
            // An existing copy is kept as it is. A second call with a different stream still
            // selects the first file, until RestoreConfiguration deletes it.
            if (!(file.Exists))
                Write(file, configuration);

            switch (type)
            {
                case ConfigurationType.Exe:
                    // Mapped as an application configuration file, so ServiceModel reads its
                    // system.serviceModel group from the copied file.
                    _CurrentConfiguration = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = file.FullName }, ConfigurationUserLevel.None);
                    break;
                case ConfigurationType.Machine:
                    // Mapped as a machine configuration file instead, for the Machine type.
                    _CurrentConfiguration = ConfigurationManager.OpenMappedMachineConfiguration(new ConfigurationFileMap(file.FullName));
                    break;
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }

        #region Temporary configuration
        /// <summary>
        /// Holds a caller's stream and turns it into a configuration only when first needed. The
        /// stream is kept but never closed here; the temporary file is removed on disposal.
        /// </summary>
        private class TempConfiguration : Disposable
        {
            private Configuration _Configuration;
            private FileInfo _ConfigurationFile;
            private readonly Stream _Stream;

            public Configuration Configuration
            {
                get
                {
                    // The file is written and loaded on first access only. If Configuration is
                    // never read, no file exists and disposal has nothing to delete.
                    if (_Configuration == null)
                    {
                        _ConfigurationFile = CreateConfigurationFile(_Stream);
                        _Configuration = LoadConfiguration(_ConfigurationFile);
                    }
                    return _Configuration;
                }
            }

            public TempConfiguration(Stream stream)
            {
                _Stream = stream;
            }

            /// <summary>
            /// Acts only when a file was actually created, in either disposal path.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (_ConfigurationFile != null)
                {
                    UnloadConfiguration(_ConfigurationFile);
                }
            }

            /// <summary>
            /// Gets a temporary file name with a "config" extension in the data directory and fills
            /// it from the stream.
            /// </summary>
            private static FileInfo CreateConfigurationFile(Stream value)
            {
                var result = ApplicationDirectoryHelper.GetTempFile(ApplicationDirectoryHelper.DataDirectory, "config");

                Write(result, value);

                return result;
            }

            /// <summary>
            /// Reopens the application's own configuration, then deletes the temporary file.
            /// </summary>
            private static void UnloadConfiguration(FileInfo file)
            {
                ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                file.Delete();
            }
        }

        /// <summary>
        /// Opens the given file as a mapped application configuration; used both for temporary
        /// files and by nothing that keeps the result beyond a TempConfiguration's life.
        /// </summary>
        private static Configuration LoadConfiguration(FileInfo file)
        {
            return ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = file.FullName }, ConfigurationUserLevel.None);
        }
        #endregion

        /// <summary>
        /// Copies a whole stream into a file, creating missing directories first. The stream's
        /// Position is reset to zero, so it must be seekable, and its full content is written
        /// regardless of where it was positioned.
        /// </summary>
        private static void Write(FileInfo file, Stream value)
        {
            if (file == null)
                throw new ArgumentNullException("file");
            if (value == null)
                throw new ArgumentNullException("value");

            ServiceModelConfigurationHelper.CreateAll(file.Directory);

            // FileMode.Create truncates an existing file, so the result holds exactly the stream's
            // bytes and no leftover tail from a longer earlier copy.
            using (var stream = file.Open(FileMode.Create, FileAccess.Write))
            {
                byte[] bytes;
                // The content is buffered in memory and then written in one call, so the file
                // receives all of the stream's bytes from position zero.
                using (var memory = new MemoryStream())
                {
                    value.Position = 0;
                    value.CopyTo(memory);
                    bytes = memory.ToArray();
                }
                stream.Write(bytes, 0, bytes.Length);
            }
            // Refresh makes this FileInfo report the new existence and length to later checks such
            // as SetConfiguration's Exists test.
            file.Refresh();
        }

        /// <summary>
        /// Path of the bindings section inside system.serviceModel, used by the GetBindings
        /// overloads and the named pipe reader.
        /// </summary>
        private const string BINDINGS_CONFIGURATION_PATH = "system.serviceModel/bindings";

        private const FileSystemRights DEFAULT_FILE_SYSTEM_RIGHTS = FileSystemRights.FullControl;

        private const InheritanceFlags DEFAULT_INHERITANCE_FLAGS =
            InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit;

        private const PropagationFlags DEFAULT_PROPAGATION_FLAGS = PropagationFlags.InheritOnly;

        /// <summary>
        /// Null until the first ServiceModel access, SetConfiguration or a RestoreConfiguration
        /// that finds a saved copy. Shared by all callers in the process.
        /// </summary>
        private static Configuration _CurrentConfiguration = null;

        /// <summary>
        /// Member names double as file names through String.Format, so renaming a member changes
        /// which saved copy is written, found and deleted.
        /// </summary>
        public enum ConfigurationType
        {
            Exe,
            Machine,
        }

        /// <summary>
        /// Each member maps to one case in the private GetBindings switch, and that case decides
        /// which section is read.
        /// </summary>
        public enum BindingType
        {
            BasicHttp,
            MsmqIntegration,
            NetMsmq,
            NetNamedPipe,
            NetPeerTcp,
            NetTcp,
            Ws2007FederationHttp,
            Ws2007Http,
            WsDualHttp,
            WsFederationHttp,
            WsHttp,
        }
    }
}
