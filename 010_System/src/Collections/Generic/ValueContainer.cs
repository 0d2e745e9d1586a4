/*
 * Stores a value directly, together with a flag telling whether a value was ever given. Setting
 * Value marks it present, even when the value is null or default, while the shared Empty instance
 * starts with no value.
 */
namespace System.Collections.Generic
{
    internal class ValueContainer<TValue> : ValueContainerBase<TValue>
    {
        #region Fields

        private bool _HasValue;
        private TValue _Value;

        #endregion


        #region Properties

        public override bool HasValue
        {
            get
            {
                return _HasValue;
            }
        }

        public override TValue Value
        {
            get
            {
                return _Value;
            }

            set
            {
                _Value = value;
                _HasValue = true;
            }
        }

        #endregion


        #region Construction

        public ValueContainer( TValue value )
        {
            _Value = value;
            _HasValue = true;
        }

        private ValueContainer()
        {
            _HasValue = false;
        }

        #endregion


        #region Factory

        public static ValueContainer<TValue> Empty
        {
            get
            {
                return _Empty;
            }
        }

        /// <summary>
        /// One instance is shared per TValue. Because the Value setter is public, an assignment
        /// through Empty is seen by every holder of it.
        /// </summary>
        private static ValueContainer<TValue> _Empty = new ValueContainer<TValue>();

        #endregion
    }
}
