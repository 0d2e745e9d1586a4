/*
 * Panel that opts out of automatic WinForms scaling. It reports ScaleChildren as false, and it
 * passes a unit factor to the base scaled-bounds and ScaleControl methods whatever factor is
 * requested, so it is scaled by 1 rather than by that factor.
 */
namespace Vellalor.digiTICKET.Controls.Layout
{
    using System;
    using System.Drawing;
    using System.Windows;
    using System.Windows.Forms;
    using Svg;

    public class NonAutoScaledPanel : Panel
    {
        protected override Boolean ScaleChildren
        {
            get { return false; }
        }

        /// <summary>
        /// The empty body skips the base font-change handling, so FontChanged is not raised from
        /// here.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
        }
        protected override System.Drawing.Rectangle GetScaledBounds(System.Drawing.Rectangle bounds, SizeF factor, BoundsSpecified specified)
        {
            return base.GetScaledBounds(bounds, new System.Drawing.Size(1, 1), specified);
            
        }
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(new System.Drawing.Size(1, 1), specified);
        }

        protected override void SetBoundsCore(Int32 x, Int32 y, Int32 width, Int32 height, BoundsSpecified specified)
        {
            base.SetBoundsCore( x, y, width, height, specified );
        }
    }
}
