using System;



namespace System
{
/// <summary>
/// Provides a container that initializes an <see cref="IDisposable"/> item upon needed access.
/// </summary>
///
/// <typeparam name="T">
/// The item type.
/// </typeparam>
///
internal class DisposableOnDemand<T> : OnDemand<T>, IDisposable
{

	/// <summary>
	/// Initializes a new instance of the <see cref="DisposableOnDemand&lt;T&gt;"/> class.
	/// </summary>
	///
	/// <param name="getValueDelegate">
	/// A delegate to be invoked that provides the item that will be managed by this
	/// <see cref="DisposableOnDemand&lt;T&gt;"/> instance.
	/// </param>
	///
	public DisposableOnDemand(Func<T> getValueDelegate)
		: base(getValueDelegate)
	{
	}

	public void Dispose()
	{
	}
}
}
