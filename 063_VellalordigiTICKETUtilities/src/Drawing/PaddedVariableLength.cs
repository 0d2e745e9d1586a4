namespace Vellalor.digiTICKET.Utilities.Drawing {
    #region Using Directives


    using System;
    using System.ComponentModel;
    using System.Linq;

    #endregion

    #region Type Converter

    /// <summary>
    /// Represents a variable value/length with padding attached to its value.
    /// </summary>
    /// <seealso cref="VariableLength"/>
    /// <seealso cref="PaddedVariableLengthTypeConverter"/>
    [TypeConverter(typeof(PaddedVariableLengthTypeConverter))]
    public class PaddedVariableLength : VariableLength
    {
        #region Private Constant Fields

        private const float DEFAULT_PADDING = 0f;

        #endregion

        #region Private Fields

        private float valuePadding;

        #endregion

        #region Public Instance Properties

        /// <summary>
        /// Gets or sets the padding attached to the value.
        /// </summary>
        /// <value>
        /// The value/length of padding attached to the <see cref="VariableLength.Value">Value</see>; 
        /// the default is <c>0</c>.
        /// </value>
        public float Padding {
            get {
                return this.valuePadding;
            }
            set {
                this.valuePadding = value;
            }
        }

        #endregion

        #region Public Constructors

        /// <seealso cref="VariableLength.Type"/>
        /// <seealso cref="VariableLength.Value"/>
        public PaddedVariableLength()
            : this(VariableLengthType.Stretch, int.MaxValue, 0f)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PaddedVariableLength"/> class with the specified 
        /// <paramref name="type"/> and the <see cref="VariableLength.Value">Value</see> to 
        /// <c>0</c>.
        /// </summary>
        /// <param name="type">
        /// One of the <see cref="VariableLengthType"/> values that specifies the type of 
        /// this value/length.
        /// </param>
        public PaddedVariableLength(VariableLengthType type)
            : this(type, 0f, 0f)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PaddedVariableLength"/> class with the specified 
        /// <paramref name="type"/> and <paramref name="value"/>.
        /// </summary>
        /// <param name="type">
        /// One of the <see cref="VariableLengthType"/> values that specifies the type of this value/length.
        /// </param>
        /// <param name="value">
        /// The value/length of this instance; it depends on the <paramref name="type"/> being a
        /// width in pixels, or width in % of a container.
        /// </param>
        /// <remarks>
        /// The <paramref name="value"/> is ignored, if the specified <paramref name="type"/> to construct this 
        /// value was <see cref="VariableLengthType.Stretch"/>.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// The <see cref="VariableLengthType.Value">value</see> of the specified <paramref name="type"/> was 
        /// greater than <see cref="VariableLength.MaxValue"/>.
        /// </exception>
        public PaddedVariableLength(VariableLengthType type, float value)
            : this(type, value, 0f)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PaddedVariableLength"/> class with the specified 
        /// <paramref name="type"/>, <paramref name="value"/> and <paramref name="padding"/>.
        /// </summary>
        /// <param name="type">
        /// One of the <see cref="VariableLengthType"/> values that specifies the type of this value/length.
        /// </param>
        /// <param name="value">
        /// The value/length of this instance; it depends on the <paramref name="type"/> being a
        /// width in pixels, or width in % of a container.
        /// </param>
        /// <param name="padding">
        /// The padding to attach to the <see cref="VariableLength.Value">Value</see>.
        /// </param>
        /// <remarks>
        /// The <paramref name="value"/> is ignored, if the specified <paramref name="type"/> to construct this 
        /// value was <see cref="VariableLengthType.Stretch"/>.
        /// </remarks>
        /// <exception cref="ArgumentOutOfRangeException">
        /// The <see cref="VariableLengthType.Value">value</see> of the specified <paramref name="type"/> was 
        /// greater than <see cref="VariableLength.MaxValue"/>.
        /// </exception>
        public PaddedVariableLength(VariableLengthType type, float value, float padding)
            : base(type, value)
        {
            // The padding is stored exactly as given. No range check is applied, so negative or
            // NaN values are kept as they are.
            this.Padding = padding;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PaddedVariableLength"/> class based on the specified 
        /// <paramref name="value" />.
        /// </summary>
        /// <param name="value">
        /// The <see cref="VariableLength"/> to copy the type and <see cref="VariableLength.Value">value</see> from.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// The specified <paramref name="value"/> was <see langword="null"/>.
        /// </exception>
        public PaddedVariableLength(VariableLength value)
            : this(GetVariableLengthType(value), GetVariableLengthValue(value), 0f)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PaddedVariableLength"/> class 
        /// based on the specified <paramref name="value" />, and attaches the specified 
        /// <paramref name="padding"/> to <see cref="VariableLength.Value">value</see>.
        /// </summary>
        /// <param name="value">
        /// The <see cref="VariableLength"/> to copy the type and <see cref="VariableLength.Value">value</see> from.
        /// </param>
        /// <param name="padding">
        /// The padding to attach to the <see cref="VariableLength.Value">Value</see>.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// The specified <paramref name="value"/> was <see langword="null"/>.
        /// </exception>
        public PaddedVariableLength(VariableLength value, float padding)
            : this(GetVariableLengthType(value), GetVariableLengthValue(value), padding)
        {
        }

        #endregion

        /// <summary>
        /// Converts the value of this instance to its equivalent string representation.
        /// </summary>
        /// <returns>String representation of this instance.</returns>
        public override String ToString()
        {
            // Falls back to the base text when the converter returns null for this instance.
            return PaddedVariableLengthTypeConverter.Default.ConvertToString(this) ?? base.ToString();
        }

        #region Equality Type Members

        /// <inheritdoc />
        public override bool Equals(Object obj)
        {
            // Equality through object, collections or the == operator is decided by the typed
            // overload below, so the base length and the padding both take part.
            return this.Equals(obj as PaddedVariableLength);
        }

        /// <inheritdoc />
        public bool Equals(PaddedVariableLength other)
        {
            // A null argument is never equal, which keeps the member access on other below from
            // throwing.
            if (ReferenceEquals(null, other))
                return false;

            // Same instance short-cut; it also makes an instance with NaN padding equal to itself.
            if (ReferenceEquals(this, other))
                return true;

            // float.Equals treats NaN as equal to NaN, unlike the == operator, so two NaN paddings
            // compare equal here.
            return base.Equals(other) && other.Padding.Equals(this.Padding);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked {
                // unchecked lets the multiplication wrap on overflow instead of throwing in a
                // checked build. The odd multiplier spreads the base hash before it is combined
                // with the padding hash by XOR.
                return (base.GetHashCode() * 397) ^ this.Padding.GetHashCode();
            }
        }

        #region Private Static Methods

        /// <summary>
        /// Constructor chaining allows only expressions before the base constructor runs, so the
        /// null check on the source length has to happen inside these argument helpers. Without
        /// them, a null argument would fail with a NullReferenceException rather than an
        /// ArgumentNullException naming "value".
        /// </summary>
        private static VariableLengthType GetVariableLengthType(VariableLength value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            return value.Type;
        }

        /// <summary>
        /// This is the same guard as the type helper. Arguments are evaluated left to right, so a
        /// null source is always reported by the type helper first.
        /// </summary>
        private static float GetVariableLengthValue(VariableLength value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            return value.Value;
        }

        #endregion

        #region Public Static Operators

        public static bool operator ==(PaddedVariableLength value1, PaddedVariableLength value2)
        {
            // Object.Equals returns true when both operands are null and false when only one is.
            // Otherwise it calls the virtual Equals(object) of value1, so the result follows
            // whatever that override decides.
            return Object.Equals(value1, value2);
        }

        public static bool operator !=(PaddedVariableLength value1, PaddedVariableLength value2)
        {
            // Defined through == so that the two operators can never disagree.
            return !(value1 == value2);
        }

        #endregion

        #endregion
    }

    #endregion
}
