using System;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding.ViewControllers;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers
{
    /// <summary>
    /// Represents a link label visual tool item that can contain nested items.
    /// </summary>
    [VisualToolItemBinding(typeof(LabelBinding<ILinkLabelVisualToolItem, ILinkLabelViewController>))]
    internal class LinkLabelVisualToolItem : CommandingVisualToolItem, ILinkLabelVisualToolItem
    {
        private Boolean _AutoSize;

        /// <summary>
        /// Occurs when the <see cref="AutoSize"/> property value changes.
        /// </summary>
        public event EventHandler AutoSizeChanged;

        /// <summary>
        /// Gets or sets a value indicating whether to automatically size itself to fit its content.
        /// </summary>
        /// <value>
        ///   <c>true</c> if it is to automatically size itself to its preferred size; otherwise, <c>false</c>.
        /// </value>
        public Boolean AutoSize
        {
            get { return _AutoSize; }
            set
            {
                // The event is raised only on an actual change, so assigning the same value is
                // silent.
                if (_AutoSize != value)
                {
                    _AutoSize = value;
                    OnAutoSizeChanged();
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="AutoSizeChanged"/> event.
        /// </summary>
        protected virtual void OnAutoSizeChanged()
        {
            // Copied to a local so a handler detaching between the null check and the call cannot
            // cause a null invocation.
            EventHandler handler = AutoSizeChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
