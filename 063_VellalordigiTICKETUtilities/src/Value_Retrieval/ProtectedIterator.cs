namespace Vellalor.digiTICKET.Utilities.Value_Retrieval
{
	/// <typeparam name="T"></typeparam>
	internal class ProtectedIterator<T> : FacadeIterator<T>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ProtectedIterator&lt;T&gt;"/> class.
		/// </summary>
		/// <param name="original">The original.</param>
		public ProtectedIterator(IIterator<T> original)
			: base(original)
		{ }

		/// <summary>
		/// Gets the current interator value.
		/// </summary>
		/// <returns>An object that implements IIterator&lt;T&gt;</returns>
		public override IIterator<T> Get()
		{
			// Returns the wrapper itself, so callers never get hold of the wrapped iterator
			// directly.
			return this;
		}
	}
}
