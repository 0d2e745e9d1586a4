/*
 * Replaces the active NLog configuration with an NLog.config embedded in this assembly and applies
 * it to loggers already created.
 */
using NLog;
using NLog.Config;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using XmlReader = System.Xml.XmlReader;

namespace Vellalor.Activity.Utils
{
	/// <summary>
	/// Helper class for <see cref="NLog">NLog</see>.
	/// </summary>
	public static class NLogConfigurationHelper
	{
		/// <summary>
		/// Reloads the default configuration.
		/// </summary>
		public static void ReloadDefaultConfiguration()
		{
			var assembly = Assembly.GetExecutingAssembly();
			// Takes the first resource whose name contains NLog.config in any letter case; if none
			// is found, the current configuration is left unchanged.
			var resourceName = assembly.GetManifestResourceNames().FirstOrDefault(s => s.IndexOf("NLog.config", StringComparison.OrdinalIgnoreCase) > -1);

			if (!String.IsNullOrEmpty(resourceName))
			{
				var stream = assembly.GetManifestResourceStream(resourceName);
				if (stream != null)
				{
					using (var reader = XmlReader.Create(new StreamReader(stream)))
					{
						LogManager.Configuration = new XmlLoggingConfiguration(reader);
						LogManager.ReconfigExistingLoggers();
					}
				}
			}
		}
	}
}
