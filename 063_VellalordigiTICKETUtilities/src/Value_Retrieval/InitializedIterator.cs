namespace Vellalor.digiTICKET.Utilities.Value_Retrieval
{
	/// <typeparam name="T"></typeparam>
	internal class InitializedIterator<T> : FacadeIterator<T>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InitializedIterator&lt;T&gt;"/> class.
		/// </summary>
		/// <param name="original">The original.</param>
		public InitializedIterator(IIterator<T> original)
			: base(original)
		{ }

		/// <summary>
		/// Gets the current.
		/// </summary>
		/// <value>The current.</value>
		public override T Current
		{
			// Reads straight through to the wrapped iterator on every access; no value is cached.
			get { return this.original.Get(); }
		}

		/// <summary>
		/// Releases nothing; the original iterator is left as it is.
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{ }

		/// <summary>
		/// Gets the current interator value.
		/// </summary>
		/// <returns>An object that implements IIterator&lt;T&gt;</returns>
		public override IIterator<T> Get()
		{
			// Hands out this wrapper rather than the wrapped iterator's element value.
			return this;
		}

		/// <summary>
		/// Moves this instance to the next value in the sequence, if any.
		/// </summary>
		/// <returns>True if the instance successfully advanced to a new value; otherwise, false</returns>
		public override bool Advance()
		{
			// Advancing this wrapper moves the shared original as well.
			return this.original.Advance();
		}
	}
}
