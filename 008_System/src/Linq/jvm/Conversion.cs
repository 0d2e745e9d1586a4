using System;
using System.Linq;

namespace System.Linq.jvm
{
    class Conversion
    {
        /// <summary>
        /// Casts a boxed primitive to the type given by to, unchecked. The casts below go through
        /// dynamic, so the value is unboxed as its own (source) type before it is converted.
        /// </summary>
        public static object ConvertPrimitiveUnChecked(Type from, Type to, object value)
        {
            TypeCode fromTypeCode = Type.GetTypeCode(from);
            TypeCode toTypeCode = Type.GetTypeCode(to);

            #region ↑
            // For these sources the value is unboxed as its source type and then converted to char,
            // so the boxed object must be of the source type here.
            if (fromTypeCode == TypeCode.SByte && toTypeCode == TypeCode.Char ||
                fromTypeCode == TypeCode.Int16 && toTypeCode == TypeCode.Char ||
                fromTypeCode == TypeCode.Int64 && toTypeCode == TypeCode.Char ||
                fromTypeCode == TypeCode.Single && toTypeCode == TypeCode.Char ||
                fromTypeCode == TypeCode.Double && toTypeCode == TypeCode.Char)
                return unchecked(fromTypeCode == TypeCode.SByte ? (char)(SByte)value :
                                 fromTypeCode == TypeCode.Int16 ? (char)(Int16)value :
                                 fromTypeCode == TypeCode.Int64 ? (char)(Int64)value :
                                 fromTypeCode == TypeCode.Single ? (char)(Single)value :
                                 (char)(Double)value);
            #endregion
            #region ↓
            // A Decimal source bound for char is unboxed as Decimal, so the boxed object must be a
            // Decimal.
            if (fromTypeCode == TypeCode.Decimal && toTypeCode == TypeCode.Char)
                return (char)(Decimal)value;
            #endregion
            #region ±
            switch (toTypeCode)
            {
                case TypeCode.Char:
                    return (char)(dynamic)value;

                case TypeCode.SByte:
                    return (SByte)(dynamic)value;

                case TypeCode.Byte:
                    return (Byte)(dynamic)value;

                case TypeCode.Int16:
                    return (Int16)(dynamic)value;

                case TypeCode.UInt16:
                    return (UInt16)(dynamic)value;

                case TypeCode.Int32:
                    return (Int32)(dynamic)value;

                case TypeCode.UInt32:
                    return (UInt32)(dynamic)value;

                case TypeCode.Int64:
                    return (Int64)(dynamic)value;

                case TypeCode.UInt64:
                    return (UInt64)(dynamic)value;

                case TypeCode.Single:
                    return (Single)(dynamic)value;

                case TypeCode.Double:
                    return (Double)(dynamic)value;

                case TypeCode.Decimal:
                    return (Decimal)(dynamic)value;
            }
            // Targets that are not numeric or char, such as Boolean, String or Object, give null.
            return null;
            #endregion
        }

    }
}
