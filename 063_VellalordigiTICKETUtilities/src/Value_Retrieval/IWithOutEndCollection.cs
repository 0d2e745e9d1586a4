using System.Collections;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Value_Retrieval
{
	/// <typeparam name="TOut"></typeparam>
	/// <typeparam name="T"></typeparam>
	/// <typeparam name="TResult"></typeparam>
	public interface IWithOutEndCollection<TOut, T, TResult> : IEnumerable
	{
		/// <summary>
		/// Finalize the sequence with the output variable as collection to receive the output from the retrieval process.
		/// </summary>
		/// <param name="out">The out.</param>
		TResult StoredTo(ICollection<TOut> @out);
	}
}
