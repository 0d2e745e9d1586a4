namespace System.Collections.Generic
{
    /// <summary>Looks a value up by key; false when there is none.</summary>
    internal delegate bool TryGetValueDelegate<in TKey, TValue>(TKey key, out TValue value);
}
