using System;



namespace System
{
/// <summary>
/// Provides a container that initializes an item upon needed access.
/// </summary>
///
/// <typeparam name="T">
/// The item type.
/// </typeparam>
///
public class OnDemand<T>
{

	/// <summary>
	/// Volatile, so a reader that sees true on the unlocked check also sees the _Value written
	/// before it.
	/// </summary>
	private volatile bool _ValueKnown;
	private T _Value;
	private readonly Func<T> _GetValueDelegate;
	private object _SyncRoot = new object();




	/// <summary>
	/// Gets a value indicating whether <see cref="OnDemand&lt;T&gt;"/> has been initiated.
	/// </summary>
	///
	public bool ValueKnown
	{
		get
		{
			return _ValueKnown;
		}
	}

	/// <summary>
	/// Gets the lazily initiated value.
	/// </summary>
	///
	public virtual T Value
	{
		get
		{
			// Double-checked locking runs GetValue at most once. If it throws, the flag stays
			// false and the next read tries again.
			if (!_ValueKnown)
			{
				lock (_SyncRoot)
				{
					if (!_ValueKnown)
					{
						_Value = GetValue();
						_ValueKnown = true;
					}
				}
			}
			return _Value;
		}
		set
		{
			// A set value replaces any computed one, and later reads no longer call GetValue.
			lock (_SyncRoot)
			{
				_Value = value;
				_ValueKnown = true;
			}
		}
	}




	/// <summary>
	/// Initializes a new instance of the <see cref="OnDemand&lt;T&gt;"/> class.
	/// </summary>
	///
	/// <param name="getValueDelegate">
	/// A delegate to be invoked that provides the item that will be managed by this
	/// <see cref="OnDemand&lt;T&gt;"/> instance.
	/// </param>
	///
	public OnDemand(Func<T> getValueDelegate)
	{
		_GetValueDelegate = getValueDelegate;
	}

	/// <summary>
	/// Provides the managed item.
	/// </summary>
	///
	/// <returns>
	/// The managed item.
	/// </returns>
	///
	/// <remarks>
	///
	/// <para>
	/// If the value has not yet been initialized, a call to this method will be made.  The
	/// value returned from this method is cached, so only exactly one call to this method
	/// will occur unless <see cref="Value"/> is set explicitly.
	/// </para>
	///
	/// <para>
	/// The base implementation simply wraps the constructor provided <see cref="Func&lt;T&gt;"/>.
	/// </para>
	///
	/// </remarks>
	///
	protected virtual T GetValue()
	{
		return _GetValueDelegate();
	}
}
}
