using System;
using System.Collections.Generic;
using System.Configuration;
using System.IdentityModel.Tokens;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Authentication.ExtendedProtection.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.MsmqIntegration;
using System.ServiceModel.Security;
using System.ServiceModel.Security.Tokens;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.IO;
using BasicHttpBinding = System.ServiceModel.BasicHttpBinding;
using BasicHttpMessageSecurity = System.ServiceModel.BasicHttpMessageSecurity;
using BasicHttpSecurity = System.ServiceModel.BasicHttpSecurity;
using ExtendedProtectionPolicy = System.Security.Authentication.ExtendedProtection.ExtendedProtectionPolicy;
using FederatedMessageSecurityOverHttp = System.ServiceModel.FederatedMessageSecurityOverHttp;
using HttpTransportSecurity = System.ServiceModel.HttpTransportSecurity;
using MessageSecurityOverHttp = System.ServiceModel.MessageSecurityOverHttp;
using MessageSecurityOverMsmq = System.ServiceModel.MessageSecurityOverMsmq;
using MessageSecurityOverTcp = System.ServiceModel.MessageSecurityOverTcp;
using MsmqIntegrationBinding = System.ServiceModel.MsmqIntegration.MsmqIntegrationBinding;
using MsmqIntegrationSecurity = System.ServiceModel.MsmqIntegration.MsmqIntegrationSecurity;
using MsmqIntegrationBindingElement = System.ServiceModel.Configuration.MsmqIntegrationBindingElement;
using MsmqTransportSecurity = System.ServiceModel.MsmqTransportSecurity;
using NamedPipeTransportSecurity = System.ServiceModel.NamedPipeTransportSecurity;
using NetMsmqBinding = System.ServiceModel.NetMsmqBinding;
using NetMsmqSecurity = System.ServiceModel.NetMsmqSecurity;
using NetNamedPipeBinding = System.ServiceModel.NetNamedPipeBinding;
using NetNamedPipeSecurity = System.ServiceModel.NetNamedPipeSecurity;
using NetPeerTcpBinding = System.ServiceModel.NetPeerTcpBinding;
using NetTcpBinding = System.ServiceModel.NetTcpBinding;
using NetTcpSecurity = System.ServiceModel.NetTcpSecurity;
using NonDualMessageSecurityOverHttp = System.ServiceModel.NonDualMessageSecurityOverHttp;
using ChannelEndpointElement = System.ServiceModel.Configuration.ChannelEndpointElement;
using ClaimTypeElement = System.ServiceModel.Configuration.ClaimTypeElement;
using IBindingConfigurationElement = System.ServiceModel.Configuration.IBindingConfigurationElement;
using PeerSecuritySettings = System.ServiceModel.PeerSecuritySettings;
using PeerTransportSecuritySettings = System.ServiceModel.PeerTransportSecuritySettings;
using ReliableSession = System.ServiceModel.ReliableSession;
using WS2007FederationHttpBinding = System.ServiceModel.WS2007FederationHttpBinding;
using WS2007FederationHttpSecurity = System.ServiceModel.WS2007FederationHttpSecurity;
using WS2007HttpBinding = System.ServiceModel.WS2007HttpBinding;
using WS2007HttpSecurity = System.ServiceModel.WS2007HttpSecurity;
using WSDualHttpBinding = System.ServiceModel.WSDualHttpBinding;
using WSDualHttpSecurity = System.ServiceModel.WSDualHttpSecurity;
using WSFederationHttpBinding = System.ServiceModel.WSFederationHttpBinding;
using WSFederationHttpSecurity = System.ServiceModel.WSFederationHttpSecurity;
using WSHttpBinding = System.ServiceModel.WSHttpBinding;
using WSHttpSecurity = System.ServiceModel.WSHttpSecurity;

namespace Vellalor.Activity.Common
{
	/// <summary>
	/// Provides support for creating ServiceModel-related 
	/// objects from configuration-based values.
	/// </summary>
	public static class ServiceModelConfigurationHelper
	{
		#region Types

		/// <summary>
		/// Turns a configuration stream into a temporary file in the data directory, opens a
		/// Configuration from it, and deletes that file on dispose. The stream itself is never
		/// closed here, so it stays with the caller.
		/// </summary>
		private class TempConfiguration
			: Disposable
		{
			/// <summary>
			/// Initializes a new instance of type 
			/// <see cref="TempConfiguration"/>.
			/// </summary>
			/// <see cref="TempConfiguration"/>
			public TempConfiguration(Stream stream)
			{
				_Stream = stream;
			}

			/// <inheritdoc/>
			protected override void Dispose(bool disposing)
			{
				// The file exists only if Configuration was read. A TempConfiguration that was
				// never read created no file and has nothing to remove. This runs whatever the
				// value of disposing.
				if (_ConfigurationFile != null)
					UnloadConfiguration(_ConfigurationFile);
			}

			private static FileInfo CreateConfigurationFile(Stream value)
			{
				FileInfo result = AppConfig.DataDirectory.GetTempFile("config");

				result.Write(value);

				return result;
			}

			private static Configuration LoadConfiguration(FileInfo file)
			{
				// ConfigurationUserLevel.None opens the mapped file without merging any per-user
				// configuration.
				return ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = file.FullName }, ConfigurationUserLevel.None);
			}

			private static void UnloadConfiguration(FileInfo file)
			{
				ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
				file.Delete();
			}

			private Stream _Stream;
			private Configuration _Configuration;
			private FileInfo _ConfigurationFile;

