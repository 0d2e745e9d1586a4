/*
 * Defines lookup delegates for zero to three contravariant keys. Each returns whether a value was
 * found and writes it to an out parameter. TValue has no variance marker because C# allows none on
 * types used as out parameters.
 */
namespace Vellalor.digiTICKET.Utilities
{
	public delegate bool TryGetValueDelegate<TValue>(out TValue value);

	public delegate bool TryGetValueDelegate<in TKey, TValue>(TKey key, out TValue value);

	public delegate bool TryGetValueDelegate<in TKey1, in TKey2, TValue>(TKey1 key, TKey2 key2, out TValue value);

	public delegate bool TryGetValueDelegate<in TKey1, in TKey2, in TKey3, TValue>(TKey1 key, TKey2 key2, TKey3 key3, out TValue value);
}
