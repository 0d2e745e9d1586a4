/*
 * Adds, detects and removes an EnterMovesToNextBehavior on extensible text boxes by working
 * directly on the source's Extensions collection.
 */
using System;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Parameter.")]
    public static class TextBoxEnterMovesToNextBehavior
    {
        public static void AddEnterMovesToNextBehavior(this IExtensibleObject<ExtensibleTextBox> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Each call attaches a fresh instance, so repeated calls stack behaviors.
            source.Extensions.Add(new EnterMovesToNextBehavior<ExtensibleTextBox>());
        }

        public static bool ContainsEnterMovesToNextBehavior(this IExtensibleObject<ExtensibleTextBox> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return source.Extensions.Contains<ExtensibleTextBox, EnterMovesToNextBehavior<ExtensibleTextBox>>();
        }

        public static bool RemoveEnterMovesToNextBehavior(this IExtensibleObject<ExtensibleTextBox> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Removes every attached instance and returns true only if at least one was found,
            // unlike a single-item remove.
            return source.Extensions.RemoveAll(x => x is EnterMovesToNextBehavior<ExtensibleTextBox>) > 0;
        }
    }
}
