namespace Vellalor.digiTICKET.Exporting.ConnectionsBase.EndPoints
{
    /// <summary>
    /// Base class for endpoints that handle sending of two object instances.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first object being sent.</typeparam>
    /// <typeparam name="TIn2">The type of the second object being sent.</typeparam>
    public abstract class EndPoint<TIn1, TIn2> : EndPoint, IEndPoint<TIn1, TIn2>
    {
        /// <summary>
        /// Transmits two object instances of type <seealso cref="TIn1"/> and <seealso cref="TIn2"/>.
        /// </summary>
        /// <param name="value1">The first object instance to transmit.</param>
        /// <param name="value2">The second object instance to transmit.</param>
        public abstract void Send(TIn1 value1, TIn2 value2);

        /// <summary>
        /// Handles the <see cref="Send(TIn1,TIn2)"/> method using an object array.
        /// </summary>
        /// <param name="value">An object array containing two instances of
        /// type <seealso cref="TIn1"/> and <seealso cref="TIn2"/>.</param>
        public override void Send(object value)
        {
            // The value must be an object array; any other type throws InvalidCastException here,
            // and null passes the cast but fails on indexing.
            var values = (object[])value;
            // Elements are cast in order, so index 0 must be a TIn1 and index 1 a TIn2; fewer than
            // two elements throws IndexOutOfRangeException, and extra elements are ignored.
            Send((TIn1)values[0], (TIn2)values[1]);
        }
    }

    /// <summary>
    /// Base class for endpoints that handle sending of three object instances.
    /// </summary>
    /// <typeparam name="TIn1">The type of the first object being sent.</typeparam>
    /// <typeparam name="TIn2">The type of the second object being sent.</typeparam>
    /// <typeparam name="TIn3">The type of the third object being sent.</typeparam>
    public abstract class EndPoint<TIn1, TIn2, TIn3> : EndPoint, IEndPoint<TIn1, TIn2, TIn3>
    {
        /// <summary>
        /// Transmits three object instances of type <seealso cref="TIn1"/>, <seealso cref="TIn2"/> and <seealso cref="TIn3"/>.
        /// </summary>
        /// <param name="value1">The first object instance to transmit.</param>
        /// <param name="value2">The second object instance to transmit.</param>
        /// <param name="value3">The third object instance to transmit.</param>
        public abstract void Send(TIn1 value1, TIn2 value2, TIn3 value3);

        /// <summary>
        /// Handles the <see cref="Send(TIn1,TIn2,TIn3)"/> method using an object array.
        /// </summary>
        /// <param name="value">An object array containing three instances of
        /// type <seealso cref="TIn1"/>, <seealso cref="TIn2"/> and <seealso cref="TIn3"/>.</param>
        public override void Send(object value)
        {
            // The same rule as the two-value form applies: a non-array value throws, and a null
            // value fails when indexed.
            var values = (object[])value;
            // Order matters: index 0 maps to TIn1, 1 to TIn2, 2 to TIn3; an array shorter than
            // three throws, and longer arrays are silently truncated.
            Send((TIn1)values[0], (TIn2)values[1], (TIn3)values[2]);
        }
    }
}
