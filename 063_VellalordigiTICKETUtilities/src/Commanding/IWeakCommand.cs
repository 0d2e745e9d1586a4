using System.Windows.Input;

namespace Vellalor.digiTICKET.Utilities.Commanding
{
	/// <summary>
	/// Defines a command that reports through IsAlive whether its target still exists.
	/// </summary>
	public interface IWeakCommand : ICommand
	{
		bool IsAlive { get; }
	}
}
