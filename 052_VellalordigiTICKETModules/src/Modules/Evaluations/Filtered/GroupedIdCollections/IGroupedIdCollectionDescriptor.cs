/*
 * Describes a stored grouped id collection: its file, whether the content is encrypted, and its
 * key type and comparer.
 */
using System;
using System.Collections;
using System.IO;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered.GroupedIdCollections
{
	public interface IGroupedIdCollectionDescriptor
	{
		IComparer Comparer { get; }
		bool ContentIsEncrypted { get; }
		FileInfo File { get; }
		Type ValueType { get; }
	}
}
