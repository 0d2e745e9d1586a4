using System;

namespace Vellalor.digiTICKET.Utilities
{
	/// <summary>
	/// Defines lookup delegates that return success and give back both an error and a value through
	/// out parameters, with the error coming before the value. The key types are contravariant, and
	/// TValue stays invariant because it is used as an out parameter.
	/// </summary>
	public delegate bool TryGetValueOrErrorDelegate<TValue>(out Exception error, out TValue value);

	public delegate bool TryGetValueOrErrorDelegate<in TKey, TValue>(TKey key, out Exception error, out TValue value);

	public delegate bool TryGetValueOrErrorDelegate<in TKey1, in TKey2, TValue>(TKey1 key, TKey2 key2, out Exception error, out TValue value);

	public delegate bool TryGetValueOrErrorDelegate<in TKey1, in TKey2, in TKey3, TValue>(TKey1 key, TKey2 key2, TKey3 key3, out Exception error, out TValue value);
}
