/*
 * Parses and holds the numeric options that follow a command name, each written as a number
 * followed by a letter name. The static TryParse reads one number-name pair from a stream. The
 * owning command looks up the name and calls TrySetValue, which takes the number only if the
 * subclass's TryParse accepts it and otherwise leaves Value unchanged. The generic subclass checks
 * and converts the number through two delegates and exposes Value under its own type. The boolean
 * subclass accepts only 0 or 1.
 */
using System.IO;
using System.Text;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;


namespace Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.Commands
{
    internal abstract class HoneywellCommandModifier
    {
        [NotNull]
        protected object DefaultValue { get; private set; }

        [NotNull]
        public object Value { get; private set; }

        protected HoneywellCommandModifier([NotNull] object defaultValue)
        {
            DefaultValue = defaultValue;
            Value = defaultValue;
        }

        /// <summary>
        /// Value starts as the default and changes only when the number passes the subclass's
        /// check, so a rejected number keeps whatever value was set before.
        /// </summary>
        public bool TrySetValue(int rawValue)
        {
            var result = false;

            object toValue;
            if (TryParse(rawValue, out toValue))
            {
                Value = toValue;
                result = true;
            }

            return result;
        }

        protected abstract bool TryParse(int rawValue, out object result);

        /// <summary>
        /// A leading 0x2D is allowed only as the first character, which lets the value carry a sign
        /// for int.TryParse.
        /// </summary>
        public static bool IsValidFirstValueByte(int value)
        {
            return IsValidValueByte(value) || value == 0x2D;
        }

        public static bool IsValidNameByte(int value)
        {
            return (value >= 97 && value <= 122)
                   || (value >= 65 && value <= 90)
                   || (value == 0x25);
        }

        public static bool IsValidValueByte(int value)
        {
            return value >= 0x30 && value <= 0x39;
        }

        /// <summary>
        /// Reads digits, then name bytes, stepping back one byte after each run so the byte that
        /// ended it is left for the next reader. For "640A480B" it returns 640 and "A" and leaves
        /// the stream before "480B". If no number parses, as with a lone sign, the stream is
        /// rewound to where it started. If a number parses but no name byte follows, the method
        /// still succeeds, with an empty name.
        /// </summary>
        public static bool TryParse(Stream value, out string modName, out int modValue)
        {
            modName = null;
            modValue = 0;
            if (value != null)
            {
                var initialPosition = value.Position;

                int @byte;
                var builder = new StringBuilder();
                while (((@byte = value.ReadByte()) > -1
                        && IsValidValueByte(@byte))
                        || (builder.Length == 0 && IsValidFirstValueByte(@byte))
                        )
                {
                    builder.Append((char) @byte);
                }

                if (@byte > -1)
                    value.Seek(-1, SeekOrigin.Current);

                if (builder.Length > 0 && int.TryParse(builder.ToString(), out modValue))
                {
                    builder.Length = 0;
                    while ((@byte = value.ReadByte()) > -1
                            && IsValidNameByte(@byte)
                            )
                        builder.Append((char) @byte);

                    if (@byte > -1)
                        value.Seek(-1, SeekOrigin.Current);

                    modName = builder.ToString();
                }

                if (modName == null)
                    value.Seek(initialPosition, SeekOrigin.Begin);
            }

            return modName != null;
        }
    }

    internal class HoneywellCommandModifier<T> : HoneywellCommandModifier
    {
        private readonly System.Func<int, bool> _IsValidDelegate;
        private readonly System.Func<int, T> _ToValueDelegate;

        [NotNull]
        protected new T DefaultValue
        {
            get { return (T)base.DefaultValue; }
        }

        [NotNull]
        public new T Value
        {
            get { return (T)base.Value; }
        }

        public HoneywellCommandModifier([NotNull] T defaultValue,
            [NotNull] System.Func<int, bool> isValidDelegate,
            [NotNull] System.Func<int, T> toValueDelegate)
            : base(defaultValue)
        {
            if (isValidDelegate == null) throw new System.ArgumentNullException("isValidDelegate");
            if (toValueDelegate == null) throw new System.ArgumentNullException("toValueDelegate");

            _IsValidDelegate = isValidDelegate;
            _ToValueDelegate = toValueDelegate;
        }

        /// <summary>
        /// Sealed so the object-typed path always goes through the delegates; a rejected number
        /// yields false and a null result.
        /// </summary>
        protected sealed override bool TryParse(int rawValue, out object result)
        {
            T toValue;
            if (TryParse(rawValue, out toValue))
            {
                result = toValue;
                return true;
            }

            result = null;
            return false;
        }

        protected bool TryParse(int rawValue, out T result)
        {
            if (_IsValidDelegate(rawValue))
            {
                result = _ToValueDelegate(rawValue);
                return true;
            }

            result = default(T);
            return false;
        }
    }

    internal class HoneywellBooleanCommandModifier : HoneywellCommandModifier<bool>
    {
        public HoneywellBooleanCommandModifier()
            : this(false)
        { }

        /// <summary>
        /// Only 0 and 1 pass the check, and only 1 becomes true; any other number is rejected and
        /// the value stays as it was.
        /// </summary>
        public HoneywellBooleanCommandModifier(bool defaultValue)
            : base(defaultValue,
                x => x == 0 || x == 1,
                x => x == 1)
        { }
    }
}
