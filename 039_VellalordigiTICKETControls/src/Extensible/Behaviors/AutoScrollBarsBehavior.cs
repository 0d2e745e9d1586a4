/*
 * Keeps a text box's scroll bars in step with its content and size by caching the last known
 * client size, text length, word-wrap flag and scroll-bar setting. The ClientSize and TextLength
 * setters compare the new value with the cached one. Only on a real change do they pass old and
 * new values to a handler, which uses a table keyed on word wrap and the current ScrollBars value
 * to pick which refresh methods run. The size- and text-changed event handlers instead call
 * RefreshScrollbars directly. Setting ScrollBars updates both the cache and the text box.
 */
using System;
using System.Drawing;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Behaviors;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    internal partial class AutoScrollBarsBehavior<TTextBox> : Behavior<TTextBox> where TTextBox : TextBox, IExtensibleObject<TTextBox>
    {
        #region FIELDS

        private Size _ClientSize;
        /// <summary>
        /// Chooses which half of each decision table runs; while it is true only the vertical bar
        /// is ever reconsidered.
        /// </summary>
        private bool _IsWordWrap;
        /// <summary>
        /// The tables switch on this cached copy, so it must agree with what was last written to
        /// the text box.
        /// </summary>
        private ScrollBars _ScrollBars;
        private int _TextLength;

        #endregion

        #region PROPERTIES

        protected Size ClientSize
        {
            get { return _ClientSize; }
            set
            {
                if (_ClientSize != value)
                {
                    var oldValue = _ClientSize;
                    _ClientSize = value;

                    // The old value is captured before the field is overwritten, so the handler
                    // can tell growth from shrinking.
                    OnClientSizeChanged(oldValue, value);
                }
            }
        }

        protected ScrollBars ScrollBars
        {
            get { return _ScrollBars; }
            set
            {
                var changed = _ScrollBars != value;

                if (!changed)
                {
                    return;
                }

                _ScrollBars = value;
                // Written to the control only when the value differs, so assigning the same value
                // again leaves the text box alone.
                AssociatedObject.ScrollBars = value;
            }
        }

        protected int TextLength
        {
            get
            {
                return _TextLength;
            }

            set
            {
                // Equal values return early, so OnTextLengthChanged never receives the same old
                // and new value.
                if (_TextLength == value)
                {
                    return;
                }

                var oldValue = _TextLength;
                _TextLength = value;

                OnTextLengthChanged(oldValue, value);
            }
        }

        #endregion

        #region NESTED-CLASSES

        #endregion

        #region INTRINSIC-FUNCTIONS

        /// <summary>
        /// The event-driven path rechecks the bars through RefreshScrollbars instead of the
        /// directional table below.
        /// </summary>
        private void OnClientSizeChanged(object sender, EventArgs e)
        {
            RefreshScrollbars();
        }

        private void OnClientSizeChanged(Size oldValue, Size newValue)
        {
            // Each case reacts to one direction of change only. With no vertical bar (None,
            // Horizontal), only a shrinking height triggers a vertical refresh. With a vertical
            // bar (Vertical, Both), only a growing height does.
            if (_IsWordWrap)
            {
                switch (ScrollBars)
                {
                    case ScrollBars.None:
                        if (newValue.Height < oldValue.Height)
                        {
                            RefreshVerticalScrollBar();
                        }

                        break;

                    case ScrollBars.Horizontal:
                        if (newValue.Height < oldValue.Height)
                        {
                            RefreshVerticalScrollBar();
                        }

                        break;

                    case ScrollBars.Vertical:
                        if (newValue.Height > oldValue.Height)
                        {
                            RefreshVerticalScrollBar();
                        }

                        break;

                    case ScrollBars.Both:
                        if (newValue.Height > oldValue.Height)
                        {
                            RefreshVerticalScrollBar();
                        }

                        break;

                    default:
                        // Reached only for a ScrollBars value outside its four named members, such
                        // as a cast integer.
                        throw new InvalidOperationException();
                }
            }
            else
            {
                // The same rule is applied to each axis separately. Example: with Vertical, going
                // from 200x100 to 150x100 leaves the height unchanged, so there is no vertical
                // refresh, while the narrower width calls RefreshHorizontalScrollBar.
                switch (ScrollBars)
                {
                    case ScrollBars.None:
                        if (newValue.Height < oldValue.Height)
                        {
                            RefreshVerticalScrollBar();
                        }

                        if (newValue.Width < oldValue.Width)
                        {
                            RefreshHorizontalScrollBar();
                        }

                        break;

                    case ScrollBars.Horizontal:
                        if (newValue.Height < oldValue.Height)
                        {
                            RefreshVerticalScrollBar();
                        }

                        if (newValue.Width > oldValue.Width)
                        {
                            RefreshHorizontalScrollBar();
                        }

                        break;

                    case ScrollBars.Vertical:
                        if (newValue.Height > oldValue.Height)
                        {
                            RefreshVerticalScrollBar();
                        }

                        if (newValue.Width < oldValue.Width)
                        {
                            RefreshHorizontalScrollBar();
                        }

                        break;

                    case ScrollBars.Both:
                        if (newValue.Height > oldValue.Height)
                        {
                            RefreshVerticalScrollBar();
                        }

                        if (newValue.Width > oldValue.Width)
                        {
                            RefreshHorizontalScrollBar();
                        }

                        break;

                    default:
                        throw new InvalidOperationException();
                }
            }
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            RefreshScrollbars();
        }

        /// <summary>
        /// This mirrors the size table with the directions reversed. With no vertical bar, only
        /// longer text triggers a refresh; with one, only shorter text does.
        /// </summary>
        private void OnTextLengthChanged(int oldValue, int newValue)
        {
            if (_IsWordWrap)
            {
                switch (ScrollBars)
                {
                    case ScrollBars.None:
                        if (newValue > oldValue)
                        {
                            RefreshVerticalScrollBar();
                        }

                        break;

                    case ScrollBars.Horizontal:
                        if (newValue > oldValue)
                        {
                            RefreshVerticalScrollBar();
                        }

                        break;

                    case ScrollBars.Vertical:
                        if (newValue < oldValue)
                        {
                            RefreshVerticalScrollBar();
                        }

                        break;

                    case ScrollBars.Both:
                        if (newValue < oldValue)
                        {
                            RefreshVerticalScrollBar();
                        }

                        break;

                    default:
                        throw new InvalidOperationException();
                }
            }
            else
            {
                // Without wrapping, both bars are refreshed together. When neither bar is shown
                // this happens only as text grows, but when any bar is shown it happens on every
                // length change.
                switch (ScrollBars)
                {
                    case ScrollBars.None:
                        if (newValue > oldValue)
                        {
                            RefreshHorizontalScrollBar();
                            RefreshVerticalScrollBar();
                        }

                        break;

                    case ScrollBars.Horizontal:
                        RefreshHorizontalScrollBar();
                        RefreshVerticalScrollBar();

                        break;

                    case ScrollBars.Vertical:
                        RefreshHorizontalScrollBar();
                        RefreshVerticalScrollBar();

                        break;

                    case ScrollBars.Both:
                        RefreshHorizontalScrollBar();
                        RefreshVerticalScrollBar();

                        break;

                    default:
                        throw new InvalidOperationException();
                }
            }
        }

        #endregion

        #region FRAMEWORK-CUSTOMIZATION

        #endregion
    }
}
