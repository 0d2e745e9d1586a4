/*
 * Extension methods that attach, look for and remove a behavior that selects all of a text box's
 * text, working directly on the control's Extensions collection. The nested behavior class
 * supplies only the selection step, and SelectAllOnFocusBehaviorBase decides when that step runs.
 * Contains and Remove match TextBoxSelectAllOnFocusBehavior<ExtensibleTextBox>, which is the only
 * type Add creates. Each method throws ArgumentNullException for a null source.
 */
using System;
using System.Windows.Forms;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Behaviors;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    public static class TextBoxSelectAllOnFocusBehavior
    {
        public static void AddSelectAllOnFocusBehavior(this IExtensibleObject<ExtensibleTextBox> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            source.Extensions.Add(new TextBoxSelectAllOnFocusBehavior<ExtensibleTextBox>());
        }

        public static bool ContainsSelectAllOnFocusBehavior(this IExtensibleObject<ExtensibleTextBox> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // The match is on the exact closed generic type that Add puts into the collection.
            return source.Extensions.Contains<ExtensibleTextBox, TextBoxSelectAllOnFocusBehavior<ExtensibleTextBox>>();
        }

        public static bool RemoveSelectAllOnFocusBehavior(this IExtensibleObject<ExtensibleTextBox> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // Removes every instance of the behavior; the result is true if any was present.
            return source.Extensions.RemoveAll(x => x is TextBoxSelectAllOnFocusBehavior<ExtensibleTextBox>) > 0;
        }
    }

    /// <summary>
    /// Selects the whole text; this closed type gives Contains and Remove one distinct type to
    /// match.
    /// </summary>
    internal class TextBoxSelectAllOnFocusBehavior<TTextBox> : SelectAllOnFocusBehaviorBase<TTextBox>
        where TTextBox : TextBox, IExtensibleObject<TTextBox>
    {
        protected override void SelectAll(TTextBox control) => control.SelectAll();
    }
}
