namespace Vellalor.digiTICKET.Utilities.Events
{
    /// <summary>
    /// Provides information about a change in a property value.
    /// </summary>
    public class ValueChangedEventArgs<T> : ValueChangedEventArgs
    {
        /// <summary>
        /// Gets the new value of the changed item.
        /// </summary>
        public new T Value
        {
            // The base class stores the value as an object. The constructor below always passes a
            // T, so this cast or unbox matches.
            get { return (T)base.Value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValueChangedEventArgs{T}"/> class with the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        public ValueChangedEventArgs(T value) : base(value) { }
    }
}
