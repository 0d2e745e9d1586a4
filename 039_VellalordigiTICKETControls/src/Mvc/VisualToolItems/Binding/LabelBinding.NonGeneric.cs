/*
 * Mirrors a label tool item's AutoSize setting onto its target proxies: each new proxy receives
 * the current value, and every AutoSizeChanged event pushes the value to all living proxies.
 */
namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding
{
    using System;
    using System.Collections.Generic;
    using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
    using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.TargetProxies;

    internal class LabelBinding : VisualToolItemBinding<ILabelVisualToolItem, ILabelTargetProxy>
    {
        protected override void EventHandlersAdd(ILabelVisualToolItem item)
        {
            base.EventHandlersAdd(item);

            // Subscribed after the base handlers and unsubscribed before them, so removal runs in
            // the reverse order of addition.
            item.AutoSizeChanged += OnAutoSizeChanged;
        }

        protected override void InitializeTargetProxy(ILabelVisualToolItem item, ILabelTargetProxy targetProxy)
        {
            base.InitializeTargetProxy(item, targetProxy);

            // Copies the current value so that a proxy created after the last change still starts
            // in sync.
            SetAutoSize(targetProxy, item.AutoSize);
        }

        private void OnAutoSizeChanged(Object sender, EventArgs e)
        {
            // The sender must be the label item; any other sender throws InvalidCastException.
            ILabelVisualToolItem item = (ILabelVisualToolItem) sender;
            IEnumerable<ILabelTargetProxy> targetProxies = GetLivingTargetProxies();

            foreach (ILabelTargetProxy targetProxy in targetProxies)
            {
                SetAutoSize(targetProxy, item.AutoSize);
            }
        }

        protected override void EventHandlersRemove(ILabelVisualToolItem item)
        {
            item.AutoSizeChanged -= OnAutoSizeChanged;

            base.EventHandlersRemove(item);
        }

        protected void SetAutoSize(ILabelTargetProxy item, Boolean value)
        {
            item.AutoSize = value;
        }
    }
}
