/*
 * Puts a typed view, keyed by TParsedValueKey, over the string-keyed ParsedRecord base. Lookups
 * and writes turn the key into its invariant-culture string and use the base store. Enumeration
 * and Keys go the other way: each stored string is parsed back with Enum.Parse, ignoring case.
 * Enumerating therefore works only when TParsedValueKey is an enum type and every stored key names
 * one of its members. Otherwise Enum.Parse throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders {
    internal class ParsedRecord<TParsedValueKey> : ParsedRecord, IReadOnlyDictionary<TParsedValueKey, IParsedValue> where TParsedValueKey : struct, IConvertible {
        public ParsedRecord() {
        }

        public ParsedRecord(IEnumerable<IElementMap> recordElements) : base(recordElements) {
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return ((IEnumerable<KeyValuePair<TParsedValueKey, IParsedValue>>)this).GetEnumerator();
        }

        IEnumerator<KeyValuePair<TParsedValueKey, IParsedValue>> IEnumerable<KeyValuePair<TParsedValueKey, IParsedValue>>.GetEnumerator() {
            // Because ignoreCase is true, stored keys "Foo" and "foo" both come back as member
            // Foo. The conversion runs lazily, for each item as it is enumerated.
            return BaseDictionary.Select(x => new KeyValuePair<TParsedValueKey, IParsedValue>((TParsedValueKey)Enum.Parse(typeof(TParsedValueKey), x.Key, true), x.Value)).GetEnumerator();
        }

        IEnumerable<TParsedValueKey> IReadOnlyDictionary<TParsedValueKey, IParsedValue>.Keys {
            get { return BaseDictionary.Select(x => (TParsedValueKey)Enum.Parse(typeof(TParsedValueKey), x.Key, true)); }
        }

        public IParsedValue this[TParsedValueKey key] {
            get { return base[key.ToString(CultureInfo.InvariantCulture)]; }
            // The value is cast to the concrete ParsedValue, so assigning another IParsedValue
            // implementation throws InvalidCastException.
            set { base[key.ToString(CultureInfo.InvariantCulture)] = (ParsedValue)value; }
        }

        public bool ContainsKey(TParsedValueKey key) {
            return base.ContainsKey(key.ToString(CultureInfo.InvariantCulture));
        }

        public bool TryGetValue(TParsedValueKey key, out IParsedValue value) {
            return base.TryGetValue(key.ToString(CultureInfo.InvariantCulture), out value);
        }
    }
}
