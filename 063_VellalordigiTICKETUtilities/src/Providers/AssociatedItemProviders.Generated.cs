#pragma warning disable 1591
namespace Vellalor.digiTICKET.Utilities.Providers
{
    using Vellalor.digiTICKET.Utilities.Annotations;

    #region IAssociatedItemProvider<TIn1,TIn2,TIn3,TIn4,TIn5,TIn6,TIn7,TIn8,TIn9,TOut>

    /// <summary>
    /// Finds a item based on the inputs from a source.
    /// </summary>
    /// <typeparam name="TIn1">The type of the 1 st input.</typeparam>
    /// <typeparam name="TIn2">The type of the 2 nd input.</typeparam>
    /// <typeparam name="TIn3">The type of the 3 rd input.</typeparam>
    /// <typeparam name="TIn4">The type of the 4 th input.</typeparam>
    /// <typeparam name="TIn5">The type of the 5 th input.</typeparam>
    /// <typeparam name="TIn6">The type of the 6 th input.</typeparam>
    /// <typeparam name="TIn7">The type of the 7 th input.</typeparam>
    /// <typeparam name="TIn8">The type of the 8 th input.</typeparam>
    /// <typeparam name="TIn9">The type of the 9 th input.</typeparam>
    /// <typeparam name="TOut">The type of item returned.</typeparam>
    public interface IAssociatedItemProvider<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, in TIn6, in TIn7, in TIn8, in TIn9, TOut>
    {
        /// <summary>Tries to get the item.</summary>
        /// <param name="value1">The value1.</param>
        /// <param name="value2">The value2.</param>
        /// <param name="value3">The value3.</param>
        /// <param name="value4">The value4.</param>
        /// <param name="value5">The value5.</param>
        /// <param name="value6">The value6.</param>
        /// <param name="value7">The value7.</param>
        /// <param name="value8">The value8.</param>
        /// <param name="value9">The value9.</param>
        /// <param name="result">The result.</param>
        /// <returns>True if the item was found; otherwise False.</returns>
        bool TryGetItem([CanBeNull] TIn1 value1, [CanBeNull] TIn2 value2, [CanBeNull] TIn3 value3, [CanBeNull] TIn4 value4, [CanBeNull] TIn5 value5, [CanBeNull] TIn6 value6, [CanBeNull] TIn7 value7, [CanBeNull] TIn8 value8, [CanBeNull] TIn9 value9, out TOut result);
    }

    #endregion
    #region IAssociatedItemProvider<TIn1,TIn2,TIn3,TIn4,TIn5,TIn6,TIn7,TIn8,TIn9,TIn10,TOut>

    /// <summary>
    /// Finds a item based on the inputs from a source.
    /// </summary>
    /// <typeparam name="TIn1">The type of the 1 st input.</typeparam>
    /// <typeparam name="TIn2">The type of the 2 nd input.</typeparam>
    /// <typeparam name="TIn3">The type of the 3 rd input.</typeparam>
    /// <typeparam name="TIn4">The type of the 4 th input.</typeparam>
    /// <typeparam name="TIn5">The type of the 5 th input.</typeparam>
    /// <typeparam name="TIn6">The type of the 6 th input.</typeparam>
    /// <typeparam name="TIn7">The type of the 7 th input.</typeparam>
    /// <typeparam name="TIn8">The type of the 8 th input.</typeparam>
    /// <typeparam name="TIn9">The type of the 9 th input.</typeparam>
    /// <typeparam name="TIn10">The type of the 10 th input.</typeparam>
    /// <typeparam name="TOut">The type of item returned.</typeparam>
    public interface IAssociatedItemProvider<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, in TIn6, in TIn7, in TIn8, in TIn9, in TIn10, TOut>
    {
        /// <summary>Tries to get the item.</summary>
        /// <param name="value1">The value1.</param>
        /// <param name="value2">The value2.</param>
        /// <param name="value3">The value3.</param>
        /// <param name="value4">The value4.</param>
        /// <param name="value5">The value5.</param>
        /// <param name="value6">The value6.</param>
        /// <param name="value7">The value7.</param>
        /// <param name="value8">The value8.</param>
        /// <param name="value9">The value9.</param>
        /// <param name="value10">The value10.</param>
        /// <param name="result">The result.</param>
        /// <returns>True if the item was found; otherwise False.</returns>
        bool TryGetItem([CanBeNull] TIn1 value1, [CanBeNull] TIn2 value2, [CanBeNull] TIn3 value3, [CanBeNull] TIn4 value4, [CanBeNull] TIn5 value5, [CanBeNull] TIn6 value6, [CanBeNull] TIn7 value7, [CanBeNull] TIn8 value8, [CanBeNull] TIn9 value9, [CanBeNull] TIn10 value10, out TOut result);
    }

