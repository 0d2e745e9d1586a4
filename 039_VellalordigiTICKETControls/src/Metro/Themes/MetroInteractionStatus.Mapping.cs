/*
 * Holds a theme's display states keyed by MetroControlState for one MetroInteractionStatus,
 * serialized to XML under the type name ObjectStatus. A support setting made of MetroControlStates
 * flags limits which states count as available. When the setting is absent it defaults to All.
 * Parsing, combining and merging follow the generic rules of MetroDictionaryBase; this class
 * supplies the enum parsing, the flag intersection and the display-state merge.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Themes {
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using System;
    using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;

    [XmlType("ObjectStatus")]
    internal sealed class MetroObjectStatus : MetroDictionaryBase<MetroInteractionStatus, MetroControlState, MetroDisplayState> {
        /// <summary>
        /// With no applied support value, every state counts as supported.
        /// </summary>
        protected override Object DefaultSupportValue {
            get { return MetroControlStates.All; }
        }

        public IEnumerable<MetroDisplayState> DisplayStates {
            get { return this.Values; }
        }
        /// <summary>
        /// These four properties read through the base indexer using a fixed key.
        /// </summary>
        public MetroDisplayState Disabled {
            get { return this[MetroControlState.Disabled]; }
        }
        public MetroDisplayState Hover {
            get { return this[MetroControlState.Hover]; }
        }
        public MetroDisplayState Normal {
            get { return this[MetroControlState.Normal]; }
        }
        public MetroDisplayState Press {
            get { return this[MetroControlState.Press]; }
        }

        /// <summary>
        /// Builds the merged display state for a key by passing this dictionary to
        /// MetroDisplayState.Merge.
        /// </summary>
        protected override MetroDisplayState Merge(MetroControlState key) {
            return MetroDisplayState.Merge(key, this);
        }
        internal override Boolean Supports(MetroControlState key) {
            ParsedValueContext<Object> value;
            MetroControlStates support;

            if (this.TryGetAppliedSupport(out value)) {
                support = (MetroControlStates)value.Result;
            } else {
                // A support value that failed to parse is rethrown here instead of falling back to
                // the default.
                if (value.Error != null) {
                    throw value.Error;
                } else {
                    support = (MetroControlStates)DefaultSupportValue;
                }
            }

            // Normal is always supported. Any other key passes only if all of its flag bits are
            // set in support, so a key whose bits are only partly present fails.
            return key == MetroControlState.Normal || ((MetroControlStates)key & support) == (MetroControlStates)key;
        }

        protected override Boolean TryCombineSupport(Object value1, Object value2, out Object result) {
            var a = (MetroControlStates)value1;
            var b = (MetroControlStates)value2;

            // Combining two support values intersects them, so a state stays supported only if
            // both values allow it. The combination always reports success.
            result = a & b;

            return true;
        }
        protected override Boolean TryParseItemKey(String key, out MetroControlState result) {
            return MetroDisplayState.TryParseKeyValue(key, out result);
        }
        protected override Boolean TryParseKey(String value, out MetroInteractionStatus result) {
            return TryParseKeyValue(value, out result);
        }
        protected override Boolean TryParseSupport(String value, out Object result) {
            Boolean temp;
            MetroControlStates support;

            // The parse ignores case and, through Enum.TryParse, also accepts comma-separated flag
            // names. A null or unparsable string yields Normal and false.
            if (value != null && Enum.TryParse(value, true, out support)) {
                result = support;
                temp = true;
            } else {
                result = MetroControlStates.Normal;
                temp = false;
            }

            return temp;
        }

        internal static MetroObjectStatus Merge(MetroInteractionStatus key, MetroObject parent) {
            // Forwards to the generic base Merge with this class and its key and value types
            // filled in.
            return MetroDictionaryBase<MetroInteractionStatus, MetroControlState, MetroDisplayState>.Merge<MetroInteractionStatus, MetroObjectStatus, MetroControlState, MetroDisplayState>(key, parent);
        }

        internal static Boolean TryParseKeyValue(String value, out MetroInteractionStatus result) {
            result = MetroInteractionStatus.None;
            // A null or empty string fails with result still None. If Enum.TryParse fails, it sets
            // result to the enum's zero value.
            return !String.IsNullOrEmpty(value) && Enum.TryParse(value, true, out result);
        }

        private static readonly String _NormalText = MetroControlStates.Normal.ToString();

    }
}
