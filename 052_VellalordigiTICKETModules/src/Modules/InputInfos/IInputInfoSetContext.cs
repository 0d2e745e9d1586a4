/*
 * Receives a callback naming the input info whose value was set.
 */
namespace Vellalor.digiTICKET.Modules.Modules.InputInfos
{
	public interface IInputInfoSetContext
	{
		void OnInputSet(IInputInfo input);
	}
}