    #endregion
    #region IAssociatedItemProvider<TIn1,TIn2,TIn3,TIn4,TIn5,TIn6,TIn7,TIn8,TIn9,TIn10,TIn11,TOut>

    /// <summary>
    /// Finds a item based on the inputs from a source.
    /// </summary>
    /// <typeparam name="TIn1">The type of the 1 st input.</typeparam>
    /// <typeparam name="TIn2">The type of the 2 nd input.</typeparam>
    /// <typeparam name="TIn3">The type of the 3 rd input.</typeparam>
    /// <typeparam name="TIn4">The type of the 4 th input.</typeparam>
    /// <typeparam name="TIn5">The type of the 5 th input.</typeparam>
    /// <typeparam name="TIn6">The type of the 6 th input.</typeparam>
    /// <typeparam name="TIn7">The type of the 7 th input.</typeparam>
    /// <typeparam name="TIn8">The type of the 8 th input.</typeparam>
    /// <typeparam name="TIn9">The type of the 9 th input.</typeparam>
    /// <typeparam name="TIn10">The type of the 10 th input.</typeparam>
    /// <typeparam name="TIn11">The type of the 11 th input.</typeparam>
    /// <typeparam name="TOut">The type of item returned.</typeparam>
    public interface IAssociatedItemProvider<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, in TIn6, in TIn7, in TIn8, in TIn9, in TIn10, in TIn11, TOut>
    {
        /// <summary>Tries to get the item.</summary>
        /// <param name="value1">The value1.</param>
        /// <param name="value2">The value2.</param>
        /// <param name="value3">The value3.</param>
        /// <param name="value4">The value4.</param>
        /// <param name="value5">The value5.</param>
        /// <param name="value6">The value6.</param>
        /// <param name="value7">The value7.</param>
        /// <param name="value8">The value8.</param>
        /// <param name="value9">The value9.</param>
        /// <param name="value10">The value10.</param>
        /// <param name="value11">The value11.</param>
        /// <param name="result">The result.</param>
        /// <returns>True if the item was found; otherwise False.</returns>
        bool TryGetItem([CanBeNull] TIn1 value1, [CanBeNull] TIn2 value2, [CanBeNull] TIn3 value3, [CanBeNull] TIn4 value4, [CanBeNull] TIn5 value5, [CanBeNull] TIn6 value6, [CanBeNull] TIn7 value7, [CanBeNull] TIn8 value8, [CanBeNull] TIn9 value9, [CanBeNull] TIn10 value10, [CanBeNull] TIn11 value11, out TOut result);
    }

    #endregion
    #region IAssociatedItemProvider<TIn1,TIn2,TIn3,TIn4,TIn5,TIn6,TIn7,TIn8,TIn9,TIn10,TIn11,TIn12,TOut>

