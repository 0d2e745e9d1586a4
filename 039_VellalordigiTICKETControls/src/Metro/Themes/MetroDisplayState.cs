/*
 * Holds the theme properties for one control display state, keyed by property name, within a
 * dictionary base keyed by MetroControlState, and serializes under the XML type name DisplayState.
 * State keys parse case-insensitively to MetroControlState, and property keys are parsed by
 * MetroProperty. Merging one property or a whole state is handed to MetroProperty and to the
 * base's generic merge. Every key counts as supported, with an empty string as the default support
 * value.
 */
#region

using System;
using System.Collections.Generic;
using System.Xml.Serialization;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Themes
{
    [XmlType("DisplayState")]
    internal sealed class MetroDisplayState : MetroDictionaryBase<MetroControlState, string, MetroProperty>
    {
        #region Properties

        protected override object DefaultSupportValue
        {
            get { return string.Empty; }
        }

        internal IEnumerable<MetroProperty> Properties
        {
            get { return Values; }
        }

        #endregion

        #region Methods

        protected override MetroProperty Merge(string key)
        {
            return MetroProperty.Merge(key, this);
        }

        internal override bool Supports(string key)
        {
            return true;
        }

        protected override bool TryCombineSupport(object value1, object value2, out object result)
        {
            // Combining keeps the first value unchanged and succeeds only when that value is not
            // null.
            result = value1;

            return result != null;
        }

        protected override bool TryParseItemKey(string key, out string result)
        {
            return MetroProperty.TryParseKey(key, out result);
        }

        protected override bool TryParseKey(string value, out MetroControlState result)
        {
            return TryParseKeyValue(value, out result);
        }

        protected override bool TryParseSupport(string value, out object result)
        {
            // Any non-null string is accepted unchanged as a support value.
            result = value;

            return result != null;
        }

        internal static MetroDisplayState Merge(MetroControlState key, MetroObject parent)
        {
            return Merge<MetroControlState, MetroDisplayState, string, MetroProperty>(key, parent);
        }

        internal static bool TryParseKeyValue(string value, out MetroControlState result)
        {
            result = MetroControlState.Normal;

            // On null, empty or unrecognised input this returns false with Normal; Enum.TryParse
            // with ignoreCase set also accepts forms such as "normal" and numeric strings.
            return !string.IsNullOrEmpty(value) && Enum.TryParse(value, true, out result);
        }

        #endregion
    }
}
