using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.ExtensionMethods.Null;
using Vellalor.digiTICKET.Utilities.Reflection;

namespace Vellalor.digiTICKET.Controls.PropertyGrid2.Supporting
{
  /// <summary>
  /// Wraps the property grid's inner grid view control and reaches its non-public members by name
  /// through reflection, so each member name must match the framework's grid view exactly or the
  /// call fails at run time.
  /// </summary>
  internal class PropertyGridViewWrapper
  {
    private ObjectReflection _ObjectReflection;
    private Control _PropertyGridView;
    private VScrollBar _VScrollBar;

    public bool AutoSizeProperties
    {
      get
      {
        return _AutoSizeProperties;
      }

      set
      {
        // Hooking runs only on a real change, so setting true twice never subscribes the size
        // handler twice.
        if(_AutoSizeProperties != value)
        {
          _AutoSizeProperties = value;

          if(value)
          {
            // Refresh right away.
            RefreshAutoSizeSplitter();

            // Then refresh every time the grid view is resized.
            _PropertyGridView.SizeChanged += OnPropertyGridViewSizeChanged;
          }
          else
          {
            _PropertyGridView.SizeChanged -= OnPropertyGridViewSizeChanged;
          }
        }
      }
    }
    private bool _AutoSizeProperties;

    /// <summary>
    /// Gets the grid entries collection.
    /// </summary>
    public GridItemCollection GridItems
    {
      get
      {
        return AllGridEntries;
      }
    }

    /// <summary>
    /// Gets a collection of all property rows in the grid.
    /// It returns a collection of all visible and not visible property rows in the grid.
    /// </summary>
    private GridItemCollection AllGridEntries
    {
      get
      {
        // Read by member name, so it covers rows that are collapsed or scrolled out of view, not
        // just those drawn.
        return _ObjectReflection.Get<GridItemCollection>("allGridEntries");
      }
    }

    /// <summary>
    /// Gets or sets the size of the margin used when automatically positioning the SplitterX.
    /// </summary>
    /// <value>
    /// The size of the margin in pixels.
    /// </value>
    public int Margin { get; set; }

    /// <summary>
    /// Gets or sets the font.
    /// </summary>
    /// <value>
    /// The font.
    /// </value>
    public Font Font
    {
      get
      {
        return _PropertyGridView.Font;
      }

      set
      {
        _PropertyGridView.Font = value;
      }
    }

    /// <summary>
    /// Gets or sets the splitter x.
    /// </summary>
    /// <value>
    /// The splitter x.
    /// </value>
    public int SplitterX
    {
      get
      {
        return _SplitterX;
      }

      set
      {
        // The inner grid is only moved when the value differs from the cached one; a move made
        // directly on the grid view leaves the cache stale, so setting the old value again does
        // nothing.
        if(_SplitterX != value)
        {
          _SplitterX = value;
          MoveSplitterTo(value);
        }
      }
    }
    private int _SplitterX;