    /// <summary>
    /// Finds a item based on the inputs from a source.
    /// </summary>
    /// <typeparam name="TIn1">The type of the 1 st input.</typeparam>
    /// <typeparam name="TIn2">The type of the 2 nd input.</typeparam>
    /// <typeparam name="TIn3">The type of the 3 rd input.</typeparam>
    /// <typeparam name="TIn4">The type of the 4 th input.</typeparam>
    /// <typeparam name="TIn5">The type of the 5 th input.</typeparam>
    /// <typeparam name="TIn6">The type of the 6 th input.</typeparam>
    /// <typeparam name="TIn7">The type of the 7 th input.</typeparam>
    /// <typeparam name="TIn8">The type of the 8 th input.</typeparam>
    /// <typeparam name="TIn9">The type of the 9 th input.</typeparam>
    /// <typeparam name="TIn10">The type of the 10 th input.</typeparam>
    /// <typeparam name="TIn11">The type of the 11 th input.</typeparam>
    /// <typeparam name="TIn12">The type of the 12 th input.</typeparam>
    /// <typeparam name="TOut">The type of item returned.</typeparam>
    public interface IAssociatedItemProvider<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, in TIn6, in TIn7, in TIn8, in TIn9, in TIn10, in TIn11, in TIn12, TOut>
    {
        /// <summary>Tries to get the item.</summary>
        /// <param name="value1">The value1.</param>
        /// <param name="value2">The value2.</param>
        /// <param name="value3">The value3.</param>
        /// <param name="value4">The value4.</param>
        /// <param name="value5">The value5.</param>
        /// <param name="value6">The value6.</param>
        /// <param name="value7">The value7.</param>
        /// <param name="value8">The value8.</param>
        /// <param name="value9">The value9.</param>
        /// <param name="value10">The value10.</param>
        /// <param name="value11">The value11.</param>
        /// <param name="value12">The value12.</param>
        /// <param name="result">The result.</param>
        /// <returns>True if the item was found; otherwise False.</returns>
        bool TryGetItem([CanBeNull] TIn1 value1, [CanBeNull] TIn2 value2, [CanBeNull] TIn3 value3, [CanBeNull] TIn4 value4, [CanBeNull] TIn5 value5, [CanBeNull] TIn6 value6, [CanBeNull] TIn7 value7, [CanBeNull] TIn8 value8, [CanBeNull] TIn9 value9, [CanBeNull] TIn10 value10, [CanBeNull] TIn11 value11, [CanBeNull] TIn12 value12, out TOut result);
    }

    #endregion
    #region IAssociatedItemProvider<TIn1,TIn2,TIn3,TIn4,TIn5,TIn6,TIn7,TIn8,TIn9,TIn10,TIn11,TIn12,TIn13,TOut>

    /// <summary>
    /// Finds a item based on the inputs from a source.
    /// </summary>
    /// <typeparam name="TIn1">The type of the 1 st input.</typeparam>
    /// <typeparam name="TIn2">The type of the 2 nd input.</typeparam>
    /// <typeparam name="TIn3">The type of the 3 rd input.</typeparam>
    /// <typeparam name="TIn4">The type of the 4 th input.</typeparam>
    /// <typeparam name="TIn5">The type of the 5 th input.</typeparam>
    /// <typeparam name="TIn6">The type of the 6 th input.</typeparam>
    /// <typeparam name="TIn7">The type of the 7 th input.</typeparam>
    /// <typeparam name="TIn8">The type of the 8 th input.</typeparam>
    /// <typeparam name="TIn9">The type of the 9 th input.</typeparam>
    /// <typeparam name="TIn10">The type of the 10 th input.</typeparam>
    /// <typeparam name="TIn11">The type of the 11 th input.</typeparam>
    /// <typeparam name="TIn12">The type of the 12 th input.</typeparam>
    /// <typeparam name="TIn13">The type of the 13 th input.</typeparam>
    /// <typeparam name="TOut">The type of item returned.</typeparam>
    public interface IAssociatedItemProvider<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, in TIn6, in TIn7, in TIn8, in TIn9, in TIn10, in TIn11, in TIn12, in TIn13, TOut>
    {
        /// <summary>Tries to get the item.</summary>
        /// <param name="value1">The value1.</param>
        /// <param name="value2">The value2.</param>
        /// <param name="value3">The value3.</param>
        /// <param name="value4">The value4.</param>
        /// <param name="value5">The value5.</param>
        /// <param name="value6">The value6.</param>
        /// <param name="value7">The value7.</param>
        /// <param name="value8">The value8.</param>
        /// <param name="value9">The value9.</param>
        /// <param name="value10">The value10.</param>
        /// <param name="value11">The value11.</param>
        /// <param name="value12">The value12.</param>
        /// <param name="value13">The value13.</param>
        /// <param name="result">The result.</param>
        /// <returns>True if the item was found; otherwise False.</returns>
        bool TryGetItem([CanBeNull] TIn1 value1, [CanBeNull] TIn2 value2, [CanBeNull] TIn3 value3, [CanBeNull] TIn4 value4, [CanBeNull] TIn5 value5, [CanBeNull] TIn6 value6, [CanBeNull] TIn7 value7, [CanBeNull] TIn8 value8, [CanBeNull] TIn9 value9, [CanBeNull] TIn10 value10, [CanBeNull] TIn11 value11, [CanBeNull] TIn12 value12, [CanBeNull] TIn13 value13, out TOut result);
    }

