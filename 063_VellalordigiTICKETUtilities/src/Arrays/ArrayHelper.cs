/*
 * Builds, joins, grows and parses arrays. The array Concat overloads and Join drop null inputs and
 * pass the rest to an ArrayBuilder, then take one final array from it. The sequence overload of
 * Concat instead returns a lazy SelectMany. Append replaces the caller's array through a ref
 * parameter. Parsing splits a string on one separator and converts each piece with Parse.TryParse;
 * Parse and the comma-only TryParse overload both lead into the four-argument TryParse, which
 * holds all the splitting and empty-entry rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities.Parsing;

namespace Vellalor.digiTICKET.Utilities.Arrays {
    public static class ArrayHelper {
        public static T[] Concat<T>(params T[][] values) {
            if ((values == null)) {
                throw new ArgumentNullException("values");
            }
            ArrayBuilder<T> builder = new ArrayBuilder<T>();
            T[] item;
            // Null arrays are filtered out here, so Concat(new[] {1, 2}, null, new[] {3}) passes
            // only the two non-null arrays to the builder, in order; a null values argument itself
            // is rejected above.
            System.Collections.Generic.IEnumerator<T[]> enumerator = values.Where(x => !(x == null)).GetEnumerator();
            try {
                while (enumerator.MoveNext()) {
                    item = enumerator.Current;
                    builder.Append(item);
                }
            } finally{
                // The enumerator is disposed even when an Append call throws.
                if ((enumerator != null)) enumerator.Dispose();
            }
            return builder.ToArray();
        }
        
        /// <summary>
        /// Same steps as the params overload, but it accepts any sequence of arrays, which is
        /// enumerated once.
        /// </summary>
        public static T[] Concat<T>(System.Collections.Generic.IEnumerable<T[]> values) {
            if ((values == null)) {
                throw new ArgumentNullException("values");
            }
            ArrayBuilder<T> builder = new ArrayBuilder<T>();
            T[] item;
            System.Collections.Generic.IEnumerator<T[]> enumerator = values.Where(x => !(x == null)).GetEnumerator();
            try {
                while (enumerator.MoveNext()) {
                    item = enumerator.Current;
                    builder.Append(item);
                }
            } finally{
                if ((enumerator != null)) enumerator.Dispose();
            }
            return builder.ToArray();
        }
        
        public static System.Collections.Generic.IEnumerable<T> Concat<T>(params System.Collections.Generic.IEnumerable<T>[] values) {
            if ((values == null)) {
                throw new ArgumentNullException("values");
            }
            // With no arguments, or only null ones, the result is an empty array rather than a
            // deferred query.
            if (((values.Length == 0) 
                        || !values.Any(x => !(x == null)))) {
                return new T[0];
            }
            // The filter runs now and calls Any on each sequence, so every input is partly
            // enumerated at call time; the elements themselves are read only when the returned
            // SelectMany result is enumerated.
            System.Collections.Generic.IEnumerable<T>[] nonEmpty = values.Where(x => ((x != null) 
                        && x.Any())).ToArray();
            return nonEmpty.SelectMany(x => x);
        }
        
        public static T[] Join<T>(T[] seperator, System.Collections.Generic.IEnumerable<T[]> values) {
            if ((values == null)) {
                throw new ArgumentNullException("values");
            }
            // Nulls are removed before separators are placed, so a null entry adds no extra
            // separator: Join(new[] {0}, [[1], null, [2, 3]]) appends [1], [0] and [2, 3] to the
            // builder.
            T[][] processed = values.Where(x => !(x == null)).ToArray();
            if ((processed.Length == 0)) {
                return new T[0];
            }
            ArrayBuilder<T> builder = new ArrayBuilder<T>();
            builder.Append(processed[0]);
            for (int i = 1; (i < processed.Length); i++) {
                builder.Append(seperator);
                builder.Append(processed[i]);
            }
            return builder.ToArray();
        }
        
        /// <summary>
        /// Array.Resize allocates a new array, copies the old items and points the ref parameter at
        /// it, so other references to the old array keep the old length. Example: a target of
        /// length 2 and a value of length 3 give length 5, with value copied to indices 2 to 4.
        /// </summary>
        public static void Append<T>(ref T[] target, T[] value) {
            if ((target == null)) {
                throw new ArgumentNullException("target");
            }
            if ((value == null)) {
                throw new ArgumentNullException("value");
            }
            int targetOriginalLength = target.Length;
            int valueLength = value.Length;
            System.Array.Resize(ref target, (targetOriginalLength + valueLength));
            value.CopyTo(target, targetOriginalLength);
        }
        
        public static bool TryParse<T>(string value, out T[] result) {
            if ((value == null)) {
                throw new ArgumentNullException("value");
            }
            // Unlike the four-argument overload, which returns false for null, this one throws; it
            // splits on commas and skips empty entries.
            return ArrayHelper.TryParse(value, ',', StringSplitOptions.RemoveEmptyEntries, out result);
        }
        
        public static bool TryParse<T>(string value, char seperator, StringSplitOptions options, out T[] result) {
            // result stays null unless parsing succeeds, and the return value is just whether it
            // was set.
            result = default(T[]);
            if ((value != null)) {
                // An empty string gives an empty array only when CanBeNull holds for T; otherwise
                // result stays null and the method returns false.
                if ((value == string.Empty)) {
                    if (typeof(T).CanBeNull()) {
                        result = new T[0];
                    }
                }
                else {
                    System.Collections.Generic.List<T> items = new System.Collections.Generic.List<T>();
                    T item;
                    string[] raw;
                    switch (options) {
                        case StringSplitOptions.None:
                            // With StringSplitOptions.None empty pieces are kept: each becomes
                            // default(T) when CanBeNull holds for T, and otherwise fails the whole
                            // parse.
                            bool canBeNull = typeof(T).CanBeNull();
                            raw = value.Split(new char[] { seperator }, options);
                            for (int i = 0; (i < raw.Length); i++) {
                                string text = raw[i];
                                if (string.IsNullOrEmpty(text)) {
                                    if (!canBeNull) {
                                        // Setting items to null marks failure; the break leaves
                                        // only the for loop, and the check after the switch then
                                        // leaves result null.
                                        items = null;
                                        break;
                                    }
                                    item = default(T);
                                }
                                else if (!Parsing.Parse.TryParse(text, out item)) {
                                    items = null;
                                    break;
                                }
                                items.Add(item);
                            }
                            break;
                        case StringSplitOptions.RemoveEmptyEntries:
                            // Split has already dropped empty pieces, so a string such as ",,"
                            // yields no pieces, an empty array and a true return.
                            raw = value.Split(new char[] { seperator }, options);
                            for (int i = 0; (i < raw.Length); i++) {
                                string text = raw[i];
                                if (!Parsing.Parse.TryParse(text, out item)) {
                                    items = null;
                                    break;
                                }
                                items.Add(item);
                            }
                            break;
                        default:
                            // Only None and RemoveEmptyEntries are handled; any other options
                            // value throws.
                            throw new ArgumentOutOfRangeException("options");
                    }
                    if ((items != null)) {
                        result = items.ToArray();
                    }
                }
            }
            return (result != null);
        }
        
        public static T[] Parse<T>(string value) {
            return ArrayHelper.Parse<T>(value, ',', StringSplitOptions.RemoveEmptyEntries);
        }
        
        public static T[] Parse<T>(string value, char seperator, StringSplitOptions options) {
            T[] result;
            if (!ArrayHelper.TryParse(value, seperator, options, out result)) {
                // The message embeds the input string; a null input also ends here, since TryParse
                // returns false for null.
                throw new System.ArgumentException(string.Format("Unable to parse \"{0}\"", value), "value");
            }
            return result;
        }
    }
}
