/*
 * Supplies combo boxes in drop-down list style, so the user can only pick from the list. The boxes
 * draw their own items and render each item's text in upper case.
 */
using System;

using System.Diagnostics.Contracts;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.UserInterface.Layouts.Views
{
    public class DropDownListProvider : ComboBoxProviderBase
    {
        protected override string Name
        {
            get { return "DropDownList"; }
        }

        protected override ExtensibleComboBox CreateControl()
        {
            // OwnerDrawFixed makes the control raise DrawItem for its items, so OnDrawItemFlat
            // below paints all the text.
            var programmabledropdownlist = new ExtensibleComboBox
                                           {
                                               DropDownStyle = ComboBoxStyle.DropDownList,
                                               DrawMode = DrawMode.OwnerDrawFixed
                                           };

            programmabledropdownlist.DrawItem += OnDrawItemFlat;
            return programmabledropdownlist;
        }

        private static void OnDrawItemFlat(object sender, DrawItemEventArgs e)
        {
            var combobox = (ComboBox) sender;
            DebugX.WriteLine("OnDrawItemFlat {0}", e.State);
            Color foreColor = e.ForeColor;
            // Background is skipped for disabled items, and the focus rectangle is drawn only for
            // the focused item.
            if ((e.State & DrawItemState.Disabled) != DrawItemState.Disabled)
            {
                e.DrawBackground();
            }
            if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
            {
                e.DrawFocusRectangle();
            }
            int itemIndex = e.Index;
            // When the index falls outside the item list, for example -1 with nothing to draw,
            // only the background and the focus rectangle are painted.
            if (itemIndex > -1 && itemIndex < combobox.Items.Count)
            {
                object item = combobox.Items[itemIndex];
                // A null item draws as empty text, and any other item goes through GetItemText
                // before upper-casing.
                string itemText = item != null ? combobox.GetItemText(item) : string.Empty;
                TextFormatFlags flags;
                // The edit portion of the box is drawn without padding, and list entries use
                // default text formatting.
                if ((e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit)
                {
                    flags = TextFormatFlags.NoPadding;
                }
                else
                {
                    flags = TextFormatFlags.Default;
                }
                TextRenderer.DrawText(e.Graphics, itemText.ToUpperInvariant(), e.Font, e.Bounds, foreColor, flags);
            }
        }
    }
}
