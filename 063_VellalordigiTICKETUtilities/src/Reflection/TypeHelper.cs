using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Text;

namespace Vellalor.digiTICKET.Utilities.Reflection
{
	public static class TypeHelper
	{
		/// <summary>
		/// Assemblies that are resolved directly instead of being searched in the type cache;
		/// lookup ignores case.
		/// </summary>
		private static readonly IDictionary<string, Func<Assembly>> _GetDotNetAssemblyLookup =
			new Dictionary<string, Func<Assembly>>(StringComparer.OrdinalIgnoreCase)
			{
				{ "mscorlib", () => typeof(Int32).Assembly }
			};

		/// <summary>
		/// Turns a simplified name back into a loadable one by replacing each short assembly name
		/// after a comma with that assembly's full display name.
		/// </summary>
		static string GetExpandedAssemblyQualifiedName(string simplifiedAssemblyQualifiedName)
		{
			if (simplifiedAssemblyQualifiedName == null)
				throw new ArgumentNullException("simplifiedAssemblyQualifiedName");

			// initial split will go one level deep on generic types and be fine
			var typeNames = simplifiedAssemblyQualifiedName.Split(',');

			// skip the 0 index because there will never be an assembly name there
			for (int ii = 1; ii < typeNames.Length; ii++)
			{
				var qualifiedAssemblyAndMore = typeNames[ii];

				// a piece opening with '[' starts the next generic type argument, not an assembly name
				if (qualifiedAssemblyAndMore.StartsWith("[", StringComparison.Ordinal))
					continue;

				// ignore things like ]]]]]]
				var index = qualifiedAssemblyAndMore.IndexOf(']');

				string assemblyName;
				string post;

				// Text from the first ']' onward is generic-argument closing brackets and is kept
				// as is after the assembly name.
				if (index > -1)
				{
					assemblyName = qualifiedAssemblyAndMore.Substring(0, index);
					post = qualifiedAssemblyAndMore.Substring(index);
				}
				else
				{
					assemblyName = qualifiedAssemblyAndMore;
					post = String.Empty;
				}

				Func<Assembly> func;

				// Single throws when no cached assembly, or more than one, matches the short name.
				var qualfiedAssemblyName = _GetDotNetAssemblyLookup.TryGetValue(assemblyName, out func)
					? func.Invoke()
					: AssemblyTypeCache.Default.Keys.Single(x => StringComparer.OrdinalIgnoreCase.Equals(x.GetNameSafe(), assemblyName));

				typeNames[ii] = qualfiedAssemblyName.FullName + post;
			}

			var fullName = String.Join(",", typeNames);

			return fullName;
		}


		internal static string GetSimplifiedAssemblyQualifiedName(Type type)
		{
			if (type == null)
				throw new ArgumentNullException("type");

			var qualfiedAssemblyName = type.AssemblyQualifiedName;

			if (qualfiedAssemblyName == null)
				throw new InvalidOperationException();

			// create an assembly qualified name, simplified so that 
			// it is device independent

			var builder = new StringBuilder();

			using (var reader = new StringReader(qualfiedAssemblyName))
			{
				using (var writer = new StringWriter(builder))
				{
					WriteSimplifiedTypeAndAssembly(reader, writer);
				}
			}


			return builder.ToString();
		}

		internal static Type GetType(string simplifiedAssemblyQualifiedName)
		{
			if (simplifiedAssemblyQualifiedName == null)
				throw new ArgumentNullException("simplifiedAssemblyQualifiedName");

			var fullName = GetExpandedAssemblyQualifiedName(simplifiedAssemblyQualifiedName);

			// Type.GetType returns null when the expanded name cannot be resolved.
			return Type.GetType(fullName);
		}

		/// <summary> 
		/// Writes a simplified assemblyQualifiedName without the assembly version, culture, or public key token
		/// </summary> 
		private static void WriteSimplifiedTypeAndAssembly(TextReader reader, TextWriter writer)
		{
			// state is reset each time a start bracket is found or a closing bracket is found
			// because we are reading the format TypeName, AssemblyName where TypeName can itself be nested
			var stacked = new Stack<SimplifiedWriteState>();
			// Tracks, for the current bracket level, whether the type-name comma and the assembly
			// comma have already been seen.
			var state = new SimplifiedWriteState();

			int next;

			while ((next = reader.Read()) > -1)
			{
				var c = (char)next;

				switch (c)
				{
					case ' ': // ignore all whitespace
					{
						break;
					}

					case '[': // found a start bracket for a new namespace qualified name and assembly
					{
						writer.Write(c);
						// Each generic argument opens its own type-and-assembly pair, so the outer
						// state is saved until the matching ']'.
						stacked.Push(state);
						state = new SimplifiedWriteState();
						break;
					}

					case ']': // found a closing bracket
					{
						writer.Write(c);
						state = stacked.Pop();
						break;
					}

					case ',': // found comma that separates the type name from the assembly name 
					{
						// The first comma at a level ends the type name and is kept; the second
						// ends the short assembly name, after which all text at this level is
						// dropped. A comma followed by '[' separates generic arguments and is kept.
						if (!state.HasType || reader.Peek() == '[')
						{
							state.HasType = true;
							writer.Write(c);
						}
						else if (!state.HasAssembly)
						{
							state.HasAssembly = true;
						}

						break;
					}

					default: // found something else 
					{
						if (!state.HasAssembly)
							writer.Write(c);

						break;
					}
				}
			}
		}

		private class SimplifiedWriteState
		{
			public bool HasAssembly;
			public bool HasType;
		}

	}
}
