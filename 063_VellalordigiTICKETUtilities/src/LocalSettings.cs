/*
 * Keeps string settings in an XML file, loading them into a dictionary on first access and
 * rewriting the whole file on each change. Reads and writes share one lock, so the lazy load and
 * each save happen one at a time per instance. The static Get and Set go through the shared
 * Default instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Vellalor.digiTICKET.Utilities
{
	/// <summary>
	/// Text values this device remembers between runs (last logons, form size, printer options),
	/// kept in LocalSettings.xml in the data folder. A missing key reads as null.
	/// </summary>
	public sealed class LocalSettings
	{
		private static readonly Lazy<LocalSettings> _Default = new Lazy<LocalSettings>(() => new LocalSettings(Path.Combine(AppConfig.DataPath, "LocalSettings.xml")));
		private readonly string _Path;
		private readonly object _SyncRoot = new object();
		private Dictionary<string, string> _Values;

		public LocalSettings(string path)
		{
			_Path = path;
		}

		public static LocalSettings Default { get { return _Default.Value; } }

		public string this[string key]
		{
			get
			{
				string result;
				return TryGetValue(key, out result) ? result : null;
			}
			set
			{
				lock (_SyncRoot)
				{
					EnsureLoaded();
					if (value == null) _Values.Remove(key);
					else _Values[key] = value;
					// Every assignment rewrites the full file from the dictionary. Assigning null
					// removes the key, so it reads as null again.
					new XElement("settings", _Values.Select(x => new XElement("setting", new XAttribute("key", x.Key), new XAttribute("value", x.Value)))).Save(_Path);
				}
			}
		}

		public bool TryGetValue(string key, out string value)
		{
			lock (_SyncRoot)
			{
				EnsureLoaded();
				return _Values.TryGetValue(key, out value);
			}
		}

		public static string Get(string key)
		{
			return Default[key];
		}

		public static void Set(string key, string value)
		{
			Default[key] = value;
		}

		private void EnsureLoaded()
		{
			if (_Values == null)
			{
				// A duplicate key in the file makes ToDictionary throw. _Values then stays null,
				// so the load is tried again on the next access.
				_Values = File.Exists(_Path)
					? XElement.Load(_Path).Elements("setting").ToDictionary(x => (string)x.Attribute("key"), x => (string)x.Attribute("value"))
					: new Dictionary<string, string>();
			}
		}
	}
}
