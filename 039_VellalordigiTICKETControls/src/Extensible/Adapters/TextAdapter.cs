/*
 * Attaches, detects and detaches a string-typed text adapter on extensible controls. Each
 * extension method hands the adapter type to ExtensionHelper, which carries out the operation on
 * the source's extensions. The adapter derives from GetSetPropertyValueAdapterBase with a string
 * value type. It names "Text" as its property and "TextChanged" as its change event, and maps its
 * Text property and TextChanged event onto the base Value and ValueChanged.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Parameter.")]
    public static class TextAdapter
    {
        /// <summary>
        /// The extension methods require a Control, while the adapter class itself only requires a
        /// class that implements IComponent.
        /// </summary>
        public static ITextAdapter AddTextAdapter<TComponent>(this IExtensibleObject<TComponent> source) where TComponent : Control, ISynchronizable, IExtensibleObject<TComponent>
        {
            return ExtensionHelper<TComponent>.Add<TextAdapter<TComponent>>(source);
        }

        public static bool ContainsTextAdapter<TComponent>(this IExtensibleObject<TComponent> source) where TComponent : Control, ISynchronizable, IExtensibleObject<TComponent>
        {
            return ExtensionHelper<TComponent>.Contains<TextAdapter<TComponent>>(source);
        }

        public static bool RemoveTextAdapter<TComponent>(this IExtensibleObject<TComponent> source) where TComponent : Control, ISynchronizable, IExtensibleObject<TComponent>
        {
            return ExtensionHelper<TComponent>.Remove<TextAdapter<TComponent>>(source);
        }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Casting helper.")]
    internal class TextAdapter<TComponent> : GetSetPropertyValueAdapterBase<TComponent, string>, ITextAdapter where TComponent : class, IComponent, ISynchronizable, IExtensibleObject<TComponent>
    {
        /// <summary>
        /// Event name paired with PropertyName; the header content adapter supplies null here
        /// instead.
        /// </summary>
        protected override string ChangedEventName
        {
            get
            {
                return "TextChanged";
            }
        }

        protected override string PropertyName
        {
            get
            {
                return "Text";
            }
        }

        public string Text
        {
            get
            {
                return Value;
            }

            set
            {
                Value = value;
            }
        }

        /// <summary>
        /// Handlers are forwarded to the base ValueChanged event and receive string-typed event
        /// arguments.
        /// </summary>
        public event EventHandler<Utilities.Events.ValueChangedEventArgs<string>> TextChanged
        {
            add
            {
                ValueChanged += value;
            }

            remove
            {
                ValueChanged -= value;
            }
        }
    }
}
