using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Synchronization
{
	/// <summary>
	/// An object that synchronizes with the monitors added to it.
	/// </summary>
	public interface ISynchronized : ICollection<ISynchronizationMonitor>
	{
	}
}
