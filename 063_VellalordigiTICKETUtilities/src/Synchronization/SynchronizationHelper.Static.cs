using System.Diagnostics;

namespace Vellalor.digiTICKET.Utilities.Synchronization
{
	public partial class SynchronizationHelper
	{
		/// <summary>
		/// Automatically synchronizes all suspiciously parentless MonitorSynchronizations initializations
		/// once their monitor has become subscribed.
		/// </summary>
		[DebuggerStepThrough]
		private void InitializeStatic()
		{
			// Each waiting synchronization that passes FilterInitializationType blocks on the
			// reset event until ResumeWaitingSynchronizations sets it, then resumes
			// initialization.
			this.waitingSynchronizations.CreateSafe(MonitorSynchronization.FilterInitializationType,
				Synchronization.RunResumeInitializationProcessDelegate,
				synchronization => this.waitingSynchronizationsResetEvent.WaitOne());
		}
	}
}
