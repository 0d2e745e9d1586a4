/*
 * Builds typed wrappers for every instance of a WMI class. The simple name of T is used as the WMI
 * class path. Each instance is wrapped in a DisposableValue and passed to T's constructor that
 * takes exactly that type.
 */
using System.Collections.Generic;
using System.Management;
using System.Native;
using System.Reflection;
using System.Native.WMI;

namespace System.Native.WMI
{
	internal class ManagedBaseObjectProvider
	{
		static IEnumerable<DisposableValue<ManagementBaseObject>> GetInstances(string path)
		{
			var client = new ManagementClass(path);
			var coll = client.GetInstances();
			// The client and the instance collection are given to the disposable collection along
			// with each wrapped instance.
			var disposables = new DisposableCollection<DisposableValue<ManagementBaseObject>>(client, coll);
			foreach (ManagementBaseObject process in coll)
			{
				disposables.Add(new DisposableValue<ManagementBaseObject>(process));
			}
			return disposables;
		}

		public static IEnumerable<T> GetInstances<T>()
		{
			// Because this is an iterator, nothing here runs until the first MoveNext. A missing
			// constructor therefore throws InvalidOperationException at that point, not at the
			// call. The constructor may be public or non-public.
			var t = typeof(T);
			var c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(DisposableValue<ManagementBaseObject>) }, null);
			if (c == null)
			{
				throw new InvalidOperationException();
			}
			foreach (var item in GetInstances(typeof(T).Name))
			{
				yield return (T)c.Invoke(new object[] { item });
			}
		}
	}
}
