using System;

namespace Vellalor.digiTICKET.Utilities.Value_Retrieval
{
	/// <summary>
	/// Iterates across, or in other words, moves around a batch of a sequence of values.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public interface IBatchIterator<in TKey, T> : ICloneable
	{
		#region Methods

		/// <summary>
		/// Advances this instance.
		/// </summary>
		/// <returns>Success at moving the current value in the batch of values to the next one</returns>
		bool Advance();

		/// <summary>
		/// Advances this instance using the specified batch key.
		/// </summary>
		/// <param name="batchKey">The batch key.</param>
		bool Advance(TKey batchKey);

		/// <summary>
		/// Gets the current value in the sequence of batches of values that this instance is iterating across.
		/// </summary>
		T Get();

		#endregion Methods
	}
}
