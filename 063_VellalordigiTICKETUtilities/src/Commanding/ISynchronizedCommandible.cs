using System.Collections.Generic;
using System.Windows.Input;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Utilities.Commanding
{
	/// <summary>
	/// Defines the commandible counterpart of ISynchronizedCommand: it holds a wrapped BaseCommand
	/// and also acts as a collection of synchronization monitors.
	/// </summary>
	public interface ISynchronizedCommandible : ICommandible, ISynchronized, ICollection<ISynchronizationMonitor>
	{
		ICommand BaseCommand { get; }
	}
}
