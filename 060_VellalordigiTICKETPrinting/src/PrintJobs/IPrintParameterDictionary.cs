/*
 * A parameter dictionary that may link to a parent of the same type; the new Parent re-types the
 * one from IChildOf. Current exposes a string-to-string dictionary.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Printing.PrintJobs
{
	#region using

	#endregion

	#region Class : IPrintParameterDictionary<TKey, TValue>

	public interface IPrintParameterDictionary<TKey, TValue> : IDictionary<TKey, TValue>, IChildOf<IPrintParameterDictionary<TKey, TValue>>
	{
		IDictionary<string, string> Current { get; }

		new IPrintParameterDictionary<TKey, TValue> Parent { get; }
	}

	#endregion
}
