/*
 * Reads the type list from the configuration file. A missing section yields an empty one, so
 * callers always get a collection to search.
 */
using System.Configuration;

namespace Vellalor.digiTICKET.Utilities.Attributes
{
	/// <summary>
	/// The app.config section "neverValidTypeProviders": types listed by assembly-qualified name there
	/// are never valid extensions, whatever their attributes say.
	///   &lt;neverValidTypeProviders&gt;&lt;add name="Namespace.Type, Assembly" /&gt;&lt;/neverValidTypeProviders&gt;
	/// </summary>
	public class NeverValidTypeProvidersConfigurationSection : ConfigurationSection
	{
		public const string SECTION_NAME = "neverValidTypeProviders";

		public static NeverValidTypeProvidersConfigurationSection GetConfig()
		{
			return ConfigurationManager.GetSection(SECTION_NAME) as NeverValidTypeProvidersConfigurationSection
			       ?? new NeverValidTypeProvidersConfigurationSection();
		}

		/// <summary>
		/// The empty name with IsDefaultCollection lets the add elements sit directly under the
		/// section, with no wrapping element.
		/// </summary>
		[ConfigurationProperty("", IsDefaultCollection = true)]
		public NeverValidTypeProviderCollection NeverValidTypeProviders
		{
			get { return (NeverValidTypeProviderCollection)base[""]; }
		}
	}

	public class NeverValidTypeProviderCollection : ConfigurationElementCollection
	{
		protected override ConfigurationElement CreateNewElement()
		{
			return new NeverValidTypeProvider();
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			// Entries are keyed by the type name given in the name attribute.
			return ((NeverValidTypeProvider)element).Name;
		}
	}

	public class NeverValidTypeProvider : ConfigurationElement
	{
		/// <summary>
		/// The name attribute is required on every add element.
		/// </summary>
		[ConfigurationProperty("name", IsRequired = true, IsKey = true)]
		public string Name
		{
			get { return (string)this["name"]; }
		}
	}
}
