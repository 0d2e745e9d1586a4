using System.Threading;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Utilities.Threading
{
	/// <summary>
	/// Provides event wait handles. The name identifies the caller in logs only: the handle is
	/// always unnamed (process-local), as named kernel events are not portable.
	/// </summary>
	public class EventWaitHandleProvider : AssociatedItemProviderBase<string, EventResetMode, bool, EventWaitHandle>
	{
		protected override bool Input1AllowNull { get { return true; } }

		protected override bool TryGetValue(string name, EventResetMode mode, bool initialState, out EventWaitHandle result)
		{
			result = new EventWaitHandle(initialState, mode);
			return true;
		}
	}
}
