using System;
using System.Drawing;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Behaviors;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Extensibility;
using ListView = System.Windows.Forms.ListView;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    /// <summary>
    /// Owner-draws a list view so that a selected item with its own BackColor or ForeColor keeps
    /// custom colours instead of the system highlight. Attaching switches on OwnerDraw and hooks
    /// the three draw events, and detaching unhooks them and restores the earlier OwnerDraw value.
    /// Column headers, unselected items and items with default colours use default drawing. In
    /// Details view, the sub-item handler paints a selected, custom-coloured row itself. It draws
    /// the state image, the small image, a background fill, the focus rectangle and the text, with
    /// the item's two colours swapped.
    /// </summary>
    internal class AlternateSelectedBackgroundBehavior<TListView> : Behavior<TListView>
        where TListView : ListView, IExtensibleObject<TListView>
    {
        /// <summary>
        /// Holds the OwnerDraw value from attach time so it can be restored on detach; a single
        /// field, so it reflects only the most recently attached control.
        /// </summary>
        private bool _PreviouslyOwnerDraw;

        #region Framework Methods

        protected override void OnAssociatedObjectChanged(TListView oldValue, TListView newValue)
        {
            if (oldValue != null)
            {
                oldValue.DrawColumnHeader -= OnDrawColumnHeader;
                oldValue.DrawItem -= OnDrawItem;
                oldValue.DrawSubItem -= OnDrawSubItem;
                oldValue.OwnerDraw = _PreviouslyOwnerDraw;
            }
            if (newValue != null)
            {
                _PreviouslyOwnerDraw = newValue.OwnerDraw;
                newValue.OwnerDraw = true;
                newValue.DrawColumnHeader += OnDrawColumnHeader;
                newValue.DrawItem += OnDrawItem;
                newValue.DrawSubItem += OnDrawSubItem;
            }

            // Base Class
            base.OnAssociatedObjectChanged(oldValue, newValue);
        }

        #endregion
        #region Private Methods

        private void OnDrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
        }

        private void OnDrawItem(object sender, DrawListViewItemEventArgs e)
        {
            ListViewItem item = e.Item;
            // Only a selected item whose colours differ from the window defaults takes the custom
            // path.
            if (item.Selected && (item.BackColor != SystemColors.Window || item.ForeColor != SystemColors.WindowText))
            {
                switch (item.ListView.View)
                {
                    // View.LargeIcon
                    case View.LargeIcon:
                        e.DrawDefault = true;
                        break;
                    
                    // View.Details
                    case View.Details:
                        // Only Details view turns default drawing off; DrawSubItem, which WinForms
                        // raises only in Details view, then paints each column. Other views fall
                        // back to default drawing.
                        e.DrawDefault = false;
                        break;

                    // View.SmallIcon
                    case View.SmallIcon:
                        e.DrawDefault = true;
                        break;
                    
                    // View.List
                    case View.List:
                        e.DrawDefault = true;
                        break;
                    
                    // View.Tile
                    case View.Tile:
                        e.DrawDefault = true;
                        break;
                    
                    default:
                        // Throws for any View value outside the five handled above.
                        throw new InvalidOperationException();
                }
            }
            else
            {
                e.DrawDefault = true;
            }
        }

        private void OnDrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            ListViewItem item = e.Item;
            if (item.Selected && (item.BackColor != SystemColors.Window || item.ForeColor != SystemColors.WindowText))
            {
                Rectangle bounds;

                // Colours are swapped: the fill uses the item's ForeColor and the text uses its
                // BackColor, each falling back to the system highlight pair. For example,
                // BackColor Yellow and ForeColor Navy give a Navy fill with Yellow text.
                Color bkgndColor = item.ForeColor != SystemColors.WindowText ? item.ForeColor : SystemColors.Highlight,
                       forColor = GetForeColor(e.Item);

                // First column only
                if (e.ColumnIndex == 0)
                {
                    // Start a little more indented than it needs to be
                    bounds = e.Item.Bounds;
                    // The item bounds span the whole row, so the single fill below paints the
                    // background behind every column; later columns only draw their text.
                    bounds.X += 4;
                    bounds.Width -= 4;

                    // State-image
                    ImageList state = item.ListView.StateImageList;
                    if (state != null)
                    {
                        Size imageSize = state.ImageSize;
                        // The item's state-image index selects the image to draw.
                        int imageIndex = item.StateImageIndex;
                        if (imageIndex > -1)
                        {
                            // The image is centred vertically: a row 20 pixels high with 16-pixel
                            // images draws at Top + 2.
                            state.Draw(e.Graphics, bounds.X, bounds.Top + (bounds.Height - imageSize.Height)/2, imageSize.Width, imageSize.Height, imageIndex);
                        }
                        // The bounds are advanced by the image width even when no image is drawn,
                        // so text lines up across items.
                        bounds.X += imageSize.Width;
                        bounds.Width -= imageSize.Width;
                    }

                    // Image
                    ImageList small = item.ListView.SmallImageList;
                    if (small != null)
                    {
                        Size imageSize = small.ImageSize;
                        // A non-empty ImageKey takes precedence over ImageIndex; IndexOfKey gives
                        // -1 for an unknown key, and then nothing is drawn.
                        int imageIndex = !string.IsNullOrEmpty(item.ImageKey) ? small.Images.IndexOfKey(item.ImageKey) : item.ImageIndex;
                        if (imageIndex > -1)
                        {
                            small.Draw(e.Graphics, bounds.X, bounds.Top + (bounds.Height - imageSize.Height)/2, imageSize.Width, imageSize.Height, imageIndex);
                        }
                        bounds.X += imageSize.Width;
                        bounds.Width -= imageSize.Width;
                    }

                    // Fill
                    e.Graphics.FillRectangle(bkgndColor, bounds);

                    // Focus
                    if (item.Focused)
                    {
                        ControlPaint.DrawFocusRectangle(e.Graphics, bounds, forColor, bkgndColor);
                    }

                    // Prepare for text drawing below
                    bounds.Width = bounds.Width - (e.Item.Bounds.Width - e.Bounds.Width);
                    if (state != null)
                    {
                        // For each image list present, the text area is moved 4 pixels left and
                        // widened by 6.
                        bounds.X -= 4;
                        bounds.Width += 6;
                    }
                    if (small != null)
                    {
                        bounds.X -= 4;
                        bounds.Width += 6;
                    }
                }
                else
                {
                    // Columns after the first only draw text over the fill made for column 0.
                    bounds = e.Bounds;
                }

                // Text
                string text = e.ItemIndex == -1 ? e.Item.Text : e.SubItem.Text;
                if (!string.IsNullOrEmpty(text))
                {
                    bounds.X += 1;
                    bounds.Width += 1;
                    Font textFont = e.ItemIndex == -1 ? e.Item.Font : e.SubItem.Font;
                    TextRenderer.DrawText(e.Graphics, text, textFont, bounds, forColor, GetTextFormatFlags(e.Header));
                }
            }
            else
            {
                e.DrawDefault = true;
            }
        }

        #endregion
        #region Helpers

        private static Color GetForeColor(ListViewItem value)
        {
            // Text colour: the item's BackColor if it was changed, otherwise HighlightText.
            return value.BackColor != SystemColors.Window ? value.BackColor : SystemColors.HighlightText;
        }

        private static TextFormatFlags GetTextFormatFlags(ColumnHeader value)
        {
            // Text is vertically centred and ends with an ellipsis if too long; column alignment
            // maps Left to Left, Center to HorizontalCenter, and anything else to Right.
            return TextFormatFlags.LeftAndRightPadding | TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter | (value.TextAlign == HorizontalAlignment.Left ? TextFormatFlags.Left : value.TextAlign == HorizontalAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Right);
        }

        #endregion
    }
}
