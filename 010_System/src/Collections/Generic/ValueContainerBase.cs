/*
 * Abstract holder pairing a value with a flag saying whether that value exists.
 */
namespace System.Collections.Generic
{
    internal abstract class ValueContainerBase<TValue>
    {
        #region Properties

        public abstract bool HasValue { get; }

        public abstract TValue Value { get; set; }

        #endregion
    }
}
