using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Native;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Win32;

namespace System.Net.Ipc
{
	public class ServiceDiscovery
	{
		/// <summary>
		/// Each property loads on first read and is then cached by its Set flag; a lookup that
		/// finds nothing still sets the flag, so it is not repeated until Refresh.
		/// </summary>
		private class ServiceDescriptor : IServiceDescriptor
		{
			private EndPoint _EndPoint;
			private bool _EndPointSet;
			private Guid _Id;
			private FileInfo _File;
			private bool _FileSet;
			private string _Name;
			private bool _NameSet;
			private string _Protocol;
			private bool _ProtocolSet;

			public ServiceDescriptor(Guid id)
			{
				Id = id;
			}

			public EndPoint EndPoint
			{
				get
				{
					EnsureEndPoint();

					return _EndPoint;
				}
				// Setting marks the value as loaded, so a descriptor built from a window title
				// never scans windows for its endpoint, even when the value set is null.
				set
				{
					_EndPoint = value;
					_EndPointSet = true;
				}
			}
			public FileInfo File
			{
				get
				{
					EnsureFile();

					return _File;
				}
			}
			public Guid Id
			{
				get
				{
					return _Id;
				}
				private set
				{
					_Id = value;
				}
			}
			public string Name
			{
				get
				{
					EnsureName();

					return _Name;
				}
			}
			public string Protocol
			{
				get
				{
					EnsureProtocol();

					return _Protocol;
				}
				set
				{
					_Protocol = value;
					_ProtocolSet = true;
				}
			}

			/// <summary>
			/// Only the flags are cleared, not the values, so the next read of each property
			/// repeats its lookup.
			/// </summary>
			public void Refresh()
			{
				_NameSet = false;
				_ProtocolSet = false;
				_EndPointSet = false;
				_FileSet = false;
			}

			private void EnsureEndPoint()
			{
				if (!_EndPointSet)
				{
					EnsureProcessAndEndPoint();

					_EndPointSet = true;
				}
			}
			private void EnsureFile()
			{
				if (!_FileSet)
				{
					string name;
					FileInfo file;

					// One registry read supplies both values, so the name is stored too unless it
					// was already loaded.
					if (TryGetNameAndFile(Id, out name, out file))
					{
						_File = file;

						if (!_NameSet)
						{
							_Name = name;
							_NameSet = true;
						}
					}

					_FileSet = true;
				}
			}
			private void EnsureName()
			{
				if (!_NameSet)
				{
					string name;
					FileInfo file;

					if (TryGetNameAndFile(Id, out name, out file))
					{
						_Name = name;

						if (!_FileSet)
						{
							_File = file;
							_FileSet = true;
						}
					}

					_NameSet = true;
				}
			}
			/// <summary>
			/// Scans window titles through TryGetEndPoint; protocol and endpoint arrive together,
			/// but each is kept only if it is not already set.
			/// </summary>
			private void EnsureProcessAndEndPoint()
			{
				string protocol;
				EndPoint endpoint;

				if (TryGetEndPoint(Id, out protocol, out endpoint))
				{
					if (!_ProtocolSet)
					{
						_Protocol = protocol;
						_ProtocolSet = true;
					}
					if (!_EndPointSet)
					{
						_EndPoint = endpoint;
						_EndPointSet = true;
					}
				}
			}
			private void EnsureProtocol()
			{
				if (!_ProtocolSet)
				{
					EnsureProcessAndEndPoint();

					_ProtocolSet = true;
				}
			}

			public override string ToString()
			{
				return Name;
			}
		}
		/// <summary>
		/// Two descriptors are equal when they are the same object or share an Id; two nulls are
		/// equal through ReferenceEquals.
		/// </summary>
		private class ServiceDescriptorComparer : IEqualityComparer<IServiceDescriptor>
		{
			public bool Equals(IServiceDescriptor x, IServiceDescriptor y)
			{
				return ReferenceEquals(x, y) || (x != null && y != null && x.Id == y.Id);
			}

