/*
 * Describes a stored tree: its file, whether that content is encrypted, and an ordered list of
 * level descriptors.
 */
using System.Collections.Generic;
using System.IO;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.TreeNodes
{
	public interface ITreeDescriptor
	{
		bool ContentIsEncrypted { get; }
		FileInfo File { get; }
		IReadOnlyList<ITreeNodeLevelDescriptor> Levels { get; }
	}
}
