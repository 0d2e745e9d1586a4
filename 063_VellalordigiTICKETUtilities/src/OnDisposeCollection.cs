using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;

namespace Vellalor.digiTICKET.Utilities
{
	/// <summary>
	/// Clean-up actions an owner runs when it is disposed, last added first.
	/// </summary>
	public sealed class OnDisposeCollection : Collection<Action>, IDisposable
	{
		public void Dispose()
		{
			var actions = this.Reverse().ToArray();
			Clear();
			foreach (var action in actions)
				action();
		}

		public static void DisposeAndSetToNull<T>(ref T value) where T : class, IDisposable
		{
			var item = Interlocked.Exchange(ref value, null);
			if (item != null) item.Dispose();
		}
	}
}
