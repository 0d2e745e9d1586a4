/*
 * Shows the signature page as three stacked labels over a signature pad, and keeps its settings in
 * fields while no controls exist. Setters store each value and also push it to the live pad.
 * OnCreateControls applies the stored values to new controls, and OnDestroyControls saves the
 * drawn image before disposing the pad, so SignatureImage survives the view being torn down.
 * Changes on the pad are passed on through the Changed event.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Signature.Views
{
    /// <summary>
    /// The defendant's signature page: the legal text (bold, then normal), the violations being
    /// signed for, and the signature pad.
    /// </summary>
    public class SignatureView : ControlViewBase
    {
        /// <summary>
        /// The gap between the stacked areas.
        /// </summary>
        private static readonly Size _InnerMargin = new Size(5, 5);

        private Label _LegalTextBoldLabel;
        private Label _LegalTextNormalLabel;
        private SignatureCaptureControl _SignatureCapture;
        private Label _ViolationsLabel;
        /// <summary>
        /// Backing values kept while the controls do not exist, and applied when they are created.
        /// </summary>
        private bool _IsInverted;
        private string _SignatureText;
        private Image _SignatureImage;
        private IEnumerable<string> _ViolationDescriptions;

        public event EventHandler Changed;

        public SignatureView([NotNull] ViewContext context) : base(context)
        {
        }

        public bool IsInverted
        {
            get { return _IsInverted; }
            // Stores the value, then applies it to the pad only if the pad exists.
            set { _IsInverted = value; if (_SignatureCapture != null) _SignatureCapture.IsInverted = value; }
        }

        public string LegalTextBold { get; set; }

        public Font LegalTextBoldFont { get; set; }

        public string LegalTextNormal { get; set; }

        public Font LegalTextNormalFont { get; set; }

        public Image SignatureImage
        {
            // With a live pad the pad is read, and an empty pad gives null. Without one, the image
            // saved at destroy or set earlier is returned.
            get { return _SignatureCapture != null ? (_SignatureCapture.IsEmpty ? null : _SignatureCapture.Image) : _SignatureImage; }
            set { _SignatureImage = value; if (_SignatureCapture != null) _SignatureCapture.Image = value; }
        }

        public string SignatureText
        {
            get { return _SignatureText; }
            set { _SignatureText = value; if (_SignatureCapture != null) _SignatureCapture.SignatureText = value; }
        }

        public IEnumerable<string> ViolationDescriptions
        {
            get { return _ViolationDescriptions; }
            // RefreshText does nothing until the controls exist, so descriptions set earlier are
            // shown at creation.
            set { _ViolationDescriptions = value; RefreshText(); }
        }

        public Font ViolationsTextFont { get; set; }

        protected override bool LayoutControlOnResize
        {
            get { return true; }
        }

        public void ClearSignature()
        {
            // Clears both the live pad and the stored image, so a later create starts empty.
            if (_SignatureCapture != null) _SignatureCapture.Clear();
            _SignatureImage = null;
        }

        protected override void OnCreateControls(ViewContext context)
        {
            _LegalTextBoldLabel = new Label { AutoSize = false };
            _LegalTextNormalLabel = new Label { AutoSize = false };
            _ViolationsLabel = new Label { AutoSize = false };
            // Settings stored before creation are copied onto the new pad.
            _SignatureCapture = new SignatureCaptureControl { BorderStyle = BorderStyle.FixedSingle, IsInverted = _IsInverted, SignatureText = _SignatureText };
            if (_SignatureImage != null) _SignatureCapture.Image = _SignatureImage;
            _SignatureCapture.Changed += OnSignatureChanged;
            Controls.Add(_LegalTextBoldLabel);
            Controls.Add(_LegalTextNormalLabel);
            Controls.Add(_ViolationsLabel);
            Controls.Add(_SignatureCapture);
            // Applies texts and fonts set before the labels existed.
            RefreshText();
            Size = new Size(640, 400);
        }

        protected override void OnDestroyControls()
        {
            // Interlocked.Exchange takes the pad and nulls the field in one step, so a second call
            // finds null and skips this block.
            var capture = Interlocked.Exchange(ref _SignatureCapture, null);
            if (capture != null)
            {
                capture.Changed -= OnSignatureChanged;
                // The image is read before Dispose, so SignatureImage still returns it after the
                // view is destroyed.
                _SignatureImage = capture.IsEmpty ? null : capture.Image;
                capture.Dispose();
            }
            // Each label is taken out of its field and disposed by the using block; a null label
            // is skipped.
            using (Interlocked.Exchange(ref _LegalTextBoldLabel, null)) { }
            using (Interlocked.Exchange(ref _LegalTextNormalLabel, null)) { }
            using (Interlocked.Exchange(ref _ViolationsLabel, null)) { }
        }

        /// <summary>
        /// The texts take the top half, one third each; the signature pad takes the bottom half.
        /// </summary>
        protected override void OnLayoutControls(Rectangle targetBounds)
        {
            // For example, a height of 400 with a margin of 5 gives (200 - 10) / 3 = 63. The
            // labels then sit at y 0, 68 and 136, and the pad starts at 204 with height 196.
            var textHeight = (targetBounds.Height / 2 - 2 * _InnerMargin.Height) / 3;
            var y = targetBounds.Y;
            foreach (var label in new[] { _LegalTextBoldLabel, _LegalTextNormalLabel, _ViolationsLabel })
            {
                label.Bounds = new Rectangle(targetBounds.X, y, targetBounds.Width, textHeight);
                y += textHeight + _InnerMargin.Height;
            }
            // Math.Max keeps the pad height from going negative when the bounds are too small.
            _SignatureCapture.Bounds = new Rectangle(targetBounds.X, y, targetBounds.Width, Math.Max(0, targetBounds.Bottom - y));
        }

        private void OnSignatureChanged(object sender, EventArgs e)
        {
            // Copying to a local keeps a handler removed between the null check and the call from
            // causing a null call.
            var eh = Changed;
            if (eh != null) eh(this, EventArgs.Empty);
        }

        private void RefreshText()
        {
            // All three labels are created together, so checking one is enough to know the
            // controls exist.
            if (_LegalTextBoldLabel == null) return;
            _LegalTextBoldLabel.Text = LegalTextBold;
            // Each font is applied only when one is set; otherwise the label keeps its current
            // font.
            if (LegalTextBoldFont != null) _LegalTextBoldLabel.Font = LegalTextBoldFont;
            _LegalTextNormalLabel.Text = LegalTextNormal;
            if (LegalTextNormalFont != null) _LegalTextNormalLabel.Font = LegalTextNormalFont;
            // One violation description per line, or no text when there are none.
            _ViolationsLabel.Text = _ViolationDescriptions != null ? string.Join(Environment.NewLine, _ViolationDescriptions) : null;
            if (ViolationsTextFont != null) _ViolationsLabel.Font = ViolationsTextFont;
        }
    }
}
