/*
 * Adapts any WinForms ToolStripItem to the link-label, label, button and image-list-item
 * controller interfaces, so the item's text, tool tip, alignment, image, status, visibility,
 * enabled state, width, auto-size and image index or key can be read and set through one
 * controller. Each public property hands a private accessor pair to the base class's
 * SynchronizedGet and SynchronizedSet, and each accessor only touches the item. The
 * InvokeRequired, Invoke, BeginInvoke and EndInvoke overrides supply thread marshalling by routing
 * calls through the strip that currently hosts the item, because a ToolStripItem is not itself a
 * Control. Click subscriptions go through a weak event manager instead of the item's own event.
 */
using System;
using System.Windows.Forms;
namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding.ViewControllers.ToolStripItemControllers
{
    /// <summary>
    /// TView fixes the concrete item type, so a derived controller can override a single accessor
    /// and use members that only that item type has.
    /// </summary>
    internal class ToolStripItemController<TView> : ViewControllerBase<TView>, ILinkLabelViewController, ILabelViewController, IButtonViewController, IImageListItemViewController
        where TView : ToolStripItem
    {
        public ToolStripItemController(TView view) : base(view)
        {
        }
        /// <summary>
        /// When TryGetView yields no view, nothing is subscribed and no error is raised, so the
        /// caller is not told that the handler was dropped.
        /// </summary>
        public void AddClickEventHandler(EventHandler handler)
        {
            if (TryGetView(out TView view))
            {
                // The weak event manager keeps the item from holding the subscriber alive. The
                // handler is rewrapped as EventHandler<EventArgs> over its own target and method
                // because the manager's generic signature requires that delegate type.
                System.Windows.WeakEventManager<TView, EventArgs>.AddHandler(view, "Click", ToWeakClickHandler(handler));
            }
        }
        /// <summary>
        /// Removal only finds the subscription when the handler has the same target and method as
        /// the one that was added.
        /// </summary>
        public void RemoveClickEventHandler(EventHandler handler)
        {
            if (TryGetView(out TView view))
            {
                System.Windows.WeakEventManager<TView, EventArgs>.RemoveHandler(view, "Click", ToWeakClickHandler(handler));
            }
        }
        /// <summary>
        /// Add and remove build the same wrapper, so the manager finds the handler again by its
        /// target and method.
        /// </summary>
        private static EventHandler<EventArgs> ToWeakClickHandler(EventHandler handler)
        {
            // EventHandler and EventHandler<EventArgs> have the same parameter list, so the
            // conversion succeeds. The new delegate binds the same target, so an instance handler
            // still runs on its original object.
            return (EventHandler<EventArgs>)Delegate.CreateDelegate(typeof(EventHandler<EventArgs>), handler.Target, handler.Method);
        }
        /// <summary>
        /// Per WinForms, ImageIndex and ImageKey are mutually exclusive on the item, so setting one
        /// through this controller clears the other.
        /// </summary>
        public int ImageIndex
        {
            get => SynchronizedGet(GetImageIndexSynchronized);
            set => SynchronizedSet(SetImageIndexSynchronized, value);
        }
        public string ImageKey
        {
            get => SynchronizedGet(GetImageKeySynchronized);
            set => SynchronizedSet(SetImageKeySynchronized, value);
        }
        public bool AutoSize
        {
            get => SynchronizedGet(GetAutoSizeSynchronized);
            set => SynchronizedSet(SetAutoSizeSynchronized, value);
        }
        /// <summary>
        /// Posts the delegate to the ToolStrip returned by GetCurrentParent and returns without
        /// waiting. The strip's window thread is the one that owns the item.
        /// </summary>
        protected sealed override IAsyncResult BeginInvoke(TView view, Delegate method, object[] args)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            if (method == null)
                throw new ArgumentNullException(nameof(method));
            var parent = view.GetCurrentParent();
            return parent.BeginInvoke(method, args);
        }
        /// <summary>
        /// Completes a call begun by BeginInvoke. It asks the current parent strip for the
        /// delegate's return value and blocks until the posted call has finished.
        /// </summary>
        protected sealed override object EndInvoke(TView view, IAsyncResult result)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            if (result == null)
                throw new ArgumentNullException(nameof(result));
            var parent = view.GetCurrentParent();
            return parent.EndInvoke(result);
        }
        /// <summary>
        /// The private accessors are the units that SynchronizedGet and SynchronizedSet receive.
        /// Each one throws for a null view rather than returning a default value.
        /// </summary>
        private bool GetAutoSizeSynchronized(TView view)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            return view.AutoSize;
        }
        private int GetImageIndexSynchronized(TView view)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            return view.ImageIndex;
        }
        private string GetImageKeySynchronized(TView view)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            return view.ImageKey;
        }
        /// <summary>
        /// This is the synchronous counterpart of BeginInvoke. It runs the delegate on the parent
        /// strip's thread and returns the delegate's result.
        /// </summary>
        protected override object Invoke(TView view, Delegate method, params object[] args)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            if (method == null)
                throw new ArgumentNullException(nameof(method));
            var parent = view.GetCurrentParent();
            return parent.Invoke(method, args);
        }
        /// <summary>
        /// An item with no parent strip has no window thread to marshal to. Returning false lets
        /// the caller touch the item directly on the current thread.
        /// </summary>
        protected override bool InvokeRequired(TView view)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            var parent = view.GetCurrentParent();
            // Example: an item that has not yet been added to any strip gives a null parent, so
            // this returns false even on a worker thread.
            return parent == null ? false : parent.InvokeRequired;
        }
        private void SetAutoSizeSynchronized(TView view, bool value)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            view.AutoSize = value;
        }
        private void SetImageIndexSynchronized(TView view, int value)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            view.ImageIndex = value;
        }
        private void SetImageKeySynchronized(TView view, string value)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            view.ImageKey = value;
        }
        protected override System.Drawing.ContentAlignment SynchronizedGetAlignment(TView view)
        {
            return view.TextAlign;
        }
        protected override bool SynchronizedGetEnabled(TView view)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            return view.Enabled;
        }
        protected override object SynchronizedGetImage(TView view)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            return view.GetImage();
        }
        protected override InteractionStatuses SynchronizedGetStatuses(TView view)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            return view.GetStatus();
        }
        protected override string SynchronizedGetText(TView view)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            return view.Text;
        }
        protected override string SynchronizedGetToolTipText(TView view)
        {
            return view.ToolTipText;
        }
        protected override bool SynchronizedGetVisible(TView view)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            return view.Visible;
        }
        protected override int SynchronizedGetWidth(TView view)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            return view.Width;
        }
        protected override void SynchronizedSetAlignment(TView view, System.Drawing.ContentAlignment value)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            view.TextAlign = value;
        }
        protected override void SynchronizedSetEnabled(TView view, bool value)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            view.Enabled = value;
        }
        /// <summary>
        /// The value is passed as an object and handed unchanged to the item's SetImage, so any
        /// conversion is left to that method.
        /// </summary>
        protected override void SynchronizedSetImage(TView view, object value)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            view.SetImage(value);
        }
        protected override void SynchronizedSetStatuses(TView view, InteractionStatuses value)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            view.SetStatus(value);
        }
        protected override void SynchronizedSetText(TView view, string value)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            view.Text = value;
        }
        protected override void SynchronizedSetToolTipText(TView view, string value)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            view.ToolTipText = value;
        }
        protected override void SynchronizedSetVisible(TView view, bool value)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            view.Visible = value;
        }
        protected override void SynchronizedSetWidth(TView view, int value)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            view.Width = value;
        }
    }
}