    /// <summary>
    /// Gets the bounds of this <see cref="PropertyGridViewWrapper"/>.
    /// </summary>
    /// <value>
    /// The bounds.
    /// </value>
    public Rectangle Bounds
    {
      get
      {
        return _PropertyGridView.Bounds;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="PropertyGridViewWrapper"/> tab stops.
    /// </summary>
    /// <value>
    /// <c>true</c> if tab stop on this <see cref="PropertyGridViewWrapper"/>; otherwise, <c>false</c>.
    /// </value>
    public bool TabStop
    {
      get
      {
        return _PropertyGridView.TabStop;
      }

      set
      {
        _PropertyGridView.TabStop = value;
      }
    }

    /// <summary>
    /// Gets or sets the text.
    /// </summary>
    /// <value>
    /// The text.
    /// </value>
    public string Text
    {
      get
      {
        return _PropertyGridView.Text;
      }

      set
      {
        _PropertyGridView.Text = value;
      }
    }

    /// <summary>
    /// Gets or sets the color of the fore.
    /// </summary>
    /// <value>
    /// The color of the fore.
    /// </value>
    public Color ForeColor
    {
      get
      {
        return _PropertyGridView.ForeColor;
      }

      set
      {
        _PropertyGridView.ForeColor = value;
      }
    }

    /// <summary>
    /// Gets or sets the color of the back.
    /// </summary>
    /// <value>
    /// The color of the back.
    /// </value>
    public Color BackColor
    {
      get
      {
        return _PropertyGridView.BackColor;
      }

      set
      {
        _PropertyGridView.BackColor = value;
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance can copy.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance can copy; otherwise, <c>false</c>.
    /// </value>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
    public bool CanCopy
    {
      get
      {
        return _ObjectReflection.Get<bool>("CanCopy");
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance can cut.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance can cut; otherwise, <c>false</c>.
    /// </value>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
    public bool CanCut
    {
      get
      {
        return _ObjectReflection.Get<bool>("CanCut");
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance can paste.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance can paste; otherwise, <c>false</c>.
    /// </value>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
    public bool CanPaste
    {
      get
      {
        return _ObjectReflection.Get<bool>("CanPaste");
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance can undo.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance can undo; otherwise, <c>false</c>.
    /// </value>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
    public bool CanUndo
    {
      get
      {
        return _ObjectReflection.Get<bool>("CanUndo");
      }
    }

    /// <summary>
    /// Write-only, passed straight to the grid view member of the same name.
    /// </summary>
    internal int LabelPaintMargin
    {
      set
      {
        _ObjectReflection.Set<int>("LabelPaintMargin", value);
      }
    }

    /// <summary>
    /// Gets the owner grid.
    /// </summary>
    /// <value>
    /// The owner grid.
    /// </value>
    public PropertyGrid OwnerGrid { get; private set; }

    /// <summary>
    /// Gets the context menu default location.
    /// </summary>
    /// <value>
    /// The context menu default location.
    /// </value>
    public Point ContextMenuDefaultLocation
    {
      get
      {
        return _ObjectReflection.Get<Point>("ContextMenuDefaultLocation");
      }
    }

    internal GridEntryWrapper SelectedGridEntry
    {
      get
      {
        return _ObjectReflection.Get<GridEntryWrapper>("SelectedGridEntry");
      }

      set
      {
        _ObjectReflection.Set<GridEntryWrapper>("SelectedGridEntry", value);
      }
    }

    /// <summary>
    /// The getter reads the member as an IServiceProvider, and the setter writes it as an
    /// IServiceProvider.
    /// </summary>
    public IServiceProvider ServiceProvider
    {
      get
      {
        return _ObjectReflection.Get<IServiceProvider>("ServiceProvider");
      }
      set
      {
        _ObjectReflection.Set<IServiceProvider>("ServiceProvider", value);
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyGridViewWrapper"/> class.
    /// </summary>
    public PropertyGridViewWrapper(PropertyGrid propertyGrid, Control propertyGridView)
    {
      // The owner grid must be set before InitializeComponent, which subscribes to its selection
      // event.
      OwnerGrid = propertyGrid;
      _PropertyGridView = propertyGridView;
      _ObjectReflection = new ObjectReflection(propertyGridView);

      // Always subscribed, unlike the auto-size handler, so the clipping region tracks every
      // resize.
      _PropertyGridView.SizeChanged += OnSizeChanged;

      InitializeComponent();
    }

    /// <summary>
    /// Called when the size of this <see cref="PropertyGridViewWrapper"/> has changed.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    /// <remarks>
    /// It sets a rectangular region to the shape of the property grid view.
    /// </remarks>
    private void OnSizeChanged(object sender, EventArgs e)
    {
      // Clips one pixel off every edge; for a 200 by 100 view the visible region is 198 by 98
      // starting at (1, 1).
      _PropertyGridView.Region = new Region(new Rectangle(1, 1, _PropertyGridView.Width - 2, _PropertyGridView.Height - 2));
    }

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    private void InitializeComponent()
    {
      OwnerGrid.SelectedObjectsChanged += OnPropertyGridSelectedItemChanged;


      // Get a reference of the vertical scrollbar.
      _VScrollBar = _PropertyGridView.Controls.OfType<VScrollBar>().First();

      _SplitterX = _PropertyGridView.Width / 2;
      Margin = 32;
    }

    /// <summary>
    /// Moves this <see cref="PropertyGridViewWrapper"/>'s spitter to the indicated horizontal position.
    /// </summary>
    /// <param name="xPos">The horizontal position.</param>
    private void MoveSplitterTo(int xPos)
    {
      // Invoked by name with one int argument, so it must keep matching a grid view method with
      // that signature.
      _ObjectReflection.Invoke("MoveSplitterTo", new object[] { xPos });
    }

    /// <summary>
    /// Called when the grid's selected <see cref="PropertyDescriptor">properties' descriptor</see> change.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void OnPropertyGridSelectedItemChanged(object sender, EventArgs e)
    {
      // Recomputes the splitter because new objects bring new labels and values.
      Refresh();
    }

    /// <summary>
    /// Refreshes this <see cref="PropertyGridViewWrapper"/> to match its parent size specifications.
    /// </summary>
    public void Refresh()
    {
      // Update the splitter position.
      if(AutoSizeProperties)
        RefreshAutoSizeSplitter();
    }

    /// <summary>
    /// Called when the size of the property grid has changed.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    /// <remarks>
    /// This event only called when <see cref="AutoSizeProperties"/> is <c>true</c>.
    /// </remarks>
    private void OnPropertyGridViewSizeChanged(object sender, EventArgs e)
    {
      RefreshAutoSizeSplitter();
    }

    /// <summary>
    /// Gets the boled font.
    /// </summary>
    /// <returns></returns>
    public Font GetBoldFont()
    {
      return _ObjectReflection.Invoke<Font>("GetBoldFont");
    }

    /// <summary>
    /// Gets the base font.
    /// </summary>
    /// <returns></returns>
    public Font GetBaseFont()
    {
      return _ObjectReflection.Invoke<Font>("GetBaseFont");
    }
    
    /// <summary>
    /// Refreshes the splitter's position based on the grid's current state.
    /// </summary>
    private void RefreshAutoSizeSplitter()
    {
      if(_AutoSizeProperties)
      {
        // Calculate the ideal values for the splitter based on the content of the grid.
        GridItemCollection gridEntries = GridItems;

        if(gridEntries != null && gridEntries.Count > 0)
        {
          int labelWidth = 0;
          int textWidth = 0;

          foreach(GridItem gridEntry in gridEntries)
          {
            // Only property rows are measured; category, root and array rows are skipped, and any
            // other row type throws.
            switch(gridEntry.GridItemType)
            {
              case GridItemType.Property:
                labelWidth = Math.Max(labelWidth, TextRenderer.MeasureText(gridEntry.Label, this.Font).Width);
                // Both widths use the wrapper's font, so label and value are measured alike even
                // if the grid draws labels bold.
                textWidth = Math.Max(textWidth, TextRenderer.MeasureText(GridEntryWrapper.GetPropertyTextValue(gridEntry), this.Font).Width);
                break;
              case GridItemType.Category:
              case GridItemType.Root:
              case GridItemType.ArrayValue:
                break;
              default:
                throw new InvalidOperationException();
            }
          }

          // Add the desired margin.
          labelWidth += Margin;
          textWidth += Margin;

          // The scrollbar width is subtracted even when the scrollbar is hidden.
          int availableWidth = Bounds.Width - _VScrollBar.Width;

          // With a 400 pixel view, 20 pixel scrollbar and margin 32, labels of 100 and values of
          // 150 give 132 + 182 = 314 < 380, so the splitter goes to 190; wider content pins it to
          // the label width of 132 instead.
          if(labelWidth + textWidth < availableWidth)
          {
            // The grid can display both columns centered.
            SplitterX = availableWidth / 2;
          }
          else
          {
            // The grid can't display both columns centered.
            SplitterX = labelWidth;
          }
        }
      }
    }

    /// <summary>
    /// Gets all visible property entries.
    /// </summary>
    /// <returns></returns>
    internal GridEntryWrapperCollection AccessibilityGetGridEntries()
    {
      return _ObjectReflection.Invoke<GridEntryWrapperCollection>("AccessibilityGetGridEntries");
    }
    
    internal Rectangle AccessibilityGetGridEntryBounds(GridEntryWrapper gridEntry)
    {
      return _ObjectReflection.Invoke<Rectangle>("AccessibilityGetGridEntryBounds", new object[] { gridEntry });
    }

    internal int AccessibilityGetGridEntryChildId(GridEntryWrapper gridEntry)
    {
      // The inner member name ends in "ID", unlike this wrapper's name, so the string must not be
      // changed to match.
      return _ObjectReflection.Invoke<int>("AccessibilityGetGridEntryChildID", new object[] { gridEntry });
    }

    internal void AccessibilitySelect(GridEntryWrapper entry)
    {
      _ObjectReflection.Invoke("AccessibilitySelect", new object[] { entry });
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
      _ObjectReflection.Invoke("DoubleClickRow", new object[] { row, toggleExpand, type });
    }

    internal IntPtr GetBaseHfont()
    {
      return _ObjectReflection.Invoke<IntPtr>("GetBaseHfont");
    }

    internal IntPtr GetBoldHfont()
    {
      return _ObjectReflection.Invoke<IntPtr>("GetBoldHfont");
    }

    public virtual Color GetLineColor()
    {
      // Read from the owner grid, not from the grid view by reflection.
      return OwnerGrid.LineColor;
    }

    public virtual Brush GetLineBrush(Graphics g)
    {
      return _ObjectReflection.Invoke<Brush>("GetLineBrush", new object[] { g });
    }
    
    public virtual IntPtr GetHostHandle()
    {
      // Reading Handle creates the grid view's window handle if none exists yet.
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
      return _ObjectReflection.Invoke<int>("GetPropertyLocation", new object[] { propName, getXy, rowValue });
    }
    
    public object GetService(Type classService)
    {
      return _ObjectReflection.Invoke<object>("GetService", new object[] { classService });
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
      _ObjectReflection.Invoke("DropDownControl", new object[] { ctl });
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
      return _ObjectReflection.Invoke<bool>("WillFilterKeyPress", new object[] { charPressed });
    }
    
    public void FilterKeyPress(char keyChar)
    {
      _ObjectReflection.Invoke("FilterKeyPress", new object[] { keyChar });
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
      return _ObjectReflection.Invoke<Rectangle>("GetRectangle", new object[] { row, flRow });
    }

    public virtual bool GetInPropertySet()
    {
      return _ObjectReflection.Invoke<bool>("GetInPropertySet");
    }

    public Color GetTextColor()
    {
      // Same value as ForeColor on the grid view.
      return this.ForeColor;
    }

    public virtual void PopupDialog(int row)
    {
      _ObjectReflection.Invoke("PopupDialog", new object[] { row });
    }
    
    internal void RecursivelyExpand(GridEntryWrapper gridEntry, bool fInit, bool expand, int maxExpands)
    {
      _ObjectReflection.Invoke("RecursivelyExpand", new object[] { gridEntry, fInit, expand, maxExpands });
    }
    
    public virtual void Reset()
    {
      _ObjectReflection.Invoke("Reset");
    }

    internal void RestoreHierarchyState(ArrayList expandedItems)
    {
      _ObjectReflection.Invoke("RestoreHierarchyState", new object[] { expandedItems });
    }

    public virtual DialogResult RunDialog(Form dialog)
    {
      // Goes through ShowDialog, so it uses the grid view's own dialog display.
      return ShowDialog(dialog);
    }

    internal ArrayList SaveHierarchyState(GridEntryWrapperCollection entries)
    {
      return _ObjectReflection.Invoke<ArrayList>("SaveHierarchyState", new object[] { entries });
    }

    internal void SelectGridEntry(GridEntryWrapper gridEntry, bool fPageIn)
    {
      _ObjectReflection.Invoke("SelectGridEntry", new object[] { gridEntry, fPageIn });
    }
    
    public virtual void SetConstants()
    {
      _ObjectReflection.Invoke("SetConstants");
    }

    internal void SetExpand(GridEntryWrapper gridEntry, bool value)
    {
      _ObjectReflection.Invoke("SetExpand", new object[] { gridEntry, value });
    }

    /// <summary>
    /// Sets the scroll offset.
    /// </summary>
    /// <param name="cOffset">The c offset.</param>
    public virtual void SetScrollOffset(int cOffset)
    {
      _ObjectReflection.Invoke("SetScrollOffset", new object[] { cOffset });
    }

    internal bool CommitValue(GridEntryWrapper ipeCur, object value)
    {
      return _ObjectReflection.Invoke<bool>("CommitValue", new object[] { ipeCur, value });
    }

    internal void ReverseFocus()
    {
      _ObjectReflection.Invoke("ReverseFocus");
    }

    public DialogResult ShowDialog(Form dialog)
    {
      return _ObjectReflection.Invoke<DialogResult>("ShowDialog", new object[] { dialog });
    }

    internal void RemoveSelectedEntryHelpAttributes()
    {
      _ObjectReflection.Invoke("RemoveSelectedEntryHelpAttributes");
    }

    internal bool WantsTab(bool forward)
    {
      return _ObjectReflection.Invoke<bool>("WantsTab", new object[] { forward });
    }

  }
}
