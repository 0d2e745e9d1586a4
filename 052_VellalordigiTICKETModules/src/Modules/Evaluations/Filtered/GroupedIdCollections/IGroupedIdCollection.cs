/*
 * Holds integer ids grouped under object keys and enumerates them as groupings, with a comparer
 * over keys and a last-modified time. Add and AddRange each come with and without a modification
 * date; keys are annotated non-null.
 */
using Vellalor.digiTICKET.Utilities.Annotations;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.Filtered.GroupedIdCollections
{
	public interface IGroupedIdCollection : IEnumerable<IGrouping<object, int>>
	{
		int Count { get; }
		IComparer Comparer { get; }
		System.DateTime LastModified { get; }

		void Add([NotNull] object key, int id, System.DateTime modifiedDate);
		void Add([NotNull] object key, int id);
		void AddRange([NotNull] object key, IEnumerable<int> ids, System.DateTime modifiedDate);
		void AddRange([NotNull] object key, IEnumerable<int> ids);
	}
}
