/*
 * A list view cell that takes part in the Metro component and rendering model mostly by forwarding
 * appearance and state to its owning MetroListViewItem. It finds that item by reading the base
 * class's private "owner" field through reflection. Its geometry comes from the base cell bounds,
 * with column 0 adjusted on Windows, and its coordinate conversions shift the parent's results by
 * the cell location. Drawing goes through a shared renderer, which reads the Current* color,
 * border and font values chosen by whether the parent is selected. The style is fetched lazily
 * from the item and cached, and a relayed theme change invalidates it. Many setters throw
 * NotSupportedException, so those values can only be changed on the item.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using ListViewSubItem = System.Windows.Forms.ListViewItem.ListViewSubItem;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
	[DesignTimeVisible(false)]
	[DefaultProperty("Text")]
	[ToolboxItem(false)]
	internal class MetroListViewSubItem : ListViewSubItem, IMetroListViewSubItem, IRelayThemeChanged
	{
		private Padding _Margin;
		private MetroStyle _Style;
		/// <summary>
		/// Cached handle to the base class's private owner field. ListViewItem reads it on every
		/// access and casts the result, so the owner must be a MetroListViewItem or null.
		/// </summary>
		private static readonly FieldInfo _OwnerField = MetroMemberInfoCache.GetField<ListViewSubItem>("owner");

		public new Color BackColor
		{
			get { return ((IMetroComponent)MetroParent).BackColor; }
			set { throw new NotSupportedException(); }
		}

		private new Rectangle Bounds
		{
			get
			{
				// For column 0 the base bounds span the whole row, so the width is cut back to the
				// right edge of the item's label rect; other columns use the base bounds
				// unchanged. Mono's column 0 base bounds are already the column's own.
				Rectangle bounds = base.Bounds;
				if (ColumnIndex == 0 && Environment.OSVersion.Platform == PlatformID.Win32NT)
				{
					// Example: the row's base bounds start at X=0 with Width=300, and the item's
					// label rect ends at Right=120, so column 0 gets Width=120.
					bounds.Width = ListView.GetSubItemRect(ListViewItem.Index, 0, ItemBoundsPortion.Label).Right - bounds.X;
				}
				return bounds;
			}
		}

		private Padding CurrentBorderThickness
		{
			// Switches to the parent's selected thickness while the parent is selected, so the
			// border can differ between the two states.
			get { return IsSelected ? SelectedBorderThickness : BorderThickness; }
		}

		protected Font CurrentFont
		{
			get
			{
				Font font;
				if (!IsSelected)
				{
					font = base.Font;
				}
				else
				{
					// A null SelectedFont on the parent falls back to the sub-item's own font.
					font = SelectedFont ?? base.Font;
				}
				return font;
			}
		}

		public bool Focused
		{
			// Both conditions must hold: the list view has keyboard focus, and ItemState carries
			// the Focused flag.
			get { return ListView.Focused && (ItemState & ListViewItemStates.Focused) == ListViewItemStates.Focused; }
		}

		public new Color ForeColor
		{
			get { return ((IMetroComponent)MetroParent).ForeColor; }
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// State flags are assigned from outside this class; in this class they are only read by
		/// Focused.
		/// </summary>
		internal ListViewItemStates ItemState { get; set; }

		private MetroListViewItem ListViewItem
		{
			get { return (MetroListViewItem)_OwnerField.GetValue(this); }
		}

		private IMetroSelectableText MetroParent
		{
			get { return ListViewItem; }
		}

		private IMetroRenderer Renderer
		{
			get { return MetroListViewSubItemRenderer.Default; }
		}

		private MetroStyle Style
		{
			get
			{
				EnsureStyle();
				return _Style;
			}
		}

		/// <summary>
		/// Used only by GetBoundsx, where results are keyed by cell size and bounds portion.
		/// </summary>
		private readonly MetroBoundsCache _BoundsCache = new MetroBoundsCache();
		/// <summary>
		/// The value -1 means the index is not known yet, and EnsureColumnIndex computes it on the
		/// next read.
		/// </summary>
		private int _ColumnIndex = -1;
		public MetroListViewSubItem()
		{
			InitializeComponent();
		}

		public MetroListViewSubItem(MetroListViewItem owner, string text)
			: base(owner, text)
		{
			InitializeComponent();
		}

		public new event EventHandler Disposed
		{
			// Handlers are attached to the parent item, so they fire when the item is disposed,
			// not when this cell is.
			add { MetroParent.Disposed += value; }
			remove { MetroParent.Disposed -= value; }
		}

		public ISite Site { get; set; }

		public new void Dispose()
		{
			// Disposing a cell disposes its whole parent item.
			MetroParent.Dispose();
		}

		public new event EventHandler VisibleChanged
		{
			add { MetroParent.VisibleChanged += value; }
			remove { MetroParent.VisibleChanged -= value; }
		}

		Color IMetroComponent.BackColor
		{
			get { return MetroParent.BackColor; }
			set { MetroParent.BackColor = value; }
		}

		/// <summary>
		/// Stored on the cell itself, unlike most appearance values; CurrentBorderColor reads it
		/// while the item is not selected.
		/// </summary>
		public BorderColors BorderColor { get; set; }

		public new Padding BorderThickness
		{
			get { return MetroParent.BorderThickness; }
			set { throw new NotSupportedException(); }
		}

		bool IMetroComponent.Enabled
		{
			get { return MetroParent.Enabled; }
			set { throw new NotSupportedException(); }
		}

		bool IMetroComponent.Focused
		{
			get { return MetroParent.Focused; }
		}

		Color IMetroComponent.ForeColor
		{
			get { return MetroParent.ForeColor; }
			set { MetroParent.ForeColor = value; }
		}

		public bool IsDisposed
		{
			get { return MetroParent.IsDisposed; }
		}

		public Padding Margin
		{
			get { return _Margin; }
			set
			{
				// Only an actual change reaches OnMarginChanged, and through it the style; that
				// call throws if the list view is already disposed.
				if (_Margin != value)
				{
					_Margin = value;
					OnMarginChanged();
				}
			}
		}

		public new Padding MetroBorderThickness
		{
			get { return MetroParent.MetroBorderThickness; }
			set { throw new NotSupportedException(); }
		}

		public new Padding MetroPadding
		{
			get { return MetroParent.MetroPadding; }
			set { throw new NotSupportedException(); }
		}

		IMetroComponent IMetroComponent.MetroParent
		{
			get { return MetroParent; }
		}

		public new Padding Padding
		{
			get { return MetroParent.Padding; }
			set { throw new NotSupportedException(); }
		}

		public new RightToLeft RightToLeft
		{
			get { return MetroParent.RightToLeft; }
			set { throw new NotSupportedException(); }
		}

		MetroStyle IMetroComponent.Style
		{
			get { return MetroParent.Style; }
		}

		public new bool Visible
		{
			get { return ((IMetroComponent)MetroParent).Visible; }
			set { throw new NotSupportedException(); }
		}

		Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion)
		{
			return GetBounds(portion);
		}

		Size IMetroComponent.GetPreferredSize(Size proposedSize)
		{
			return Renderer.GetPreferredSize(this, proposedSize);
		}

		void IMetroComponent.Invalidate(Rectangle r)
		{
			Invalidate(r);
		}

		public new void Invalidate()
		{
			MetroParent.Invalidate();
		}

		public new Point PointToClient(Point p)
		{
			p = MetroParent.PointToClient(p);
			// The parent converts first, then the cell origin is subtracted. Example: the parent
			// yields (150,40) and the cell sits at (100,20), so the result is (50,20).
			p.Offset(-Bounds.X, -Bounds.Y);
			return p;
		}

		public new Point PointToScreen(Point p)
		{
			p = MetroParent.PointToScreen(p);
			p.Offset(Bounds.X, Bounds.Y);
			return p;
		}

		public new Rectangle RectangleToClient(Rectangle r)
		{
			r.Location = PointToClient(r.Location);
			return r;
		}

		public new Rectangle RectangleToScreen(Rectangle r)
		{
			r.Location = PointToScreen(r.Location);
			return r;
		}

		void IMetroComponent.Render(Graphics graphics, bool renderBackground)
		{
			Render(graphics, renderBackground);
		}

		void IMetroComponent.RenderBackground(Graphics graphics)
		{
			RenderBackground(graphics);
		}

		/// <summary>
		/// Layout suspension has no effect on a cell, so both calls do nothing.
		/// </summary>
		void IMetroComponent.ResumeLayout()
		{
		}

		void IMetroComponent.SuspendLayout()
		{
		}

		public int ColumnIndex
		{
			get
			{
				EnsureColumnIndex();
				return _ColumnIndex;
			}
			// Assigning -1 here makes the next read recompute the index from the owner's SubItems.
			set { _ColumnIndex = value; }
		}

		public MetroListView ListView
		{
			get { return ListViewItem.ListView; }
		}

		IMetroListViewItem IMetroListViewSubItem.ListViewItem
		{
			get { return ListViewItem; }
		}

		public int Bottom
		{
			get { return Bounds.Bottom; }
		}

		Rectangle IMetroPosition.Bounds
		{
			get { return Bounds; }
			set { throw new NotSupportedException(); }
		}

		public int Height
		{
			get { return Bounds.Height; }
			set { throw new NotSupportedException(); }
		}

		public int Left
		{
			get { return Bounds.X; }
			set { throw new NotSupportedException(); }
		}

		public Point Location
		{
			get { return Bounds.Location; }
			set { throw new NotSupportedException(); }
		}

		public int Right
		{
			get { return Bounds.Right; }
		}

		public new Size Size
		{
			get { return Bounds.Size; }
			set { throw new NotSupportedException(); }
		}

		public int Top
		{
			get { return Bounds.Top; }
			set { throw new NotSupportedException(); }
		}

		public int Width
		{
			get { return Bounds.Width; }
			set { throw new NotSupportedException(); }
		}

		IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
		{
			// Only column 0 reports the item's child renderers, and other columns report none, so
			// the item's children are not drawn again in every column.
			get { return ColumnIndex == 0 ? ((IMetroRendered)MetroParent).ChildRenderers : Enumerable.Empty<IMetroComponent>(); }
		}

		Color IMetroRendered.CurrentBackColor
		{
			get
			{
				Color color = IsSelected ? SelectedBackColor : BackColor;
				// In debug builds an empty color asserts; in release builds it is replaced by
				// Magenta. The border and fore color getters below follow the same rule.
				Debug.Assert(!color.IsEmpty);

				if (color.IsEmpty)
				{
					color = Color.Magenta;
				}

				return color;
			}
		}

		BorderColors IMetroRendered.CurrentBorderColor
		{
			get
			{
				BorderColors color = IsSelected ? SelectedBorderColor : BorderColor;
				Debug.Assert(!color.IsEmpty);

				if (color.IsEmpty)
				{
					color = new BorderColors(Color.Magenta);
				}

				return color;
			}
		}

		Padding IMetroRendered.CurrentBorderThickness
		{
			get { return CurrentBorderThickness; }
		}

		Color IMetroRendered.CurrentForeColor
		{
			get
			{
				Color color = IsSelected ? SelectedForeColor : ForeColor;
				Debug.Assert(!color.IsEmpty);

				if (color.IsEmpty)
				{
					color = Color.Magenta;
				}

				return color;
			}
		}

		public bool DisplayFocus
		{
			get { return MetroParent.DisplayFocus; }
			set { throw new NotSupportedException(); }
		}

		Font IMetroRenderedText.CurrentFont
		{
			get { return CurrentFont; }
		}

		public bool IsSelected
		{
			get { return MetroParent.IsSelected; }
		}

		public Color SelectedBackColor
		{
			get { return MetroParent.SelectedBackColor; }
			set { throw new NotSupportedException(); }
		}

		public BorderColors SelectedBorderColor
		{
			get { return MetroParent.SelectedBorderColor; }
			set { throw new NotSupportedException(); }
		}

		public Padding SelectedBorderThickness
		{
			get { return MetroParent.SelectedBorderThickness; }
			set { throw new NotSupportedException(); }
		}

		public Color SelectedForeColor
		{
			get { return MetroParent.SelectedForeColor; }
			set { throw new NotSupportedException(); }
		}

		public Font SelectedFont
		{
			get { return MetroParent.SelectedFont; }
			set { throw new NotSupportedException(); }
		}

		public ContentAlignment TextAlign
		{
			get { return MetroParent.TextAlign; }
			set { throw new NotSupportedException(); }
		}

		void IRelayThemeChanged.OnRelayThemeChanged()
		{
			// If no style has been fetched yet there is nothing to invalidate, and the next Style
			// read takes the item's current style.
			if (_Style != null)
			{
				_Style.InvalidateTheme();
			}
		}
		private void EnsureColumnIndex()
		{
			if (_ColumnIndex == -1)
			{
				// IndexOf returns -1 when this cell is not in its owner's SubItems; the field then
				// stays unresolved and the lookup repeats on each read.
				_ColumnIndex = ((System.Windows.Forms.ListViewItem)ListViewItem).SubItems.IndexOf(this);
			}
		}

		protected void EnsureNotDisposing()
		{
			MetroListViewItem item = ListViewItem;
			// Throws only while the owning list view is in the middle of disposing; a missing
			// owner passes without error.
			if (item != null && item.ListView.Disposing)
			{
				throw new InvalidOperationException(string.Format("Object '{0}' is in the process of being disposed", GetType().Name));
			}
		}

		private void EnsureStyle()
		{
			// The disposal check runs on every Style read, even after the style is cached.
			EnsureNotDisposed();

			if (_Style == null)
			{
				IMetroListViewItem item = ListViewItem;
				if (item == null)
				{
					throw new InvalidOperationException("List view item is null");
				}

				// The cell shares the item's style object, so later property changes and control
				// states are reported to the item's style.
				_Style = item.Style;
			}
		}

		private Rectangle GetBounds(MetroBoundsPortion portion)
		{
			Rectangle result;

			int index = ColumnIndex;

			// Column 0 starts from the item's content bounds, which are in list view coordinates
			// and begin past any content drawn left of the text. Only the right edge is pulled in
			// here.
			if (index == 0)
			{
				result = ListViewItem.GetBounds(MetroBoundsPortion.Content);

				int offset = 0;

				// Each portion beyond None removes the right border, and each portion beyond
				// Padding also removes the right padding.
				if (portion > MetroBoundsPortion.None)
				{
					offset += CurrentBorderThickness.Right;
					if (portion > MetroBoundsPortion.Border)
					{
						if (portion > MetroBoundsPortion.Padding)
						{
							offset += Padding.Right;
						}
					}
				}

				// Example: content X=30, cell Right=120, right border 1, right padding 4, and a
				// portion beyond Padding give an offset of 5 and a width of 120-5-30=85.
				result.Width = Right - offset - result.X;
				// The item's bounds are the list view's; drawing is in the cell's own coordinates.
				result.Offset(-Left, -Top);
			}
			else
			{
				// Other columns start from the whole cell at the origin and deflate all four
				// sides.
				result = new Rectangle(Point.Empty, Size);

				if (portion > MetroBoundsPortion.None)
				{
					ShapeHelper.Deflate(ref result, CurrentBorderThickness);

					if (portion > MetroBoundsPortion.Border)
					{
						if (portion > MetroBoundsPortion.Padding)
						{
							ShapeHelper.Deflate(ref result, Padding);
						}
					}
				}
			}
			return result;
		}

		internal Rectangle GetBoundsx(MetroBoundsPortion portion)
		{
			var size = Size;

			Rectangle result;
			// On a cache hit the stored rectangle is returned without recomputing. Only the size
			// and the portion form the key.
			if (!_BoundsCache.TryGetBounds(size, portion, out result))
			{
				result = new Rectangle(Point.Empty, Size);
				if (portion > MetroBoundsPortion.None)
				{
					ShapeHelper.Deflate(ref result, CurrentBorderThickness);

					if (portion > MetroBoundsPortion.Border)
					{
						if (ColumnIndex == 0)
						{
							// In column 0, the area of the item's check indicator and image list
							// item is taken out, after the border and before the padding.
							CheckIndicatorWithImageListItemHelper.ExcludeAlign(
								ref result,
								ListViewItem.CheckIndicator,
								ListViewItem.ImageListItem
								);
						}

						if (portion > MetroBoundsPortion.Padding)
						{
							ShapeHelper.Deflate(ref result, Padding);
						}
					}
				}

				_BoundsCache.SetBounds(size, portion, result);
			}

			return result;
		}

		private void InitializeComponent()
		{
		}

		private void Invalidate(Rectangle r)
		{
		}

		protected virtual void OnMarginChanged()
		{
			// Margin changes are reported to the style, which is shared with the owning item.
			Style.OnPropertyChanged();
		}

		internal void Render(Graphics graphics, bool renderBackground)
		{
			Renderer.Render(this, graphics, renderBackground);
		}

		protected void RenderBackground(Graphics graphics)
		{
			Renderer.RenderBackground(this, graphics);
		}

		protected virtual void SetControlStates(MetroControlStates value, bool add)
		{
			// Control states are also kept on the shared style, not on the cell.
			Style.SetControlStates(value, add);
		}

		protected void EnsureNotDisposed()
		{
			MetroListViewItem item = ListViewItem;
			// Throws only when the owner and its list view both exist and the list view is already
			// disposed.
			if (item != null && item.ListView != null && item.ListView.IsDisposed)
			{
				throw new ObjectDisposedException(GetType().Name);
			}
		}

		string IMetroListViewSubItem.Name
		{
			// Name, Font and Text map straight to the base sub-item's own values, unlike the
			// appearance properties above, which forward to the parent.
			get { return base.Name; }
			set { base.Name = value; }
		}

		Font IMetroText.Font
		{
			get { return base.Font; }
			set { base.Font = value; }
		}

		string IMetroText.Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}
	}
}