			public int GetHashCode(IServiceDescriptor obj)
			{
				return obj.Id.GetHashCode();
			}
		}

		/// <summary>
		/// A braced Guid has 32 digits, four hyphens and two braces, which makes 38 characters.
		/// </summary>
		private const int GUID_LENGTH = 38;
		private const string REGISTRY_PATH = @"Software\Vellalor\belsaTro\Services";

		public static IEnumerable<IServiceDescriptor> DiscoverActive()
		{
			// Each matching window yields a new descriptor, so an Id shown in several windows
			// appears several times.
			foreach (var windowHandle in Win32.EnumerateWindows())
			{
				var title = Win32.GetWindowText(windowHandle);

				Guid serviceId;
				string protocol;
				EndPoint endpoint;

				if (TryParseWindowTitle(title, out serviceId, out protocol, out endpoint))
				{
					var service = new ServiceDescriptor(serviceId);
					service.Protocol = protocol;
					service.EndPoint = endpoint;

					yield return service;
				}
			}
		}
		private static IEnumerable<IServiceDescriptor> DiscoverInactive()
		{
			// Except matches by Id through ServiceDescriptorComparer, and being lazy, it reads the
			// registry and scans windows only when enumerated.
			return DiscoverRegistered().Except(DiscoverActive(), new ServiceDescriptorComparer());
		}
		public static IEnumerable<IServiceDescriptor> DiscoverRegistered()
		{
			// The key is disposed when the enumeration ends or is disposed. A missing key yields
			// nothing, and subkey names that are not Guids are skipped.
			using (var key = Registry.LocalMachine.OpenSubKey(REGISTRY_PATH))
			{
				if (key != null)
				{
					foreach (var subKeyName in key.GetSubKeyNames())
					{
						Guid serviceId;

						if (Guid.TryParse(subKeyName, out serviceId))
						{
							yield return new ServiceDescriptor(serviceId);
						}
					}
				}
			}
		}
		private static string[] Split(string value, string arg)
		{
			var list = new List<string>();

			int indexOfArg;

			while ((indexOfArg = value.IndexOf(arg)) > -1)
			{
				list.Add(value.Remove(indexOfArg, value.Length - indexOfArg));
				value = value.Remove(0, indexOfArg + arg.Length);
			}

			list.Add(value);

			return list.Where(x => !string.IsNullOrEmpty(x)).ToArray();
		}
		public static EndPoint StartService(Guid serviceId)
		{
			// Only a service that is registered and shows no active window can be started.
			var serviceDescriptor = DiscoverInactive().First(x => x.Id == serviceId);

			if (serviceDescriptor == null)
			{
				throw new InvalidOperationException();
			}

			EndPoint result = null;

			var process = Process.Start(serviceDescriptor.File.FullName);

			// Polls every 500 ms until the process shows a main window title with an address or
			// exits; there is no time limit.
			while (process != null && !process.HasExited)
			{
				process.Refresh();

				ServiceDescriptor active;

				if (TryParseWindowTitle(Win32.GetWindowText(process.MainWindowHandle), out active) && active.EndPoint != null)
				{
					result = active.EndPoint;
					
					break;
				}
				else
				{
					Thread.Sleep(500);
				}
			}

			// This is reached without an endpoint when Process.Start returned null or the process
			// exited before its title showed one.
			if (result == null)
			{
				throw new InvalidOperationException("Unable to start service");
			}

			return result;
		}
		/// <summary>
		/// Each call scans every window title afresh, and the first descriptor with a matching Id
		/// wins.
		/// </summary>
		private static bool TryGetEndPoint(Guid seviceId, out string protocol, out EndPoint endpoint)
		{
			var process = DiscoverActive().FirstOrDefault(x => x.Id == seviceId);

			if (process != null)
			{
				protocol = process.Protocol;
				endpoint = process.EndPoint;
			}
			else
			{
				protocol = null;
				endpoint = null;
			}

			return process != null;
		}
		private static bool TryGetNameAndFile(Guid serviceId, out string name, out FileInfo file)
		{
			name = null;
			file = null;

			var result = false;

			// The subkey name uses the braced Guid form produced by the "b" format.
			var path = string.Format(@"{0}\{1:b}", REGISTRY_PATH, serviceId);

			using (var key = Registry.LocalMachine.OpenSubKey(path))
			{
				if (key != null)
				{
					result = true;

					// Value names are matched ignoring case; a key with neither value still
					// returns true, leaving name and file null.
					var valueNames = key.GetValueNames();

					if (valueNames.Contains("Name", StringComparer.OrdinalIgnoreCase))
					{
						name = (string)key.GetValue("Name");
					}

					if (valueNames.Contains("File", StringComparer.OrdinalIgnoreCase))
					{
						var fileName = (string)key.GetValue("File");

						file = new FileInfo(fileName);
					}
				}
			}

			return result;
		}
		private static bool TryParse(string value, out string protocol, out EndPoint result)
		{
			result = null;
			protocol = null;

			if (!string.IsNullOrEmpty(value))
			{
				string protocolName;
				string textHostEndPoint;

				var textHostEndPointComponents = Split(value, "://");

				switch (textHostEndPointComponents.Length)
				{
					case 1:
						protocolName = null;
						textHostEndPoint = textHostEndPointComponents[0].Trim();
						break;
					case 2:
						protocolName = textHostEndPointComponents[0].Trim();
						textHostEndPoint = textHostEndPointComponents[1].Trim();
						break;
					default:
						protocolName = null;
						textHostEndPoint = null;
						break;
				}

				if (!string.IsNullOrEmpty(textHostEndPoint))
				{
					var textHostEndPointParts = textHostEndPoint.Split(':');

					IPAddress address;
					int port;

					if (textHostEndPointParts.Length == 2
						&& IPAddress.TryParse(textHostEndPointParts[0].Trim(), out address)
						&& int.TryParse(textHostEndPointParts[1].Trim(), out port))
					{
						protocol = protocolName;
						result = new IPEndPoint(address, port);
					}
				}
			}

			return result != null;
		}
		private static bool TryParseWindowTitle(string value, out ServiceDescriptor result)
		{
			result = null;

			Guid id;
			EndPoint endpoint;
			string protocol;

			if (!string.IsNullOrEmpty(value)
				&& TryParseWindowTitle(value, out id, out protocol, out endpoint))
			{
				// The descriptor is created whenever the Guid parsed, so EndPoint may be null
				// here, and StartService checks it.
				result = new ServiceDescriptor(id) { Protocol = protocol, EndPoint = endpoint };
			}

			return result != null;
		}
		private static bool TryParseWindowTitle(string value, out Guid id, out string protocol, out EndPoint endpoint)
		{
			id = Guid.Empty;
			protocol = null;
			endpoint = null;

			if (!string.IsNullOrEmpty(value))
			{
				// The pattern accepts any letters, not only hex digits; Guid.TryParse below does
				// the strict check.
				var regex = new Regex(@"^{[A-Z0-9]{8}-([A-Z0-9]{4}-){3}[A-Z0-9]{12}} - ", RegexOptions.IgnoreCase);

				if (regex.IsMatch(value))
				{
					// Keeps the first GUID_LENGTH characters, which are the braced Guid the regex
					// matched at the start.
					if (Guid.TryParse(value.Remove(GUID_LENGTH, value.Length - GUID_LENGTH), out id))
					{
						var textEndPoint = value.Remove(0, 41);

						string textProtocol;
						EndPoint resultEndPoint;

						if (TryParse(textEndPoint, out textProtocol, out resultEndPoint))
						{
							protocol = textProtocol;
							endpoint = resultEndPoint;
						}
					}
				}
			}

			// Returns true whenever the Guid parsed, even if the endpoint did not; protocol and
			// endpoint are then null.
			return id != Guid.Empty;
		}
	}
}
