/*
 * Extension methods that add, detect and remove the auto scroll bars behavior on an extensible
 * text box, acting only on its extension collection. Each throws ArgumentNullException for a null
 * source before touching the collection.
 */
using System;
using System.Linq;
using System.ServiceModel;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    public static class TextBoxAutoScrollBarsBehavior
    {
        public static void AddAutoScrollBarsBehavior(this IExtensibleObject<ExtensibleTextBox> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(@"source");
            }

            source.Extensions.Add(new AutoScrollBarsBehavior<ExtensibleTextBox>());
        }

        public static bool ContainsAutoScrollBarsBehavior(this IExtensibleObject<ExtensibleTextBox> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(@"source");
            }

            return source.Extensions.Contains<ExtensibleTextBox, AutoScrollBarsBehavior<ExtensibleTextBox>>();
        }

        public static bool RemoveAutoScrollBarsBehavior(this IExtensibleObject<ExtensibleTextBox> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(@"source");
            }

            // Every matching behavior is removed, not only the first. The result is true when at
            // least one was removed and false when none was present.
            return source.Extensions.RemoveAll(x => x is AutoScrollBarsBehavior<ExtensibleTextBox>) > 0;
        }
    }
}