    #endregion
    #region IAssociatedItemProvider<TIn1,TIn2,TIn3,TIn4,TIn5,TIn6,TIn7,TOut>

    /// <summary>
    /// Finds a item based on the inputs from a source.
    /// </summary>
    /// <typeparam name="TIn1">The type of the 1 st input.</typeparam>
    /// <typeparam name="TIn2">The type of the 2 nd input.</typeparam>
    /// <typeparam name="TIn3">The type of the 3 rd input.</typeparam>
    /// <typeparam name="TIn4">The type of the 4 th input.</typeparam>
    /// <typeparam name="TIn5">The type of the 5 th input.</typeparam>
    /// <typeparam name="TIn6">The type of the 6 th input.</typeparam>
    /// <typeparam name="TIn7">The type of the 7 th input.</typeparam>
    /// <typeparam name="TOut">The type of item returned.</typeparam>
    public interface IAssociatedItemProvider<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, in TIn6, in TIn7, TOut>
    {
        /// <summary>Tries to get the item.</summary>
        /// <param name="value1">The value1.</param>
        /// <param name="value2">The value2.</param>
        /// <param name="value3">The value3.</param>
        /// <param name="value4">The value4.</param>
        /// <param name="value5">The value5.</param>
        /// <param name="value6">The value6.</param>
        /// <param name="value7">The value7.</param>
        /// <param name="result">The result.</param>
        /// <returns>True if the item was found; otherwise False.</returns>
        bool TryGetItem([CanBeNull] TIn1 value1, [CanBeNull] TIn2 value2, [CanBeNull] TIn3 value3, [CanBeNull] TIn4 value4, [CanBeNull] TIn5 value5, [CanBeNull] TIn6 value6, [CanBeNull] TIn7 value7, out TOut result);
    }

    #endregion
    #region IAssociatedItemProvider<TIn1,TIn2,TIn3,TIn4,TIn5,TIn6,TIn7,TIn8,TOut>

    /// <summary>
    /// Finds a item based on the inputs from a source.
    /// </summary>
    /// <typeparam name="TIn1">The type of the 1 st input.</typeparam>
    /// <typeparam name="TIn2">The type of the 2 nd input.</typeparam>
    /// <typeparam name="TIn3">The type of the 3 rd input.</typeparam>
    /// <typeparam name="TIn4">The type of the 4 th input.</typeparam>
    /// <typeparam name="TIn5">The type of the 5 th input.</typeparam>
    /// <typeparam name="TIn6">The type of the 6 th input.</typeparam>
    /// <typeparam name="TIn7">The type of the 7 th input.</typeparam>
    /// <typeparam name="TIn8">The type of the 8 th input.</typeparam>
    /// <typeparam name="TOut">The type of item returned.</typeparam>
    public interface IAssociatedItemProvider<in TIn1, in TIn2, in TIn3, in TIn4, in TIn5, in TIn6, in TIn7, in TIn8, TOut>
    {
        /// <summary>Tries to get the item.</summary>
        /// <param name="value1">The value1.</param>
        /// <param name="value2">The value2.</param>
        /// <param name="value3">The value3.</param>
        /// <param name="value4">The value4.</param>
        /// <param name="value5">The value5.</param>
        /// <param name="value6">The value6.</param>
        /// <param name="value7">The value7.</param>
        /// <param name="value8">The value8.</param>
        /// <param name="result">The result.</param>
        /// <returns>True if the item was found; otherwise False.</returns>
        bool TryGetItem([CanBeNull] TIn1 value1, [CanBeNull] TIn2 value2, [CanBeNull] TIn3 value3, [CanBeNull] TIn4 value4, [CanBeNull] TIn5 value5, [CanBeNull] TIn6 value6, [CanBeNull] TIn7 value7, [CanBeNull] TIn8 value8, out TOut result);
    }

    #endregion
}
#pragma warning restore 1591
