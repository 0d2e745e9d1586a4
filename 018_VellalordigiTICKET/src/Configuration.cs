using System.IO;
using System.Xml;

namespace Vellalor.digiTICKET.Configuration
{
	/// <summary>
	/// Defines the global configuration settings for the application.
	/// </summary>
	public class Configuration
	{
		/// <summary>
		/// A reference to the current instance of the configuration settings.
		/// </summary>
		private static ConfigurationSettings _Current;

		/// <summary>
		/// Gets the current instance of the configuration settings.
		/// </summary>
		/// <value>
		/// The configuration settings instance.
		/// </value>
		public static ConfigurationSettings Current
		{
			get
			{
				// Loads lazily on first access; if no callback is set and nothing was loaded, this
				// returns null.
				EnsureCurrent();
				return _Current;
			}
		}

		/// <summary>
		/// Method that lets consumers hook into the loading of config
		/// so they can grab its xml from their own logic.
		/// </summary>
		public static System.Func<TextReader> GetConfigReaderCallback { get; set; }

		/// <summary>
		/// Determines whether or not the <see cref="Configuration" /> class has been loaded into
		/// memory.
		/// </summary>
		/// <value>
		/// True if the configuration has been loaded; false otherwise.
		/// </value>
		public static bool IsLoaded
		{
			get { return _Current != null; }
		}

		/// <summary>
		/// Ensures that the <see cref="Configuration.Current" /> static member has a value for it.
		/// </summary>
		private static void EnsureCurrent()
		{
			// Not synchronized: concurrent first accesses can each invoke the callback and load
			// separately, the last one winning.
			if (_Current == null && GetConfigReaderCallback != null)
			{
			    // The callback's reader is disposed here, so the callback must hand over a new
			    // reader each time.
			    using(var reader = GetConfigReaderCallback())
			    {
			        ReadXml(reader);
			    }
			}
		}

		/// <summary>
		/// Initializes the <see cref="Configuration.Current" /> with the XML contents from the specified XML.
		/// </summary>
		/// <param name="xmlData">The XML to load the configuration data from.</param>
		public static void FromXml(TextReader xmlData)
		{
			ReadXml(xmlData);
		}

		/// <summary>
		/// Reads a new set of configuration settings from the specified XML and makes it current.
		/// </summary>
		/// <param name="xmlData">The XML to load the configuration data from.</param>
		private static void ReadXml(TextReader xmlData)
		{
			var newConfig = new ConfigurationSettings();

			// Whitespace between elements is skipped, because the settings stop at the first node that
			// is not an element.
			var reader = XmlReader.Create(xmlData, new XmlReaderSettings { IgnoreWhitespace = true });
			// Moves the new reader onto the root element before the settings read it; the reader
			// itself is never disposed here.
			reader.MoveToContent();
			newConfig.ReadXml(reader);

			// Assigned only after a full read, so a failed parse leaves the previous settings
			// current.
			_Current = newConfig;
		}
	}
}
