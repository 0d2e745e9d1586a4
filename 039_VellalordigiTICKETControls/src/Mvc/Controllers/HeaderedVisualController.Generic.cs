/*
 * Narrows HeaderedVisualController to a view of type TView. Creation is sealed to go through the
 * abstract ViewCreate. Destruction casts the control to TView and calls ViewDestroy. View casts
 * the base view.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;



namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
    public abstract class HeaderedVisualController<TView> : HeaderedVisualController, IVisualController<TView>
        where TView : Control
    {
        #region Construction

        protected HeaderedVisualController()
        {
        }

        protected HeaderedVisualController(object parent) : base(parent)
        {
        }
        #endregion

        #region Properties

        [NotNull]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual new TView View => (TView)base.View;

        #endregion

        #region Methods

        protected sealed override Control ViewControlCreate() => ViewCreate();

        protected override void ViewControlDestroy(Control value)
        {
            ViewDestroy((TView)value);
        }

        protected abstract TView ViewCreate();

        /// <summary>
        /// An override must call this base version, or base.ViewControlDestroy never runs for the
        /// view.
        /// </summary>
        protected virtual void ViewDestroy(TView value)
        {
            base.ViewControlDestroy(value);
        }

        #endregion
    }
}
