/*
 * Lets a caller attach an action that runs each time a Windows Forms control loses focus. The
 * static helpers add, look for and remove an InvokeOnLostFocusBehavior in the control's Extensions
 * collection. The behavior subscribes to LostFocus when it is associated with a control and
 * unsubscribes when that association moves away. Each LostFocus event calls the stored action
 * once, with no arguments. Remove clears every such behavior at once and reports whether there was
 * any.
 */
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Behaviors;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Extensibility;
using System;
using System.ServiceModel;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    public static class InvokeOnLostFocusBehavior
    {
        public static void AddInvokeOnLostFocusBehavior<TComponent>(
          this IExtensibleObject<TComponent> source,
          [NotNull] Action action)
          where TComponent : System.Windows.Forms.Control, IExtensibleObject<TComponent>
        {
            if (source == null)
                throw new ArgumentNullException("source");
            // The action is checked here so that a null fails at this call; the behavior's
            // constructor checks it again.
            if (action == null)
                throw new ArgumentNullException("action");
            source.Extensions.Add(new InvokeOnLostFocusBehavior<TComponent>(action));
        }

        public static bool ContainsInvokeOnLostFocusBehavior<TComponent>(
          this IExtensibleObject<TComponent> source)
          where TComponent : System.Windows.Forms.Control, IExtensibleObject<TComponent>
        {
            if (source == null)
                throw new ArgumentNullException("source");
            return source.Extensions.Contains<TComponent, InvokeOnLostFocusBehavior<TComponent>>();
        }

        public static bool RemoveInvokeOnLostFocusBehavior<TComponent>(
          this IExtensibleObject<TComponent> source)
          where TComponent : System.Windows.Forms.Control, IExtensibleObject<TComponent>
        {
            if (source == null)
                throw new ArgumentNullException("source");
            // The explicit Func cast fixes the lambda's parameter type as IExtension<TComponent>.
            // The result is true when at least one behavior was removed.
            return source.Extensions.RemoveAll((Func<IExtension<TComponent>, bool>)(x => x is InvokeOnLostFocusBehavior<TComponent>)) > 0;
        }
    }

    internal class InvokeOnLostFocusBehavior<TComponent> : Behavior<TComponent> where TComponent : System.Windows.Forms.Control, IExtensibleObject<TComponent>
    {
        /// <summary>
        /// Runs once per LostFocus event; the constructor rejects null, so it is never null.
        /// </summary>
        private readonly Action _Action;

        public InvokeOnLostFocusBehavior([NotNull] Action action)
        {
            if (action == null)
                throw new ArgumentNullException("action");
            this._Action = action;
        }

        /// <summary>
        /// Receives the previous and the new associated control and moves the LostFocus handler
        /// from one to the other. Without the removal, a detached control would keep calling the
        /// action and keep this behavior referenced. The removal works because a new EventHandler
        /// over the same method and target compares equal to the one that was added.
        /// </summary>
        protected override void OnAssociatedObjectChanged(TComponent oldValue, TComponent newValue)
        {
            base.OnAssociatedObjectChanged(oldValue, newValue);
            if (null != oldValue)
                oldValue.LostFocus -= new EventHandler(this.OnLostFocus);
            if (null != newValue)
                newValue.LostFocus += new EventHandler(this.OnLostFocus);
        }

        private void OnLostFocus(object sender, EventArgs e)
        {
            this._Action();
        }
    }
}
