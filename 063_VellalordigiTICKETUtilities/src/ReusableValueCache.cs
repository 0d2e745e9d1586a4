namespace Vellalor.digiTICKET.Utilities
{
	/// <summary>
	/// Creates a value once, through the given delegate, and hands the same value out after that.
	/// A failed creation is not kept, so the next call tries again.
	/// </summary>
	public sealed class ReusableValueCache<T>
	{
		private readonly TryGetValueDelegate<T> _Create;
		private readonly object _SyncRoot = new object();
		private bool _HasValue;
		private T _Value;

		public ReusableValueCache(TryGetValueDelegate<T> create)
		{
			if (create == null)
				throw new System.ArgumentNullException("create");
			_Create = create;
		}

		public bool TryGetValue(out T result)
		{
			lock (_SyncRoot)
			{
				if (!_HasValue)
					_HasValue = _Create(out _Value);
				result = _Value;
				return _HasValue;
			}
		}
	}
}
