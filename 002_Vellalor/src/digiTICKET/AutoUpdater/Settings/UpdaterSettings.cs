/*
 * Exposes the General section of an INI file as typed settings. Instances come only from Load, and
 * changes are written back with SaveAs. Every getter reads and converts its value on each access,
 * so a malformed entry fails when its property is read rather than when the file is loaded.
 */
using System;
using System.IO;
using Vellalor.digiTICKET.AutoUpdater.Utils;

namespace Vellalor.digiTICKET.AutoUpdater.Settings
{
	internal class UpdaterSettings
	{
		private const string APP_DIR = "APPDIR";

		private const string APPLICATION_NAME = "APPLICATIONNAME";

		private const string APPLICATION_VERSION = "APPLICATIONVERSION";

		private const string CHECK_FREQUENCY = "CHECKFREQUENCY";

		private const string COMPANY_NAME = "COMPANYNAME";

		private const string DEFAULT_COMMAND_LINE = "DEFAULTCOMMANDLINE";

		private const string DOWNLOADS_FOLDER = "DOWNLOADSFOLDER";

		private const string FLAGS = "FLAGS";

		private const string GENERAL = "General";

		private const string ID = "ID";

		private const string URL = "URL";

		private IniFile _IniFile;

		public string AppDir
		{
			get
			{
				return this._IniFile["General"]["APPDIR"];
			}
		}

		public string ApplicationName
		{
			get
			{
				return this._IniFile["General"]["APPLICATIONNAME"];
			}
		}

		public Version ApplicationVersion
		{
			get
			{
				return VersionConverter.Parse(this._IniFile["General"]["APPLICATIONVERSION"]);
			}
		}

		public TimeSpan CheckFrequency
		{
			get
			{
				// The value is a whole number of days; for example, "7" becomes a 7-day TimeSpan,
				// and non-integer text makes int.Parse throw.
				return TimeSpan.FromDays((double)int.Parse(this._IniFile["General"]["CHECKFREQUENCY"]));
			}
		}

		public string CompanyName
		{
			get
			{
				return this._IniFile["General"]["COMPANYNAME"];
			}
		}

		public string DefaultCommandLine
		{
			get
			{
				return this._IniFile["General"]["DEFAULTCOMMANDLINE"];
			}
		}

		public string DownloadsFolder
		{
			get
			{
				return this._IniFile["General"]["DOWNLOADSFOLDER"];
			}
		}

		public string[] Flags
		{
			get
			{
				// Splits on '|' with no trimming: "A|B" gives two entries, and spaces around names
				// are kept.
				return this._IniFile["General"]["FLAGS"].Split(new char[] { '|' });
			}
		}

		public Guid Id
		{
			get
			{
				// The Guid constructor throws a FormatException for text that is not in a GUID
				// format.
				return new Guid(this._IniFile["General"]["ID"]);
			}
		}

		public string Uri
		{
			get
			{
				return this._IniFile["General"]["URL"];
			}
			// Changes only the loaded data; SaveAs must be called to persist the new URL.
			set
			{
				this._IniFile["General"]["URL"] = value;
			}
		}

		/// <summary>
		/// Private so that instances come only from Load, which rejects a null file before reading.
		/// </summary>
		private UpdaterSettings(IniFile iniFile)
		{
			this._IniFile = iniFile;
		}

		public static UpdaterSettings Load(FileInfo file)
		{
			if (file == null)
			{
				throw new ArgumentNullException("file");
			}
			return new UpdaterSettings(IniFile.Read(file));
		}

		public void SaveAs(FileInfo file)
		{
			this._IniFile.SaveAs(file);
		}
	}
}
