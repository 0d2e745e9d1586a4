/*
 * Extends the commanding binding between a link-label tool item and its target proxies with an
 * AutoSize property. The value is copied onto each proxy when it is initialized, and again onto
 * every living proxy whenever the item raises AutoSizeChanged. Handler registration is paired with
 * the base class: this class subscribes after the base registers and unsubscribes before the base
 * removes its own handlers.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding
{
    internal class LinkLabelBinding : CommandingBinding<Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers.ILinkLabelVisualToolItem, Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.TargetProxies.ILinkLabelTargetProxy>
    {
        protected override void EventHandlersAdd(Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers.ILinkLabelVisualToolItem item)
        {
            base.EventHandlersAdd(item);
            item.AutoSizeChanged += OnImageChanged;
        }

        protected override void EventHandlersRemove(Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers.ILinkLabelVisualToolItem item)
        {
            item.AutoSizeChanged -= OnImageChanged;
            base.EventHandlersRemove(item);
        }

        protected override void InitializeTargetProxy(Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers.ILinkLabelVisualToolItem item, Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.TargetProxies.ILinkLabelTargetProxy target)
        {
            base.InitializeTargetProxy(item, target);
            SetAutoSize(target, item.AutoSize);
        }

        /// <summary>
        /// Runs on AutoSizeChanged. It casts the sender back to the link-label item, so it must
        /// only be attached to such items, and it pushes that item's current AutoSize to each proxy
        /// still alive.
        /// </summary>
        private void OnImageChanged(object sender, EventArgs e)
        {
            Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers.ILinkLabelVisualToolItem item = (Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers.ILinkLabelVisualToolItem)sender;

            foreach (Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.TargetProxies.ILinkLabelTargetProxy target in GetLivingTargetProxies())
            {
                SetAutoSize(target, item.AutoSize);
            }
        }

        /// <summary>
        /// Virtual so a subclass can change how AutoSize reaches a proxy. Both initialization and
        /// change notification go through this method.
        /// </summary>
        protected virtual void SetAutoSize(Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.TargetProxies.ILinkLabelTargetProxy target, bool value)
        {
            target.AutoSize = value;
        }
    }
}
