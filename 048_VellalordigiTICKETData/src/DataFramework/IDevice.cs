/*
 * Server lookup for a device, with an id, names, platform and external id mapping. Version is the
 * only settable member declared here.
 */
using System;

namespace Vellalor.digiTICKET.Data.DataFramework {
	public interface IDevice : IDataFrameworkServerLookup, IExternalMapping {
		Int32 DeviceId {
			get;
		}

		String Name {
			get;
		}

		String NameShort {
			get;
		}

		String Platform {
			get;
		}

		Version Version {
			get;
			set;
		}
	}
}
