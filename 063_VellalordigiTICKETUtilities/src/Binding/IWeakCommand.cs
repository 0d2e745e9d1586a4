/*
 * Adds an IsAlive flag to the ICommand contract.
 */
using System.Windows.Input;
namespace Vellalor.digiTICKET.Utilities.Binding
{
	public interface IWeakCommand : ICommand
	{
		bool IsAlive { get; }
	}
}
