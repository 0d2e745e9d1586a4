/*
 * Attaches, detects and detaches a content adapter on extensible header presenters. Each static
 * extension method passes the adapter type to ExtensionHelper, which adds it to, finds it in or
 * removes it from the source's extensions. The generic adapter class builds on
 * GetSetPropertyValueAdapterBase. It names "Content" as its property and gives no change-event
 * name. It maps its own Content property and ContentChanged event onto the base Value and
 * ValueChanged members, so callers see the value under a content-specific name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities.Extensibility;
using System.ServiceModel;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Parameter.")]
        public static class HeaderPresenterContentAdapter
        {
            /// <summary>
            /// Returns the adapter instance that ExtensionHelper adds, typed as IContentAdapter.
            /// </summary>
            public static IContentAdapter AddContentAdapter<TComponent>(this IExtensibleObject<TComponent> source) where TComponent : HeaderPresenter, Utilities.Synchronization.ISynchronizable, IExtensibleObject<TComponent>
            {
                return ExtensionHelper<TComponent>.Add<HeaderPresenterContentAdapter<TComponent>>(source);
            }

            /// <summary>
            /// True when an adapter of this exact generic type is already attached to the source.
            /// </summary>
            public static bool ContainsContentAdapter<TComponent>(this IExtensibleObject<TComponent> source) where TComponent : HeaderPresenter, Utilities.Synchronization.ISynchronizable, IExtensibleObject<TComponent>
            {
                return ExtensionHelper<TComponent>.Contains<HeaderPresenterContentAdapter<TComponent>>(source);
            }

            public static bool RemoveContentAdapter<TComponent>(this IExtensibleObject<TComponent> source) where TComponent : HeaderPresenter, Utilities.Synchronization.ISynchronizable, IExtensibleObject<TComponent>
            {
                return ExtensionHelper<TComponent>.Remove<HeaderPresenterContentAdapter<TComponent>>(source);
            }
        }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Casting helper.")]
        internal class HeaderPresenterContentAdapter<TComponent> : GetSetPropertyValueAdapterBase<TComponent>, IContentAdapter where TComponent : HeaderPresenter, Utilities.Synchronization.ISynchronizable, IExtensibleObject<TComponent>
        {
            /// <summary>
            /// Null instead of an event name, unlike the text adapter, which supplies
            /// "TextChanged".
            /// </summary>
            protected override string ChangedEventName
            {
                get
                {
                    return null;
                }
            }

            protected override string PropertyName
            {
                get
                {
                    return "Content";
                }
            }

            /// <summary>
            /// Typed as object because the base class here takes no value type argument.
            /// </summary>
            public object Content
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
            /// Subscriptions are forwarded to the base ValueChanged event, so this adapter keeps no
            /// handler list of its own.
            /// </summary>
            public event EventHandler<Utilities.Events.ValueChangedEventArgs> ContentChanged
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
