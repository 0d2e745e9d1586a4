/*
 * Adapts any ToolStripItem to the proxy contracts for labels, buttons, link labels, image list
 * items and commanding. GetValue and SetValue map each TargetProperty key to the matching item
 * member. The ToolStrip that currently hosts the item serves as the marshalling control for
 * Invoke, BeginInvoke and EndInvoke. The item's Click and EnabledChanged events are forwarded
 * through weak subscriptions as the proxy's own events, and the proxy subscribes to the item's
 * Click only while its own Click has handlers. Image is cached locally and written to the item
 * through ControlExtends.SetImage when it changes.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.TargetProxies.ToolStripItems
{
    internal class ToolStripItemProxy<TToolStripItem> : TargetProxy<TToolStripItem>, ILinkLabelTargetProxy, ILabelTargetProxy, IButtonTargetProxy, IImageListItemTargetProxy, ICommandingTargetProxy where TToolStripItem : ToolStripItem
    {
        protected static readonly TargetProperty AutoSizeProperty = new TargetProperty<bool>("AutoSize");

        protected static readonly TargetProperty ImageIndexProperty = new TargetProperty<int>("ImageIndex");

        protected static readonly TargetProperty ImageKeyProperty = new TargetProperty<string>("ImageKey");

        protected static readonly TargetProperty ImageProperty = new TargetProperty<Image>("Image");

        /// <summary>
        /// Holds the handlers subscribed to this proxy's Click. When this list changes from empty
        /// to non-empty or back, the subscription to the item is added or removed.
        /// </summary>
        private EventHandler _Click;

        /// <summary>
        /// Holds the last value assigned through Image. The getter returns this cache and never
        /// reads the item.
        /// </summary>
        private object _Image;

        /// <summary>
        /// Kept at 0 or 1 with Interlocked. While it is 1, SetImage does not write to the item.
        /// </summary>
        private int _PendingSetImage;

        public ToolStripItemProxy(TToolStripItem target)
            : base(target)
        {
            // The item's enabled changes are passed on as this proxy's EnabledChanged; a weak
            // event subscription keeps the item from holding this proxy alive.
            WeakEventManager.AddHandler<TToolStripItem, System.EventHandler>(target, "EnabledChanged", OnTargetEnabledChanged);
        }

        /// <summary>
        /// Assigning the same reference again does nothing. A new value is cached and then written
        /// to the item through SetImage.
        /// </summary>
        public object Image
        {
            get { return _Image; }
            set
            {
                if (_Image == value)
                {
                    return;
                }
                _Image = value;

                OnImageChanged(value);
            }
        }

        public bool AutoSize
        {
            get { return GetValue<bool>(AutoSizeProperty); }
            set { SetValue(AutoSizeProperty, value); }
        }

        /// <summary>
        /// The first handler added subscribes OnTargetClick to the item; later handlers only join
        /// the delegate. Removing the last handler unsubscribes, so the item is observed only while
        /// someone listens.
        /// </summary>
        public event System.EventHandler Click
        {
            add
            {
                var isFirst = _Click == null;
                _Click += value;
                if (isFirst && _Click != null)
                {
                    AddClickHandler(Target);
                }
            }
            remove
            {
                var wasFilled = _Click != null;
                _Click -= value;
                if (wasFilled && _Click == null)
                {
                    RemoveClickHandler(Target);
                }
            }
        }

        public int ImageIndex
        {
            get { return GetValue<int>(ImageIndexProperty); }
            set { SetValue(ImageIndexProperty, value); }
        }

        public string ImageKey
        {
            get { return GetValue<string>(ImageKeyProperty); }
            set { SetValue(ImageKeyProperty, value); }
        }

        /// <summary>
        /// Subscribes weakly, so the item's Click list does not keep the proxy reachable. The
        /// method is virtual so that subclasses can hook a different event.
        /// </summary>
        protected virtual void AddClickHandler(TToolStripItem target)
        {
            WeakEventManager.AddHandler<TToolStripItem, System.EventHandler>(Target, "Click", OnTargetClick);
        }

        /// <summary>
        /// Only the change of the flag from 0 to 1 subscribes to OwnerChanged, so repeated calls
        /// attach a single handler.
        /// </summary>
        private void AddOwnerChangedListener()
        {
            if (Interlocked.CompareExchange(ref _PendingSetImage, 1, 0) == 0)
            {
                Target.OwnerChanged += OnTargetOwnerChanged;
            }
        }

        /// <summary>
        /// Relies on the item currently having a parent ToolStrip, which does the marshalling.
        /// </summary>
        protected sealed override IAsyncResult BeginInvoke(TToolStripItem target, Delegate method, object[] args)
        {
            var control = target.GetCurrentParent();
            return control.BeginInvoke(method, args);
        }

        protected sealed override object EndInvoke(TToolStripItem owner, IAsyncResult result)
        {
            var control = owner.GetCurrentParent();
            return control.EndInvoke(result);
        }

        /// <summary>
        /// Chooses the member by the reference identity of the key, after null-checking both
        /// arguments. Any key not listed here, including keys defined by further subclasses, throws
        /// NotSupportedException with the property name.
        /// </summary>
        protected override object GetValue(TToolStripItem target, TargetProperty property)
        {
            object result;
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }
            if (ReferenceEquals(property, AlignmentProperty))
            {
                result = target.TextAlign;
            }
            else if (ReferenceEquals(property, AutoSizeProperty))
            {
                result = target.AutoSize;
            }
            else if (ReferenceEquals(property, EnabledProperty))
            {
                result = target.Enabled;
            }
            else if (ReferenceEquals(property, ImageProperty))
            {
                result = ControlExtends.GetImage(target);
            }
            else if (ReferenceEquals(property, ImageIndexProperty))
            {
                result = target.ImageIndex;
            }
            else if (ReferenceEquals(property, ImageKeyProperty))
            {
                result = target.ImageKey;
            }
            else if (ReferenceEquals(property, StatusesProperty))
            {
                result = target.GetStatus();
            }
            else if (ReferenceEquals(property, TextProperty))
            {
                result = target.Text;
            }
            else if (ReferenceEquals(property, ToolTipTextProperty))
            {
                result = target.ToolTipText;
            }
            else if (ReferenceEquals(property, VisibleProperty))
            {
                result = target.Visible;
            }
            else if (ReferenceEquals(property, WidthProperty))
            {
                result = target.Width;
            }
            else
            {
                throw new NotSupportedException(string.Format("Property '{0}' is not supported", property.Name));
            }
            return result;
        }

        protected override object Invoke(TToolStripItem owner, Delegate method, params object[] args)
        {
            var control = owner.GetCurrentParent();
            return control.Invoke(method, args);
        }

        /// <summary>
        /// With no parent strip, the item is treated as needing no marshalling, so callers access
        /// it directly on the current thread.
        /// </summary>
        protected override bool InvokeRequired(TToolStripItem owner)
        {
            var control = owner.GetCurrentParent();
            return control == null ? false : control.InvokeRequired;
        }

        /// <summary>
        /// The delegate is copied first so that a concurrent unsubscribe cannot set it to null
        /// between the check and the call. The proxy, not the item, is passed as the sender.
        /// </summary>
        protected virtual void OnClick()
        {
            var eventHandler = _Click;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        private void OnImageChanged(object value)
        {
            SetImage(value);
        }

        private void OnTargetClick(object sender, EventArgs e)
        {
            OnClick();
        }

        private void OnTargetEnabledChanged(object sender, EventArgs e)
        {
            OnEnabledChanged();
        }

        /// <summary>
        /// When the item moves to another owner, the cached image is written again through
        /// SetImage.
        /// </summary>
        private void OnTargetOwnerChanged(object sender, System.EventArgs e)
        {
            SetImage(_Image);
        }

        protected virtual void RemoveClickHandler(TToolStripItem target)
        {
            WeakEventManager.RemoveHandler<TToolStripItem, System.EventHandler>(Target, "Click", OnTargetClick);
        }

        /// <summary>
        /// Reverses AddOwnerChangedListener. Only the change from 1 to 0 unsubscribes, so calling
        /// this without an earlier add does nothing.
        /// </summary>
        private void RemoveOwnerChangedListener()
        {
            if (Interlocked.CompareExchange(ref _PendingSetImage, 0, 1) == 1)
            {
                Target.OwnerChanged -= OnTargetOwnerChanged;
            }
        }

        /// <summary>
        /// A CompareExchange with equal values is an atomic read of the flag. The image is written
        /// through the marshalling SetValue only when the flag is 0.
        /// </summary>
        private void SetImage(object value)
        {
            if (Interlocked.CompareExchange(ref _PendingSetImage, 0, 0) == 0)
            {
                SetValue(ImageProperty, value);
            }
        }

        /// <summary>
        /// Handles writes with the same key order as GetValue. The value is unboxed to the member's
        /// type, so a value of the wrong type throws InvalidCastException, and unknown keys throw
        /// NotSupportedException.
        /// </summary>
        protected override void SetValue(TToolStripItem target, TargetProperty property, object value)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }
            if (ReferenceEquals(property, AlignmentProperty))
            {
                target.TextAlign = (ContentAlignment)value;
            }
            else if (ReferenceEquals(property, AutoSizeProperty))
            {
                target.AutoSize = (bool)value;
            }
            else if (ReferenceEquals(property, EnabledProperty))
            {
                target.Enabled = (bool)value;
            }
            else if (ReferenceEquals(property, ImageProperty))
            {
                ControlExtends.SetImage(target, value);
            }
            else if (ReferenceEquals(property, ImageIndexProperty))
            {
                target.ImageIndex = (int)value;
            }
            else if (ReferenceEquals(property, ImageKeyProperty))
            {
                target.ImageKey = (string)value;
            }
            else if (ReferenceEquals(property, StatusesProperty))
            {
                target.SetStatus((InteractionStatuses)value);
            }
            else if (ReferenceEquals(property, TextProperty))
            {
                target.Text = (string)value;
            }
            else if (ReferenceEquals(property, ToolTipTextProperty))
            {
                target.ToolTipText = (string)value;
            }
            else if (ReferenceEquals(property, VisibleProperty))
            {
                target.Visible = (bool)value;
            }
            else if (ReferenceEquals(property, WidthProperty))
            {
                target.Width = (int)value;
            }
            else
            {
                throw new NotSupportedException(string.Format("Property '{0}' is not supported", property.Name));
            }
        }

        /// <summary>
        /// Reads ImageScalingSize, calling itself again through the strip's Invoke when run off the
        /// strip's thread.
        /// </summary>
        private static System.Drawing.Size GetTargetImageSize(ToolStrip value)
        {
            return value.InvokeRequired ? (System.Drawing.Size)value.Invoke(new Func<ToolStrip, System.Drawing.Size>(GetTargetImageSize), value) : value.ImageScalingSize;
        }
    }
}
