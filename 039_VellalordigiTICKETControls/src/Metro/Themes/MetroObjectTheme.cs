/*
 * Holds a theme keyed by string that maps each MetroInteractionStatus to a MetroObjectStatus, and
 * exposes each status through a named property that looks it up with the indexer. A support value,
 * a set of InteractionStatuses flags, limits which statuses the theme accepts. Supports reads the
 * applied value or falls back to all statuses. When several sources supply support values, they
 * combine by bitwise AND, so the accepted set only narrows. The parsing overrides turn strings
 * into theme keys, item keys and support flags, and the merge hooks pass the work to
 * MetroObjectStatus and the generic base Merge.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Themes {
    [XmlType(TypeName = "ObjectTheme")]
    internal sealed class MetroObjectTheme : MetroDictionaryBase<String, MetroInteractionStatus, MetroObjectStatus> {
        #region Instance fields (and Properties)

        /// <summary>
        /// Used when no support value is applied; with All, Supports accepts every key until a
        /// source narrows it.
        /// </summary>
        protected override Object DefaultSupportValue {
            get { return InteractionStatuses.All; }
        }

        public MetroObjectStatus Error1 {
            get { return this[MetroInteractionStatus.Error1]; }
        }

        public MetroObjectStatus Error2 {
            get { return this[MetroInteractionStatus.Error2]; }
        }

        public MetroObjectStatus Error3 {
            get { return this[MetroInteractionStatus.Error3]; }
        }

        public MetroObjectStatus Error4 {
            get { return this[MetroInteractionStatus.Error4]; }
        }

        public MetroObjectStatus Error5 {
            get { return this[MetroInteractionStatus.Error5]; }
        }

        public MetroObjectStatus Error6 {
            get { return this[MetroInteractionStatus.Error6]; }
        }

        public MetroObjectStatus Error7 {
            get { return this[MetroInteractionStatus.Error7]; }
        }

        public MetroObjectStatus Error8 {
            get { return this[MetroInteractionStatus.Error8]; }
        }

        public MetroObjectStatus Highlight1 {
            get { return this[MetroInteractionStatus.Highlight1]; }
        }

        public MetroObjectStatus Highlight2 {
            get { return this[MetroInteractionStatus.Highlight2]; }
        }

        public MetroObjectStatus Highlight3 {
            get { return this[MetroInteractionStatus.Highlight3]; }
        }

        public MetroObjectStatus Highlight4 {
            get { return this[MetroInteractionStatus.Highlight4]; }
        }

        public MetroObjectStatus Highlight5 {
            get { return this[MetroInteractionStatus.Highlight5]; }
        }

        public MetroObjectStatus Highlight6 {
            get { return this[MetroInteractionStatus.Highlight6]; }
        }

        public MetroObjectStatus Highlight7 {
            get { return this[MetroInteractionStatus.Highlight7]; }
        }

        public MetroObjectStatus Highlight8 {
            get { return this[MetroInteractionStatus.Highlight8]; }
        }

        public MetroObjectStatus None {
            get { return this[MetroInteractionStatus.None]; }
        }

        /// <summary>
        /// Returns the base dictionary's Values, one MetroObjectStatus per stored interaction
        /// status.
        /// </summary>
        public IEnumerable<MetroObjectStatus> ObjectStatuses {
            get { return Values; }
        }

        public MetroObjectStatus Warning1 {
            get { return this[MetroInteractionStatus.Warning1]; }
        }

        public MetroObjectStatus Warning2 {
            get { return this[MetroInteractionStatus.Warning2]; }
        }

        public MetroObjectStatus Warning3 {
            get { return this[MetroInteractionStatus.Warning3]; }
        }

        public MetroObjectStatus Warning4 {
            get { return this[MetroInteractionStatus.Warning4]; }
        }

        public MetroObjectStatus Warning5 {
            get { return this[MetroInteractionStatus.Warning5]; }
        }

        public MetroObjectStatus Warning6 {
            get { return this[MetroInteractionStatus.Warning6]; }
        }

        public MetroObjectStatus Warning7 {
            get { return this[MetroInteractionStatus.Warning7]; }
        }

        public MetroObjectStatus Warning8 {
            get { return this[MetroInteractionStatus.Warning8]; }
        }

        #endregion

        /// <summary>
        /// Merges a single status entry by delegating to MetroObjectStatus.Merge, with this theme
        /// as the context.
        /// </summary>
        protected override MetroObjectStatus Merge(MetroInteractionStatus key) {
            return MetroObjectStatus.Merge(key, this);
        }

        /// <summary>
        /// The key counts as supported when all of its bits are set in the support flags. For
        /// example, with supports = Error1|Warning1, Error1 gives (Error1 &amp; supports) == Error1
        /// and returns true, while Highlight1 gives 0 and returns false. None is always accepted.
        /// </summary>
        internal override Boolean Supports(MetroInteractionStatus key) {
            DebugX.WriteLine(AbsolutePath);

            ParsedValueContext<Object> context;

            InteractionStatuses supports;

            if (TryGetAppliedSupport(out context))
                supports = (InteractionStatuses) context.Result;
            else {
                // A failed lookup that carries an error is rethrown rather than replaced by the
                // default, so a bad support value surfaces here.
                if (context.Error != null)
                    throw context.Error;

                supports = (InteractionStatuses) DefaultSupportValue;
            }

            return key == MetroInteractionStatus.None || ((Int32) key & (UInt32) supports) == (Int32) key;
        }

        /// <summary>
        /// Intersects the two flag sets and never fails. For example, All &amp; (Error1|Warning1)
        /// leaves only Error1|Warning1.
        /// </summary>
        protected override Boolean TryCombineSupport(Object value1, Object value2, out Object result) {
            var supports1 = (InteractionStatuses) value1;
            var supports2 = (InteractionStatuses) value2;

            result = supports1 & supports2;
            return true;
        }

        protected override Boolean TryParseItemKey(String key, out MetroInteractionStatus result) {
            return MetroObjectStatus.TryParseKeyValue(key, out result);
        }

        /// <summary>
        /// Theme keys are plain strings, so any non-null value is accepted unchanged.
        /// </summary>
        protected override Boolean TryParseKey(String value, out String result) {
            return TryParseKeyValue(value, out result);
        }

        /// <summary>
        /// Enum.TryParse ignores case and accepts enum names, comma-separated name lists or numeric
        /// text. On null or unparsable input, result is None and false is returned.
        /// </summary>
        protected override Boolean TryParseSupport(String value, out Object result) {
            InteractionStatuses supports;

            if (value != null && Enum.TryParse(value, true, out supports)) {
                result = supports;
                return true;
            }

            result = InteractionStatuses.None;
            return false;
        }

        #region Static members

        /// <summary>
        /// Validates both arguments, then builds the merged theme through the generic base Merge
        /// with this class's type arguments.
        /// </summary>
        internal static MetroObjectTheme Merge([NotNull] String key, [NotNull] MetroObject parent) {
            if (key == null)
                throw new ArgumentNullException("key");

            if (parent == null)
                throw new ArgumentNullException("parent");

            return Merge<String, MetroObjectTheme, MetroInteractionStatus, MetroObjectStatus>(key, parent);
        }

        /// <summary>
        /// Only null is rejected; an empty string counts as a valid key.
        /// </summary>
        internal static Boolean TryParseKeyValue(String value, out String result) {
            result = value;
            return result != null;
        }

        #endregion
    }
}
