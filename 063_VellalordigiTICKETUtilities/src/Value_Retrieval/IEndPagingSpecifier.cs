namespace Vellalor.digiTICKET.Utilities.Value_Retrieval
{
	/// <summary>
	/// Fully specifies the termination clause for batched iteration.
	/// </summary>
	/// <typeparam name="TPaging"></typeparam>
	/// <typeparam name="TRetrieverOut"></typeparam>
	/// <typeparam name="T"></typeparam>
	/// <typeparam name="TResult"></typeparam>
	public interface IEndPagingSpecifier<TPaging, TRetrieverOut, T, TResult> where TPaging : ITerminator<TRetrieverOut, T>
	{
		#region Methods

		/// <summary>
		/// Determines when the sequence should stop iterating through the sequence of batches of values.
		/// </summary>
		/// <param name="terminator">The terminator.</param>
		TResult TerminatedBy(TPaging terminator);

		#endregion Methods
	}
}
