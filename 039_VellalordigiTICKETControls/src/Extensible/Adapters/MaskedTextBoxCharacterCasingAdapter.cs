using System;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    /// <summary>
    /// Extension methods that add, set up, detect and remove a character casing adapter on an
    /// extensible masked text box, working through its extension collection.
    /// </summary>
    public static class MaskedTextBoxCharacterCasingAdapter
    {
        #region Public Static Methods

        public static ICharacterCasingAdapter AddCharacterCasingAdapter(this IExtensibleObject<ExtensibleMaskedTextBox> source)
        {
            if (source == null) { throw new ArgumentNullException("source"); }

            return ExtensionHelper<ExtensibleMaskedTextBox>.Add<CharacterCasingAdapter<ExtensibleMaskedTextBox>>(source);
        }

        public static ICharacterCasingAdapter AddCharacterCasingAdapter(this IExtensibleObject<ExtensibleMaskedTextBox> source, CharacterCasing casing)
        {
            if (source == null) { throw new ArgumentNullException("source"); }

            // Adds a new adapter first and then sets its casing, so the returned adapter already
            // has the requested value.
            ICharacterCasingAdapter iface = AddCharacterCasingAdapter(source);
            iface.CharacterCasing = casing;
            return iface;
        }

        public static bool ContainsCharacterCasingAdapter(this IExtensibleObject<ExtensibleMaskedTextBox> source)
        {
            if (source == null) { throw new ArgumentNullException("source"); }
            
            // Matches by interface, so any extension implementing ICharacterCasingAdapter counts,
            // not only one added by these methods.
            return source.Extensions.Find<ICharacterCasingAdapter>() != null;
        }

        public static bool RemoveCharacterCasingAdapter(this IExtensibleObject<ExtensibleMaskedTextBox> source)
        {
            if (source == null) { throw new ArgumentNullException("source"); }
            
            // Removes every extension implementing the interface and returns true if at least one
            // was removed.
            return source.Extensions.RemoveAll(x => x is ICharacterCasingAdapter) > 0;
        }

        #endregion
    }
}
