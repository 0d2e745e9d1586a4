/*
 * Lets a caller switch event raising off with BeginSuppress and back on with EndSuppress, and
 * report the current state through IsSuppressing.
 */
namespace Vellalor.digiTICKET.Utilities.Adapters
{
	public interface IEventSuppressible
	{
		void BeginSuppress();

		void EndSuppress();

		bool IsSuppressing { get; }
	}
}
