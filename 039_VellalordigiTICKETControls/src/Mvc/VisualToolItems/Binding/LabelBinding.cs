using System;
using System.Diagnostics.CodeAnalysis;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding.ViewControllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding
{
    /// <summary>
    /// Keeps the label's AutoSize setting in step across every view controller bound to the item.
    /// </summary>
    [SuppressMessage("Microsoft.Quality", "CA1005:AvoidExcessiveParametersOnGenericTypes")]
    internal class LabelBinding<TVisualToolItem, TViewController> : CommandingBinding<TVisualToolItem, TViewController>
        where TVisualToolItem : class, ILabelVisualToolItem
        where TViewController : class, ILabelViewController
    {
        #region Constants
        /// <summary>
        /// The event name is passed as a string to the weak-handler helpers, so it must match the
        /// item's event name exactly.
        /// </summary>
        private const String AUTO_SIZE_CHANGED = "AutoSizeChanged";
        #endregion

        #region Constructors
        public LabelBinding([NotNull] TVisualToolItem item) : base(item)
        {
        }
        #endregion

        #region Private Methods

        private void OnAutoSizeChanged(Object sender, EventArgs e)
        {
            TVisualToolItem item = (TVisualToolItem) sender;
            // The handler is attached only to the bound item, so the sender can be cast to
            // TVisualToolItem. The new value is pushed to all bound view controllers.
            UpdateViewControllers(SetAutoSize, item.AutoSize);
        }
        #endregion
        
        #region Overrides of ViewBindingBase<TVisualToolItem>

        /// <summary>
        /// Invoked when a <see cref="IVisualToolItem"/> has been bound for the first time.
        /// </summary>
        /// <param name="item">The <see cref="IVisualToolItem"/> that has been bound for the first time.</param>
        protected override void OnFirstViewControllerAdded(TVisualToolItem item)
        {
            base.OnFirstViewControllerAdded(item);
            // Subscribed once, when the first view controller is bound. Being a weak handler, it
            // does not keep this binding alive on its own.
            AddWeakEventHandler<EventHandler>(item, AUTO_SIZE_CHANGED, OnAutoSizeChanged);
        }

        /// <summary>
        /// Invoked when a <see cref="IVisualToolItem"/> has lost its last bound <see cref="IViewController"/>.
        /// </summary>
        /// <param name="item">The <see cref="IVisualToolItem"/> that has been bound for the last time.</param>
        protected override void OnLastViewControllerRemoved(TVisualToolItem item)
        {
            // Unsubscribed before calling the base, the reverse of the order used in
            // OnFirstViewControllerAdded.
            RemoveWeakEventHandler<EventHandler>(item, AUTO_SIZE_CHANGED, OnAutoSizeChanged);
            base.OnLastViewControllerRemoved(item);
        }

        /// <summary>
        /// Invoked when a <see cref="IViewController" /> has been bound, allowing its inner state to be
        /// initialized based on the given <paramref name="item"/>.
        /// This will still be executed even if it's the only/first binding.
        /// </summary>
        /// <param name="item">The <see cref="IVisualToolItem"/> that has been bound.</param>
        /// <param name="viewController">The <see cref="IViewController"/> that was bound.</param>
        protected override void OnViewControllerAdded(TVisualToolItem item, TViewController viewController)
        {
            base.OnViewControllerAdded(item, viewController);
            // Each newly bound controller is set from the current value, so a controller added
            // after a change is not left with a stale setting.
            SetAutoSize(viewController, item.AutoSize);
        }
        #endregion

        #region Protected Methods

        protected void SetAutoSize(TViewController item, Boolean value)
        {
            item.AutoSize = value;
        }
        #endregion
    }
}
