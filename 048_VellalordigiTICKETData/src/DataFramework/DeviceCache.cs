/*
 * Keeps one shared cache of devices keyed by integer id, with a second index on platform, and
 * offers lookups by id, platform or name. Name lookups scan the cached devices with
 * case-insensitive comparison instead of using an index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Exceptions;

namespace Vellalor.digiTICKET.Data.DataFramework
{
	public class DeviceCache : DatabaseObjectCacheBase<int, string, IDevice>
	{
		static DeviceCache _Default = new DeviceCache();
		public static DeviceCache Default { get { return _Default; } }

		protected override IDatabaseObject LoadTemplate
		{
			get
			{
				// The template device carries every template part, takes its name from
				// configuration and has the platform set to the name of the _990 member.
				return new Device(DataFrameworkObject.AllAvailableTemplateParts)
				{
					Name = AppConfig.DeviceName,
					Platform = Vellalor.digiTICKET.Utilities.Platform._990.ToString(),
					Active = true,
				};
			}
		}

		public override Type ObjectType { get { return typeof (Device); } }

		public DeviceCache()
			: base(null, EqualityComparer<int>.Default, x => x.Platform, StringComparer.OrdinalIgnoreCase) { }

		public IDevice Lookup(int deviceId) { return this[deviceId]; }

		public IReadOnlyList<IDevice> Lookup(string platform)
		{
			if (platform == null) throw new ArgumentNullException("platform");
			// Only an exactly empty string is rejected, so whitespace-only platforms go through to
			// the lookup.
			if (platform == String.Empty) throw new ArgumentEmptyException("platform");

			return AltGetValue(platform);
		}

		public IDevice LookupByName(string deviceName)
		{
			if (deviceName == null) throw new ArgumentNullException("deviceName");
			if (deviceName == String.Empty) throw new ArgumentEmptyException("deviceName");

			return this.First(x => String.Equals(x.Name, deviceName, StringComparison.OrdinalIgnoreCase));
		}

		public Boolean TryLookupByName(String deviceName, out IDevice result)
		{
			result = null;

			// A null or empty name returns false with result left null, instead of throwing as
			// LookupByName does.
			if(String.IsNullOrEmpty(deviceName)) return false;
			return this.TryGetFirst(x => String.Equals(x.Name, deviceName, StringComparison.OrdinalIgnoreCase), out result);
		}
	}
}
