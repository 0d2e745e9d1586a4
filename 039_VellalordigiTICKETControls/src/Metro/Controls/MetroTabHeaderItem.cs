/*
 * Represents one tab in a Metro tab header as a component that measures, places and paints itself
 * inside its header. Its colors, border, thickness and font switch to their Selected variants
 * while IsSelected is true. Size and location are worked out lazily in GetBoundsCore and cached
 * behind two integer flags. Property changes clear those flags, and a cleared location cascades to
 * every later item, because each item is placed relative to a neighbour. Bounds cannot be set from
 * outside, since SetBoundsCore throws.
 */
using System.Diagnostics;
using System.Drawing;
using System.Native;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
#pragma warning disable 660,661
namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
	[MetroStyleName("*.TabHeaderItem")]
	internal class MetroTabHeaderItem :
		MetroComponentBase, IMetroTabHeaderItem,
		IRelayThemeChanged
	{
		#region Constructors (1)

		internal MetroTabHeaderItem
		(MetroTabHeader header)
			: base(header)
		{
		}

		#endregion

		#region Properties (50)

		internal override Color CurrentBackColor
		{
			get
			{
				// An empty result fails the debug assertion and is then replaced by Magenta. The
				// border and fore color getters follow the same pattern.
				var ret = IsSelected
						  ? SelectedBackColor
						  : BackColor;
				Debug.Assert(!ret.IsEmpty);
				if (ret.IsEmpty)
					ret = Color.Magenta;
				return ret;
			}
		}

		internal override BorderColors CurrentBorderColor
		{
			get
			{
				var ret = IsSelected
						  ? SelectedBorderColor
						  : BorderColor;
				Debug.Assert(!ret.IsEmpty);
				if (ret.IsEmpty)
					ret = new BorderColors(Color.Magenta);
				return ret;
			}
		}

		internal override Padding CurrentBorderThickness
		{
			get
			{
				return IsSelected
					   ? SelectedBorderThickness
					   : BorderThickness;
			}
		}

		protected Font CurrentFont
		{
			get
			{
				// A selected item with no SelectedFont falls back to the normal Font.
				return IsSelected
					   ? (SelectedFont ?? Font)
					   : Font;
			}
		}

		internal override Color CurrentForeColor
		{
			get
			{
				var ret = IsSelected
						  ? SelectedForeColor
						  : ForeColor;
				Debug.Assert(!ret.IsEmpty);
				if (ret.IsEmpty)
					ret = Color.Magenta;
				return ret;
			}
		}

		internal MetroTabHeader Header
		{
			get { return (MetroTabHeader) MetroParent; }
		}

		public bool Highlighted
		{
			get { return _Highlighted; }
			set
			{
				if (_Highlighted == value)
					return;
				_Highlighted = value;
				OnHighlightedChanged();
			}
		}

		internal override IMetroRenderer Renderer
		{
			get { return MetroTabHeaderItemRenderer.Default; }
		}

		private IMetroTabControl TabControl
		{
			get { return Header.TabControl; }
		}

		private IMetroTabPage TabPage
		{
			// The page is found by position, so header items and tab pages must stay in the same
			// order.
			get { return Header.TabControl.TabPages[Index]; }
		}

        public TCIS State { get; set; }

		#endregion

		#region Event Handling Methods (8)

		/// <summary>
		/// Re-measures only when the item is not selected; for a selected item,
		/// OnSelectedFontChanged does the re-measuring instead.
		/// </summary>
		private void OnFontChanged()
		{
			if (!IsSelected)
				InvalidateSize(true);
		}

		private void OnHighlightedChanged()
		{
		}

		private void OnImageIndexChanged()
		{
			InvalidateSize(true);
		}

		/// <summary>
		/// Selection can swap font and border thickness, so the size is re-measured, later items
		/// are re-placed, and the item is repainted.
		/// </summary>
		private void OnIsSelectedChanged()
		{
			InvalidateSize(true);
			Invalidate();
		}

		protected override void OnMarginChanged()
		{
			base.OnMarginChanged();

			// A margin change only shifts positions, so the location of this item and of every
			// later item is cleared, while sizes are kept.
			InvalidateLocation(true);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Acts only when the clicked item is not already the header's selection, and also
			// moves the native tab control's focus to the same index.
			var idx = Index;
			if (Header.SelectedIndex != idx)
			{
				Header.SelectedIndex = idx;
				Win32.TabCtrl_SetCurFocus(TabControl.Handle, idx);
				// Off Windows nothing answers that message (see MetroTabHeader.ReadTabPages), so
				// the page is selected here.
				if (System.Environment.OSVersion.Platform != System.PlatformID.Win32NT)
					TabControl.SelectedIndex = idx;
			}
		}

		protected virtual void OnSelectedBackColorChanged()
		{
		}

		protected virtual void OnSelectedBorderColorChanged(BorderColors value)
		{
			Style.OnSelectedBorderColorChanged(value);
		}

		protected virtual void OnSelectedBorderThicknessChanged(Padding value)
		{
			if (IsSelected)
				InvalidateSize(true);

			Style.OnSelectedBorderThicknessChanged(value);
		}

		private void OnSelectedFontChanged()
		{
			if (IsSelected)
				InvalidateSize(true);
		}

		protected virtual void OnSelectedForeColorChanged()
		{
		}

		protected virtual void OnTextAlignChanged()
		{
		}

		private void OnTextChanged()
		{
			InvalidateSize(true);
		}

		#endregion

		#region Methods (7)

		public void InvalidateLocation(bool notifyNext)
		{
			// Clears the flag unconditionally, then walks forward recursively. For example,
			// invalidating item 2 of 5 clears items 2, 3 and 4, since each later item follows its
			// predecessor's right edge.
			Interlocked.Exchange(ref _LocationIsKnown, 0);
			if (notifyNext)
			{
				var idx = Index + 1;
				if (idx < Header.Items.Count)
					Header.Items[idx].InvalidateLocation(true);
			}
		}

		internal void InvalidateSize(bool notifyNext)
		{
			// Cascades only if a size was actually cached. Later items lose their location but
			// keep their size, and this item's own location stays cached.
			if (Interlocked.CompareExchange(ref _SizeIsKnown, 0, 1) == 1)
				if (notifyNext)
				{
					var idx = Index + 1;
					if (idx < Header.Items.Count)
						Header.Items[idx].InvalidateLocation(true);
				}
		}

		protected override void GetBoundsCore
		(out int x, out int y, out int width, out int height, BoundsSpecified parts)
		{
			// Overridden because size and location of a tab item
			// depend on external conditions.

			if ((parts & BoundsSpecified.Size) != 0)
				if (Interlocked.CompareExchange(ref _SizeIsKnown, 1, 0) == 0)
				{
					// Reached only right after the flag switched from 0 to 1, so a nested size
					// request on this item, such as the Width read below, returns the stored
					// bounds. The size is stored through the base class, which bypasses the
					// throwing override.
					var defSize = DefaultSize;
					base.SetBoundsCore(0, 0, defSize.Width, defSize.Height, BoundsSpecified.Size);
				}

			if ((parts & BoundsSpecified.Location) != 0)
				if (Interlocked.CompareExchange(ref _LocationIsKnown, 1, 0) == 0)
				{
					// Top is the header's content top plus the top margin. The first visible item
					// starts at the content left plus its left margin. Earlier items are placed
					// right to left from their next neighbour, and later items left to right from
					// their previous one.
					IMetroTabHeader hdr = Header;
					var conRect = hdr.GetBounds(MetroBoundsPortion.Content);
					var top = conRect.Y + Margin.Top;
					int left;
					var idx = Index;
					var firstVis = hdr.FirstVisibleIndex;
					if (idx == firstVis)
					{
						left = conRect.X + Margin.Left;
					}
					else if (idx < firstVis && idx < hdr.Items.Count - 1)
					{
						// Follow the next item 
						var next = hdr.Items[idx + 1];
						// Example: next Left 100, its left margin 2, own right margin 3 and own
						// width 50 give 100 - 2 - 3 - 50 = 45.
						left = next.Left - next.Margin.Left - Margin.Right - Width;
					}
					else
					{
						// Follow the prev item
						var prev = hdr.Items[idx - 1];
						// Example: previous Right 80, its right margin 2 and own left margin 4
						// give 80 + 2 + 4 = 86.
						left = prev.Right + prev.Margin.Right + Margin.Left;
					}

					base.SetBoundsCore(left, top, 0, 0, BoundsSpecified.Location);
				}

			base.GetBoundsCore(out x, out y, out width, out height, parts);
		}

		protected override void InvalidateCore(Rectangle r)
		{
			// Ignores the requested rectangle and invalidates the item's whole Bounds on the
			// header.
			Header.Invalidate(Bounds);
		}

		protected override void SetBoundsCore
		(int x, int y, int width, int height, BoundsSpecified parts)
		{
			// Bounds are written only through base.SetBoundsCore inside GetBoundsCore; any call
			// that reaches this override throws.
			throw new System.NotSupportedException();
		}

		internal void SetFocus()
		{
			// Repaints only when focus actually changes; UnsetFocus mirrors this.
			if (!_Focused)
			{
				_Focused = true;
				Invalidate();
			}
		}

		internal override bool TryGetRelay
		(ref Message m, Point point, out IRelayMouse relay, out Point relayPoint)
		{
			var ret = false;
			relay = null;
			relayPoint = Point.Empty;

			// Mouse input is relayed only for points inside the header's content area, so any part
			// of an item outside that area gets no relay.
			if (Header.GetBounds(MetroBoundsPortion.Content).Contains(point))
				ret = base.TryGetRelay(ref m, point, out relay, out relayPoint);

			return ret;
		}

		internal void UnsetFocus()
		{
			if (_Focused)
			{
				_Focused = false;
				Invalidate();
			}
		}

		#endregion

		#region Explicit Interface Properties (4)

		IMetroComponent IMetroComponent.MetroParent
		{
			get { return Header; }
		}

		Font IMetroRenderedText.CurrentFont
		{
			get { return CurrentFont; }
		}

		#endregion

		#region Fields (20)

		private bool _Focused;
		private Font _Font;
		private bool _Highlighted;
		private int _ImageIndex;
		private bool _IsSelected;
		/// <summary>
		/// An int rather than a bool so that Interlocked can test and set it; 1 means the size or
		/// location stored in the base bounds is current.
		/// </summary>
		private int _LocationIsKnown;
		private Color _SelectedBackColor;
		private BorderColors _SelectedBorderColor;
		private Padding _SelectedBorderThickness;
		private Font _SelectedFont;
		private Color _SelectedForeColor;
		private int _SizeIsKnown;
		private string _Text;
		private ContentAlignment _TextAlign;

        #endregion

		#region IMetroTabHeaderItem Members

		public override bool Focused
		{
			get { return _Focused; }
		}

		public int ImageIndex
		{
			get { return _ImageIndex; }
			set
			{
				if (_ImageIndex == value)
					return;
				_ImageIndex = value;
				OnImageIndexChanged();
			}
		}

		public ImageList ImageList
		{
			get { return TabControl.ImageList; }
		}

		public int Index
		{
			// Searched in the header's item list on every read, so the value follows insertions
			// and removals.
			get { return Header.Items.IndexOf(this); }
		}

		public bool IsSelected
		{
			get { return _IsSelected; }
			set
			{
				if (_IsSelected == value)
					return;
				_IsSelected = value;
				OnIsSelectedChanged();
			}
		}

		public Color SelectedBackColor
		{
			get
			{
				return _SelectedBackColor;
			}
			set
			{
				// Each setter returns early on an equal value, so change handlers run only on real
				// changes. Colors, border colors and fonts are compared through
				// MetroComparerProvider.
				if (MetroComparerProvider<Color>.Default.Equals(_SelectedBackColor, value))
					return;
				_SelectedBackColor = value;
				OnSelectedBackColorChanged();
			}
		}

		public BorderColors SelectedBorderColor
		{
			get
			{
				return _SelectedBorderColor;
			}
			set
			{
				if (MetroComparerProvider<BorderColors>.Default.Equals(_SelectedBorderColor, value))
					return;
				_SelectedBorderColor = value;
				OnSelectedBorderColorChanged(value);
			}
		}

		public Padding SelectedBorderThickness
		{
			get
			{
				return _SelectedBorderThickness;
			}
			set
			{
				if (_SelectedBorderThickness == value)
					return;
				_SelectedBorderThickness = value;
				OnSelectedBorderThicknessChanged(value);
			}
		}

		public Color SelectedForeColor
		{
			get
			{
				return _SelectedForeColor;
			}
			set
			{
				if (MetroComparerProvider<Color>.Default.Equals(_SelectedForeColor, value))
					return;
				_SelectedForeColor = value;
				OnSelectedForeColorChanged();
			}
		}

		public Font SelectedFont
		{
			get
			{
				return _SelectedFont;
			}
			set
			{
				if (MetroComparerProvider<Font>.Default.Equals(_SelectedFont, value))
					return;
				_SelectedFont = value;
				OnSelectedFontChanged();
			}
		}

		IMetroTabHeader IMetroTabHeaderItem.Header
		{
			get { return Header; }
		}

		IMetroTabControl IMetroTabHeaderItem.TabControl
		{
			get { return TabControl; }
		}

		public Font Font
		{
			get
			{
				return _Font;
			}
			set
			{
				if (MetroComparerProvider<Font>.Default.Equals(_Font, value))
					return;
				_Font = value;
				OnFontChanged();
			}
		}

		public string Text
		{
			get { return _Text; }
			set
			{
				if (_Text == value)
					return;
				_Text = value;
				OnTextChanged();
			}
		}

		public ContentAlignment TextAlign
		{
			get { return _TextAlign; }
			set
			{
				if (_TextAlign == value)
					return;
				_TextAlign = value;
				OnTextAlignChanged();
			}
		}

        public string ToolTipText
        {
            // Not stored on the item: the value is read from and written to the tab page at this
            // item's index.
            get { return TabPage.ToolTipText; }
            set { TabPage.ToolTipText = value; }
        }

		#endregion
	}
}
