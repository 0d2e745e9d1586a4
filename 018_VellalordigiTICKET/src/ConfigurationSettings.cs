/*
 * A configuration tree in which every section is a ConfigSection. SetValueFromXml maps each child
 * element to the same-named property by reflection: it recurses into nested sections and converts
 * text for plain values. Property initialisers create every nested section up front, so the tree
 * has no null sections before or after reading. Current forwards to the sections of
 * Configuration.Current.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Xml;
using Vellalor.digiTICKET.ConfigurationSettings;

namespace Vellalor.digiTICKET.Configuration
{
	/// <summary>
	/// The root of the configuration read by Configuration.FromXml: one element per section.
	/// </summary>
	public class ConfigurationSettings : ConfigSection
	{
		/// <summary>
		/// A section with no element in the XML stays a default instance rather than null, and
		/// reading fills this same instance.
		/// </summary>
		public CustomerSettings Customer { get; set; } = new CustomerSettings();
		public ClientSharedSettings ClientShared { get; set; } = new ClientSharedSettings();
		public LaptopSettings Laptop { get; set; } = new LaptopSettings();
		public MobileSettings Mobile { get; set; } = new MobileSettings();
		public ServerSettings Server { get; set; } = new ServerSettings();
		public SilverSettings Silver { get; set; } = new SilverSettings();
	}

	/// <summary>
	/// The sections of Configuration.Current, for callers that import this namespace.
	/// </summary>
	public static class Current
	{
		/// <summary>
		/// Each getter reads Configuration.Current anew, so a replaced configuration is seen at
		/// once.
		/// </summary>
		public static CustomerSettings Customer { get { return Configuration.Current.Customer; } }
		public static ClientSharedSettings ClientShared { get { return Configuration.Current.ClientShared; } }
		public static LaptopSettings Laptop { get { return Configuration.Current.Laptop; } }
		public static MobileSettings Mobile { get { return Configuration.Current.Mobile; } }
		public static ServerSettings Server { get { return Configuration.Current.Server; } }
		public static SilverSettings Silver { get { return Configuration.Current.Silver; } }
	}
}

namespace Vellalor.digiTICKET.ConfigurationSettings
{
	/// <summary>
	/// A settings element whose child elements set the property of the same name: a nested section
	/// (a ConfigSetting, e.g. an XmlConvertibleDictionary of keyed sections) or a value converted from
	/// the element's text. An element with no such property is skipped.
	/// </summary>
	public abstract class ConfigSection : ConfigSetting
	{
		protected override void SetValueFromXml(XmlReader reader)
		{
			// The name match is case-sensitive, because IgnoreCase is not in the flags: an element
			// named "state" does not set State.
			var property = GetType().GetProperty(reader.Name, BindingFlags.Public | BindingFlags.Instance);
			if (property == null)
			{
				// Unknown elements are skipped so the reader moves past them.
				reader.IgnoreValue();
				return;
			}
			var type = property.PropertyType;
			if (typeof(ConfigSetting).IsAssignableFrom(type))
			{
				// The existing instance is reused so its defaults survive; only a null property
				// gets a new instance through the parameterless constructor.
				var section = (ConfigSetting)(property.GetValue(this, null) ?? Activator.CreateInstance(type));
				section.ReadXml(reader);
				// The write-back matters only when a new instance was created above.
				property.SetValue(this, section, null);
			}
			else
			{
				var text = reader.ReadElementContentAsString();
				// The invariant culture fixes the text format, so "1.5" reads as 1.5 for a float
				// whatever the machine culture. "true" gives a bool, and text the converter cannot
				// parse throws.
				property.SetValue(this, TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text), null);
			}
		}

	}

	public class CustomerSettings : ConfigSection
	{
		/// <summary>
		/// String values stay null when their element is absent.
		/// </summary>
		public string State { get; set; }
		public string City { get; set; }
		public string DefaultCounty { get; set; }
		public string Department { get; set; }
		public string BadgeOverride { get; set; }
		public SecuritySettings Security { get; set; } = new SecuritySettings();
		public CustomerTicketSettings Ticket { get; set; } = new CustomerTicketSettings();
	}

	public class SecuritySettings : ConfigSection
	{
		public PasswordSettings Password { get; set; } = new PasswordSettings();
	}

	public class PasswordSettings : ConfigSection
	{
		public string ComplexityExpression { get; set; }
		public string ComplexityExpressionMessage { get; set; }
	}

	public class CustomerTicketSettings : ConfigSection
	{
		public BusinessRulesSettings BusinessRules { get; set; } = new BusinessRulesSettings();
		public TicketObjectsSettings Objects { get; set; } = new TicketObjectsSettings();
	}

	public class BusinessRulesSettings : ConfigSection
	{
		public CitationNumbersSettings CitationNumbers { get; set; } = new CitationNumbersSettings();
		public IncidentRulesSettings Incident { get; set; } = new IncidentRulesSettings();
	}

	public class CitationNumbersSettings : ConfigSection
	{
		/// <summary>
		/// Value settings keep the type's default when absent: false here.
		/// </summary>
		public bool SingleCitationNumberPerIncident { get; set; }
	}

	public class IncidentRulesSettings : ConfigSection
	{
		/// <summary>
		/// 0 when the element is absent.
		/// </summary>
		public int MaxTicketsPerIncident { get; set; }
	}

	public class TicketObjectsSettings : ConfigSection
	{
		public TemplatePartsSettings TemplateParts { get; set; } = new TemplatePartsSettings();
	}

	public class TemplatePartsSettings : ConfigSection
	{
		public bool IncidentRacialProfile { get; set; }
	}

	public class ClientSharedSettings : ConfigSection
	{
		public DLScanningSettings DLScanning { get; set; } = new DLScanningSettings();
		public LoginSettings Login { get; set; } = new LoginSettings();
		public PrinterSettings Printer { get; set; } = new PrinterSettings();
		public ProfileSettings Profile { get; set; } = new ProfileSettings();
		public ReissueSettings Reissue { get; set; } = new ReissueSettings();
		public SignatureSettings Signature { get; set; } = new SignatureSettings();
		public ClientSharedTicketSettings Ticket { get; set; } = new ClientSharedTicketSettings();
		public TicketBooksSettings TicketBooks { get; set; } = new TicketBooksSettings();
		public UtilitiesSettings Utilities { get; set; } = new UtilitiesSettings();
	}

	public class DLScanningSettings : ConfigSection
	{
		/// <summary>
		/// Keyed ValueMappingSettings sections, each one a mapping for a DL field.
		/// </summary>
		public XmlConvertibleDictionary<ValueMappingSettings> ValueMappings { get; set; } = new XmlConvertibleDictionary<ValueMappingSettings>();
	}

	public class ValueMappingSettings : ConfigSection
	{
		public string DLField { get; set; }
		public string FromValue { get; set; }
		public string ToValue { get; set; }
		/// <summary>
		/// Mappings keep the bool default, false, when this element is absent.
		/// </summary>
		public bool IsEnabled { get; set; }
	}

	public class SilverSettings : ConfigSection
	{
		public SilverTicketSettings Ticket { get; set; } = new SilverTicketSettings();
	}

	public class SilverTicketSettings : ConfigSection
	{
		public SilverExportingSettings Exporting { get; set; } = new SilverExportingSettings();
	}

	public class SilverExportingSettings : ConfigSection
	{
		public bool CanReExportTickets { get; set; }
	}

	public class LoginSettings : ConfigSection
	{
		public bool CanLogInDisconnected { get; set; }
		public bool SyncAtLogin { get; set; }
	}

	public class PrinterSettings : ConfigSection
	{
		public bool QMarkSupported { get; set; }
	}

	public class ProfileSettings : ConfigSection
	{
		public bool ShowOfficerSignature { get; set; }
		public bool CanEditOfficerProfile { get; set; }
	}

	public class ReissueSettings : ConfigSection
	{
		public bool CanReissueTicket { get; set; }
	}

	public class SignatureSettings : ConfigSection
	{
		/// <summary>
		/// Parsed with the invariant culture, so a decimal point is '.'.
		/// </summary>
		public float Thickness { get; set; }
	}

	public class ClientSharedTicketSettings : ConfigSection
	{
		public TicketLookupSettings TicketLookup { get; set; } = new TicketLookupSettings();
	}

	public class TicketLookupSettings : ConfigSection
	{
		public int MinSearchTextLength { get; set; }
		/// <summary>
		/// Keyed columns, each read as a ColumnInfoSettings section.
		/// </summary>
		public XmlConvertibleDictionary<ColumnInfoSettings> Columns { get; set; } = new XmlConvertibleDictionary<ColumnInfoSettings>();
	}

	public class TicketBooksSettings : ConfigSection
	{
		public bool CanOfficerCheckoutTicketBooks { get; set; }
		public bool CanPromptCheckoutFromDevice { get; set; }
		/// <summary>
		/// 0 when absent.
		/// </summary>
		public int LowTicketThreshold { get; set; }
	}

	public class UtilitiesSettings : ConfigSection
	{
		public BusyManagerSettings BusyManager { get; set; } = new BusyManagerSettings();
		public SystemDataUpdaterSettings SystemDataUpdater { get; set; } = new SystemDataUpdaterSettings();
	}

	public class BusyManagerSettings : ConfigSection
	{
		/// <summary>
		/// The unit is in the name: seconds.
		/// </summary>
		public int TimeoutAfterSec { get; set; }
	}

	public class SystemDataUpdaterSettings : ConfigSection
	{
		/// <summary>
		/// The unit is in the name: minutes.
		/// </summary>
		public int DataOldAfterMins { get; set; }
	}

	public class LaptopSettings : ConfigSection
	{
		public LaptopHardwareSettings Hardware { get; set; } = new LaptopHardwareSettings();
		/// <summary>
		/// The same type as ClientShared.Profile, but a separate instance read from its own
		/// element.
		/// </summary>
		public ProfileSettings Profile { get; set; } = new ProfileSettings();
		public LaptopTicketSettings Ticket { get; set; } = new LaptopTicketSettings();
	}

	public class LaptopHardwareSettings : ConfigSection
	{
		public PhotoCaptureSettings PhotoCapture { get; set; } = new PhotoCaptureSettings();
		/// <summary>
		/// The same ScanningSettings type as Mobile.Hardware.Scanning, read separately.
		/// </summary>
		public ScanningSettings Scanning { get; set; } = new ScanningSettings();
	}

	public class PhotoCaptureSettings : ConfigSection
	{
		public ResolutionSettings Resolution { get; set; } = new ResolutionSettings();
	}

	public class ResolutionSettings : ConfigSection
	{
		public int Width { get; set; }
		public int Height { get; set; }
	}

	public class ScanningSettings : ConfigSection
	{
		public MagStripeScannerSettings MagStripeScanner { get; set; } = new MagStripeScannerSettings();
		public SerialPortsSettings SerialPorts { get; set; } = new SerialPortsSettings();
	}

	public class MagStripeScannerSettings : ConfigSection
	{
		/// <summary>
		/// The unit is in the name: milliseconds.
		/// </summary>
		public int TotalPollingTimeInMs { get; set; }
		public bool ScannerAttachedToDevice { get; set; }
	}

	public class SerialPortsSettings : ConfigSection
	{
		/// <summary>
		/// Null when the element is absent.
		/// </summary>
		public string PortName { get; set; }
	}

	public class LaptopTicketSettings : ConfigSection
	{
		public BackupSettings Backup { get; set; } = new BackupSettings();
		public DataEntrySettings DataEntry { get; set; } = new DataEntrySettings();
		public PreviousTicketsSettings PreviousTickets { get; set; } = new PreviousTicketsSettings();
		public PrintingSettings Printing { get; set; } = new PrintingSettings();
		public SyncingSettings Syncing { get; set; } = new SyncingSettings();
		/// <summary>
		/// A separate TicketLookupSettings instance from ClientShared.Ticket.TicketLookup.
		/// </summary>
		public TicketLookupSettings TicketLookup { get; set; } = new TicketLookupSettings();
	}

	public class BackupSettings : ConfigSection
	{
		/// <summary>
		/// The unit is in the name: kilobytes.
		/// </summary>
		public int MinSpaceInKB { get; set; }
	}

	public class DataEntrySettings : ConfigSection
	{
		public VoiceNotesSettings VoiceNotes { get; set; } = new VoiceNotesSettings();
		public InputColorsSettings InputColors { get; set; } = new InputColorsSettings();
	}

	public class VoiceNotesSettings : ConfigSection
	{
		public int DurationSeconds { get; set; }
		public int VoiceNotesPerIncident { get; set; }
		public int SoundQuality { get; set; }
	}

	/// <summary>
	/// Colours as packed ARGB integers (read with Color.FromArgb).
	/// </summary>
	public class InputColorsSettings : ConfigSection
	{
		/// <summary>
		/// An opaque colour does not fit int's positive range, so it appears in the XML as a
		/// negative decimal: opaque red 0xFFFF0000 is -65536.
		/// </summary>
		public int Alert { get; set; }
		public int Required { get; set; }
		public int Scanned { get; set; }
	}

	public class PreviousTicketsSettings : ConfigSection
	{
		public AlertColorsSettings AlertColors { get; set; } = new AlertColorsSettings();
		public XmlConvertibleDictionary<ColumnInfoSettings> Columns { get; set; } = new XmlConvertibleDictionary<ColumnInfoSettings>();
		/// <summary>
		/// The unit is in the name: hours.
		/// </summary>
		public int TicketOldAfterHrs { get; set; }
	}

	public class AlertColorsSettings : ConfigSection
	{
		/// <summary>
		/// Packed ARGB, the same as InputColorsSettings.
		/// </summary>
		public int Old { get; set; }
		public int Warning { get; set; }
	}

	public class PrintingSettings : ConfigSection
	{
		public bool ShowPrintDialog { get; set; }
	}

	public class SyncingSettings : ConfigSection
	{
		/// <summary>
		/// The unit is in the name: kilobytes.
		/// </summary>
		public int SyncSizeInKB { get; set; }
	}

	/// <summary>
	/// One column of a ticket list: header, bound property path, width, alignment, order and visibility.
	/// </summary>
	public class ColumnInfoSettings : ConfigSection
	{
		public string Header { get; set; }
		public string Binding { get; set; }
		public int Width { get; set; }
		/// <summary>
		/// Kept as raw text; no conversion to an alignment type happens here.
		/// </summary>
		public string TextAlignment { get; set; }
		/// <summary>
		/// Ordering value for the column.
		/// </summary>
		public int Sequence { get; set; }
		public bool IsVisible { get; set; }
	}

	public class MobileSettings : ConfigSection
	{
		public MobileHardwareSettings Hardware { get; set; } = new MobileHardwareSettings();
		public MobileTicketSettings Ticket { get; set; } = new MobileTicketSettings();
	}

	public class MobileHardwareSettings : ConfigSection
	{
		public ScanningSettings Scanning { get; set; } = new ScanningSettings();
	}

	public class MobileTicketSettings : ConfigSection
	{
		public DataEntrySettings DataEntry { get; set; } = new DataEntrySettings();
	}

	public class ServerSettings : ConfigSection
	{
		public ServerTicketSettings Ticket { get; set; } = new ServerTicketSettings();
	}

	public class ServerTicketSettings : ConfigSection
	{
		public CheckoutSettings Checkout { get; set; } = new CheckoutSettings();
		public ServerSyncingSettings Syncing { get; set; } = new ServerSyncingSettings();
	}

	public class CheckoutSettings : ConfigSection
	{
		/// <summary>
		/// 0 when the element is absent.
		/// </summary>
		public int Increment { get; set; }
	}

	public class ServerSyncingSettings : ConfigSection
	{
		public IncidentSyncingSettings Incident { get; set; } = new IncidentSyncingSettings();
	}

	public class IncidentSyncingSettings : ConfigSection
	{
		public DuplicateHandlingSettings DuplicateHandling { get; set; } = new DuplicateHandlingSettings();
	}

	public class DuplicateHandlingSettings : ConfigSection
	{
		/// <summary>
		/// False when the element is absent.
		/// </summary>
		public bool DuplicateCitationsExportable { get; set; }
	}
}
