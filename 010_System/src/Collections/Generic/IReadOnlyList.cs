namespace System.Collections.Generic
{
    /// <summary>A read-only collection of objects with a count.</summary>
    internal interface IReadOnlyCollection : IEnumerable
    {
        int Count { get; }
    }

    /// <summary>A read-only collection of objects that can be read by index.</summary>
    internal interface IReadOnlyList : IReadOnlyCollection
    {
        object this[int index] { get; }
    }
}
