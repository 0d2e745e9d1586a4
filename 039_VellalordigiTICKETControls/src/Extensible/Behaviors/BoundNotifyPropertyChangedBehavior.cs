/*
 * Binds a control to a named property of an INotifyPropertyChanged source by adding a behavior to
 * the control's extensions. The static class creates that behavior and checks for one by type. The
 * behavior gives BoundPropertyBehaviorBase the add and remove steps for the source's change
 * notification. It stores the handler it receives from the base and subscribes its own
 * PropertyChanged listener through WeakEventManager. It then forwards only notifications for the
 * source property, as a plain EventHandler call with EventArgs.Empty.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Parameter.")]
    public static class BoundNotifyPropertyChangedBehavior
    {
        /// <summary>
        /// Each call adds another behavior; nothing here prevents several bindings on one control.
        /// </summary>
        public static void AddBoundPropertyBehavior<TComponent>(this TComponent source, INotifyPropertyChanged propertyChanged, string sourcePropertyName, string targetPropertyName) where TComponent : Control, ISynchronizable, IExtensibleObject<TComponent>
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            source.Extensions.Add(new BoundNotifyPropertyChangedBehavior<TComponent>(propertyChanged, sourcePropertyName, targetPropertyName));
        }

        public static bool ContainsBoundPropertyBehavior<TComponent>(this TComponent source) where TComponent : Control, ISynchronizable, IExtensibleObject<TComponent>
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return source.Extensions.Contains<TComponent, BoundNotifyPropertyChangedBehavior<TComponent>>();
        }
    }

    [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Casting helper.")]
    internal class BoundNotifyPropertyChangedBehavior<TTargetComponent> : BoundPropertyBehaviorBase<TTargetComponent, INotifyPropertyChanged> where TTargetComponent : ISynchronizable, IExtensibleObject<TTargetComponent>
    {
        /// <summary>
        /// Handler to call when the bound source property changes; there is only one slot, so a
        /// second add replaces the first handler.
        /// </summary>
        private EventHandler _Handler;

        public BoundNotifyPropertyChangedBehavior([NotNull] INotifyPropertyChanged component, [NotNull] string sourcePropertyName, [NotNull] string targetPropertyName)
            : base(component, sourcePropertyName, targetPropertyName)
        {
        }

        /// <summary>
        /// Compares names exactly, so a notification with a null or empty PropertyName is not
        /// forwarded.
        /// </summary>
        private void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_Handler != null && e.PropertyName == SourceProperty.Name)
            {
                _Handler(sender, EventArgs.Empty);
            }
        }

        protected override void SourcePropertyChangedEventHandlerAdd(INotifyPropertyChanged component, EventHandler handler)
        {
            _Handler = handler;
            System.Windows.WeakEventManager.AddHandler<INotifyPropertyChanged, PropertyChangedEventHandler>(component, "PropertyChanged", OnSourcePropertyChanged);
        }

        /// <summary>
        /// Clears the stored handler after unsubscribing; any notification that still arrives
        /// afterwards is dropped by the null check in OnSourcePropertyChanged.
        /// </summary>
        protected override void SourcePropertyChangedEventHandlerRemove(INotifyPropertyChanged component, EventHandler handler)
        {
            System.Windows.WeakEventManager.RemoveHandler<INotifyPropertyChanged, PropertyChangedEventHandler>(component, "PropertyChanged", OnSourcePropertyChanged);
            _Handler = null;
        }
    }
}
