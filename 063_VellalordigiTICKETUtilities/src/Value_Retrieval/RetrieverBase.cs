using System;

namespace Vellalor.digiTICKET.Utilities.Value_Retrieval
{
	/// <summary>
	/// Provides a basis for a retriever, where retrievers are defined as objects whose purpose is to produce values.
	/// Retrievers have the ability for simple and advanced retrieving of objects from a source, against possibly
	/// both a local or external source.
	/// </summary>
	public abstract class RetrieverBase<T>
	{
		/// <summary>
		/// Indicates whether the retrieve should buffer the values being processed.
		/// </summary>
		protected BooleanValue isBuffering;

		/// <summary>
		/// The Delegate to call when processing values from a retrieval.
		/// </summary>
		protected ValueDelegate<T> processor;

		/// <summary>
		/// Indicates whether the retrieve should to be run asynchronously.
		/// </summary>
		protected BooleanValue isAsync;
	}
}
