/*
 * Checks that a MetroGlyphComponent, acting as a message filter over a check box, relays a
 * side-button press as one MouseDown with XButton1 and raises no double-click.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Xunit;

public class MouseMessageRelayTests
{
    // WM_XBUTTONDOWN (0x020B) is a press and WM_XBUTTONDBLCLK (0x020D) the double-click.
    [Fact]
    public void SideButtonPressIsRelayedAsAPress()
    {
        using (var form = new Form())
        {
            var box = new MetroCheckBox();
            form.Controls.Add(box);
            form.Show();
            var glyph = new MetroGlyphComponent("*.UpButton", box) { Bounds = new Rectangle(0, 0, 10, 10) };
            var seen = new List<string>();
            glyph.MouseDown += (s, e) => seen.Add("Down " + e.Button);
            glyph.MouseDoubleClick += (s, e) => seen.Add("DoubleClick " + e.Button);
            // The move comes first so the pointer is over the glyph: lParam 0x00050005 packs x = 5
            // and y = 5, inside the 10 by 10 bounds.
            var move = Message.Create(box.Handle, 0x0200, IntPtr.Zero, (IntPtr)0x00050005);
            // The high word of wParam, 1, names the first side button.
            var press = Message.Create(box.Handle, 0x020B, (IntPtr)0x10020, (IntPtr)0x00050005);
            ((IMessageFilter)glyph).PreFilterMessage(ref move);
            ((IMessageFilter)glyph).PreFilterMessage(ref press);
            // Exactly one entry, so the press was not also reported as a double-click.
            Assert.Equal(new[] { "Down XButton1" }, seen);
        }
    }
}
