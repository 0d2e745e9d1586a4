using System;
using System.Reflection;
using System.Threading;

namespace Vellalor.digiTICKET.Utilities.Synchronization
{
	public static class SynchronizableExtends
	{
		/// <summary>
		/// Runs the delegate on the source's synchronization context, waiting for it; directly when it has none.
		/// </summary>
		public static object InvokeSync(this ISynchronizable source, Delegate method, params object[] args)
		{
			var context = source.Context;
			if (context == null || context == SynchronizationContext.Current)
				return method.DynamicInvoke(args);
			object result = null;
			Exception error = null;
			context.Send(_ =>
			{
				try { result = method.DynamicInvoke(args); }
				catch (TargetInvocationException e) { error = e.InnerException ?? e; }
			}, null);
			if (error != null)
				throw error;
			return result;
		}
	}
}
