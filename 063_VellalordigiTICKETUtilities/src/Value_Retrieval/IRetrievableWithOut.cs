namespace Vellalor.digiTICKET.Utilities.Value_Retrieval
{
	/// <summary>
	/// Provides the ability to retrieve multiple values from a retriever with a result
	/// that can output as much information about the retrieval as its type may be able.
	/// </summary>
	/// <typeparam name="TRetrieverOut"></typeparam>
	/// <typeparam name="T"></typeparam>
	/// <typeparam name="TRetrieverResult"></typeparam>
	public interface IRetrievableWithOut<
			TRetrieverOut, T, TRetrieverResult,
		TResult>
		: ITerminableWithOut<IPagingOfWithOutEndMultiple<TRetrieverOut, T, TRetrieverResult>, TResult, TRetrieverOut, T>
	{
		/// <summary>
		/// Retrieves values in batches using a stream on the specified batch key.
		/// </summary>
		/// <param name="batchKey">The batch key.</param>
		IPagingOfWithOutEndMultiple<TRetrieverOut, T, TRetrieverResult> Using(IIterator<TRetrieverOut> batchKey);
	}

	/// <summary>
	/// Provides the ability to retrieve multiple values from a retriever with a result
	/// that can output as much information about the retrieval as its type may be able.
	/// </summary>
	/// <typeparam name="TRetrieverIn"></typeparam>
	/// <typeparam name="TRetrieverOut"></typeparam>
	/// <typeparam name="T"></typeparam>
	/// <typeparam name="TRetrieverResult"></typeparam>
	public interface IRetrievableWithOut<in TRetrieverIn,
			TRetrieverOut, T, TRetrieverResult,
		TResult>
		: ITerminableWhereIn<TRetrieverIn, IPagingOfWithOutEndMultiple<TRetrieverOut, T, TRetrieverResult>, TResult, TRetrieverOut, T>
	{
		/// <summary>
		/// Retrieves values in batches using a stream on the specified batch key.
		/// </summary>
		/// <param name="batchKey">The batch key.</param>
		IPagingOfWithOutEndMultiple<TRetrieverOut, T, TRetrieverResult> Using(IIterator<TRetrieverOut> batchKey);
	}
}
