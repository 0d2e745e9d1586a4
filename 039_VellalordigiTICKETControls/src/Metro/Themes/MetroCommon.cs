/*
 * Holds the theme's "Common" section as a dictionary of string keys to MetroProperty items. All
 * key and support parsing passes strings through unchanged, rejecting only null. Items are
 * resolved by handing the key and this section to MetroProperty.Merge. The support queries are not
 * supported and throw.
 */
using System;
using System.Xml.Serialization;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Themes
{
    [XmlType("Common")]
    internal sealed class MetroCommon : MetroDictionaryBase<string, string, MetroProperty>
    {
        // ----------------------------------------------------- [Constructor] ---

        public MetroCommon()
        {
            // The section key is fixed, so every instance identifies itself as "Common" whatever
            // its XML name.
            this.KeyRaw = "Common";
        }

        // ------------------------------------------ [Internal and Protected] ---

        protected override object DefaultSupportValue
        {
            get { throw new NotSupportedException(); }
        }

        protected override MetroProperty Merge(string key)
        {
            // Building the merged item is delegated to MetroProperty.Merge, with this section as
            // the parent that copies and based-on lookups start from.
            return MetroProperty.Merge(key, this);
        }

        internal override bool Supports(string key)
        {
            throw new NotSupportedException();
        }

        protected override bool TryCombineSupport(object value1, object value2, out object result)
        {
            // Keeps only the first value; the result fails only when that first value is null.
            result = value1;
            return result != null;
        }

        protected override bool TryParseItemKey(string key, out string result)
        {
            // MetroProperty.TryParseKey always succeeds, so any item key, null included, is
            // accepted as is.
            return MetroProperty.TryParseKey(key, out result);
        }

        protected override bool TryParseKey(string value, out string result)
        {
            return TryParseKeyVaue(value, out result);
        }

        protected override bool TryParseSupport(string value, out object result)
        {
            result = value;
            return result != null;
        }

        internal static MetroCommon Merge([NotNull] string key, MetroObject parent)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            // The null check runs before the generic merge is reached, so a null key never gets
            // past this point.
            return Merge<string, MetroCommon, string, MetroProperty>(key, parent);
        }

        internal static bool TryParseKeyVaue(string value, out string result)
        {
            // Identity parse: "Accent" stays "Accent", and only null makes it fail.
            result = value;
            return result != null;
        }
    }
}
