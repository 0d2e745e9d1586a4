/*
 * Builds and configures a TableLayoutPanel from a TableLayout. ApplyLayoutSpecificProperties
 * copies the margin into padding, turns on double buffering and then computes column and row
 * styles. Declared band styles are filled out with default bands up to the highest used index, and
 * header bands are inserted before or after bands whose visible cells carry headers. The result
 * becomes WinForms styles, with spacer bands for padding. A behavior is also attached whose
 * callback, AddChildComponents, places each visible child's control, and its header view if any,
 * into cells mapped by TableLayoutHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible;
using Vellalor.digiTICKET.UserInterface.Components;
using Vellalor.digiTICKET.UserInterface.Layouts.ViewModels.Table;
using Vellalor.digiTICKET.UserInterface.Layouts.Views.Utils;
using Vellalor.digiTICKET.Utilities.Behaviors;
using Vellalor.digiTICKET.Utilities.Drawing;

namespace Vellalor.digiTICKET.UserInterface.Layouts.Views
{
	public class TableLayoutProvider : ControlProvider<ExtensibleTableLayoutPanel>
	{
		/// <summary>
		/// The panel grows to fit its content and lets the parent's background show through.
		/// </summary>
		protected override ExtensibleTableLayoutPanel CreateControl()
		{
			return new ExtensibleTableLayoutPanel
			{
				AutoSize = true,
				BackColor = System.Drawing.Color.Transparent,
			};
		}

		protected override void ApplyLayoutSpecificProperties(ILayoutComponent value, ExtensibleTableLayoutPanel control)
		{
			// The cast assumes the component's layout is a TableLayout; any other type throws
			// InvalidCastException.
			var layout = (TableLayout) value.Layout;

			// An empty margin leaves the panel's existing padding untouched.
			if (layout.Margin != Padding.Empty)
			{
				control.Padding = layout.Margin;
			}

			// https://social.msdn.microsoft.com/Forums/en-US/f64c3530-ea0c-47d5-a1d4-ad5e0c1dde5d/tablelayoutpanel-and-graphics-drawimage-what-a-pain?forum=winformsdesigner
			// Prevents flickers when resizing, but slows down resizing.
			ControlHelper.SetStyle(control, ControlStyles.UserPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);

			// Styles are appended, not replaced, so any styles already on the panel stay ahead of
			// them.
			ApplyColumnRowStyles(control, layout);

			// Attach behaviors to add child components.
			var behavior = DynamicBehavior<ILayoutComponent>.Create(AddChildComponents);
			// AddChildComponents is passed as a delegate here, not called; children are placed
			// when the behavior runs it.
			value.Extensions.Add(behavior);
		}

		#region Column/Row Styles

		/// <summary>
		/// Horizontal orientation yields columns and Vertical yields rows. ColumnCount and RowCount
		/// come from the final style counts, which include header and spacer bands, so panel
		/// indices differ from layout band indices once those exist.
		/// </summary>
		private static void ApplyColumnRowStyles(TableLayoutPanel control, TableLayout value)
		{
			var columnStyles = GetFinalBandStyles(System.Windows.Forms.Orientation.Horizontal, value);
			foreach (TableBandStyle columnStyle in CreateTableBandStyles(columnStyles, value.ColumnPadding))
			{
				control.ColumnStyles.Add((ColumnStyle) columnStyle);
			}
			control.ColumnCount = control.ColumnStyles.Count;

			var rowStyles = GetFinalBandStyles(System.Windows.Forms.Orientation.Vertical, value);
			foreach (TableBandStyle rowStyle in CreateTableBandStyles(rowStyles, value.RowPadding))
			{
				control.RowStyles.Add((RowStyle) rowStyle);
			}
			control.RowCount = control.RowStyles.Count;
		}

		/// <summary>
		/// Order matters: default bands are added first so header insertion visits every band up to
		/// maxBandIndex, including bands with no declared style.
		/// </summary>
		private static IEnumerable<TableLayoutBandStyle> GetFinalBandStyles(System.Windows.Forms.Orientation orientation, TableLayout layout)
		{
			int maxBandIndex = TableLayoutHelper.GetMaxBandIndex(orientation, layout);
			var styles = TableLayoutHelper.GetBandStyles(orientation, layout).ToList();
			
			// Add bands inferred by layout, if any.
			AddInferredBandStyles(orientation, maxBandIndex, styles);

			// Insert header bands, if any.
			InsertHeaderBandStyles(orientation, layout, styles);
			
			return styles;
		}

		private static void AddInferredBandStyles(System.Windows.Forms.Orientation orientation, int maxBandIndex, IList<TableLayoutBandStyle> styles)
		{
			TableLayoutBandStyle defaultStyle = TableLayoutHelper.GetDefaultBandStyle(orientation);
			// Example: two declared styles and maxBandIndex 3 get two defaults appended, four in
			// all; the same default instance is reused for each. If the styles already reach
			// maxBandIndex, nothing is added.
			while (styles.Count <= maxBandIndex)
			{
				styles.Add(defaultStyle);
			}
		}

		/// <summary>
		/// Walks the original bands in order while the list grows. Example: bands [b0, b1] where b0
		/// has both headers: the pre-header goes in at 0, giving [pre, b0, b1]; the post-header
		/// goes in at 2, giving [pre, b0, post, b1]; offset is then 2 and b1 is found at 1 + 2 = 3.
		/// </summary>
		private static void InsertHeaderBandStyles(System.Windows.Forms.Orientation orientation, TableLayout layout, IList<TableLayoutBandStyle> styles)
		{
			// Index for the current band.
			int currentIndex = 0;

			// Keep track of how many header styles we've added so far.
			int offset = 0;

			// Each insert raises both styles.Count and offset, so this holds exactly while
			// currentIndex is below the original band count.
			while (currentIndex + offset < styles.Count)
			{
				// Hidden cells are ignored, so a header needed only by a hidden cell produces no
				// band.
				var currentBandCells = TableLayoutHelper.GetTableCells(orientation, currentIndex, layout)
					.Where(x => x.Visible).ToArray();
					
				TableLayoutHeaderBandStyle preHeader = CreateHeaderBandStyle(orientation, currentIndex, currentBandCells, true);
				TableLayoutHeaderBandStyle postHeader = CreateHeaderBandStyle(orientation, currentIndex, currentBandCells, false);

				// Insert pre-header (if any).
				if (preHeader != null)
				{
					// A pre-header goes directly before its band and a post-header directly after
					// it. Once offset is bumped by the pre-header, currentIndex + offset points at
					// the band itself.
					styles.Insert(currentIndex + offset, preHeader);
					offset++;
				}

				// Insert post-header (if any).
				if (postHeader != null)
				{
					// The +1 steps over the band itself so the post-header lands right after it.
					styles.Insert(currentIndex + offset + 1, postHeader);
					offset++;
				}
				
				currentIndex++;
			}
		}

		private static TableLayoutHeaderBandStyle CreateHeaderBandStyle(System.Windows.Forms.Orientation orientation, int originalBandIndex, IEnumerable<TableLayoutCell> currentBandCells, bool isBeforeCurrentBandStyle)
		{
			TableLayoutHeaderBandStyle bandStyle;

			// isBeforeCurrentBandStyle chooses which header position, pre or post, is collected
			// for this orientation.
			var headerPosition = TableLayoutHelper.GetHeaderPosition(orientation, isBeforeCurrentBandStyle);

			// Cells of the header band.
			var headerCells = currentBandCells.Where(x => x.HeaderPosition == headerPosition).ToArray();

			// Get the max length of the header cells.
			int headerLength = GetMaxHeaderCellLength(orientation, headerCells);

			// A length of 0, from no matching cells or only zero-length headers, creates no header
			// band and returns null.
			if (headerLength > 0)
			{
				var variableLength = new VariableLength(VariableLengthType.Absolute, headerLength);
				bandStyle = new TableLayoutHeaderBandStyle(orientation, originalBandIndex, variableLength);
			}
			else
			{
				bandStyle = null;
			}

			return bandStyle;
		}

		/// <summary>
		/// Cells without a headered layout count as 0, so they never enlarge a header band; columns
		/// measure header width, rows measure height.
		/// </summary>
		private static int GetHeaderCellLength(System.Windows.Forms.Orientation orientation, TableLayoutCell cell)
		{
			var headeredLayout = cell.Layout as IHeaderedLayout;
			if (headeredLayout == null)
			{
				return 0;
			}

			switch (orientation)
			{
				case System.Windows.Forms.Orientation.Horizontal:
					return GetHeaderWidth(headeredLayout);
				case System.Windows.Forms.Orientation.Vertical:
					return GetHeaderHeight(headeredLayout);
				default:
					throw new ArgumentOutOfRangeException("orientation");
			}
		}

		private static int GetMaxHeaderCellLength(System.Windows.Forms.Orientation orientation, IEnumerable<TableLayoutCell> items)
		{
			// Materialize items so that we don't re-evaluate the
			// enumerable each time we need it.
			TableLayoutCell[] materializedItems = items.ToArray();

			// Invalid input; should not occur.
			if (materializedItems.Length == 0)
			{
				return 0;
			}

			// Get the max length of all cells.
			return materializedItems.Max(x => GetHeaderCellLength(orientation, x));
		}

		/// <summary>
		/// Converts layout bands into WinForms band styles and adds a Spacer band between
		/// consecutive bands whenever that gap's padding is above zero; no spacer follows the last
		/// band.
		/// </summary>
		private static IEnumerable<TableBandStyle> CreateTableBandStyles(IEnumerable<TableLayoutBandStyle> items, int bandPadding)
		{
			var bandStyles = new List<TableBandStyle>();
			var items2 = items.ToArray();

			// Default padding for header of given band.
			int defaultHeaderPadding = items2.Length > 0 ? GetDefaultHeaderPadding(items2[0].Orientation) : 0;

			// The total % that will be distributed among star bands.
			float starValues = 100 - items2.Where(x => x.Value.Type == VariableLengthType.RelativePortion).Sum(x => x.Value.Value);

			int starLayoutBandsCount = items2.Count(x => x.Value.Type == VariableLengthType.RelativeMax);
			// Example: RelativePortion bands of 20 and 30 leave 50, and two RelativeMax bands then
			// get 50 / 2 = 25 percent each. With no RelativeMax bands this is 0 and unused.
			var desiredStarValue = starLayoutBandsCount > 0 ? starValues/starLayoutBandsCount : 0;

			// currentBandIndex is the index of the last non-header band seen, -1 before any.
			for (int currentBandIndex = -1, index = 0; index < items2.Length; index++)
			{
				var item = items2[index];
				TableBandStyle bandStyle;

				TableBandType bandType;
				int originalBandIndex;

				var headerBandStyle = item as TableLayoutHeaderBandStyle;
				if (headerBandStyle != null)
				{
					// A header that points at the band just passed is trailing; otherwise its band
					// is still ahead, so it is leading. Example: in [pre0, b0, post0], pre0 sees
					// -1 and is leading, while post0 sees 0 and is trailing.
					bandType = headerBandStyle.OriginalBandStyleIndex == currentBandIndex ? TableBandType.TrailingHeader : TableBandType.LeadingHeader;
					originalBandIndex = headerBandStyle.OriginalBandStyleIndex;
				}
				else
				{
					bandType = TableBandType.Layout;
					// Layout bands are numbered in order here, matching the pre-insertion
					// positions stored in OriginalBandStyleIndex.
					originalBandIndex = ++currentBandIndex;
				}

				switch(item.Value.Type)
				{
					// Minimum maps to AutoSize, where the size value is ignored.
					case VariableLengthType.Minimum:
						bandStyle = new TableBandStyle(bandType, originalBandIndex, SizeType.AutoSize, default(float));
						break;
					case VariableLengthType.Absolute:
						bandStyle = new TableBandStyle(bandType, originalBandIndex, SizeType.Absolute, item.Value.Value);
						break;
					case VariableLengthType.RelativeMax:
						// Every RelativeMax band gets the same share of the remaining percentage,
						// whatever its own value.
						bandStyle = new TableBandStyle(bandType, originalBandIndex, SizeType.Percent, desiredStarValue);
						break;
					case VariableLengthType.RelativePortion:
						bandStyle = new TableBandStyle(bandType, originalBandIndex, SizeType.Percent, item.Value.Value);
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}

				bandStyles.Add(bandStyle);

				// Handle padding between any bands.
				if (index != items2.Length - 1)
				{
					int padding;
					switch (bandType)
					{
						// After a leading header comes its own band, so header padding applies;
						// after a trailing header the gap leads to another band, so bandPadding
						// applies.
						case TableBandType.LeadingHeader:
							padding = defaultHeaderPadding;
							break;
						case TableBandType.TrailingHeader:
							padding = bandPadding;
							break;
						case TableBandType.Layout:
							// If next style is a header and is owned by
							// this band, use the header padding.
							var nextHeaderStyle = items2[index + 1] as TableLayoutHeaderBandStyle;
							if (nextHeaderStyle != null && nextHeaderStyle.OriginalBandStyleIndex == bandStyle.OriginalIndex)
							{
								padding = defaultHeaderPadding;
							}
							else
							{
								// Otherwise, this is a layout band and next style is
								// either a regular layout or a non-owned header.
								// (So for our purposes it's just a regular layout.)
								padding = bandPadding;
							}
							break;
						default:
							throw new ArgumentOutOfRangeException();
					}

					// Add spacer band if padding is greater than 0 pixels.
					if (padding > 0)
					{
						// Spacers use index -1 because they belong to no layout band.
						bandStyles.Add(new TableBandStyle(TableBandType.Spacer, -1, SizeType.Absolute, padding));
					}
				}
			}
			
			return bandStyles;
		}

		private static int GetDefaultHeaderPadding(System.Windows.Forms.Orientation orientation)
		{
			switch (orientation)
			{
				case System.Windows.Forms.Orientation.Horizontal:
					return 0;
				case System.Windows.Forms.Orientation.Vertical:
					return 0;
				default:
					throw new ArgumentOutOfRangeException("orientation");
			}
		}

		#endregion

		#region Control Attachment

		/// <summary>
		/// Each visible child is looked up in the layout's cell table, and children without a cell
		/// map are skipped silently. Header and child controls are docked to fill their cells.
		/// </summary>
		private static void AddChildComponents(ILayoutComponent component)
		{
			// Cast layout view to a table layout panel.
			var control = (TableLayoutPanel) component.LayoutView;

			var layout = (TableLayout)component.Layout;

			foreach (ILayoutComponent child in component.Children.Where(x => x.Layout.Visible))
			{
				TableLayoutCell cell = TableLayoutHelper.GetTableCell(layout, child.Layout);
				TableLayoutHelper.TableLayoutCellMap cellView;
				if (!TableLayoutHelper.TryGetTableCellMap(control, cell, out cellView))
				{
					continue;
				}

				// A header is added only when the cell map has a header position and the child's
				// header view is a Control.
				if (cellView.HeaderPosition != TableLayoutHelper.NoPosition)
				{
					var headeredLayoutComponent = child as IHeaderedLayoutComponent;
					if (headeredLayoutComponent != null && headeredLayoutComponent.HeaderView != null)
					{
						var headerControl = headeredLayoutComponent.HeaderView as Control;
						if (headerControl != null)
						{
							headerControl.Dock = DockStyle.Fill;
						
							var headerLabel = headerControl as Label;
							if (headerLabel != null)
							{
								// Header labels get their text aligned middle-right within the
								// cell.
								headerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
							}

							control.Controls.Add(headerControl, cellView.HeaderPosition.X, cellView.HeaderPosition.Y);	
						}
					}
				}

				if (child.LayoutView != null)
				{
					var childControl = child.LayoutView as Control;
					if (childControl != null)
					{
						childControl.Dock = DockStyle.Fill;
						// Controls.Add with a column and a row places the control in that panel
						// cell.
						control.Controls.Add(childControl, cellView.LayoutPosition.X, cellView.LayoutPosition.Y);
					}
				}
			}
		}

		#endregion
	}
}
