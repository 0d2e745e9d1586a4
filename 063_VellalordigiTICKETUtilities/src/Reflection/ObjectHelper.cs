/*
 * Dispatches an object to the first of up to four typed actions whose type the object can be cast
 * to, working like a switch on the object's type. Each public Invoke overload first rejects a null
 * source. It then tries the actions in argument order through TryInvoke and stops at the first
 * match, because || short-circuits. If no action matches, it throws NotSupportedException with the
 * object's type name in the message.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Vellalor.digiTICKET.Utilities.Reflection {
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")] 
    public static class ObjectHelper {

        /// <summary>
        /// Runs the action only when the as-cast succeeds and returns whether it did. A source of
        /// an unrelated type is not an error at this level; the public overloads decide that.
        /// </summary>
        private static bool TryInvoke<TTarget1> (object source, Action<TTarget1> invokeTarget1) where TTarget1 : class {
            TTarget1 target;
            if ((target = source as TTarget1) != null) {
                invokeTarget1(target);
            }
            return target != null;
        }

        public static void Invoke<TTarget1> (object source, Action<TTarget1> invokeTarget1) where TTarget1 : class {
            if (source == null) {
                throw new ArgumentNullException("source");
            }
            if (!TryInvoke(source, invokeTarget1)) {
                throw new NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "objet type '{0}' is not supported", source.GetType().FriendlyName()));
            }
        }
        public static void Invoke<TTarget1, TTarget2>(object source, Action<TTarget1> invokeTarget1, Action<TTarget2> invokeTarget2)
            where TTarget1 : class
            where TTarget2 : class {
            if (source == null) {
                throw new ArgumentNullException("source");
            }
            // Order matters when the source fits more than one target. For example, with TTarget1
            // = Stream and TTarget2 = MemoryStream, a MemoryStream passes the first cast, so only
            // invokeTarget1 runs.
            if (!(TryInvoke(source, invokeTarget1) || TryInvoke(source, invokeTarget2))) {
                throw new NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "objet type '{0}' is not supported", source.GetType().FriendlyName()));
            }
        }
        public static void Invoke<TTarget1, TTarget2, TTarget3>(object source, Action<TTarget1> invokeTarget1, Action<TTarget2> invokeTarget2, Action<TTarget3> invokeTarget3)
            where TTarget1 : class
            where TTarget2 : class
            where TTarget3 : class {
            if (source == null) {
                throw new ArgumentNullException("source");
            }
            if (!(TryInvoke(source, invokeTarget1) || TryInvoke(source, invokeTarget2) || TryInvoke(source, invokeTarget3))) {
                throw new NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "objet type '{0}' is not supported", source.GetType().FriendlyName()));
            }
        }
        public static void Invoke<TTarget1, TTarget2, TTarget3, TTarget4>(object source, Action<TTarget1> invokeTarget1, Action<TTarget2> invokeTarget2, Action<TTarget3> invokeTarget3, Action<TTarget4> invokeTarget4) where TTarget1 : class where TTarget2 : class where TTarget3 : class where TTarget4 : class {
            if (source == null) {
                throw new ArgumentNullException("source");
            }
            if (!(TryInvoke(source, invokeTarget1) || TryInvoke(source, invokeTarget2) || TryInvoke(source, invokeTarget3) || TryInvoke(source, invokeTarget4))) {
                throw new NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "objet type '{0}' is not supported", source.GetType().FriendlyName()));
            }
        }
    }
}
