/*
 * A label tool item that adds an AutoSize flag to the commanding tool item. Setting a different
 * value raises AutoSizeChanged; setting the current value again raises nothing.
 */
namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers
{
    using System;
    using Binding;
    using Binding.ViewControllers;

    [VisualToolItemBinding( typeof( LabelBinding<ILabelVisualToolItem, ILabelViewController> ) )]
    internal class LabelVisualToolItem : CommandingVisualToolItem, ILabelVisualToolItem
    {
        #region Member Variables

        private bool _AutoSize;

        #endregion

        #region Properties

        public bool AutoSize
        {
            get => _AutoSize;
            set
            {
                if( _AutoSize != value )
                {
                    _AutoSize = value;
                    OnAutoSizeChanged();
                }
            }
        }

        /// <summary>
        /// Overrides run in place of the raise, so the event fires only if the override calls this
        /// base method.
        /// </summary>
        protected virtual void OnAutoSizeChanged()
        {
            AutoSizeChanged?.Invoke( this, EventArgs.Empty );
        }

        public event EventHandler AutoSizeChanged;

        #endregion
    }
}
