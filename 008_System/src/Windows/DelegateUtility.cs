namespace System.Windows
{
	/// <summary>
	/// Rebuilds delegates of one type as another type with the same target and method, so the
	/// signatures must be compatible for CreateDelegate.
	/// </summary>
	internal static class DelegateUtility
	{
		/// <summary>
		/// Cast a delegate to a different target.  For example, cast from Func&lt;EventHandler&gt; to a EventHandler.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="source"></param>
		/// <returns></returns>
		public static T Cast<T>(Delegate source)
		{
			return (T)(object)Cast(source, typeof(T));
		}

		internal static Delegate Cast(Delegate source, Type type)
		{
			if (source == null)
				return null;

			// Each entry in a multicast list is converted separately, because CreateDelegate binds
			// a single target and method.
			Delegate[] delegates = source.GetInvocationList();
			if (delegates.Length == 1)
				return Delegate.CreateDelegate(
					type, delegates[0].Target, delegates[0].Method);

			Delegate[] delegatesDest = new Delegate[delegates.Length];
			for (int nDelegate = 0; nDelegate < delegates.Length; nDelegate++)
				delegatesDest[nDelegate] = Delegate.CreateDelegate(
					type, delegates[nDelegate].Target,
					delegates[nDelegate].Method);
			// Combining is only needed for two or more entries; a single entry was returned above
			// without it.
			return DelegateCF.Combine(delegatesDest);
		}
	}
}
