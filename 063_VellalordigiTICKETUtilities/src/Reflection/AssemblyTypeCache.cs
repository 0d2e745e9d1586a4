using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Vellalor.digiTICKET.Utilities.Reflection
{
	/// <summary>
	/// The program's assemblies (those loaded and those beside the executable) and the types each holds,
	/// read once on first use.
	/// </summary>
	public sealed class AssemblyTypeCache : Dictionary<Assembly, Type[]>
	{
		private static readonly Lazy<AssemblyTypeCache> _Default = new Lazy<AssemblyTypeCache>(() => new AssemblyTypeCache());

		public static AssemblyTypeCache Default { get { return _Default.Value; } }

		public IEnumerable<Type> AllTypes { get { return Values.SelectMany(x => x); } }

		private AssemblyTypeCache()
		{
			var assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(x => !x.IsDynamic).ToList();
			var names = new HashSet<string>(assemblies.Select(x => x.GetName().Name), StringComparer.OrdinalIgnoreCase);
			var directory = AppDomain.CurrentDomain.BaseDirectory;
			if (Directory.Exists(directory))
			{
				foreach (var file in Directory.GetFiles(directory, "*.dll").Concat(Directory.GetFiles(directory, "*.exe")))
				{
					try
					{
						var name = AssemblyName.GetAssemblyName(file);
						if (names.Add(name.Name))
							assemblies.Add(Assembly.Load(name));
					}
					catch (Exception)
					{
						// native or unloadable files are not part of the program's managed code
					}
				}
			}
			foreach (var assembly in assemblies)
				this[assembly] = GetTypes(assembly);
		}

		private static Type[] GetTypes(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return e.Types.Where(x => x != null).ToArray();
			}
			catch (Exception)
			{
				return Type.EmptyTypes;
			}
		}
	}
}
