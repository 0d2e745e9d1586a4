/*
 * A static lookup layer over transformer objects that callers reach by interface arity, from the
 * non-generic ITransformer up to eight typed inputs, optionally narrowed to one name. Every query
 * goes through GetItems<T>, which asks a freshly created ExtensibleStore<T> for its items; the
 * named overloads then filter that sequence through HasName. The Transform overloads use whatever
 * TryGetFirst reports and throw InvalidOperationException when it reports nothing. The
 * TryTransform overloads report through out parameters instead. The class keeps no fields, so
 * there is no shared state and no required call order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;

namespace Vellalor.digiTICKET.Transformers {
    /// <summary>
    /// Holds no cached data: each public call repeats the store lookup, so it sees whatever the
    /// store yields at that moment.
    /// </summary>
    public static class TransformerStore {
        /// <summary>
        /// Central lookup for every other member. A new ExtensibleStore&lt;T&gt; is built per call
        /// and its sequence is returned as is. Any enumeration cost or ordering comes from that
        /// store, not from this class.
        /// </summary>
        internal static IEnumerable<T> GetItems<T>() {
            return new ExtensibleStore<T>().GetItems();
        }
        /// <summary>
        /// Narrows the store's items by exact name. Where is deferred, so neither the store query
        /// nor HasName runs until the caller enumerates the result, and it runs again on each
        /// enumeration.
        /// </summary>
        internal static IEnumerable<T> GetItems<T>(string name) {
            return GetItems<T>().Where(x => HasName(x, name));
        }
        /// <summary>
        /// Non-generic form, which asks the store for plain ITransformer items. No name filter is
        /// applied, so the store's full sequence is returned.
        /// </summary>
        public static IEnumerable<ITransformer> GetTransformers() {
            return GetItems<ITransformer>();
        }
        /// <summary>
        /// The type arguments build the closed interface type the store is queried with. For
        /// example, &lt;string, int&gt; asks ExtensibleStore&lt;ITransformer&lt;string, int&gt;&gt;
        /// for its items, and transformers of other argument types are not part of that query.
        /// </summary>
        public static IEnumerable<ITransformer<TIn, TOut>> GetTransformers<TIn, TOut>() {
            return GetItems<ITransformer<TIn, TOut>>();
        }
        /// <summary>
        /// Same pattern as the one-input overload, with two input type parameters before the output
        /// type.
        /// </summary>
        public static IEnumerable<ITransformer<TIn1, TIn2, TOut>> GetTransformers<TIn1, TIn2, TOut>() {
            return GetItems<ITransformer<TIn1, TIn2, TOut>>();
        }
        public static IEnumerable<ITransformer<TIn1, TIn2, TIn3, TOut>> GetTransformers<TIn1, TIn2, TIn3, TOut>() {
            return GetItems<ITransformer<TIn1, TIn2, TIn3, TOut>>();
        }
        public static IEnumerable<ITransformer<TIn1, TIn2, TIn3, TIn4, TOut>> GetTransformers<TIn1, TIn2, TIn3, TIn4, TOut>() {
            return GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TOut>>();
        }
        /// <summary>
        /// Five-input variant; only the arity of the requested interface changes between these
        /// overloads.
        /// </summary>
        public static IEnumerable<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>> GetTransformers<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>() {
            return GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>>();
        }
        public static IEnumerable<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>> GetTransformers<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>() {
            return GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>>();
        }
        public static IEnumerable<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>> GetTransformers<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>() {
            return GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>>();
        }
        /// <summary>
        /// Eight inputs is the largest arity offered. A transformer needing more arguments cannot
        /// be reached through this class.
        /// </summary>
        public static IEnumerable<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>> GetTransformers<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>() {
            return GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>>();
        }
        /// <summary>
        /// Named counterpart of the non-generic query; it yields only ITransformer items for which
        /// HasName matches.
        /// </summary>
        public static IEnumerable<ITransformer> GetTransformers(string name) {
            return GetItems<ITransformer>(name);
        }
        /// <summary>
        /// Type selection happens first through the store, then the name filter is applied. A name
        /// that exists only on a transformer of another arity therefore gives an empty sequence.
        /// </summary>
        public static IEnumerable<ITransformer<TIn, TOut>> GetTransformers<TIn, TOut>(string name) {
            return GetItems<ITransformer<TIn, TOut>>(name);
        }
        public static IEnumerable<ITransformer<TIn1, TIn2, TOut>> GetTransformers<TIn1, TIn2, TOut>(string name) {
            return GetItems<ITransformer<TIn1, TIn2, TOut>>(name);
        }
        public static IEnumerable<ITransformer<TIn1, TIn2, TIn3, TOut>> GetTransformers<TIn1, TIn2, TIn3, TOut>(string name) {
            return GetItems<ITransformer<TIn1, TIn2, TIn3, TOut>>(name);
        }
        public static IEnumerable<ITransformer<TIn1, TIn2, TIn3, TIn4, TOut>> GetTransformers<TIn1, TIn2, TIn3, TIn4, TOut>(string name) {
            return GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TOut>>(name);
        }
        /// <summary>
        /// Five-input named query, built from the same store-then-filter pipeline as the other
        /// named overloads.
        /// </summary>
        public static IEnumerable<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>> GetTransformers<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>(string name) {
            return GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>>(name);
        }
        public static IEnumerable<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>> GetTransformers<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>(string name) {
            return GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>>(name);
        }
        public static IEnumerable<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>> GetTransformers<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>(string name) {
            return GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>>(name);
        }
        /// <summary>
        /// Eight-input named query, the last of the GetTransformers overloads.
        /// </summary>
        public static IEnumerable<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>> GetTransformers<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>(string name) {
            return GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>>(name);
        }
        /// <summary>
        /// Takes object because it serves every interface arity through one generic Where call.
        /// </summary>
        private static bool HasName(object transformer, string name) {
            // Items that do not implement INamed become null here and are never matched, whatever
            // name is asked for.
            var namedItem = transformer as INamed;
            // String == compares ordinally and is case-sensitive, so "Upper" does not match
            // "upper". A null name matches only items whose Name is also null.
            return namedItem != null && namedItem.Name == name;
        }

        /// <summary>
        /// Untyped entry point. It passes the object straight to the non-generic ITransformer and
        /// returns its object result without casting.
        /// </summary>
        public static object Transform(object value) {
            ITransformer result;
            // TryGetFirst's bool decides between throwing and transforming. When it reports
            // success, its out value is the transformer used, so which item wins depends on the
            // order the store yields them.
            if(!GetItems<ITransformer>().TryGetFirst(out result))
                throw new InvalidOperationException("Unable to locate transfomer");
            // Exceptions thrown by the transformer itself are not caught here; they reach the
            // caller unchanged.
            return result.Transform(value);
        }
        /// <summary>
        /// Typed one-input form. TIn and TOut cannot be inferred from the return type, so callers
        /// spell both out, for example Transform&lt;string, int&gt;(text).
        /// </summary>
        public static TOut Transform<TIn, TOut>(TIn value) {
            ITransformer<TIn, TOut> result;
            // Finding no ITransformer<TIn, TOut> throws InvalidOperationException instead of
            // returning default(TOut).
            if(!GetItems<ITransformer<TIn, TOut>>().TryGetFirst(out result))
                throw new InvalidOperationException("Unable to locate transfomer");
            return result.Transform(value);
        }
        /// <summary>
        /// Two-input form; value1 and value2 are passed in the same order as TIn1 and TIn2.
        /// </summary>
        public static TOut Transform<TIn1, TIn2, TOut>(TIn1 value1, TIn2 value2) {
            ITransformer<TIn1, TIn2, TOut> result;
            if(!GetItems<ITransformer<TIn1, TIn2, TOut>>().TryGetFirst(out result))
                throw new InvalidOperationException("Unable to locate transfomer");
            return result.Transform(value1, value2);
        }
        /// <summary>
        /// Three-input form with the same lookup, throw and delegate steps as the smaller arities.
        /// </summary>
        public static TOut Transform<TIn1, TIn2, TIn3, TOut>(TIn1 value1, TIn2 value2, TIn3 value3) {
            ITransformer<TIn1, TIn2, TIn3, TOut> result;
            if(!GetItems<ITransformer<TIn1, TIn2, TIn3, TOut>>().TryGetFirst(out result))
                throw new InvalidOperationException("Unable to locate transfomer");
            return result.Transform(value1, value2, value3);
        }
        public static TOut Transform<TIn1, TIn2, TIn3, TIn4, TOut>(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4) {
            ITransformer<TIn1, TIn2, TIn3, TIn4, TOut> result;
            if(!GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TOut>>().TryGetFirst(out result))
                throw new InvalidOperationException("Unable to locate transfomer");
            return result.Transform(value1, value2, value3, value4);
        }
        /// <summary>
        /// Five-input form; only the interface arity and argument count differ from the overloads
        /// around it.
        /// </summary>
        public static TOut Transform<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5) {
            ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut> result;
            if(!GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>>().TryGetFirst(out result))
                throw new InvalidOperationException("Unable to locate transfomer");
            return result.Transform(value1, value2, value3, value4, value5);
        }
        public static TOut Transform<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6) {
            ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut> result;
            if(!GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>>().TryGetFirst(out result))
                throw new InvalidOperationException("Unable to locate transfomer");
            return result.Transform(value1, value2, value3, value4, value5, value6);
        }
        /// <summary>
        /// Seven-input form of the unnamed lookup.
        /// </summary>
        public static TOut Transform<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7) {
            ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut> result;
            if(!GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>>().TryGetFirst(out result))
                throw new InvalidOperationException("Unable to locate transfomer");
            return result.Transform(value1, value2, value3, value4, value5, value6, value7);
        }
        /// <summary>
        /// Eight-input form. Its arguments pass through positionally to the single transformer
        /// found.
        /// </summary>
        public static TOut Transform<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, TIn8 value8) {
            ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut> result;
            if (!GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>>().TryGetFirst(out result))
                throw new InvalidOperationException("Unable to locate transfomer");
            return result.Transform(value1, value2, value3, value4, value5, value6, value7, value8);
        }
        /// <summary>
        /// Named untyped entry point. The name comes first so it cannot be confused with the value
        /// argument.
        /// </summary>
        public static object Transform(string name, object value) {
            ITransformer result;
            // The named lookup runs the store query and HasName filter lazily, inside TryGetFirst.
            if(!GetItems<ITransformer>(name).TryGetFirst(out result))
                throw new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            return result.Transform(value);
        }
        /// <summary>
        /// Named typed form; both the type arguments and the name must match for a transformer to
        /// be used.
        /// </summary>
        public static TOut Transform<TIn, TOut>(string name, TIn value) {
            ITransformer<TIn, TOut> result;
            if(!GetItems<ITransformer<TIn, TOut>>(name).TryGetFirst(out result))
                throw new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            return result.Transform(value);
        }
        public static TOut Transform<TIn1, TIn2, TOut>(string name, TIn1 value1, TIn2 value2) {
            ITransformer<TIn1, TIn2, TOut> result;
            if(!GetItems<ITransformer<TIn1, TIn2, TOut>>(name).TryGetFirst(out result))
                throw new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            return result.Transform(value1, value2);
        }
        /// <summary>
        /// Named three-input form, combining type selection with the HasName filter before
        /// delegating.
        /// </summary>
        public static TOut Transform<TIn1, TIn2, TIn3, TOut>(string name, TIn1 value1, TIn2 value2, TIn3 value3) {
            ITransformer<TIn1, TIn2, TIn3, TOut> result;
            if(!GetItems<ITransformer<TIn1, TIn2, TIn3, TOut>>(name).TryGetFirst(out result))
                throw new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            return result.Transform(value1, value2, value3);
        }
        public static TOut Transform<TIn1, TIn2, TIn3, TIn4, TOut>(string name, TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4) {
            ITransformer<TIn1, TIn2, TIn3, TIn4, TOut> result;
            if(!GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TOut>>(name).TryGetFirst(out result))
                throw new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            return result.Transform(value1, value2, value3, value4);
        }
        /// <summary>
        /// Named five-input form of the same lookup-then-delegate sequence.
        /// </summary>
        public static TOut Transform<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>(string name, TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5) {
            ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut> result;
            if(!GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>>(name).TryGetFirst(out result))
                throw new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            return result.Transform(value1, value2, value3, value4, value5);
        }
        public static TOut Transform<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>(string name, TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6) {
            ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut> result;
            if(!GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>>(name).TryGetFirst(out result))
                throw new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            return result.Transform(value1, value2, value3, value4, value5, value6);
        }
        /// <summary>
        /// Named seven-input form.
        /// </summary>
        public static TOut Transform<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>(string name, TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7) {
            ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut> result;
            if(!GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>>(name).TryGetFirst(out result))
                throw new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            return result.Transform(value1, value2, value3, value4, value5, value6, value7);
        }
        /// <summary>
        /// Named eight-input form, the largest named Transform overload.
        /// </summary>
        public static TOut Transform<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>(string name, TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, TIn8 value8) {
            ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut> result;
            if (!GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>>(name).TryGetFirst(out result))
                throw new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            return result.Transform(value1, value2, value3, value4, value5, value6, value7, value8);
        }
        /// <summary>
        /// Declared to return object while also filling result and error through out parameters.
        /// The returned object is the boxed value of error == null.
        /// </summary>
        public static object Transform(string name, object value, out object result, out Exception error) {
            // Both out parameters must be assigned on every path. Starting them at null means the
            // branch not taken leaves its parameter null.
            error = null;
            result = null;
            ITransformer transformer; 
            // TryGetFirst's bool picks one of two branches: storing an InvalidOperationException
            // in error, or calling Transform on the out value. A missing transformer is never
            // thrown here.
            if (GetItems<ITransformer>(name).TryGetFirst(out transformer))
                error = new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            else
                result = transformer.Transform(value);
            // The outcome is judged only by whether error was set. Exceptions raised inside
            // transformer.Transform are not caught and so never land in error.
            return error == null;
        }

        /// <summary>
        /// Unnamed non-generic try form. It reports problems through error and the bool return
        /// instead of throwing for a missing transformer.
        /// </summary>
        public static bool TryTransform(object value, out object result, out Exception error) {
            error = null;
            // result starts at null so callers reading it after a false return get a defined
            // value.
            result = null;
            ITransformer transformer; 
            // The same branch choice as the named untyped form, made on the unfiltered store
            // sequence.
            if (GetItems<ITransformer>().TryGetFirst(out transformer))
                error = new InvalidOperationException("Unable to locate transfomer");
            else
                result = transformer.Transform(value);
            // True exactly when error is still null at this point.
            return error == null;
        }
        /// <summary>
        /// Typed one-input try form; out TOut lets the compiler infer the type arguments from the
        /// caller's variables.
        /// </summary>
        public static bool TryTransform<TIn, TOut>(TIn value, out TOut result, out Exception error) {
            error = null;
            // default(TOut) is 0 for int, false for bool and null for reference types; that is
            // what result holds on the branch that sets error.
            result = default(TOut);
            ITransformer<TIn, TOut> transformer; 
            // TryGetFirst's bool chooses between recording an error and calling the transformer
            // with value.
            if (GetItems<ITransformer<TIn, TOut>>().TryGetFirst(out transformer))
                error = new InvalidOperationException("Unable to locate transfomer");
            else
                result = transformer.Transform(value);
            return error == null;
        }
        /// <summary>
        /// Two-input try form, with the same error-and-bool reporting as the one-input form.
        /// </summary>
        public static bool TryTransform<TIn1, TIn2, TOut>(TIn1 value1, TIn2 value2, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            ITransformer<TIn1, TIn2, TOut> transformer; 
            if (GetItems<ITransformer<TIn1, TIn2, TOut>>().TryGetFirst(out transformer))
                error = new InvalidOperationException("Unable to locate transfomer");
            else
                result = transformer.Transform(value1, value2);
            return error == null;
        }
        /// <summary>
        /// Three-input try form. result and error are reset before the lookup, so earlier caller
        /// values never leak through.
        /// </summary>
        public static bool TryTransform<TIn1, TIn2, TIn3, TOut>(TIn1 value1, TIn2 value2, TIn3 value3, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            ITransformer<TIn1, TIn2, TIn3, TOut> transformer; 
            if (GetItems<ITransformer<TIn1, TIn2, TIn3, TOut>>().TryGetFirst(out transformer))
                error = new InvalidOperationException("Unable to locate transfomer");
            else
                result = transformer.Transform(value1, value2, value3);
            return error == null;
        }
        /// <summary>
        /// Four-input try form of the unnamed lookup.
        /// </summary>
        public static bool TryTransform<TIn1, TIn2, TIn3, TIn4, TOut>(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            ITransformer<TIn1, TIn2, TIn3, TIn4, TOut> transformer; 
            if (GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TOut>>().TryGetFirst(out transformer))
                error = new InvalidOperationException("Unable to locate transfomer");
            else
                result = transformer.Transform(value1, value2, value3, value4);
            return error == null;
        }
        /// <summary>
        /// Five-input try form; its steps match the smaller arities line for line.
        /// </summary>
        public static bool TryTransform<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut> transformer;
            if (GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>>().TryGetFirst(out transformer))
                error = new InvalidOperationException("Unable to locate transfomer");
            else
                result = transformer.Transform(value1, value2, value3, value4, value5);
            return error == null;
        }
        /// <summary>
        /// Six-input try form.
        /// </summary>
        public static bool TryTransform<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut> transformer; 
            if (GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>>().TryGetFirst(out transformer))
                error = new InvalidOperationException("Unable to locate transfomer");
            else
                result = transformer.Transform(value1, value2, value3, value4, value5, value6);
            return error == null;
        }
        /// <summary>
        /// Seven-input try form.
        /// </summary>
        public static bool TryTransform<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut> transformer; 
            if (GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>>().TryGetFirst(out transformer))
                error = new InvalidOperationException("Unable to locate transfomer");
            else
                result = transformer.Transform(value1, value2, value3, value4, value5, value6, value7);
            return error == null;
        }
        /// <summary>
        /// Eight-input try form, the largest unnamed TryTransform overload.
        /// </summary>
        public static bool TryTransform<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, TIn8 value8, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut> transformer; 
            // As in the other try forms, only TryGetFirst's bool decides which branch runs.
            if (GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>>().TryGetFirst(out transformer))
                error = new InvalidOperationException("Unable to locate transfomer");
            else
                result = transformer.Transform(value1, value2, value3, value4, value5, value6, value7, value8);
            // Exceptions from the eight-argument Transform call propagate instead of being
            // returned through error.
            return error == null;
        }
        /// <summary>
        /// Named typed try form. There is no named non-generic TryTransform; the untyped named
        /// variant is the object-returning Transform above.
        /// </summary>
        public static bool TryTransform<TIn, TOut>(string name, TIn value, out TOut result, out Exception error) {
            error = null;
            // result starts at default(TOut), so a caller sees for example 0 for an int output on
            // the branch that records an error.
            result = default(TOut);
            ITransformer<TIn, TOut> transformer; 
            // Type and name must both match for an item to be counted by TryGetFirst.
            if (GetItems<ITransformer<TIn, TOut>>(name).TryGetFirst(out transformer))
                error = new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            else
                result = transformer.Transform(value);
            return error == null;
        }
        /// <summary>
        /// Named two-input try form, using the same filter-then-branch pipeline.
        /// </summary>
        public static bool TryTransform<TIn1, TIn2, TOut>(string name, TIn1 value1, TIn2 value2, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            ITransformer<TIn1, TIn2, TOut> transformer; 
            if (GetItems<ITransformer<TIn1, TIn2, TOut>>(name).TryGetFirst(out transformer))
                error = new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            else
                result = transformer.Transform(value1, value2);
            return error == null;
        }
        public static bool TryTransform<TIn1, TIn2, TIn3, TOut>(string name, TIn1 value1, TIn2 value2, TIn3 value3, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            ITransformer<TIn1, TIn2, TIn3, TOut> transformer; 
            if (GetItems<ITransformer<TIn1, TIn2, TIn3, TOut>>(name).TryGetFirst(out transformer))
                error = new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            else
                result = transformer.Transform(value1, value2, value3);
            return error == null;
        }
        /// <summary>
        /// Named four-input try form.
        /// </summary>
        public static bool TryTransform<TIn1, TIn2, TIn3, TIn4, TOut>(string name, TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            ITransformer<TIn1, TIn2, TIn3, TIn4, TOut> transformer; 
            if (GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TOut>>(name).TryGetFirst(out transformer))
                error = new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            else
                result = transformer.Transform(value1, value2, value3, value4);
            return error == null;
        }
        public static bool TryTransform<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>(string name, TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut> transformer; 
            if (GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>>(name).TryGetFirst(out transformer))
                error = new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            else
                result = transformer.Transform(value1, value2, value3, value4, value5);
            return error == null;
        }
        /// <summary>
        /// Named six-input try form.
        /// </summary>
        public static bool TryTransform<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>(string name, TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut> transformer; 
            if (GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut>>(name).TryGetFirst(out transformer))
                error = new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            else
                result = transformer.Transform(value1, value2, value3, value4, value5, value6);
            return error == null;
        }
        public static bool TryTransform<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>(string name, TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut> transformer; 
            if (GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TOut>>(name).TryGetFirst(out transformer))
                error = new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            else
                result = transformer.Transform(value1, value2, value3, value4, value5, value6, value7);
            return error == null;
        }
        /// <summary>
        /// Named eight-input try form, the last overload in the class.
        /// </summary>
        public static bool TryTransform<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>(string name, TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, TIn8 value8, out TOut result, out Exception error) {
            error = null;
            result = default(TOut);
            ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut> transformer; 
            if (GetItems<ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8, TOut>>(name).TryGetFirst(out transformer))
                error = new InvalidOperationException(string.Format("Unable to locate transfomer named '{0}'", name));
            else
                result = transformer.Transform(value1, value2, value3, value4, value5, value6, value7, value8);
            // The bool reflects only whether error was assigned; result is meaningful only on the
            // branch that called Transform.
            return error == null;
        }
    }
}
