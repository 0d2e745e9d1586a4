/*
 * Gives typed access to the property grid's internal view control, which it receives as a plain
 * Control. Most members forward by name through an ObjectReflection built over that control, so
 * each string must match a member the view actually has. On its own, the wrapper clips the view's
 * corners on every resize and keeps a cached splitter position. When AutoSizeProperties is on, it
 * measures every property label and value text to place the splitter again after resizes and
 * selection changes. The constructor needs the owning grid and a view that contains a VScrollBar
 * child.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Reflection;

namespace Vellalor.digiTICKET.Controls.PropertyGridEx.Supporting
{
	/// <summary>
	/// This wraps the internal class PropertyGridView (see ILSpy or reflector..).
	/// </summary>
	/// <remarks>
	/// This is a "solution B" to make advanced (generic) attribute support.. since only
	/// certain pieces are missing in the PropertyGridView of the PropertyGrid.
	/// </remarks>
	internal class PropertyGridViewWrapper
	{
		#region (private) fields

		private ObjectReflection _ObjectReflection;
		private bool _AutoSizeProperties;
		private Control _PropertyGridView;
		/// <summary>
		/// Its width is taken off the view width when the splitter is sized.
		/// </summary>
		private VScrollBar _VScrollBar;
		/// <summary>
		/// The last splitter position requested through SplitterX; it starts at half the view width
		/// and is never read back from the view.
		/// </summary>
		private int _SplitterX;

		#endregion (private) fields

		#region public GridItems property

		public bool AutoSizeProperties
		{
			get { return _AutoSizeProperties; }
			set
			{
				// Handlers are added or removed only on a real change, so repeated true
				// assignments never subscribe twice.
				if (_AutoSizeProperties != value)
				{
					// Set before RefreshAutoSizeSplitter, which returns early while the field is
					// false.
					_AutoSizeProperties = value;
					if (value)
					{
						RefreshAutoSizeSplitter();
						_PropertyGridView.SizeChanged += OnPropertyGridViewSizeChanged;
					}
					else
						_PropertyGridView.SizeChanged -= OnPropertyGridViewSizeChanged;
				}
			}
		}

		public GridItemCollection GridItems
		{
			// The same entries as the private AllGridEntries, fetched afresh on each read.
			get { return AllGridEntries; }
		}

		#endregion public GridItems property

		#region private AllGridEntries property

		private GridItemCollection AllGridEntries
		{
			// Reads the view's allGridEntries member; RefreshAutoSizeSplitter handles a null
			// result.
			get { return _ObjectReflection.Get<GridItemCollection>("allGridEntries"); }
		}

		#endregion private AllGridEntries property

		#region public int Margin property

		/// <summary>
		/// Padding added to each measured column width; InitializeComponent sets it to 32.
		/// </summary>
		public int Margin { get; set; }

		#endregion public int Margin property

		#region public PropertyGridView properties

		public Font Font
		{
			get { return _PropertyGridView.Font; }
			set { _PropertyGridView.Font = value; }
		}

		public int SplitterX
		{
			get { return _SplitterX; }
			set
			{
				// Forwards only when the cached value changes, so assigning the same position
				// twice moves the splitter once.
				if (_SplitterX != value)
				{
					_SplitterX = value;
					MoveSplitterTo(value);
				}
			}
		}

		public Rectangle Bounds
		{
			get { return _PropertyGridView.Bounds; }
		}

		public bool TabStop
		{
			get { return _PropertyGridView.TabStop; }
			set { _PropertyGridView.TabStop = value; }
		}

		public string Text
		{
			get { return _PropertyGridView.Text; }
			set { _PropertyGridView.Text = value; }
		}

		public Color ForeColor
		{
			get { return _PropertyGridView.ForeColor; }
			set { _PropertyGridView.ForeColor = value; }
		}

		public Color BackColor
		{
			get { return _PropertyGridView.BackColor; }
			set { _PropertyGridView.BackColor = value; }
		}

		/// <summary>
		/// Each of these Can properties reads the view's member of the same name on every call; no
		/// value is cached.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool CanCopy { get { return _ObjectReflection.Get<bool>("CanCopy"); } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool CanCut { get { return _ObjectReflection.Get<bool>("CanCut"); } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool CanPaste { get { return _ObjectReflection.Get<bool>("CanPaste"); } }

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool CanUndo { get { return _ObjectReflection.Get<bool>("CanUndo"); } }

		/// <summary>
		/// Write-only: forwards to the view's LabelPaintMargin and keeps no local copy.
		/// </summary>
		internal int LabelPaintMargin
		{
			set { _ObjectReflection.Set<int>("LabelPaintMargin", value); }
		}

		public PropertyGrid OwnerGrid { get; private set; }

		public Point ContextMenuDefaultLocation
		{
			get { return _ObjectReflection.Get<Point>("ContextMenuDefaultLocation"); }
		}

		internal GridEntryWrapper SelectedGridEntry
		{
			get { return _ObjectReflection.Get<GridEntryWrapper>("SelectedGridEntry"); }
			set { _ObjectReflection.Set<GridEntryWrapper>("SelectedGridEntry", value); }
		}

		#endregion public PropertyGridView properties

		public IServiceProvider ServiceProvider
		{
			// The getter reads and the setter writes the entry as an
			// IServiceProvider.
			get { return _ObjectReflection.Get<IServiceProvider>("ServiceProvider"); }
			set { _ObjectReflection.Set<IServiceProvider>("ServiceProvider", value); }
		}
		
		#region ctor/dispose

		/// <summary>
		/// Fields are set before InitializeComponent because it reads OwnerGrid and the view; the
		/// corner-clipping handler stays attached for the wrapper's whole life.
		/// </summary>
		public PropertyGridViewWrapper(PropertyGrid propertyGrid, Control propertyGridView)
		{
			OwnerGrid = propertyGrid;
			_PropertyGridView = propertyGridView;
			_ObjectReflection = new ObjectReflection(propertyGridView);
			_PropertyGridView.SizeChanged += OnSizeChanged;
			InitializeComponent();
		}

		private void OnSizeChanged(object sender, EventArgs e)
		{
			// Cut off the round corners of the PropertyGridView so that it blends nicely..
			_PropertyGridView.Region = new Region(new Rectangle(1, 1, _PropertyGridView.Width - 2, _PropertyGridView.Height - 2));
		}

		private void InitializeComponent()
		{
			OwnerGrid.SelectedObjectsChanged += OnPropertyGridSelectedItemChanged;
			_VScrollBar = _PropertyGridView.Controls.OfType<VScrollBar>().First();
			_SplitterX = _PropertyGridView.Width / 2;
			Margin = 32;
		}

		#endregion ctor/dispose

		#region PropertyGridView wrappers

		private void MoveSplitterTo(int xPos)
		{
			// Calls the view's MoveSplitterTo; only the SplitterX setter uses it.
			_ObjectReflection.Invoke("MoveSplitterTo", xPos);
		}

		/// <summary>
		/// A new selection brings new labels and values, so the splitter is measured again when
		/// auto-size is on.
		/// </summary>
		private void OnPropertyGridSelectedItemChanged(object sender, EventArgs e)
		{
			Refresh();
		}

		/// <summary>
		/// Public entry to the same measuring; it does nothing while auto-size is off.
		/// </summary>
		public void Refresh()
		{
			if (AutoSizeProperties)
				RefreshAutoSizeSplitter();
		}

		/// <summary>
		/// Attached only while auto-size is on, unlike OnSizeChanged.
		/// </summary>
		private void OnPropertyGridViewSizeChanged(object sender, EventArgs e)
		{
			RefreshAutoSizeSplitter();
		}

		public Font GetBoldFont()
		{
			return _ObjectReflection.Invoke<Font>("GetBoldFont");
		}

		public Font GetBaseFont()
		{
			return _ObjectReflection.Invoke<Font>("GetBaseFont");
		}
		#endregion PropertyGridView wrappers

		#region own implementation

		/// <summary>
		/// Measures the widest label and the widest value text among property rows, adds Margin to
		/// each, and compares their sum with the view width less the scroll bar. Example: with
		/// Margin 32, a label of 80 gives 112 and a value of 100 gives 132, a sum of 244; a 400
		/// wide view with a 17 wide bar leaves 383, so SplitterX becomes 191. With a value of 300
		/// the sum is 444, so SplitterX becomes 112.
		/// </summary>
		private void RefreshAutoSizeSplitter()
		{
			if (_AutoSizeProperties)
			{
				GridItemCollection gridItems = GridItems;
				// A missing or empty entry list leaves the splitter where it is.
				if (gridItems != null && gridItems.Count > 0)
				{
					int propertyMaxWidth = 0;
					int valueMaxWidth = 0;
					foreach (GridItem gridItem in gridItems)
					{
						switch (gridItem.GridItemType)
						{
							case GridItemType.Property:
								// Text is measured with TextRenderer in the view's current font,
								// so a font change alters the result on the next refresh.
								propertyMaxWidth = Math.Max(propertyMaxWidth, TextRenderer.MeasureText(gridItem.Label, Font).Width);
								// The value width comes from the display text returned by
								// GridEntryWrapper.GetPropertyTextValue.
								valueMaxWidth = Math.Max(valueMaxWidth, TextRenderer.MeasureText(GridEntryWrapper.GetPropertyTextValue(gridItem), Font).Width);
								break;
							case GridItemType.Category:
							case GridItemType.Root:
							case GridItemType.ArrayValue:
								break;
							// Any item kind outside the four handled stops the sizing with an
							// exception.
							default: throw new InvalidOperationException();
						}
					}
					propertyMaxWidth += Margin;
					valueMaxWidth += Margin;
					// The scroll bar width is subtracted whether or not the bar is visible.
					int maxWidth = (Bounds.Width - _VScrollBar.Width);
					if ((propertyMaxWidth + valueMaxWidth) < maxWidth)
					{
						// both column widths added are less than the client site, so we could distribute remaining space..
						SplitterX = maxWidth / 2;
					}
					else // Value width (including the margin) is wider than available - thus takes as much space with its property.
						SplitterX = propertyMaxWidth;
				}
			}
		}

		#endregion own implementation

		#region exposed wrapped methods

		internal GridEntryWrapperCollection AccessibilityGetGridEntries()
		{
			return _ObjectReflection.Invoke<GridEntryWrapperCollection>("AccessibilityGetGridEntries");
		}

		internal Rectangle AccessibilityGetGridEntryBounds(GridEntryWrapper gridEntry)
		{
			return _ObjectReflection.Invoke<Rectangle>("AccessibilityGetGridEntryBounds", gridEntry);
		}

		internal int AccessibilityGetGridEntryChildId(GridEntryWrapper gridEntry)
		{
			// The forwarded name keeps the view's spelling ending in ID, unlike this method's
			// name.
			return _ObjectReflection.Invoke<int>("AccessibilityGetGridEntryChildID", gridEntry);
		}

		internal void AccessibilitySelect(GridEntryWrapper entry)
		{
			_ObjectReflection.Invoke("AccessibilitySelect", entry);
		}

		public void ClearProps()
		{
			_ObjectReflection.Invoke("ClearProps");
		}

		public void CloseDropDown()
		{
			_ObjectReflection.Invoke("CloseDropDown");
		}

		public void DoCopyCommand()
		{
			_ObjectReflection.Invoke("DoCopyCommand");
		}

		public void DoCutCommand()
		{
			_ObjectReflection.Invoke("DoCutCommand");
		}

		public void DoPasteCommand()
		{
			_ObjectReflection.Invoke("DoPasteCommand");
		}

		public void DoUndoCommand()
		{
			_ObjectReflection.Invoke("DoUndoCommand");
		}

		public void DoubleClickRow(int row, bool toggleExpand, int type)
		{
			_ObjectReflection.Invoke("DoubleClickRow", row, toggleExpand, type);
		}

		internal IntPtr GetBaseHfont()
		{
			return _ObjectReflection.Invoke<IntPtr>("GetBaseHfont");
		}

		internal IntPtr GetBoldHfont()
		{
			return _ObjectReflection.Invoke<IntPtr>("GetBoldHfont");
		}

		/// <summary>
		/// Read from the owning grid rather than forwarded to the view.
		/// </summary>
		public virtual Color GetLineColor() { return OwnerGrid.LineColor; }

		public virtual Brush GetLineBrush(Graphics g)
		{
			return _ObjectReflection.Invoke<Brush>("GetLineBrush", g);
		}

		public virtual IntPtr GetHostHandle()
		{
			// Reading Handle creates the view's window handle if it does not yet exist.
			return _PropertyGridView.Handle;
		}

		public virtual int GetLabelWidth()
		{
			return _ObjectReflection.Invoke<int>("GetLabelWidth");
		}

		public virtual int GetOutlineIconSize()
		{
			return _ObjectReflection.Invoke<int>("GetOutlineIconSize");
		}

		public virtual int GetGridEntryHeight()
		{
			return _ObjectReflection.Invoke<int>("GetGridEntryHeight");
		}

		internal int GetPropertyLocation(string propName, bool getXy, bool rowValue)
		{
			return _ObjectReflection.Invoke<int>("GetPropertyLocation", propName, getXy, rowValue);
		}

		public object GetService(Type classService)
		{
			return _ObjectReflection.Invoke<object>("GetService", classService);
		}

		public virtual int GetSplitterWidth()
		{
			return _ObjectReflection.Invoke<int>("GetSplitterWidth");
		}

		public virtual int GetTotalWidth()
		{
			return _ObjectReflection.Invoke<int>("GetTotalWidth");
		}

		public virtual int GetValuePaintIndent()
		{
			return _ObjectReflection.Invoke<int>("GetValuePaintIndent");
		}

		public virtual int GetValuePaintWidth()
		{
			return _ObjectReflection.Invoke<int>("GetValuePaintWidth");
		}

		public virtual int GetValueStringIndent()
		{
			return _ObjectReflection.Invoke<int>("GetValueStringIndent");
		}

		public virtual int GetValueWidth()
		{
			return _ObjectReflection.Invoke<int>("GetValueWidth");
		}

		public void DropDownControl(Control ctl)
		{
			_ObjectReflection.Invoke("DropDownControl", ctl);
		}

		public virtual void DropDownDone()
		{
			_ObjectReflection.Invoke("DropDownDone");
		}

		public virtual void DropDownUpdate()
		{
			_ObjectReflection.Invoke("DropDownUpdate");
		}

		public bool EnsurePendingChangesCommitted()
		{
			return _ObjectReflection.Invoke<bool>("EnsurePendingChangesCommitted");
		}

		public virtual bool WillFilterKeyPress(char charPressed)
		{
			return _ObjectReflection.Invoke<bool>("WillFilterKeyPress", charPressed);
		}

		public void FilterKeyPress(char keyChar)
		{
			_ObjectReflection.Invoke("FilterKeyPress", keyChar);
		}

		public virtual void Flush()
		{
			_ObjectReflection.Invoke("Flush");
		}

		public virtual int GetDefaultOutlineIndent()
		{
			return _ObjectReflection.Invoke<int>("GetDefaultOutlineIndent");
		}

		public virtual int GetScrollOffset()
		{
			return _ObjectReflection.Invoke<int>("GetScrollOffset");
		}

		public Rectangle GetRectangle(int row, int flRow)
		{
			return _ObjectReflection.Invoke<Rectangle>("GetRectangle", row, flRow);
		}

		public virtual bool GetInPropertySet()
		{
			return _ObjectReflection.Invoke<bool>("GetInPropertySet");
		}

		/// <summary>
		/// Returns the view's ForeColor rather than calling a view method.
		/// </summary>
		public Color GetTextColor()
		{
			return ForeColor;
		}

		public virtual void PopupDialog(int row)
		{
			_ObjectReflection.Invoke("PopupDialog", row);
		}

		internal void RecursivelyExpand(GridEntryWrapper gridEntry, bool fInit, bool expand, int maxExpands)
		{
			_ObjectReflection.Invoke("RecursivelyExpand", gridEntry, fInit, expand, maxExpands);
		}

		public virtual void Reset()
		{
			_ObjectReflection.Invoke("Reset");
		}

		internal void RestoreHierarchyState(ArrayList expandedItems)
		{
			_ObjectReflection.Invoke("RestoreHierarchyState", expandedItems);
		}

		public virtual DialogResult RunDialog(Form dialog)
		{
			// Goes through ShowDialog, which forwards to the view's own ShowDialog.
			return ShowDialog(dialog);
		}

		internal ArrayList SaveHierarchyState(GridEntryWrapperCollection entries)
		{
			return _ObjectReflection.Invoke<ArrayList>("SaveHierarchyState", entries);
		}

		internal void SelectGridEntry(GridEntryWrapper gridEntry, bool fPageIn)
		{
			_ObjectReflection.Invoke("SelectGridEntry", gridEntry, fPageIn);
		}

		public virtual void SetConstants()
		{
			_ObjectReflection.Invoke("SetConstants");
		}

		internal void SetExpand(GridEntryWrapper gridEntry, bool value)
		{
			_ObjectReflection.Invoke("SetExpand", gridEntry, value);
		}

		public virtual void SetScrollOffset(int cOffset)
		{
			_ObjectReflection.Invoke("SetScrollOffset", cOffset);
		}

		internal bool CommitValue(GridEntryWrapper ipeCur, object value)
		{
			return _ObjectReflection.Invoke<bool>("CommitValue", ipeCur, value);
		}

		internal void ReverseFocus()
		{
			_ObjectReflection.Invoke("ReverseFocus");
		}

		public DialogResult ShowDialog(Form dialog)
		{
			return _ObjectReflection.Invoke<DialogResult>("ShowDialog", dialog);
		}

		internal void RemoveSelectedEntryHelpAttributes()
		{
			_ObjectReflection.Invoke("RemoveSelectedEntryHelpAttributes");
		}

		internal bool WantsTab(bool forward)
		{
			return _ObjectReflection.Invoke<bool>("WantsTab", forward);
		}
		#endregion exposed wrapped methods
	}
}
