namespace Vellalor.digiTICKET.Utilities.Threading
{
	/// <summary>
	/// The name some callers give EventWaitHandleProvider.
	/// </summary>
	public class WaitHandleProvider : EventWaitHandleProvider
	{
	}
}
