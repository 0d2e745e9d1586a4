using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    /// <summary>
    /// Attach/detach and the refresh of each bar: a bar is shown exactly when the text overflows
    /// the client area on that axis.
    /// </summary>
    internal partial class AutoScrollBarsBehavior<TTextBox>
    {
        protected override void Attach(TTextBox value)
        {
            base.Attach(value);
            // Fields are set directly so the change handlers don't run while attaching.
            _IsWordWrap = value.WordWrap;
            _ClientSize = value.ClientSize;
            _TextLength = value.TextLength;
            _ScrollBars = value.ScrollBars;
            value.TextChanged += OnTextChanged;
            value.ClientSizeChanged += OnClientSizeChanged;
            RefreshHorizontalScrollBar();
            RefreshVerticalScrollBar();
        }

        protected override void OnAssociatedObjectChanged(TTextBox oldValue, TTextBox newValue)
        {
            if (oldValue != null)
            {
                oldValue.TextChanged -= OnTextChanged;
                oldValue.ClientSizeChanged -= OnClientSizeChanged;
            }
            base.OnAssociatedObjectChanged(oldValue, newValue);
        }

        /// <summary>
        /// Records the new length and size; their change handlers pick the bars to refresh.
        /// </summary>
        private void RefreshScrollbars()
        {
            _IsWordWrap = AssociatedObject.WordWrap;
            TextLength = AssociatedObject.TextLength;
            ClientSize = AssociatedObject.ClientSize;
        }

        private void RefreshVerticalScrollBar()
        {
            var box = AssociatedObject;
            var flags = TextFormatFlags.TextBoxControl | (_IsWordWrap ? TextFormatFlags.WordBreak : TextFormatFlags.Default);

            var text = TextRenderer.MeasureText(box.Text + "_", box.Font, new System.Drawing.Size(box.ClientSize.Width, int.MaxValue), flags);
            ScrollBars = text.Height > box.ClientSize.Height ? ScrollBars | ScrollBars.Vertical : ScrollBars & ~ScrollBars.Vertical;
        }

        private void RefreshHorizontalScrollBar()
        {
            var box = AssociatedObject;
            var overflows = !_IsWordWrap && TextRenderer.MeasureText(box.Text, box.Font, System.Drawing.Size.Empty, TextFormatFlags.TextBoxControl).Width > box.ClientSize.Width;
            ScrollBars = overflows ? ScrollBars | ScrollBars.Horizontal : ScrollBars & ~ScrollBars.Horizontal;
        }
    }
}
