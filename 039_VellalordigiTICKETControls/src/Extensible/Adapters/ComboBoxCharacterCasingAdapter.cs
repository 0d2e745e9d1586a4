/*
 * Extension methods that attach, look for and detach a character-casing adapter on an extensible
 * combo box. Adding goes through ExtensionHelper with CharacterCasingAdapter closed over
 * ExtensibleComboBox. The overload that takes a casing adds the adapter first and then sets the
 * casing on the adapter it gets back. Contains and Remove match any extension that implements
 * ICharacterCasingAdapter, not only the concrete type added here. Every method throws
 * ArgumentNullException for a null source before it reads Extensions.
 */
using System;
using System.Windows.Forms;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    public static class ComboBoxCharacterCasingAdapter
    {
        public static ICharacterCasingAdapter AddCharacterCasingAdapter(this IExtensibleObject<ExtensibleComboBox> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            return ExtensionHelper<ExtensibleComboBox>.Add<CharacterCasingAdapter<ExtensibleComboBox>>(source);
        }

        public static ICharacterCasingAdapter AddCharacterCasingAdapter(this IExtensibleObject<ExtensibleComboBox> source,
                                                                        CharacterCasing casing)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // Calls the one-argument overload and then sets the casing on the adapter that call
            // returns.
            ICharacterCasingAdapter adapter = AddCharacterCasingAdapter(source);
            adapter.CharacterCasing = casing;
            return adapter;
        }

        public static bool ContainsCharacterCasingAdapter(this IExtensibleObject<ExtensibleComboBox> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // The search is by interface, so an adapter of any class that implements
            // ICharacterCasingAdapter counts as present.
            return source.Extensions.Find<ICharacterCasingAdapter>() != null;
        }

        public static bool RemoveCharacterCasingAdapter(this IExtensibleObject<ExtensibleComboBox> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // Removes every matching extension and returns true when at least one was removed, or
            // false when there were none.
            return source.Extensions.RemoveAll(x => x is ICharacterCasingAdapter) > 0;
        }
    }
}
