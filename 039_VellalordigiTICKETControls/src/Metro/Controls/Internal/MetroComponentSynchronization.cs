/*
 * Pushes theme-defined values onto a component's properties. For each synchronized entry of a
 * display state it finds the property of that name on the component's runtime type, resolves the
 * stored value for that property, and sets it only when the comparer for the property type says
 * the value differs. The return value tells whether any property was changed.
 */
using System;
using System.Linq;
using System.ComponentModel;
using Vellalor.digiTICKET.Controls.Metro.Themes;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal class MetroComponentSynchronization
    {
        public static bool Synchronize([NotNull]IMetroComponent owner, [NotNull]MetroDisplayState items)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            bool result = false;
            var ownerType = owner.GetType();
            // The loop runs over an array snapshot, so setters that change items do not break the
            // enumeration. A missing property, a missing comparer or an unreadable value throws,
            // and properties set before that point stay set.
            foreach (var kvp in items.Where(x => x.Value.IsSynchronized).ToArray())
            {
                var key = kvp.Key;
                var value = kvp.Value;
                PropertyDescriptor member = null;
                if (!MetroPropertyDescriptorProvider.Default.TryGetItem(ownerType, key, out member))
                {
                    throw new NotSupportedException(string.Format("{0} does not support property '{1}'", owner.Style.Name, kvp.Key));
                }
                System.Collections.IEqualityComparer comparer;
                if (!MetroComparerProvider.Default.TryGetItem(member.PropertyType, out comparer))
                {
                    throw new NotSupportedException(string.Format("{0} cannot determine comparer for property '{1}'", owner.Style.Name, kvp.Key));
                }
                ParsedValueContext<object> parsedValue;
                if (!value.TryGetValue(
                    owner,
                    member,
                    out parsedValue
                    ))
                {
                    throw parsedValue.Error ?? new InvalidOperationException(string.Format("Cannot retrieve '{0}' from '{1}'", member.Name, value));
                }

                var x = parsedValue.Result;
                var y = member.GetValue(owner);
                // Equal values are not written, so setters and their change handlers run only on a
                // real difference.
                if (!comparer.Equals(y, x))
                {
                    member.SetValue(owner, x);
                    result = true;
                }
            }
            return result;
        }
    }
}
