/*
 * Carries a relayed mouse event for an IRelayNcMouse target. It maps each kind of relay the base
 * class requests onto the target's matching non-client handler. Constructor arguments pass
 * straight to the base. Every override throws ArgumentNullException for a null target before
 * calling it. Overrides for events with arguments forward the HandledMouseEventArgs unchanged, and
 * the others call parameterless handlers. Mouse-wheel relays are not mapped and always end in an
 * exception.
 */
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying
{
    internal class RelayedNcMouseEventData : RelayedMouseEventData<IRelayNcMouse>
    {
        #region Constructors

        public RelayedNcMouseEventData(int messageId,
                                       RelayedMouseEventType mouseEventType,
                                       HandledMouseEventArgs eventArgs,
                                       [NotNull] IRelayNcMouse target)
            : base(messageId, mouseEventType, eventArgs, target)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Click and double-click carry no event arguments, so the target gets no position or
        /// button data.
        /// </summary>
        protected override void RelayClick([NotNull] IRelayNcMouse target)
        {
            if (target == null)
                throw new System.ArgumentNullException("target");
            target.OnRelayNcClick();
        }

        protected override void RelayDoubleClick([NotNull] IRelayNcMouse target)
        {
            if (target == null)
                throw new System.ArgumentNullException("target");
            target.OnRelayNcDoubleClick();
        }

        /// <summary>
        /// The event arguments received here are forwarded as they are, not the ones given to the
        /// constructor.
        /// </summary>
        protected override void RelayMouseClick([NotNull] IRelayNcMouse target,
                                                HandledMouseEventArgs eventArgs)
        {
            if (target == null)
                throw new System.ArgumentNullException("target");
            target.OnRelayNcMouseClick(eventArgs);
        }

        protected override void RelayMouseDoubleClick([NotNull] IRelayNcMouse target,
                                                      HandledMouseEventArgs eventArgs)
        {
            if (target == null)
                throw new System.ArgumentNullException("target");
            target.OnRelayNcMouseDoubleClick(eventArgs);
        }

        /// <summary>
        /// Because HandledMouseEventArgs is forwarded, the target can set Handled to report that it
        /// consumed the press.
        /// </summary>
        protected override void RelayMouseDown([NotNull] IRelayNcMouse target,
                                               HandledMouseEventArgs eventArgs)
        {
            if (target == null)
                throw new System.ArgumentNullException("target");
            target.OnRelayNcMouseDown(eventArgs);
        }

        /// <summary>
        /// Enter, hover and leave have no arguments, so only the target's parameterless handler is
        /// called.
        /// </summary>
        protected override void RelayMouseEnter([NotNull] IRelayNcMouse target)
        {
            if (target == null)
                throw new System.ArgumentNullException("target");
            target.OnRelayNcMouseEnter();
        }

        protected override void RelayMouseHover([NotNull] IRelayNcMouse target)
        {
            if (target == null)
                throw new System.ArgumentNullException("target");
            target.OnRelayNcMouseHover();
        }

        protected override void RelayMouseLeave([NotNull] IRelayNcMouse target)
        {
            if (target == null)
                throw new System.ArgumentNullException("target");
            target.OnRelayNcMouseLeave();
        }

        /// <summary>
        /// Move events are forwarded without filtering, so the target receives each one the base
        /// relays.
        /// </summary>
        protected override void RelayMouseMove([NotNull] IRelayNcMouse target,
                                               HandledMouseEventArgs eventArgs)
        {
            if (target == null)
                throw new System.ArgumentNullException("target");
            target.OnRelayNcMouseMove(eventArgs);
        }

        protected override void RelayMouseUp([NotNull] IRelayNcMouse target,
                                             HandledMouseEventArgs eventArgs)
        {
            if (target == null)
                throw new System.ArgumentNullException("target");
            target.OnRelayNcMouseUp(eventArgs);
        }

        /// <summary>
        /// A null target still gets ArgumentNullException first. Any other target gets
        /// InvalidOperationException, because no non-client wheel handler is called.
        /// </summary>
        protected override void RelayMouseWheel([NotNull] IRelayNcMouse target,
                                                HandledMouseEventArgs eventArgs)
        {
            if (target == null)
                throw new System.ArgumentNullException("target");
            throw new System.InvalidOperationException();
        }

        #endregion
    }
}
