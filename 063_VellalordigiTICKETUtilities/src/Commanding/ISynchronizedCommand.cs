using System.Collections.Generic;
using System.Windows.Input;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Utilities.Commanding
{
	/// <summary>
	/// Defines a command that wraps BaseCommand and is also a collection of synchronization
	/// monitors, so monitors can be added to and removed from the command directly.
	/// </summary>
	public interface ISynchronizedCommand : ICommand, ISynchronized, ICollection<ISynchronizationMonitor>
	{
		ICommand BaseCommand { get; }
	}
}
