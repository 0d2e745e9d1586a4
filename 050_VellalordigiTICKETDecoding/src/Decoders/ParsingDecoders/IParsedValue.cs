namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders
{
    /// <summary>
    /// <para>
    /// An interface for parsed values.
    /// </para>
    /// </summary>
    public interface IParsedValue
        : IElementMap
    {
        #region set methods

        /// <summary>
        /// <para>
        /// Sets the value of this instance.
        /// </para>
        /// </summary>
        /// <param name="value">
        /// A <see cref="string" />.
        /// </param>
        void SetValue(string value);

        /// <summary>
        /// <para>
        /// Sets the value of this instance.
        /// </para>
        /// </summary>
        /// <param name="value">
        /// An <see cref="int" />.
        /// </param>
        void SetValue(int value);

        /// <summary>
        /// <para>
        /// Sets the value of this instance.
        /// </para>
        /// </summary>
        /// <param name="value">
        /// An array of bytes representing the encoded value.
        /// </param>
        void SetValue(byte[] value);

        #endregion // set methods

        #region try get methods

        /// <summary>
        /// <para>
        /// Tries to convert the underlying value to an equivalent <see cref="System.DateTime" />
        /// using the specified date time format.
        /// If the underlying value is <see langword="null" /> or cannot be converted,
        /// <see langword="false" /> is returned, otherwise <see langword="true" />.
        /// </para>
        /// </summary>
        /// <remarks>
        /// If <paramref name="format" /> is <see langword="null" />,
        /// the default format (via <see cref="System.DateTime.Parse(string)" />) is used.
        /// </remarks>
        /// <param name="format">
        /// The format of the value.
        /// </param>
        /// <param name="result">
        /// When this method returns, contains the equivalent <see cref="System.DateTime" />,
        /// if the conversion succeeded, or <see langword="false" /> if the conversion failed.
        /// Conversion fails if value is <see langword="null" />.
        /// The out parameter is passed uninitialized.
        /// </param>
        /// <returns>
        /// <see langword="true" /> if value was converted successfully;
        /// otherwise, <see langword="false" />.
        /// </returns>
        bool TryGetValue(string format, out System.DateTime result);

        /// <summary>
        /// <para>
        /// Tries to convert the underlying value to an equivalent <see cref="System.DateTime" />
        /// using the default format (<see cref="System.DateTime.Parse(string)" />).
        /// If the underlying value is <see langword="null" /> or cannot be converted,
        /// <see langword="false" /> is returned, otherwise <see langword="true" />.
        /// </para>
        /// </summary>
        /// <param name="result">
        /// When this method returns, contains the equivalent <see cref="System.DateTime" />,
        /// if the conversion succeeded, or <see langword="false" /> if the conversion failed.
        /// Conversion fails if value is <see langword="null" />.
        /// The out parameter is passed uninitialized.
        /// </param>
        /// <returns>
        /// <see langword="true" /> if value was converted successfully;
        /// otherwise, <see langword="false" />.
        /// </returns>
        bool TryGetValue(out System.DateTime result);

        /// <summary>
        /// <para>
        /// Tries to convert the specified value to an equivalent 32-bit signed integer value.
        /// </para>
        /// </summary>
        /// <param name="result">
        /// <para>
        /// A 32-bit signed integer that represents the converted value,
        /// or <see langword="0" /> if the conversion fails.
        /// </para>
        /// <para>
        /// The conversion fails if the value is <see langword="null" />,
        /// or does not represent a 32-bit signed integer.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// <see langword="true" /> if value converted successfully, otherwise <see langword="false" />.
        /// </para>
        /// </returns>
        bool TryGetValue(out int result);

        /// <summary>
        /// <para>
        /// Tries to interpet the value as a string.
        /// </para>
        /// </summary>
        /// <param name="result">
        /// As string representing the value, or <see langword=" null " /> on failure.
        /// </param>
        /// <returns>
        /// <para>
        /// <see langword="true " /> if the value could be decoded, otherwise <see langword="false" />.
        /// </para>
        /// </returns>
        bool TryGetValue(out string result);

        #endregion // try get methods
    }
}