			public Configuration Configuration
			{
				get
				{
					// The first read creates the file and opens it. Later reads return the same
					// Configuration and never rewrite the file, so the stream is read at most
					// once.
					if (_Configuration == null)
					{
						_ConfigurationFile = CreateConfigurationFile(_Stream);
						_Configuration = LoadConfiguration(_ConfigurationFile);
					}

					return _Configuration;
				}
			}
		}

		#endregion

		#region BindingType enum

		/// <summary>
		/// Specifies binding types.
		/// </summary>
		public enum BindingType
		{
			/// <summary>
			/// Specifies the basicHttpBinding element.
			/// </summary>
			BasicHttp,

			/// <summary>
			/// Specifies the msmqIntegrationBinding element.
			/// </summary>
			MsmqIntegration,

			/// <summary>
			/// Specifies the netMsmqBinding element.
			/// </summary>
			NetMsmq,

			/// <summary>
			/// Specifies the netNamedPipeBinding element.
			/// </summary>
			NetNamedPipe,

			/// <summary>
			/// Specifies the netPeerTcpBinding element. 
			/// </summary>
			NetPeerTcp,

			/// <summary>
			/// Specifies the netTcpBinding element.
			/// </summary>
			NetTcp,

			/// <summary>
			/// Specifies the ws2007FederationHttpBinding element.
			/// </summary>
			Ws2007FederationHttp,

			/// <summary>
			/// Specifies the ws2007HttpBinding element.
			/// </summary>
			Ws2007Http,

			/// <summary>
			/// Specifies the wsDualHttpBinding element.
			/// </summary>
			WsDualHttp,

			/// <summary>
			/// Specifies the wsFederationHttpBinding element.
			/// </summary>
			WsFederationHttp,

			/// <summary>
			/// Specifies the wsHttpBinding element.
			/// </summary>
			WsHttp,
		}

		#endregion

		#region ConfigurationType enum

		/// <summary>
		/// Specifies configuration types.
		/// </summary>
		public enum ConfigurationType
		{
			/// <summary>
			/// Specifies the Application Configuration File, (.exe.config).
			/// </summary>
			Exe,

			/// <summary>
			/// Specifies the Machine Configuration File, (machine.config).
			/// </summary>
			Machine,
		}

		#endregion

		#region Fields

		/// <summary>
		/// Path of the bindings section. Every GetSection call in this class uses it.
		/// </summary>
		private const string BINDINGS_CONFIGURATION_PATH = "system.serviceModel/bindings";

		/// <summary>
		/// These are section names under system.serviceModel/bindings, used as keys into
		/// ServiceModel.Bindings. Their order is the search order of FindBinding. Several listed
		/// sections have no converter, so a name found only in them fails later with
		/// InvalidOperationException.
		/// </summary>
		private static readonly string[] _BindingNames = {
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
		/// Process-wide and shared by all callers. SetConfiguration and RestoreConfiguration
		/// assign it, and nothing synchronizes those writes.
		/// </summary>
		private static Configuration _CurrentConfiguration;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the service model section group from the current configuration.
		/// </summary>
		/// <value>The ServiceModel section of the .NET configuration.</value>
		public static ServiceModelSectionGroup ServiceModel
		{
			// This reads whichever configuration SetConfiguration or RestoreConfiguration last
			// opened. Until one of them runs, the application's own configuration is read. Every
			// lookup by name, such as CreateBinding(string) and CreateEndpointAddress(string),
			// goes through here.
			get { return ServiceModelSectionGroup.GetSectionGroup(_CurrentConfiguration ?? ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None)); }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Creates a instance of <see cref="Binding"/> cast to (for example) Binding 
		/// by reading the named binding element from the current configuration.
		/// </summary>
		/// <param name="bindingConfigurationName">The name of the binding element to use.</param>
		/// <returns>An instance of <see cref="Binding"/> cast to (for example) Binding.</returns>
		public static Binding CreateBinding(string bindingConfigurationName)
		{
			// This fails with InvalidOperationException when no section defines the name. It also
			// fails that way when the name is defined only under a binding type that
			// CreateBinding(IBindingConfigurationElement) does not handle.
			return FindBinding(bindingConfigurationName).CreateBinding();
		}

		/// <summary>
		/// Gets a value that represents the named binding section (by type) of the .NET 3.0 configuration file.
		/// </summary>
		/// <param name="type">The type of binding on which to filter.</param>
		/// <returns>An instance of <see cref="Binding" />[] that represents 
		/// the named binding section of the .NET 3.0 configuration file.</returns>
		public static Binding[] GetBindings(BindingType type)
		{
			// This reads the application's own configuration through ConfigurationManager, not
			// _CurrentConfiguration, so it does not follow SetConfiguration.
			return GetBindings(type, (BindingsSection)ConfigurationManager.GetSection(BINDINGS_CONFIGURATION_PATH));
		}

		/// <summary>
		/// Gets a value that represents the named binding section (by type) of the .NET 3.0 configuration file.
		/// </summary>
		/// <param name="type">The type of binding on which to filter.</param>
		/// <param name="configuration">The XML-based configuration.</param>
		/// <returns>An instance of <see cref="Binding" />[] that represents 
		/// the named binding section of the <paramref name="configuration"/> file.</returns>
		public static Binding[] GetBindings(BindingType type, Stream configuration)
		{
			// The temporary file exists only inside this block. The returned array is fully built
			// before Dispose deletes the file, because each switch branch and the final ToArray
			// materialize it.
			using (var temp = new TempConfiguration(configuration))
				return GetBindings(type, temp.Configuration);
		}
		
		private static Binding[] GetBindings(BindingType type, Configuration configuration)
		{
			return GetBindings(type, (BindingsSection)configuration.GetSection(BINDINGS_CONFIGURATION_PATH));
		}

		/// <summary>
		/// Only the requested section is converted, with every entry taken in configuration order.
		/// An empty section gives an empty array.
		/// </summary>
		private static Binding[] GetBindings(BindingType type, BindingsSection bindingSection)
		{
			var value = default(IEnumerable<Binding>);

			switch (type)
			{
				case BindingType.BasicHttp:
					value = bindingSection.BasicHttpBinding.Bindings.Cast<BasicHttpBindingElement>().Select(x => x.CreateBinding()).ToArray();
					break;
				case BindingType.MsmqIntegration:
					value = bindingSection.MsmqIntegrationBinding.Bindings.Cast<MsmqIntegrationBindingElement>().Select(x => x.CreateBinding()).ToArray();
					break;
				case BindingType.NetMsmq:
					value = bindingSection.NetMsmqBinding.Bindings.Cast<NetMsmqBindingElement>().Select(x => x.CreateBinding()).ToArray();
					break;
				case BindingType.NetNamedPipe:
					value = bindingSection.NetNamedPipeBinding.Bindings.Cast<NetNamedPipeBindingElement>().Select(x => x.CreateBinding()).ToArray();
					break;
				case BindingType.NetPeerTcp:
					value = bindingSection.NetPeerTcpBinding.Bindings.Cast<NetPeerTcpBindingElement>().Select(x => x.CreateBinding()).ToArray();
					break;
				case BindingType.NetTcp:
					value = bindingSection.NetTcpBinding.Bindings.Cast<NetTcpBindingElement>().Select(x => x.CreateBinding()).ToArray();
					break;
				case BindingType.Ws2007FederationHttp:
					value = bindingSection.WS2007FederationHttpBinding.Bindings.Cast<WS2007FederationHttpBindingElement>().Select(x => x.CreateBinding()).ToArray();
					break;
				case BindingType.Ws2007Http:
					value = bindingSection.WS2007HttpBinding.Bindings.Cast<WS2007HttpBindingElement>().Select(x => x.CreateBinding()).ToArray();
					break;
				case BindingType.WsDualHttp:
					value = bindingSection.WSDualHttpBinding.Bindings.Cast<WSDualHttpBindingElement>().Select(x => x.CreateBinding()).ToArray();
					break;
				case BindingType.WsFederationHttp:
					value = bindingSection.WSFederationHttpBinding.Bindings.Cast<WSFederationHttpBindingElement>().Select(x => x.CreateBinding()).ToArray();
					break;
				case BindingType.WsHttp:
					value = bindingSection.WSHttpBinding.Bindings.Cast<WSHttpBindingElement>().Select(x => x.CreateBinding()).ToArray();
					break;
				default:
					// Every BindingType value has a case, so this is reached only for a value cast
					// from an integer outside the enum. customBinding and other sections missing
					// from BindingType cannot be requested here.
					throw new ArgumentOutOfRangeException("type");
			}

			return value.ToArray();
		}
		
		/// <summary>
		/// Returns the first instance of <see cref="NetNamedPipeBinding"/> based on the specified configuration.
		/// </summary>
		/// <param name="configuration">The .NET <see cref="Configuration"/>.</param>
		/// <returns>The first instance of <see cref="NetNamedPipeBinding"/>.</returns>
		public static Binding GetNetNamedPipeBindingFromConfiguration(Configuration configuration)
		{
			// Only the first netNamedPipeBinding entry is used, and only its name and its open and
			// close timeouts are copied. Every other setting keeps the NetNamedPipeBinding
			// defaults. With no entries, the index access throws.
			var bindings = (BindingsSection)configuration.GetSection(BINDINGS_CONFIGURATION_PATH);
			var element = bindings.NetNamedPipeBinding;
			var result = new NetNamedPipeBinding
			{
				Name = element.Bindings[0].Name,
				CloseTimeout = element.Bindings[0].CloseTimeout,
				OpenTimeout = element.Bindings[0].OpenTimeout
			};

			return result;
		}

		/// <summary>
		/// Gets a value that represents the contents of the .config (stored as an embedded resource).
		/// </summary>
		/// <param name="assembly">An instance of <see cref="Assembly"/> that defines the resource.</param>
		/// <param name="resourceName">The 
		/// <see cref="EmbeddedResourceStream.CreateUri(Assembly, string)">embedded resource uri</see>.</param>
		/// <returns>An instance of <see cref="Configuration"/> that represents the .config (stored as an embedded resource).</returns>
		[Obsolete("Use GetBindings and send the stream")]
		public static Configuration GetConfigurationFromEmbeddedResource(Assembly assembly, string resourceName)
		{
			var bytes = EmbeddedResourceStream.Read(assembly, resourceName);
			// The bytes go to "app.config" in the process's current directory and replace any file
			// already there. The file is not deleted afterwards.
			using (FileStream fileStream = new FileStream("app.config", FileMode.Create, FileAccess.Write))
				fileStream.Write(bytes, 0, bytes.Length);
			var fileMap = new ExeConfigurationFileMap { ExeConfigFilename = "app.config" };
			return ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
		}

		/// <summary>
		/// Sets the application configuration to the specified stream, using the 
		/// <see cref="ConfigurationType.Exe"/> configuration-type.
		/// </summary>
		/// <param name="configuration">The XML-based configuration to apply.</param>
		public static void SetConfiguration(Stream configuration)
		{
			SetConfiguration(ConfigurationType.Exe, configuration);
		}

		/// <summary>
		/// Sets the application configuration to the specified stream.
		/// </summary>
		/// <param name="type">The configuration-type of the application configuration to set.</param>
		/// <param name="configuration">The XML-based configuration to apply.</param>
		public static void SetConfiguration(ConfigurationType type, Stream configuration)
		{
			// The file name is the enum name, so Exe becomes "Exe.config" and Machine becomes
			// "Machine.config" in the data directory. RestoreConfiguration builds the same name to
			// find and delete the file, so both formats must stay identical.
			FileInfo file = AppConfig
				.DataDirectory
				.GetFile(String.Format("{0}.config", type));
			// An existing file is reused as it is. The stream is written only when no file of that
			// name exists, so a file left by an earlier call stays in force until
			// RestoreConfiguration deletes it.
			if (!file.Exists) { file.Write(configuration); }

			switch (type)
			{
				case ConfigurationType.Exe:
					_CurrentConfiguration = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = file.FullName }, ConfigurationUserLevel.None);
					break;
				case ConfigurationType.Machine:
					_CurrentConfiguration = ConfigurationManager.OpenMappedMachineConfiguration(new ConfigurationFileMap(file.FullName));
					break;
				default:
					throw new ArgumentOutOfRangeException("type");
			}
		}

		/// <summary>
		/// Restores the application configuration to the original state based on 
		/// the specified configuration type.
		/// </summary>
		/// <param name="type">The configuration-type of the application configuration to set.</param>
		public static void RestoreConfiguration(ConfigurationType type)
		{
			FileInfo file = AppConfig
				.DataDirectory
				.GetFile(String.Format("{0}.config", type));
			// Without a file from SetConfiguration this does nothing, and _CurrentConfiguration
			// keeps its current value, which may be null.
			if (file.Exists)
			{
				// The mapped file is removed before the default configuration is reopened. A later
				// SetConfiguration therefore writes its new stream instead of reusing the old
				// file.
				file.Delete();
				switch (type)
				{
					case ConfigurationType.Exe:
						_CurrentConfiguration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
						break;
					case ConfigurationType.Machine:
						_CurrentConfiguration = ConfigurationManager.OpenMachineConfiguration();
						break;
					default:
						throw new ArgumentOutOfRangeException("type");
				}
			}
		}

		/// <summary>
		/// Restores the application configuration to the original state, using 
		/// <see cref="ConfigurationType.Exe"/> configuration type.
		/// </summary>
		public static void RestoreConfiguration()
		{
			RestoreConfiguration(ConfigurationType.Exe);
		}
		
		#region EndpointAddress

		/// <summary>
		/// Creates an instance of <see cref="EndpointAddress"/> by reading the named channel endpoint element from the
		/// application's configuration file.
		/// </summary>
		/// <param name="configurationName">The named channel endpoint element.</param>
		/// <returns>An instance of <see cref="EndpointAddress"/>.</returns>
		public static EndpointAddress CreateEndpointAddress(string configurationName)
		{
			return FindChannelEndpointElement(configurationName).CreateEndpointAddress();
		}

		private static ChannelEndpointElement FindChannelEndpointElement(string configurationName)
		{
			// Endpoints are matched on their bindingConfiguration attribute, not on their name, so
			// configurationName must be a binding configuration name. The first endpoint in the
			// client section that uses it wins. If none uses it, First throws
			// InvalidOperationException.
			return ServiceModel.Client.Endpoints.Cast<ChannelEndpointElement>().First(x => x.BindingConfiguration == configurationName);
		}

		/// <summary>
		/// Creates an instance of <see cref="EndpointAddress"/> from <paramref name="value"/>.
		/// </summary>
		/// <param name="value">The value from which to create an instance of <see cref="EndpointAddress"/></param>
		/// <returns>An instance of <see cref="EndpointAddress"/>.</returns>
		public static EndpointAddress CreateEndpointAddress(this ChannelEndpointElement value)
		{
			// The address is built from the element's address alone, with no headers. Headers or
			// identity configured on the element are not carried over.
			return new EndpointAddress(value.Address, new AddressHeader[0]);
		}

		#endregion

		#region Binding

		/// <summary>
		/// Creates an implementation of <see cref="Binding"/> from <paramref name="value"/>.
		/// </summary>
		/// <param name="value">The value from which to create an instance of a binding</param>
		/// <returns>An instance of a binding.</returns>
		public static Binding CreateBinding(this ChannelEndpointElement value)
		{
			// Resolution uses the bindingConfiguration name alone. The element's binding attribute
			// is not consulted, so the name is looked up across every section in _BindingNames.
			return CreateBinding(value.BindingConfiguration);
		}

		private static IBindingConfigurationElement FindBinding(string configurationName)
		{
			// Sections are searched in _BindingNames order, and the first one holding the name
			// wins. For example, a name defined under both basicHttpBinding and netTcpBinding
			// resolves to the basicHttpBinding entry. If no section holds the name, First throws
			// InvalidOperationException.
			var bindingName = _BindingNames.First(x => ServiceModel.Bindings[x].ContainsKey(configurationName));

			return ServiceModel
				.Bindings[bindingName]
				.ConfiguredBindings
				.First(x => x.Name == configurationName);
		}

		/// <summary>
		/// Creates an implementation of <see cref="Binding"/> from <paramref name="value"/>.
		/// </summary>
		/// <param name="value">The value from which to create an instance of a binding</param>
		/// <returns>An instance of a binding.</returns>
		public static Binding CreateBinding(this IBindingConfigurationElement value)
		{
			// A null element is rejected here before any type test.
			if (value == null) throw new ArgumentNullException("value");

			Binding result;

			// The 2007 checks must stay ahead of their older counterparts.
			// WS2007HttpBindingElement derives from WSHttpBindingElement, and
			// WS2007FederationHttpBindingElement derives from WSFederationHttpBindingElement.
			// Moving the older checks first would turn 2007 elements into the older binding types.
			// Any other element type ends in the InvalidOperationException below, including
			// customBinding and the mex, context and web bindings that FindBinding can return.
			if (value is BasicHttpBindingElement)
				result = ((BasicHttpBindingElement)value).CreateBinding();
			else if (value is MsmqIntegrationBindingElement)
				result = ((MsmqIntegrationBindingElement)value).CreateBinding();
			else if (value is NetMsmqBindingElement)
				result = ((NetMsmqBindingElement)value).CreateBinding();
			else if (value is NetNamedPipeBindingElement)
				result = ((NetNamedPipeBindingElement)value).CreateBinding();
			else if (value is NetPeerTcpBindingElement)
				result = ((NetPeerTcpBindingElement)value).CreateBinding();
			else if (value is NetTcpBindingElement)
				result = ((NetTcpBindingElement)value).CreateBinding();
			else if (value is WS2007FederationHttpBindingElement)
				result = ((WS2007FederationHttpBindingElement)value).CreateBinding();
			else if (value is WS2007HttpBindingElement)
				result = ((WS2007HttpBindingElement)value).CreateBinding();
			else if (value is WSDualHttpBindingElement)
				result = ((WSDualHttpBindingElement)value).CreateBinding();
			else if (value is WSFederationHttpBindingElement)
				result = ((WSFederationHttpBindingElement)value).CreateBinding();
			else if (value is WSHttpBindingElement)
				result = ((WSHttpBindingElement)value).CreateBinding();
			else throw new InvalidOperationException(String.Format("Unexpected binding type \"{0}\"", value.GetType().Name));

			return result;
		}

		#region BasicHttpBinding

		/// <summary>
		/// Creates an instance of <see cref="BasicHttpBinding"/> from <paramref name="value"/>.
		/// </summary>
		/// <param name="value">The value from which to create an instance of <see cref="BasicHttpBinding"/></param>
		/// <returns>An instance of <see cref="BasicHttpBinding"/>.</returns>
		public static BasicHttpBinding CreateBinding(this BasicHttpBindingElement value)
		{
			// The binding is built property by property from the element, so an attribute not
			// assigned here keeps the BasicHttpBinding default. Security and ReaderQuotas are
			// replaced with new objects built by the Cast overloads.
			var result = new BasicHttpBinding();

			result.AllowCookies = value.AllowCookies;
			result.BypassProxyOnLocal = value.BypassProxyOnLocal;
			result.CloseTimeout = value.CloseTimeout;
			result.HostNameComparisonMode = value.HostNameComparisonMode;
			result.MaxBufferPoolSize = value.MaxBufferPoolSize;
			result.MaxBufferSize = value.MaxBufferSize;
			result.MaxReceivedMessageSize = value.MaxReceivedMessageSize;
			result.MessageEncoding = value.MessageEncoding;
			result.Name = value.Name;
			result.OpenTimeout = value.OpenTimeout;
			result.ProxyAddress = value.ProxyAddress;
			result.ReaderQuotas = Cast(value.ReaderQuotas);
			result.ReceiveTimeout = value.ReceiveTimeout;
			result.Security = Cast(value.Security);
			result.SendTimeout = value.SendTimeout;
			result.TextEncoding = value.TextEncoding;
			result.TransferMode = value.TransferMode;
			result.UseDefaultWebProxy = value.UseDefaultWebProxy;

			return result;
		}

		#endregion

		#region MsmqIntegrationBindingElement

		/// <summary>
		/// Creates an instance of <see cref="MsmqIntegrationBinding"/> from <paramref name="value"/>.
		/// </summary>
		/// <param name="value">The value from which to create an instance of <see cref="MsmqIntegrationBinding"/></param>
		/// <returns>An instance of <see cref="MsmqIntegrationBinding"/>.</returns>
		public static MsmqIntegrationBinding CreateBinding(this MsmqIntegrationBindingElement value)
		{
			// The MSMQ integration binding gets no reader quotas or buffer pool size from here,
			// only the queue, retry and security settings listed.
			var result = new MsmqIntegrationBinding();

			result.CloseTimeout = value.CloseTimeout;
			result.CustomDeadLetterQueue = value.CustomDeadLetterQueue;
			result.DeadLetterQueue = value.DeadLetterQueue;
			result.Durable = value.Durable;
			result.ExactlyOnce = value.ExactlyOnce;
			result.MaxReceivedMessageSize = value.MaxReceivedMessageSize;
			result.MaxRetryCycles = value.MaxRetryCycles;
			result.Name = value.Name;
			result.OpenTimeout = value.OpenTimeout;
			result.ReceiveContextEnabled = value.ReceiveContextEnabled;
			result.ReceiveErrorHandling = value.ReceiveErrorHandling;
			result.ReceiveRetryCount = value.ReceiveRetryCount;
			result.ReceiveTimeout = value.ReceiveTimeout;
			result.RetryCycleDelay = value.RetryCycleDelay;
			result.Security = Cast(value.Security);
			result.SendTimeout = value.SendTimeout;
			result.TimeToLive = value.TimeToLive;
			result.SerializationFormat = value.SerializationFormat;
			result.UseMsmqTracing = value.UseMsmqTracing;
			result.UseSourceJournal = value.UseSourceJournal;
			result.ValidityDuration = value.ValidityDuration;

			return result;
		}

		#endregion

		#region NetMsmqBinding

		/// <summary>
		/// Creates an instance of <see cref="NetMsmqBinding"/> from <paramref name="value"/>.
		/// </summary>
		/// <param name="value">The value from which to create an instance of <see cref="NetMsmqBinding"/></param>
		/// <returns>An instance of <see cref="NetMsmqBinding"/>.</returns>
		public static NetMsmqBinding CreateBinding(this NetMsmqBindingElement value)
		{
			var result = new NetMsmqBinding();

			result.CloseTimeout = value.CloseTimeout;
			result.CustomDeadLetterQueue = value.CustomDeadLetterQueue;
			result.DeadLetterQueue = value.DeadLetterQueue;
			result.Durable = value.Durable;
			result.ExactlyOnce = value.ExactlyOnce;
			result.MaxBufferPoolSize = value.MaxBufferPoolSize;
			result.MaxReceivedMessageSize = value.MaxReceivedMessageSize;
			result.MaxRetryCycles = value.MaxRetryCycles;
			result.Name = value.Name;
			result.OpenTimeout = value.OpenTimeout;
			result.QueueTransferProtocol = value.QueueTransferProtocol;
			result.ReaderQuotas = Cast(value.ReaderQuotas);
			result.ReceiveContextEnabled = value.ReceiveContextEnabled;
			result.ReceiveErrorHandling = value.ReceiveErrorHandling;
			result.ReceiveRetryCount = value.ReceiveRetryCount;
			result.ReceiveTimeout = value.ReceiveTimeout;
			result.RetryCycleDelay = value.RetryCycleDelay;
			result.Security = Cast(value.Security);
			result.SendTimeout = value.SendTimeout;
			result.UseActiveDirectory = value.UseActiveDirectory;
			result.TimeToLive = value.TimeToLive;
			result.UseMsmqTracing = value.UseMsmqTracing;
			result.UseSourceJournal = value.UseSourceJournal;
			result.ValidityDuration = value.ValidityDuration;

			return result;
		}
		#endregion

		#region NetNamedPipeBinding
		
		/// <summary>
		/// Creates an instance of <see cref="NetNamedPipeBinding"/> from <paramref name="value"/>.
		/// </summary>
		/// <param name="value">The value from which to create an instance of <see cref="NetNamedPipeBinding"/></param>
		/// <returns>An instance of <see cref="NetNamedPipeBinding"/>.</returns>
		public static NetNamedPipeBinding CreateBinding(this NetNamedPipeBindingElement value)
		{
			var result = new NetNamedPipeBinding();

			result.CloseTimeout = value.CloseTimeout;
			result.HostNameComparisonMode = value.HostNameComparisonMode;
			result.MaxBufferSize = value.MaxBufferSize;
			result.MaxBufferPoolSize = value.MaxBufferPoolSize;
			result.MaxConnections = value.MaxConnections;
			result.MaxReceivedMessageSize = value.MaxReceivedMessageSize;
			result.Name = value.Name;
			result.OpenTimeout = value.OpenTimeout;
			result.ReaderQuotas = Cast(value.ReaderQuotas);
			result.ReceiveTimeout = value.ReceiveTimeout;
			result.Security = Cast(value.Security);
			result.SendTimeout = value.SendTimeout;
			result.TransactionFlow = value.TransactionFlow;
			result.TransactionProtocol = value.TransactionProtocol;
			result.TransferMode = value.TransferMode;

			return result;
		}

		#endregion

		#region NetPeerTcpBindingElement

		/// <summary>
		/// Creates an instance of <see cref="NetPeerTcpBinding"/> from <paramref name="value"/>.
		/// </summary>
		/// <param name="value">The value from which to create an instance of <see cref="NetPeerTcpBinding"/></param>
		/// <returns>An instance of <see cref="NetPeerTcpBinding"/>.</returns>
		public static NetPeerTcpBinding CreateBinding(this NetPeerTcpBindingElement value)
		{
			var result = new NetPeerTcpBinding();

			result.CloseTimeout = value.CloseTimeout;
			result.ListenIPAddress = value.ListenIPAddress;
			result.MaxBufferPoolSize = value.MaxBufferPoolSize;
			result.MaxReceivedMessageSize = value.MaxReceivedMessageSize;
			result.Name = value.Name;
			result.OpenTimeout = value.OpenTimeout;
			result.Port = value.Port;
			result.ReaderQuotas = Cast(value.ReaderQuotas);
			result.ReceiveTimeout = value.ReceiveTimeout;
			result.Security = Cast(value.Security);
			result.SendTimeout = value.SendTimeout;

			return result;
		}

		#endregion

		#region NetTcpBindingElement

		/// <summary>
		/// Creates an instance of <see cref="NetTcpBinding"/> from <paramref name="value"/>.
		/// </summary>
		/// <param name="value">The value from which to create an instance of <see cref="NetTcpBinding"/></param>
		/// <returns>An instance of <see cref="NetTcpBinding"/>.</returns>
		public static NetTcpBinding CreateBinding(this NetTcpBindingElement value)
		{
			// Reader quotas, reliable session and security are each rebuilt by their Cast
			// overloads. The remaining values are copied directly from the element.
			var result = new NetTcpBinding();

			result.CloseTimeout = value.CloseTimeout;
			result.HostNameComparisonMode = value.HostNameComparisonMode;
			result.ListenBacklog = value.ListenBacklog;
			result.MaxBufferSize = value.MaxBufferSize;
			result.MaxBufferPoolSize = value.MaxBufferPoolSize;
			result.MaxConnections = value.MaxConnections;
			result.MaxReceivedMessageSize = value.MaxReceivedMessageSize;
			result.Name = value.Name;
			result.OpenTimeout = value.OpenTimeout;
			result.ReaderQuotas = Cast(value.ReaderQuotas);
			result.ReceiveTimeout = value.ReceiveTimeout;
			result.ReliableSession = Cast(value.ReliableSession);
			result.Security = Cast(value.Security);
			result.SendTimeout = value.SendTimeout;
			result.PortSharingEnabled = value.PortSharingEnabled;
			result.TransactionFlow = value.TransactionFlow;
			result.TransactionProtocol = value.TransactionProtocol;
			result.TransferMode = value.TransferMode;

			return result;
		}

		#endregion

		#region WS2007FederationHttpBindingElement

		/// <summary>
		/// Creates an instance of <see cref="WS2007FederationHttpBinding"/> from <paramref name="value"/>.
		/// </summary>
		/// <param name="value">The value from which to create an instance of <see cref="WS2007FederationHttpBinding"/></param>
		/// <returns>An instance of <see cref="WS2007FederationHttpBinding"/>.</returns>
		public static WS2007FederationHttpBinding CreateBinding(this WS2007FederationHttpBindingElement value)
		{
			var result = new WS2007FederationHttpBinding();

			result.BypassProxyOnLocal = value.BypassProxyOnLocal;
			result.CloseTimeout = value.CloseTimeout;
			result.HostNameComparisonMode = value.HostNameComparisonMode;
			result.MessageEncoding = value.MessageEncoding;
			result.MaxBufferPoolSize = value.MaxBufferPoolSize;
			result.MaxReceivedMessageSize = value.MaxReceivedMessageSize;
			result.Name = value.Name;
			result.OpenTimeout = value.OpenTimeout;
			result.PrivacyNoticeAt = value.PrivacyNoticeAt;
			result.PrivacyNoticeVersion = value.PrivacyNoticeVersion;
			result.ProxyAddress = value.ProxyAddress;
			result.ReaderQuotas = Cast(value.ReaderQuotas);
			result.ReceiveTimeout = value.ReceiveTimeout;
			result.ReliableSession = Cast(value.ReliableSession);
			result.Security = Cast(value.Security);
			result.SendTimeout = value.SendTimeout;
			result.TextEncoding = value.TextEncoding;
			result.TransactionFlow = value.TransactionFlow;
			result.UseDefaultWebProxy = value.UseDefaultWebProxy;

			return result;
		}
		#endregion

		#region WS2007HttpBinding

		/// <summary>
		/// Creates an instance of <see cref="WS2007HttpBinding"/> from <paramref name="value"/>.
		/// </summary>
		/// <param name="value">The value from which to create an instance of <see cref="WS2007HttpBinding"/></param>
		/// <returns>An instance of <see cref="WS2007HttpBinding"/>.</returns>
		public static WS2007HttpBinding CreateBinding(this WS2007HttpBindingElement value)
		{
			var result = new WS2007HttpBinding();

			result.AllowCookies = value.AllowCookies;
			result.BypassProxyOnLocal = value.BypassProxyOnLocal;
			result.CloseTimeout = value.CloseTimeout;
			result.HostNameComparisonMode = value.HostNameComparisonMode;
			result.MessageEncoding = value.MessageEncoding;
			result.MaxBufferPoolSize = value.MaxBufferPoolSize;
			result.MaxReceivedMessageSize = value.MaxReceivedMessageSize;
			result.Name = value.Name;
			result.OpenTimeout = value.OpenTimeout;
			result.ProxyAddress = value.ProxyAddress;
			result.ReaderQuotas = Cast(value.ReaderQuotas);
			result.ReceiveTimeout = value.ReceiveTimeout;
			result.ReliableSession = Cast(value.ReliableSession);
			result.Security = Cast(value.Security);
			result.SendTimeout = value.SendTimeout;
			result.TextEncoding = value.TextEncoding;
			result.TransactionFlow = value.TransactionFlow;
			result.UseDefaultWebProxy = value.UseDefaultWebProxy;

			return result;
		}

		#endregion

		#region WSDualHttpBinding

		/// <summary>
		/// Creates an instance of <see cref="WSDualHttpBinding"/> from <paramref name="value"/>.
		/// </summary>
		/// <param name="value">The value from which to create an instance of <see cref="WSDualHttpBinding"/></param>
		/// <returns>An instance of <see cref="WSDualHttpBinding"/>.</returns>
		public static WSDualHttpBinding CreateBinding(this WSDualHttpBindingElement value)
		{
			// ClientBaseAddress is copied as configured, and a missing value stays null on the
			// binding.
			var result = new WSDualHttpBinding();

			result.ClientBaseAddress = value.ClientBaseAddress;
			result.BypassProxyOnLocal = value.BypassProxyOnLocal;
			result.CloseTimeout = value.CloseTimeout;
			result.HostNameComparisonMode = value.HostNameComparisonMode;
			result.MessageEncoding = value.MessageEncoding;
			result.MaxBufferPoolSize = value.MaxBufferPoolSize;
			result.MaxReceivedMessageSize = value.MaxReceivedMessageSize;
			result.Name = value.Name;
			result.OpenTimeout = value.OpenTimeout;
			result.ProxyAddress = value.ProxyAddress;
			result.ReaderQuotas = Cast(value.ReaderQuotas);
			result.ReceiveTimeout = value.ReceiveTimeout;
			result.ReliableSession = Cast(value.ReliableSession);
			result.Security = Cast(value.Security);
			result.SendTimeout = value.SendTimeout;
			result.TextEncoding = value.TextEncoding;
			result.TransactionFlow = value.TransactionFlow;
			result.UseDefaultWebProxy = value.UseDefaultWebProxy;

			return result;
		}

		#endregion

		#region WSFederationHttpBinding

		/// <summary>
		/// Creates an instance of <see cref="WSFederationHttpBinding"/> from <paramref name="value"/>.
		/// </summary>
		/// <param name="value">The value from which to create an instance of <see cref="WSFederationHttpBinding"/></param>
		/// <returns>An instance of <see cref="WSFederationHttpBinding"/>.</returns>
		public static WSFederationHttpBinding CreateBinding(this WSFederationHttpBindingElement value)
		{
			var result = new WSFederationHttpBinding();

			result.BypassProxyOnLocal = value.BypassProxyOnLocal;
			result.CloseTimeout = value.CloseTimeout;
			result.HostNameComparisonMode = value.HostNameComparisonMode;
			result.MessageEncoding = value.MessageEncoding;
			result.MaxBufferPoolSize = value.MaxBufferPoolSize;
			result.MaxReceivedMessageSize = value.MaxReceivedMessageSize;
			result.Name = value.Name;
			result.OpenTimeout = value.OpenTimeout;
			result.PrivacyNoticeAt = value.PrivacyNoticeAt;
			result.PrivacyNoticeVersion = value.PrivacyNoticeVersion;
			result.ProxyAddress = value.ProxyAddress;
			result.ReaderQuotas = Cast(value.ReaderQuotas);
			result.ReceiveTimeout = value.ReceiveTimeout;
			result.ReliableSession = Cast(value.ReliableSession);
			result.Security = Cast(value.Security);
			result.SendTimeout = value.SendTimeout;
			result.TextEncoding = value.TextEncoding;
			result.TransactionFlow = value.TransactionFlow;
			result.UseDefaultWebProxy = value.UseDefaultWebProxy;

			return result;
		}

		#endregion

		#region WSHttpBinding

		/// <summary>
		/// Creates an instance of <see cref="WSHttpBinding"/> from <paramref name="value"/>.
		/// </summary>
		/// <param name="value">The value from which to create an instance of <see cref="WSHttpBinding"/></param>
		/// <returns>An instance of <see cref="WSHttpBinding"/>.</returns>
		public static WSHttpBinding CreateBinding(this WSHttpBindingElement value)
		{
			var result = new WSHttpBinding();

			result.AllowCookies = value.AllowCookies;
			result.BypassProxyOnLocal = value.BypassProxyOnLocal;
			result.CloseTimeout = value.CloseTimeout;
			result.HostNameComparisonMode = value.HostNameComparisonMode;
			result.MessageEncoding = value.MessageEncoding;
			result.MaxBufferPoolSize = value.MaxBufferPoolSize;
			result.MaxReceivedMessageSize = value.MaxReceivedMessageSize;
			result.Name = value.Name;
			result.OpenTimeout = value.OpenTimeout;
			result.ProxyAddress = value.ProxyAddress;
			result.ReaderQuotas = Cast(value.ReaderQuotas);
			result.ReceiveTimeout = value.ReceiveTimeout;
			result.ReliableSession = Cast(value.ReliableSession);
			result.Security = Cast(value.Security);
			result.SendTimeout = value.SendTimeout;
			result.TextEncoding = value.TextEncoding;
			result.TransactionFlow = value.TransactionFlow;
			result.UseDefaultWebProxy = value.UseDefaultWebProxy;

			return result;
		}

		#endregion
		#endregion

		#region Cast

		#region Xml

		private static XmlDictionaryReaderQuotas Cast(XmlDictionaryReaderQuotasElement value)
		{
			XmlDictionaryReaderQuotas result;

			// A MaxArrayLength of zero is taken to mean the readerQuotas element was left unset,
			// and then every quota keeps the XmlDictionaryReaderQuotas defaults. For example,
			// MaxArrayLength 0 with MaxDepth 64 yields the default depth, not 64.
			if (value.MaxArrayLength == 0)
			{
				result = new XmlDictionaryReaderQuotas();
			}
			else
			{
				result = new XmlDictionaryReaderQuotas();
				result.MaxArrayLength = value.MaxArrayLength;
				result.MaxBytesPerRead = value.MaxBytesPerRead;
				result.MaxDepth = value.MaxDepth;
				result.MaxNameTableCharCount = value.MaxNameTableCharCount;
				result.MaxStringContentLength = value.MaxStringContentLength;
			}

			return result;
		}

		#endregion

		#region Reliable Session

		/// <summary>
		/// This overload is chosen at compile time for elements typed as the optional
		/// reliableSession element. Only this overload copies Enabled.
		/// </summary>
		private static OptionalReliableSession Cast(StandardBindingOptionalReliableSessionElement value)
		{
			var result = new OptionalReliableSession();
			result.Enabled = value.Enabled;
			result.InactivityTimeout = value.InactivityTimeout;
			result.Ordered = value.Ordered;
			return result;
		}

		/// <summary>
		/// The plain reliableSession element has no Enabled setting, so only the inactivity timeout
		/// and ordering are copied.
		/// </summary>
		private static ReliableSession Cast(StandardBindingReliableSessionElement value)
		{
			var result = new ReliableSession();
			result.InactivityTimeout = value.InactivityTimeout;
			result.Ordered = value.Ordered;
			return result;
		}

		#endregion

		#region Security
		/// <summary>
		/// Each Cast below builds a new runtime settings object from its configuration element,
		/// field by field. Anything not assigned keeps the runtime type's default.
		/// </summary>
		private static BasicHttpSecurity Cast(BasicHttpSecurityElement value)
		{
			var result = new BasicHttpSecurity();

			result.Message = Cast(value.Message);
			result.Mode = value.Mode;
			result.Transport = Cast(value.Transport);

			return result;
		}

		/// <summary>
		/// MSMQ integration security has only a mode and a transport part. There is no message
		/// part.
		/// </summary>
		private static MsmqIntegrationSecurity Cast(MsmqIntegrationSecurityElement value)
		{
			var result = new MsmqIntegrationSecurity();

			result.Mode = value.Mode;
			result.Transport = Cast(value.Transport);

			return result;
		}

		private static NetMsmqSecurity Cast(NetMsmqSecurityElement value)
		{
			var result = new NetMsmqSecurity();

			result.Message = Cast(value.Message);
			result.Mode = value.Mode;
			result.Transport = Cast(value.Transport);

			return result;
		}

		/// <summary>
		/// Named-pipe security has only a mode and a transport part. There is no message part.
		/// </summary>
		private static NetNamedPipeSecurity Cast(NetNamedPipeSecurityElement value)
		{
			var result = new NetNamedPipeSecurity();

			result.Mode = value.Mode;
			result.Transport = Cast(value.Transport);

			return result;
		}

		/// <summary>
		/// Peer security has only a mode and a transport part. There is no message part.
		/// </summary>
		private static PeerSecuritySettings Cast(PeerSecurityElement value)
		{
			var result = new PeerSecuritySettings();

			result.Mode = value.Mode;
			result.Transport = Cast(value.Transport);

			return result;
		}

		private static NetTcpSecurity Cast(NetTcpSecurityElement value)
		{
			var result = new NetTcpSecurity();

			result.Message = Cast(value.Message);
			result.Mode = value.Mode;
			result.Transport = Cast(value.Transport);

			return result;
		}

		/// <summary>
		/// WSFederationHttpSecurity and WSDualHttpSecurity have only a mode and a message part, so
		/// no transport settings are copied.
		/// </summary>
		private static WSFederationHttpSecurity Cast(WSFederationHttpSecurityElement value)
		{
			var result = new WSFederationHttpSecurity();

			result.Message = Cast(value.Message);
			result.Mode = value.Mode;

			return result;
		}

		private static WSHttpSecurity Cast(WSHttpSecurityElement value)
		{
			var result = new WSHttpSecurity();

			result.Message = Cast(value.Message);
			result.Mode = value.Mode;
			result.Transport = Cast(value.Transport);
			return result;
		}

		/// <summary>
		/// As with federation, dual HTTP security has no transport part to copy.
		/// </summary>
		private static WSDualHttpSecurity Cast(WSDualHttpSecurityElement value)
		{
			var result = new WSDualHttpSecurity();

			result.Message = Cast(value.Message);
			result.Mode = value.Mode;

			return result;
		}

		#region Message

		private static BasicHttpMessageSecurity Cast(BasicHttpMessageSecurityElement value)
		{
			var result = new BasicHttpMessageSecurity();

			result.AlgorithmSuite = value.AlgorithmSuite;
			result.ClientCredentialType = value.ClientCredentialType;

			return result;
		}

		/// <summary>
		/// ExtendedProtectionPolicy is rebuilt through the ExtendedProtectionPolicyElement overload
		/// rather than shared with the element.
		/// </summary>
		private static HttpTransportSecurity Cast(HttpTransportSecurityElement value)
		{
			var result = new HttpTransportSecurity();

			result.ClientCredentialType = value.ClientCredentialType;
			result.ExtendedProtectionPolicy = Cast(value.ExtendedProtectionPolicy);
			result.ProxyCredentialType = value.ProxyCredentialType;
			result.Realm = value.Realm;

			return result;
		}

		private static MsmqTransportSecurity Cast(MsmqTransportSecurityElement value)
		{
			var result = new MsmqTransportSecurity();

			result.MsmqAuthenticationMode = value.MsmqAuthenticationMode;
			result.MsmqEncryptionAlgorithm = value.MsmqEncryptionAlgorithm;
			result.MsmqProtectionLevel = value.MsmqProtectionLevel;
			result.MsmqSecureHashAlgorithm = value.MsmqSecureHashAlgorithm;

			return result;
		}

		private static MessageSecurityOverMsmq Cast(MessageSecurityOverMsmqElement value)
		{
			var result = new MessageSecurityOverMsmq();

			result.AlgorithmSuite = value.AlgorithmSuite;
			result.ClientCredentialType = value.ClientCredentialType;

			return result;
		}

		private static NamedPipeTransportSecurity Cast(NamedPipeTransportSecurityElement value)
		{
			var result = new NamedPipeTransportSecurity();

			result.ProtectionLevel = value.ProtectionLevel;

			return result;
		}

		/// <summary>
		/// Only the credential type is copied.
		/// </summary>
		private static PeerTransportSecuritySettings Cast(PeerTransportSecurityElement value)
		{
			var result = new PeerTransportSecuritySettings();

			result.CredentialType = value.CredentialType;

			return result;
		}

		private static MessageSecurityOverTcp Cast(MessageSecurityOverTcpElement value)
		{
			var result = new MessageSecurityOverTcp();

			result.AlgorithmSuite = value.AlgorithmSuite;
			result.ClientCredentialType = value.ClientCredentialType;

			return result;
		}

		/// <summary>
		/// Like the HTTP transport overloads, this rebuilds the extended protection policy and
		/// copies the client credential type and protection level.
		/// </summary>
		private static TcpTransportSecurity Cast(TcpTransportSecurityElement value)
		{
			var result = new TcpTransportSecurity();

			result.ClientCredentialType = value.ClientCredentialType;
			result.ExtendedProtectionPolicy = Cast(value.ExtendedProtectionPolicy);
			result.ProtectionLevel = value.ProtectionLevel;

			return result;
		}

		private static FederatedMessageSecurityOverHttp Cast(FederatedMessageSecurityOverHttpElement value)
		{
			var result = new FederatedMessageSecurityOverHttp();

			result.AlgorithmSuite = value.AlgorithmSuite;
			result.EstablishSecurityContext = value.EstablishSecurityContext;
			result.IssuedKeyType = value.IssuedKeyType;
			result.IssuedTokenType = value.IssuedTokenType;
			result.IssuerAddress = Cast(value.Issuer.Address);
			result.IssuerBinding = Cast(value.Issuer.Binding);
			result.IssuerMetadataAddress = Cast(value.IssuerMetadata.Address);
			result.NegotiateServiceCredential = value.NegotiateServiceCredential;

			// Each claim type becomes a ClaimTypeRequirement that keeps its optional flag. An
			// empty collection leaves the requirement list empty.
			foreach (ClaimTypeElement item in value.ClaimTypeRequirements)
				result.ClaimTypeRequirements.Add(Cast(item));

			// The token request parameters are added as the raw XML elements from configuration.
			foreach (XmlElementElement item in value.TokenRequestParameters)
				result.TokenRequestParameters.Add(item.XmlElement);

			return result;
		}

		private static NonDualMessageSecurityOverHttp Cast(NonDualMessageSecurityOverHttpElement value)
		{
			var result = new NonDualMessageSecurityOverHttp();

			result.AlgorithmSuite = value.AlgorithmSuite;
			result.ClientCredentialType = value.ClientCredentialType;
			result.EstablishSecurityContext = value.EstablishSecurityContext;
			result.NegotiateServiceCredential = value.NegotiateServiceCredential;

			return result;
		}

		/// <summary>
		/// This produces the same result type as the HttpTransportSecurityElement overload. The
		/// wsHttp bindings declare their transport element as this separate type, so each element
		/// type needs its own overload.
		/// </summary>
		private static HttpTransportSecurity Cast(WSHttpTransportSecurityElement value)
		{
			var result = new HttpTransportSecurity();

			result.ClientCredentialType = value.ClientCredentialType;
			result.ExtendedProtectionPolicy = Cast(value.ExtendedProtectionPolicy);
			result.ProxyCredentialType = value.ProxyCredentialType;
			result.Realm = value.Realm;

			return result;
		}

		private static MessageSecurityOverHttp Cast(MessageSecurityOverHttpElement value)
		{
			var result = new MessageSecurityOverHttp();

			result.AlgorithmSuite = value.AlgorithmSuite;
			result.ClientCredentialType = value.ClientCredentialType;
			result.NegotiateServiceCredential = value.NegotiateServiceCredential;

			return result;
		}

		private static ExtendedProtectionPolicy Cast(ExtendedProtectionPolicyElement value)
		{
			ExtendedProtectionPolicy result;

			// With Never, the scenario and service names play no part, so only the enforcement is
			// passed. Any other enforcement value also carries the protection scenario and custom
			// service names.
			if (value.PolicyEnforcement == System.Security.Authentication.ExtendedProtection.PolicyEnforcement.Never)
			{
				result = new ExtendedProtectionPolicy(value.PolicyEnforcement);
			}
			else
			{
				result = new ExtendedProtectionPolicy(
					value.PolicyEnforcement,
					value.ProtectionScenario,
					value.CustomServiceNames);
			}

			return result;
		}

		#endregion

		#region Federated

		private static ClaimTypeRequirement Cast(ClaimTypeElement value)
		{
			return new ClaimTypeRequirement(value.ClaimType, value.IsOptional);
		}

		private static EndpointAddress Cast(Uri value)
		{
			// Issuer addresses are built with no headers.
			return new EndpointAddress(value, new AddressHeader[] { });
		}

		private static Binding Cast(string value)
		{
			throw new NotSupportedException();
		}

		private static TBindingConfiguration Cast<TBindingConfiguration>(BindingCollectionElement binding)
			where TBindingConfiguration : IBindingConfigurationElement
		{
			return binding
				.ConfiguredBindings
				.OfType<TBindingConfiguration>()
				.First(x => x.Name == binding.BindingName);
		}

		#endregion
		#endregion
		#endregion
		#endregion
	}
}
