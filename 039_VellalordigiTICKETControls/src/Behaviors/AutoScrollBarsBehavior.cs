/*
 * Watches a Windows Forms TextBox to decide when its scroll bars should be re-evaluated. On attach
 * it takes a snapshot of the box's word wrap, client size, text length and scroll bar setting,
 * then listens for text and size changes, each of which calls RefreshScrollbars. The TextLength
 * and ClientSize setters compare the new value with the snapshot and, on a real change, pass old
 * and new values to a change method. That method uses word wrap and the current scroll bar setting
 * to pick which bar to refresh. OnDetached removes the same two handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Behaviors;

namespace Vellalor.digiTICKET.Controls.Behaviors
{
    public class AutoScrollBarsBehavior : ComponentBehavior<TextBox>
    {
        #region ScrollBar
        private ScrollBars _ScrollBars;
        /// <summary>
        /// Writes through to the TextBox only when the value differs, so assigning the current
        /// setting leaves the control untouched.
        /// </summary>
        private ScrollBars ScrollBars
        {
            get { return this._ScrollBars; }
            set
            {
                if (this._ScrollBars != value)
                {
                    this._ScrollBars = value;
                    this.AssociatedObject.ScrollBars = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// Text length
        /// </summary>
        private int _TextLength;
        /// <summary>
        /// The change method runs only on a real change, so it always receives two different
        /// lengths.
        /// </summary>
        private int TextLength
        {
            get { return this._TextLength; }
            set
            {
                if(this._TextLength != value)
                {
                    int oldValue = this._TextLength;
                    this._TextLength = value;
                    this.OnTextLengthChanged(oldValue, value);
                }
            }
        }
        /// <summary>
        /// Client size
        /// </summary>
        private Size _ClientSize;
        /// <summary>
        /// Size equality compares width and height together, so a change in either one triggers the
        /// change method.
        /// </summary>
        private Size ClientSize
        {
            get { return this._ClientSize; }
            set
            {
                if(this._ClientSize != value)
                {
                    Size oldValue = this._ClientSize;
                    this._ClientSize = value;
                    this.OnClientSizeChanged(oldValue, value);
                }
            }
        }
        /// <summary>
        /// Word wrap enabled
        /// </summary>
        private bool _IsWordWrap;

        /// <summary>
        /// Snapshots the state before subscribing, so the first event compares against the box's
        /// state at attach time; throws ArgumentNullException on null.
        /// </summary>
        protected override void OnAttached(TextBox associatedObject)
        {
            // Argument validations
            if(associatedObject == null) { throw new ArgumentNullException("associatedObject"); }
            // Fields initialization
            this._IsWordWrap = associatedObject.WordWrap;
            // Captured once here; later WordWrap changes on the box are not copied to _IsWordWrap,
            // while the Refresh methods read AssociatedObject.WordWrap live.
            this._ClientSize = associatedObject.ClientSize;
            this._TextLength = associatedObject.Text.Length;
            // Activate events
            associatedObject.TextChanged += this.OnTextChanged;
            associatedObject.ClientSizeChanged += this.OnClientSizeChanged;
            // Set through the field, not the property, so attaching does not write ScrollBars back
            // to the control.
            this._ScrollBars = associatedObject.ScrollBars;

            // Base.OnAttached
            base.OnAttached(associatedObject);
            // RefreshScrollbars reads AssociatedObject rather than the parameter, so it is called
            // only after base.OnAttached has run.
            this.RefreshScrollbars();
        }
        /// <summary>
        /// Unsubscribes the handlers added in OnAttached; the snapshot fields are kept and are
        /// overwritten by the next OnAttached.
        /// </summary>
        protected override void OnDetached(TextBox associatedObject)
        {
            if (associatedObject == null) { throw new ArgumentNullException("associatedObject"); }
            // Desactivar eventos
            associatedObject.TextChanged -= this.OnTextChanged;
            associatedObject.ClientSizeChanged -= this.OnClientSizeChanged;
            // Base.OnDetached
            base.OnDetached(associatedObject);
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            this.RefreshScrollbars();
        }
        /// <summary>
        /// Matches the EventHandler signature, so the subscription in OnAttached binds to this
        /// overload rather than the Size overload.
        /// </summary>
        private void OnClientSizeChanged(object sender, EventArgs e)
        {
            this.RefreshScrollbars();
        }
        /// <summary>
        /// With word wrap, only the vertical bar matters: growing text can call for one when none
        /// is shown, and shrinking text can let a shown one go. For example, with Vertical set,
        /// going from 120 to 80 characters refreshes the vertical bar, while going from 80 to 120
        /// does nothing.
        /// </summary>
        private void OnTextLengthChanged(int oldValue, int newValue)
        {
            if (this._IsWordWrap)
            {
                switch (this.ScrollBars)
                {
                    case ScrollBars.None:
                    case ScrollBars.Horizontal:
                        if (newValue > oldValue)
                        {
                            this.RefreshVerticalScrollBar();
                        }
                        break;
                    case ScrollBars.Vertical:
                    case ScrollBars.Both:
                        if (newValue < oldValue)
                        {
                            this.RefreshVerticalScrollBar();
                        }
                        break;
                    default:
                        // Reached only for values outside the four ScrollBars members, such as an
                        // integer cast to the enum.
                        throw new InvalidOperationException();
                }
            }
            else
            {
                // Without wrapping, long lines can need a horizontal bar too, so both bars are
                // refreshed together. With Horizontal or Both set, any length change refreshes
                // them.
                switch (this.ScrollBars)
                {
                    case ScrollBars.None:
                        if (newValue > oldValue)
                        {
                            this.RefreshHorizontalScrollBar();
                            this.RefreshVerticalScrollBar();
                        }
                        break;
                    case ScrollBars.Vertical:
                        if (newValue < oldValue)
                        {
                            this.RefreshHorizontalScrollBar();
                            this.RefreshVerticalScrollBar();
                        }
                        break;
                    case ScrollBars.Horizontal:
                    case ScrollBars.Both:
                        this.RefreshHorizontalScrollBar();
                        this.RefreshVerticalScrollBar();
                        break;
                    default:
                        throw new InvalidOperationException();
                }
            }
        }
        /// <summary>
        /// A smaller height can call for a vertical bar that is not yet shown, and a larger height
        /// can make a shown one unnecessary. The same rule applies to width and the horizontal bar.
        /// Width is checked only without word wrap, because wrapped text never needs a horizontal
        /// bar.
        /// </summary>
        private void OnClientSizeChanged(Size oldValue, Size newValue)
        {
            if (this._IsWordWrap)
            {
                switch (this.ScrollBars)
                {
                    case ScrollBars.None:
                    case ScrollBars.Horizontal:
                        if (newValue.Height < oldValue.Height)
                        {
                            this.RefreshVerticalScrollBar();
                        }
                        break;
                    case ScrollBars.Vertical:
                    case ScrollBars.Both:
                        if (newValue.Height > oldValue.Height) // El control se agranda
                        {
                            this.RefreshVerticalScrollBar();
                        }
                        break;
                    default:
                        throw new InvalidOperationException();
                }
            }
            else
            {
                // Height and width are tested separately. With Horizontal set, a change from
                // 200x100 to 250x80 refreshes the vertical bar because the height shrank, and
                // refreshes the horizontal bar because the width grew.
                switch (this.ScrollBars)
                {
                    case ScrollBars.None:
                        if (newValue.Height < oldValue.Height)
                        {
                            this.RefreshVerticalScrollBar();
                        }
                        if (newValue.Width < oldValue.Width)
                        {
                            this.RefreshHorizontalScrollBar();
                        }
                        break;
                    case ScrollBars.Horizontal:
                        if (newValue.Height < oldValue.Height)
                        {
                            this.RefreshVerticalScrollBar();
                        }
                        if (newValue.Width > oldValue.Width) // El control se agranda
                        {
                            this.RefreshHorizontalScrollBar();
                        }
                        break;
                    case ScrollBars.Vertical:
                        if (newValue.Height > oldValue.Height) // El control se agranda
                        {
                            this.RefreshVerticalScrollBar();
                        }
                        if (newValue.Width < oldValue.Width)
                        {
                            this.RefreshHorizontalScrollBar();
                        }
                        break;
                    case ScrollBars.Both:
                        if (newValue.Height > oldValue.Height) // El control se agranda
                        {
                            this.RefreshVerticalScrollBar();
                        }
                        if (newValue.Width > oldValue.Width) // El control se agranda
                        {
                            this.RefreshHorizontalScrollBar();
                        }
                        break;
                    default:
                        throw new InvalidOperationException();
                }
            }
        }

        private void RefreshVerticalScrollBar()
        {
            // GetPositionFromCharIndex gives the client coordinates of the character at
            // SelectionStart, which is the caret position.
            Point ptPointFromIndex = this.AssociatedObject.GetPositionFromCharIndex(this.AssociatedObject.SelectionStart);
            if (this.AssociatedObject.WordWrap)
            {
            }
            else
            {
            }
        }
        private void RefreshHorizontalScrollBar()
        {
            if (this.AssociatedObject.WordWrap)
            {
            }
            else
            {
            }
        }
        /// <summary>
        /// Runs at the end of OnAttached and on every TextChanged and ClientSizeChanged event from
        /// the box.
        /// </summary>
        private void RefreshScrollbars()
        {
            if (this.AssociatedObject.WordWrap)
            {
            }
            else
            {
            }
        }
    }
}
