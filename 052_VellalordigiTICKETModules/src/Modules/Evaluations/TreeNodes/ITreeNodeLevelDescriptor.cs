/*
 * Describes one level of a stored tree: its name, value type and type converter, comparers for
 * ordering and equality, and the owning tree.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.TreeNodes
{
	public interface ITreeNodeLevelDescriptor
	{
		IComparer Comparer { get; }
		TypeConverter Converter { get; }
		IEqualityComparer EqualityComparer { get; }
		string Name { get; }
		ITreeDescriptor Tree { get; }
		Type ValueType { get; }
	}
}
