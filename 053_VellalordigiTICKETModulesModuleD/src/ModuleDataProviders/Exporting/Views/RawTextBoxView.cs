using System;
using System.Native;
using System.Windows.Forms;

using Vellalor.digiTICKET;
using Vellalor.digiTICKET.Data;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Exporting.Views
{
    /// <summary>
    /// Represents the system textbox with byte array value.
    /// </summary>
    internal class RawTextBoxView : TextBox
    {
        #region Fields
        private const char CARRIAGE_RETURN = '\r';
        private const char NEW_LINE = '\n';
        private static readonly char[] _ControlCharacters = { CARRIAGE_RETURN, NEW_LINE };
        #endregion

        #region Properties
        private byte[] _SelectedItem;
        /// <summary>
        /// Gets or sets the asociated selectedItem.
        /// </summary>
        public byte[] SelectedItem
        {
            get { return _SelectedItem; }
            set
            {
                // This compares references, so changing bytes inside the same array does not
                // refresh the text.
                if (_SelectedItem != value)
                {
                    _SelectedItem = value;
                    OnSelectedItemChanged(_SelectedItem);
                }
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Ovewrite OnMarginChanged to let the correct arrangment of the text.
        /// </summary>
        /// <param name="e">Parameters of the raised event.</param>
        protected override void OnMarginChanged(EventArgs e)
        {
            // Set the distance between the text and the left and right edges of the control's client area.
            Win32.Edit_SetMargins(this.Handle, (byte)this.Margin.Left, (byte)this.Margin.Right);

            base.OnMarginChanged(e);
        }
        #endregion

        #region Private Methods
        private void OnSelectedItemChanged(byte[] value)
        {
            this.Text = value == null ? null : GetRawText(value);
        }

        private static string GetRawText(byte[] rawValue)
        {
            string result = null;
            // A null or empty array yields null text.
            if (rawValue != null && rawValue.Length > 0)
            {
                result = System.Text.Encoding.UTF8.GetString(rawValue);

                int index = -1;
                // Each search starts after the last break handled, so the text inserted by this
                // loop is never scanned again.
                while ((index = result.IndexOfAny(_ControlCharacters, index + 1)) > -1)
                {
                    switch (result[index])
                    {
                        case CARRIAGE_RETURN:
                            if (index < result.Length - 1 && result[index + 1] != NEW_LINE)
                            {
                                // Each CR must have next separator. Add LN here.
                                result = result.Insert(index + 1, NEW_LINE.ToString());
                            }
                            break;
                        case NEW_LINE:
                            // Inserting at index moves this LF to index + 1, so the pair reads CR
                            // then LF.
                            result = result.Insert(index, CARRIAGE_RETURN.ToString());
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    // Skips the character just handled, so the search resumes after the line
                    // break: past the inserted or existing LF after a CR, or past the LF that the
                    // inserted CR shifted right. "a\nb" becomes "a\r\nb", and "a\r\nb" is left as
                    // is.
                    index++;
                }
            }
            return result;
        }
        #endregion
    }
}
