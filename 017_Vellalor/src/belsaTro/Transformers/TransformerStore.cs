/*
 * Finds transformer implementations through ExtensibleStore and runs them, optionally narrowed to
 * those whose INamed name equals a given string. Every public member goes through GetItems, which
 * builds a fresh store for the exact interface type requested and, in the named form, filters the
 * sequence with HasName. GetTransformers returns the sequences themselves. Transform picks one
 * item with TryGetFirst and either throws InvalidOperationException or forwards the arguments to
 * it. TryTransform does the same lookup but puts the exception in an out parameter instead of
 * throwing. Overloads run from the untyped interface through one to eight typed inputs, and the
 * class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using Vellalor.belsaTro.Utilities;
using Vellalor.belsaTro.Utilities.Extensibility;
using Vellalor.belsaTro.Utilities.Extensibility.Stores;
using System.Linq;

namespace Vellalor.belsaTro.Transformers
{
    /// <summary>
    /// Every member is static and there are no fields, so which transformers exist depends only on
    /// what ExtensibleStore&lt;T&gt; yields for the interface type asked for.
    /// </summary>
    public static class TransformerStore {

        /// <summary>
        /// Central lookup behind every other member; T is the closed interface type built by the
        /// calling overload, such as ITransformer&lt;string, int&gt;, and matching items to it is
        /// left to the store.
        /// </summary>
        internal static IEnumerable<T> GetItems<T>()
        {
            // A new store is constructed on each call, so no lookup result is kept or reused by
            // this class between calls.
            return new ExtensibleStore<T>().GetItems();
        }

        /// <summary>
        /// Named form of the lookup; Where is deferred, so HasName runs only when the sequence is
        /// enumerated, and runs again on every further enumeration.
        /// </summary>
        internal static IEnumerable<T> GetItems<T>(string name)
        {
            // Order from the store is kept; several transformers sharing one name all pass the
            // filter, and the Transform callers act on whichever one TryGetFirst hands back.
            return GetItems<T>().Where(x => HasName(x, name));
        }

        /// <summary>
        /// Untyped object-to-object transformers, unfiltered; the sequence is whatever the store
        /// returns for ITransformer.
        /// </summary>
        public static IEnumerable<ITransformer> GetTransformers() { return GetItems<ITransformer>(); }
        /// <summary>
        /// The typed overloads from here down differ only in the closed interface passed to
        /// GetItems, so GetTransformers&lt;string, int&gt;() asks the store for
        /// ITransformer&lt;string, int&gt; specifically.
        /// </summary>
        public static IEnumerable<ITransformer<TIn, TOut>> GetTransformers<TIn, TOut>() { return GetItems<ITransformer<TIn, TOut>>(); }
        public static IEnumerable<ITransformer<TIn1, TIn2, TOut>> GetTransformers<TIn1, TIn2, TOut>() { return GetItems<ITransformer<TIn1, TIn2, TOut>>(); }
        public static IEnumerable<ITransformer<TIn1, TIn2, TIn3, TOut>> GetTransformers<TIn1, TIn2, TIn3, TOut>() { return GetItems<ITransformer<TIn1, TIn2, TIn3, TOut>>(); }
        public static IEnumerable<ITransformer<TIn1, TIn2, TIn3, TIn4, TOut>> GetTransformers<TIn1, TIn2, TIn3, TIn4, TOut>() { return GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TOut>>(); }
        public static IEnumerable<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>> GetTransformers<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>() { return GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>>(); }
        public static IEnumerable<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>> GetTransformers<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>() { return GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>>(); }
        public static IEnumerable<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>> GetTransformers<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>() { return GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>>(); }
        /// <summary>
        /// Eight typed inputs is the highest arity offered here; there is no entry point for a
        /// transformer taking more.
        /// </summary>
        public static IEnumerable<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>> GetTransformers<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>() { return GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>>(); }

        /// <summary>
        /// An empty result means either no transformer of this interface was found or none of them
        /// implements INamed with exactly this name.
        /// </summary>
        public static IEnumerable<ITransformer> GetTransformers(string name) { return GetItems<ITransformer>(name); }
        /// <summary>
        /// The typed lookup runs first and the name filter is applied on top of it, so both the
        /// interface type and the name must match.
        /// </summary>
        public static IEnumerable<ITransformer<TIn, TOut>> GetTransformers<TIn, TOut>(string name) { return GetItems<ITransformer<TIn, TOut>>(name); }
        public static IEnumerable<ITransformer<TIn1, TIn2, TOut>> GetTransformers<TIn1, TIn2, TOut>(string name) { return GetItems<ITransformer<TIn1, TIn2, TOut>>(name); }
        public static IEnumerable<ITransformer<TIn1, TIn2, TIn3, TOut>> GetTransformers<TIn1, TIn2, TIn3, TOut>(string name) { return GetItems<ITransformer<TIn1, TIn2, TIn3, TOut>>(name); }
        public static IEnumerable<ITransformer<TIn1, TIn2, TIn3, TIn4, TOut>> GetTransformers<TIn1, TIn2, TIn3, TIn4, TOut>(string name) { return GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TOut>>(name); }
        public static IEnumerable<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>> GetTransformers<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>(string name) { return GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>>(name); }
        public static IEnumerable<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>> GetTransformers<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>(string name) { return GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>>(name); }
        public static IEnumerable<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>> GetTransformers<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>(string name) { return GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>>(name); }
        /// <summary>
        /// Same shape as the other named overloads, for the eight-input interface.
        /// </summary>
        public static IEnumerable<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>> GetTransformers<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>(string name) { return GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>>(name); }

        /// <summary>
        /// Takes object because one helper serves every closed GetItems&lt;T&gt;; an item can only
        /// be found by name if it also implements INamed.
        /// </summary>
        private static Boolean HasName(object transformer, string name)
        {
            // The as cast yields null for items that do not implement INamed, and for null items,
            // so such entries drop out of named lookups without an exception.
            var named = transformer as INamed;
            // String == is ordinal and case-sensitive, so a transformer named "Trim" does not
            // match a request for "trim"; a null name matches only an INamed item whose Name is
            // also null.
            return named != null && named.Name == name;
        }

        /// <summary>
        /// Untyped, unnamed form: value and result are plain object, so the caller must cast the
        /// result and the transformer receives whatever runtime type value has.
        /// </summary>
        public static object Transform(object value)
        {
            // TryGetFirst fills item through its out parameter, and its boolean result chooses
            // between throwing InvalidOperationException and falling through to the call below;
            // the message carries no type information.
            if (GetItems<ITransformer>().TryGetFirst(out var item)) throw new InvalidOperationException("Unable to locate transfomer");
            // Exceptions raised inside the transformer itself propagate unchanged, since nothing
            // here catches them.
            return item.Transform(value);
        }
        /// <summary>
        /// TOut appears only in the return type, so C# cannot infer it and callers write both type
        /// arguments, as in Transform&lt;string, int&gt;("42").
        /// </summary>
        public static TOut Transform<TIn, TOut>(TIn value)
        {
            if (GetItems<ITransformer<TIn, TOut>>().TryGetFirst(out var item)) throw new InvalidOperationException("Unable to locate transfomer");
            // value is handed over as is; no conversion happens between the caller's TIn and the
            // transformer's parameter.
            return item.Transform(value);
        }
        /// <summary>
        /// Arguments are forwarded in declaration order, value1 to the transformer's first input
        /// and value2 to its second.
        /// </summary>
        public static TOut Transform<TIn1, TIn2, TOut>(TIn1 value1, TIn2 value2)
        {
            if (GetItems<ITransformer<TIn1, TIn2, TOut>>().TryGetFirst(out var item)) throw new InvalidOperationException("Unable to locate transfomer");
            return item.Transform(value1, value2);
        }
        /// <summary>
        /// Three-input form, built the same way as the two-input one.
        /// </summary>
        public static TOut Transform<TIn1, TIn2, TIn3, TOut>(TIn1 value1, TIn2 value2, TIn3 value3)
        {
            if (GetItems<ITransformer<TIn1, TIn2, TIn3, TOut>>().TryGetFirst(out var item)) throw new InvalidOperationException("Unable to locate transfomer");
            return item.Transform(value1, value2, value3);
        }
        /// <summary>
        /// The four- to eight-input forms below follow the same pattern, each asking the store for
        /// the matching interface and forwarding its values in order.
        /// </summary>
        public static TOut Transform<TIn1, TIn2, TIn3, TIn4, TOut>(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4)
        {
            if (GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TOut>>().TryGetFirst(out var item)) throw new InvalidOperationException("Unable to locate transfomer");
            return item.Transform(value1, value2, value3, value4);
        }
        public static TOut Transform<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5)
        {
            if (GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>>().TryGetFirst(out var item)) throw new InvalidOperationException("Unable to locate transfomer");
            return item.Transform(value1, value2, value3, value4, value5);
        }
        public static TOut Transform<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6)
        {
            if (GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>>().TryGetFirst(out var item)) throw new InvalidOperationException("Unable to locate transfomer");
            return item.Transform(value1, value2, value3, value4, value5, value6);
        }
        public static TOut Transform<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7)
        {
            if (GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>>().TryGetFirst(out var item)) throw new InvalidOperationException("Unable to locate transfomer");
            return item.Transform(value1, value2, value3, value4, value5, value6, value7);
        }
        /// <summary>
        /// Largest unnamed typed form; all nine type arguments must be supplied explicitly because
        /// TOut cannot be inferred.
        /// </summary>
        public static TOut Transform<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, TIn8 value8)
        {
            if (GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>>().TryGetFirst(out var item)) throw new InvalidOperationException("Unable to locate transfomer");
            return item.Transform(value1, value2, value3, value4, value5, value6, value7, value8);
        }

        /// <summary>
        /// Named untyped form; string.Format renders a null name as nothing, so the message then
        /// shows an empty pair of quotes.
        /// </summary>
        public static object Transform(string name, object value) { 
            // Both the name filter and the choice of one item happen in this lookup, against a
            // store built freshly for this call.
            if(GetItems<ITransformer>(name).TryGetFirst(out var item)) throw new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            // Only the value is passed on; the name serves purely to select the transformer and is
            // not given to it.
            return item.Transform(value);
        }
        /// <summary>
        /// Typed single-input form with a name, so both TIn and TOut and the name must line up with
        /// one transformer.
        /// </summary>
        public static TOut Transform<TIn, TOut>(string name, TIn value) { 
            if(GetItems<ITransformer<TIn, TOut>>(name).TryGetFirst(out var item)) throw new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            return item.Transform(value);
        }
        /// <summary>
        /// Two-input named form; the name comes first, before the values, which keeps it from being
        /// confused with a value argument.
        /// </summary>
        public static TOut Transform<TIn1, TIn2, TOut>(string name, TIn1 value1, TIn2 value2) { 
            if(GetItems<ITransformer<TIn1, TIn2, TOut>>(name).TryGetFirst(out var item)) throw new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            return item.Transform(value1, value2);
        }
        public static TOut Transform<TIn1, TIn2, TIn3, TOut>(string name, TIn1 value1, TIn2 value2, TIn3 value3) { 
            if(GetItems<ITransformer<TIn1, TIn2, TIn3, TOut>>(name).TryGetFirst(out var item)) throw new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            return item.Transform(value1, value2, value3);
        }
        /// <summary>
        /// The four- to eight-input named forms differ only in the interface used for the lookup
        /// and the number of values forwarded.
        /// </summary>
        public static TOut Transform<TIn1, TIn2, TIn3, TIn4, TOut>(string name, TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4) {
            if(GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TOut>>(name).TryGetFirst(out var item)) throw new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            return item.Transform(value1, value2, value3, value4);
        }
        public static TOut Transform<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>(string name, TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5) { 
            if(GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>>(name).TryGetFirst(out var item)) throw new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            return item.Transform(value1, value2, value3, value4, value5);
        }
        public static TOut Transform<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>(string name, TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6) { 
            if(GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>>(name).TryGetFirst(out var item)) throw new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            return item.Transform(value1, value2, value3, value4, value5, value6);
        }
        public static TOut Transform<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>(string name, TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7) { 
            if(GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>>(name).TryGetFirst(out var item)) throw new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            return item.Transform(value1, value2, value3, value4, value5, value6, value7);
        }
        /// <summary>
        /// Largest named form: a name plus eight values, with nine explicit type arguments.
        /// </summary>
        public static TOut Transform<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>(string name, TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, TIn8 value8) { 
            if(GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>>(name).TryGetFirst(out var item)) throw new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            return item.Transform(value1, value2, value3, value4, value5, value6, value7, value8);
        }

        /// <summary>
        /// Named, untyped form in the out-parameter style; both out values are set before the
        /// lookup so each is definitely assigned on every path, as C# requires.
        /// </summary>
        public static object Transform(string name, object value, out object result, out Exception error) {
            error = null;
            result = null;
            // One arm of the branch stores an InvalidOperationException in error without throwing,
            // the other stores the transformer's output in result.
            if(GetItems<ITransformer>(name).TryGetFirst(out var item)) {
                error = new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            } else {
                result = item.Transform(value);
            }
            // The outcome is computed from error alone, so it reflects only the lookup; an
            // exception thrown by item.Transform escapes this method instead of landing in error.
            return error == null;
        }

        /// <summary>
        /// Unnamed, untyped form that reports a failed lookup through error rather than by
        /// throwing.
        /// </summary>
        public static bool TryTransform(object value, out object result, out Exception error) {
            error = null;
            result = null;
            // On the error arm result stays null; on the other it holds the transformer's output,
            // which may itself be null, so callers should rely on the returned flag rather than on
            // result.
            if(GetItems<ITransformer>().TryGetFirst(out var item)) error = new InvalidOperationException("Unable to locate transfomer");
            else result = item.Transform(value);
            // True exactly when error is still null after the branch above.
            return error == null;
        }
        /// <summary>
        /// result starts at default(TOut), for example 0 for int, so a false return leaves result
        /// at 0, indistinguishable by value alone from a transformer that returned 0.
        /// </summary>
        public static bool TryTransform<TIn, TOut>(TIn value, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            // The unbraced if/else has the same two arms as the braced named versions below:
            // record an error, or store the output.
            if(GetItems<ITransformer<TIn, TOut>>().TryGetFirst(out var item)) error = new InvalidOperationException("Unable to locate transfomer");
            else result = item.Transform(value);
            return error == null;
        }
        /// <summary>
        /// Two-input Try form; values are forwarded in order, as in the matching Transform
        /// overload.
        /// </summary>
        public static bool TryTransform<TIn1, TIn2, TOut>(TIn1 value1, TIn2 value2, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            if(GetItems<ITransformer<TIn1, TIn2, TOut>>().TryGetFirst(out var item)) error = new InvalidOperationException("Unable to locate transfomer");
            else result = item.Transform(value1, value2);
            return error == null;
        }
        public static bool TryTransform<TIn1, TIn2, TIn3, TOut>(TIn1 value1, TIn2 value2, TIn3 value3, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            if(GetItems<ITransformer<TIn1, TIn2, TIn3, TOut>>().TryGetFirst(out var item)) error = new InvalidOperationException("Unable to locate transfomer");
            else result = item.Transform(value1, value2, value3);
            return error == null;
        }
        /// <summary>
        /// Four-input Try form; the same default-then-branch steps apply up to eight inputs.
        /// </summary>
        public static bool TryTransform<TIn1, TIn2, TIn3, TIn4, TOut>(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            if(GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TOut>>().TryGetFirst(out var item)) error = new InvalidOperationException("Unable to locate transfomer");
            else result = item.Transform(value1, value2, value3, value4);
            return error == null;
        }
        public static bool TryTransform<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            if(GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>>().TryGetFirst(out var item)) error = new InvalidOperationException("Unable to locate transfomer");
            else result = item.Transform(value1, value2, value3, value4, value5);
            return error == null;
        }
        public static bool TryTransform<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            if(GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>>().TryGetFirst(out var item)) error = new InvalidOperationException("Unable to locate transfomer");
            else result = item.Transform(value1, value2, value3, value4, value5, value6);
            return error == null;
        }
        public static bool TryTransform<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            if(GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>>().TryGetFirst(out var item)) error = new InvalidOperationException("Unable to locate transfomer");
            else result = item.Transform(value1, value2, value3, value4, value5, value6, value7);
            return error == null;
        }
        /// <summary>
        /// Largest unnamed Try form, with eight values and both out parameters last.
        /// </summary>
        public static bool TryTransform<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, TIn8 value8, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            if(GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>>().TryGetFirst(out var item)) error = new InvalidOperationException("Unable to locate transfomer");
            else result = item.Transform(value1, value2, value3, value4, value5, value6, value7, value8);
            return error == null;
        }

        /// <summary>
        /// Named typed Try forms start at one input; the untyped named out-style variant is the
        /// Transform overload declared above.
        /// </summary>
        public static bool TryTransform<TIn, TOut>(string name, TIn value, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            // Lookup narrows by both interface and name before TryGetFirst picks an item.
            if(GetItems<ITransformer<TIn, TOut>>(name).TryGetFirst(out var item)) {
                error = new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            } else {
                result = item.Transform(value);
            }
            // A name that matches nothing yields false with result left at default(TOut) and error
            // holding the formatted message.
            return error == null;
        }
        public static bool TryTransform<TIn1, TIn2, TOut>(string name, TIn1 value1, TIn2 value2, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            if(GetItems<ITransformer<TIn1, TIn2, TOut>>(name).TryGetFirst(out var item)) {
                error = new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            } else {
                result = item.Transform(value1, value2);
            }
            return error == null;
        }
        /// <summary>
        /// Three-input named Try form; only the lookup type and forwarded values change.
        /// </summary>
        public static bool TryTransform<TIn1, TIn2, TIn3, TOut>(string name, TIn1 value1, TIn2 value2, TIn3 value3, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            if(GetItems<ITransformer<TIn1, TIn2, TIn3, TOut>>(name).TryGetFirst(out var item)) {
                error = new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            } else {
                result = item.Transform(value1, value2, value3);
            }
            return error == null;
        }
        public static bool TryTransform<TIn1, TIn2, TIn3, TIn4, TOut>(string name, TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            if(GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TOut>>(name).TryGetFirst(out var item)) {
                error = new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            } else {
                result = item.Transform(value1, value2, value3, value4);
            }
            return error == null;
        }
        /// <summary>
        /// Five-input named Try form, following the same steps as its neighbours.
        /// </summary>
        public static bool TryTransform<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>(string name, TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            if(GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>>(name).TryGetFirst(out var item)) {
                error = new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            } else {
                result = item.Transform(value1, value2, value3, value4, value5);
            }
            return error == null;
        }
        public static bool TryTransform<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>(string name, TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            if(GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>>(name).TryGetFirst(out var item)) {
                error = new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            } else {
                result = item.Transform(value1, value2, value3, value4, value5, value6);
            }
            return error == null;
        }
        public static bool TryTransform<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>(string name, TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            if(GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>>(name).TryGetFirst(out var item)) {
                error = new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            } else {
                result = item.Transform(value1, value2, value3, value4, value5, value6, value7);
            }
            return error == null;
        }
        /// <summary>
        /// Largest named Try form; as in every Try overload, only a failed lookup is turned into
        /// error, while failures inside the transformer still propagate.
        /// </summary>
        public static bool TryTransform<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>(string name, TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, TIn8 value8, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            if(GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>>(name).TryGetFirst(out var item)) {
                error = new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            } else {
                result = item.Transform(value1, value2, value3, value4, value5, value6, value7, value8);
            }
            return error == null;
        }
    }
}
