/*
 * Converts an object to a requested type for the Metro theme code, with both a generic and a
 * Type-based entry point. Each entry point tries three cases in order: a null value, a value that
 * is already an instance of the target type, and then the special conversions. The special
 * conversions turn a System.Drawing.Color into a BorderColors and a BorderColors back into a
 * Color. The Type-based path can also build a BorderColors from an array of four BorderColors.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Themes.Internal {
    using System;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Controls.Metro.Controls;

    internal static class MetroTypeHelper {
        /// <summary>
        /// The generic special case handles only Color and BorderColors. It has no array case,
        /// unlike the Type-based overload below.
        /// </summary>
        private static Boolean TryCastSpecialCase<T>(Object value, out T result) {
            Boolean success = false;

            result = default(T);

            if (value != null) {
                if (value is System.Drawing.Color) {
                    if (typeof(T) == typeof(BorderColors)) {
                        // The value is cast through Object because T is only known at run time. A
                        // direct cast from BorderColors to T would not compile.
                        result = (T)(Object)new BorderColors((System.Drawing.Color)value);
                        success = true;
                    }
                } else if (value is BorderColors) {
                    var status = (BorderColors)value;

                    // A BorderColors whose All equals Color.Empty is not converted, so the call
                    // fails and result stays default(T).
                    if (typeof(T) == typeof(System.Drawing.Color) && status.All != System.Drawing.Color.Empty) {
                        result = (T)(Object)status.All;
                        success = true;
                    }
                }
            }

            return success;
        }
        private static Boolean TryCastSpecialCase(Object value, System.Type toType, out Object result) {
            Boolean success = false;

            result = null;

            if (value != null && toType != null) {
                if (value is System.Drawing.Color) {
                    if (toType == typeof(BorderColors)) {
                        result = new BorderColors((System.Drawing.Color)value);
                        success = true;
                    }
                } else if (value is BorderColors) {
                    var status = (BorderColors)value;

                    if (toType == typeof(System.Drawing.Color) && status.All != System.Drawing.Color.Empty) {
                        result = status.All;
                        success = true;
                    }
                } else if (value is Object[] array) {
                    // The array must have exactly four elements, and each must be a BorderColors.
                    // For example, a three-element array, or one holding a Color, fails. Each
                    // element's All value is passed to the four-argument constructor in array
                    // order.
                    if (toType == typeof(BorderColors) && array.Length == 4 && array[0] is BorderColors && array[1] is BorderColors && array[2] is BorderColors && array[3] is BorderColors) {
                        result = new BorderColors(((BorderColors)array[0]).All, ((BorderColors)array[1]).All, ((BorderColors)array[2]).All, ((BorderColors)array[3]).All);
                        success = true;
                    }
                }
            }

            return success;
        }

        public static Boolean TryCastValue<T>(Object value, out T result) {
            Boolean success = false;
            Type toType = typeof(T);

            result = default(T);

            if (value == null) {
                if (toType.CanBeNull()) {
                    result = (T)(Object)null;
                    success = true;
                }
            } else {
                if (toType.IsInstanceOfType(value)) {
                    result = (T)value;
                    success = true;
                } else {
                    // Example: for value Color.Red with T = BorderColors, the instance check
                    // fails, and the special case returns new BorderColors(Color.Red).
                    if (TryCastSpecialCase(value, out result)) {
                        success = true;
                    }
                }
            }

            return success;
        }
        public static Boolean TryCastValue(Object value, Type toType, out Object result) {
            Boolean success = false;

            // Starting with result = value means a value that already fits is returned unchanged.
            // However, TryCastSpecialCase sets result to null first. So a value that fits no case,
            // such as a string converted to BorderColors, comes back as null with false.
            result = value;

            if (value == null) {
                success = toType.CanBeNull();
            } else {
                if (toType.IsInstanceOfType(value)) {
                    success = true;
                } else if (TryCastSpecialCase(value, toType, out result)) {
                    success = true;
                }
            }

            return success;
        }
    }
}
