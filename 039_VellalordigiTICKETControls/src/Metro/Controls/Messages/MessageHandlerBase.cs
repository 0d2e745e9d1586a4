/*
 * Base for message handlers. It keeps the message ids given at construction as a read-only list
 * and an Enabled flag, and it declares an abstract Handle that subclasses fill from each incoming
 * message. Static helpers build id lists by appending to an optional inherited list. They also
 * resolve the control that owns a window handle so an item can be looked up by point.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages
{
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Providers;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    internal abstract class MessageHandlerBase : IEnableableMessageHandler
    {
        protected MessageHandlerBase([NotNull] IEnumerable<int> messageIds)
        {
            if (messageIds == null) throw new ArgumentNullException("messageIds");
            MessageIds = messageIds.AsReadOnlyList();
        }

        private bool _Enabled = true;
        public bool Enabled
        {
            get { return _Enabled; }
            set
            {
                // Assigning the current value returns early, so OnEnabledChanged fires only on a
                // real change.
                if (_Enabled == value) return;
                _Enabled = value;
                OnEnabledChanged();
            }
        }
        protected virtual void OnEnabledChanged() { }

        protected abstract IntPtr Handle { get; }

        /// <summary>
        /// Evaluated once when the type is initialised and shared by every handler, so design mode
        /// cannot change per instance.
        /// </summary>
        protected static readonly bool IsDesignMode = MetroComponentExtends.DesignMode;


        protected static IEnumerable<int> ConcatMessageIds([CanBeNull] IEnumerable<int> messageIds, [NotNull] params int[] values)
        {
            if (values == null) throw new ArgumentNullException("values");
            // A null base list gives just values. For example, base {1, 2} with values 3 yields 1,
            // 2, 3, evaluated lazily by Concat.
            return messageIds == null ? (values) : messageIds.Concat(values);
        }
        protected static IEnumerable<int> ConcatMessageIds([CanBeNull] IEnumerable<int> messageIds, [NotNull] IEnumerable<int> values)
        {
            if (values == null) throw new ArgumentNullException("values");
            return messageIds == null ? (values) : messageIds.Concat(values);
        }

        protected static IAssociatedItemProvider<Point, T> GetItemProvider<T>(IntPtr hWnd)
        {
            // Control.FromHandle gives null when no control owns the handle, and the as cast gives
            // null for controls that are not providers. Both cases throw below.
            var result = Control.FromHandle(hWnd) as IAssociatedItemProvider<Point, T>;
            if (result == null) throw new InvalidCastException("Control must be a relay target provider");
            return result;
        }
        internal static bool TryGetTarget<T>(IntPtr hWnd, Point key, out T result)
        {
            // Throws rather than returning false when the window is not a provider. False comes
            // only from the provider's own lookup.
            return GetItemProvider<T>(hWnd).TryGetItem(key, out result);
        }


        #region IEnableableMessageHandler

        public IReadOnlyList<int> MessageIds { get; private set; }
        #endregion
    }
}
