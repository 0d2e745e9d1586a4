/*
 * Wraps a PropertyGrid's internal view control and exposes its non-public members as typed
 * properties and methods. Most of them forward through an ObjectReflection built on that control;
 * a few read the control or the owning grid directly. The wrapper adds optional auto-sizing of the
 * label/value splitter. While it is on, each resize of the view and each change of the grid's
 * selected objects remeasures label and value text and moves the splitter. The constructor also
 * clips the view's region on every resize and subscribes to the owner grid, so the grid passed in
 * must be non-null.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Reflection;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using System.Linq;
using System.Reflection;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2.Supporting
{
    internal class PropertyGridViewWrapper
    {
        /// <summary>
        /// Built once over the wrapped view. Nearly every member below passes it a member name as a
        /// string, so a renamed member on the view's type is not caught at compile time.
        /// </summary>
        private ObjectReflection _ObjectReflection;

        /// <summary>
        /// Starts false, so auto-sizing stays off until the property is set.
        /// </summary>
        private Boolean _AutoSizeProperties;
        private Control _PropertyGridView;
        /// <summary>
        /// First VScrollBar child found at construction, or null if the view has none. Its width is
        /// subtracted from the view's width when the splitter is auto-sized.
        /// </summary>
        private VScrollBar _VScrollBar;
        /// <summary>
        /// The last splitter position this wrapper set, or the initial half width. It is never read
        /// back from the view.
        /// </summary>
        private Int32 _SplitterX;
        /// <summary>
        /// Extra pixels added to both the widest label and the widest value text; set to 32 at
        /// construction.
        /// </summary>
        private Int32 _Margin;

        private PropertyGrid _OwnerGrid;
        /// <summary>
        /// Only a real change acts, so the SizeChanged handler is added once per enable and removed
        /// once per disable. The field is assigned before RefreshAutoSizeSplitter runs, because
        /// that method returns early while the field is false. Removal with a new delegate still
        /// matches, since delegate equality compares target and method.
        /// </summary>
        public Boolean AutoSizeProperties
        {
            get { return this._AutoSizeProperties; }
            set
            {
                if (this._AutoSizeProperties != value)
                {
                    this._AutoSizeProperties = value;
                    if (value == true)
                    {
                        this.RefreshAutoSizeSplitter();
                        this._PropertyGridView.SizeChanged += new EventHandler(this.OnPropertyGridViewSizeChanged);
                    }
                    else
                    {
                        this._PropertyGridView.SizeChanged -= new EventHandler(this.OnPropertyGridViewSizeChanged);
                    }
                }
            }
        }
        /// <summary>
        /// Null when the view's type has no allGridEntries field; RefreshAutoSizeSplitter then
        /// leaves the splitter alone.
        /// </summary>
        public GridItemCollection GridItems { get { return this.AllGridEntries; } }
        /// <summary>
        /// The field is looked up on the view's runtime type first, so ObjectReflection only reads
        /// it when it exists.
        /// </summary>
        private GridItemCollection AllGridEntries
        {
            get
            {
                // Mono's grid view keeps no flat entry list: with none, the splitter stays where
                // the view puts it.
                return this._PropertyGridView.GetType().GetField("allGridEntries", BindingFlags.Instance | BindingFlags.NonPublic) == null ? null : this._ObjectReflection.Get<GridItemCollection>("allGridEntries");
            }            
        }
        public Int32 Margin { get => this._Margin; set => this._Margin = value; }
        public Font Font { get { return this._PropertyGridView.Font; } set { this._PropertyGridView.Font = value; } }
        /// <summary>
        /// Setting the cached value again does nothing, even if the view's splitter has moved
        /// since. A different value is stored first and then passed to the view's MoveSplitterTo.
        /// </summary>
        public Int32 SplitterX
        {
            get { return this._SplitterX; }
            set
            {
                if (this._SplitterX != value)
                {
                    this._SplitterX = value;
                    this.MoveSplitterTo(value);
                }
            }
        }
        public Rectangle Bounds { get { return this._PropertyGridView.Bounds; } }
        public Boolean TabStop { get { return this._PropertyGridView.TabStop; } set { this._PropertyGridView.TabStop = value; } }
        public String Text { get { return this._PropertyGridView.Text; } set { this._PropertyGridView.Text = value; } }
        public Color ForeColor { get { return this._PropertyGridView.ForeColor; } set { this._PropertyGridView.ForeColor = value; } }
        public Color BackColor { get { return this._PropertyGridView.BackColor; } set { this._PropertyGridView.BackColor = value; } }

        /// <summary>
        /// Read from the view on every access. The attributes hide it from the designer's property
        /// list and from IntelliSense, as they do for the other Can* members.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Boolean CanCopy
        { get { return this._ObjectReflection.Get<Boolean>("CanCopy"); } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public Boolean CanCut
        { get { return this._ObjectReflection.Get<Boolean>("CanCut"); } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public Boolean CanPaste
        { get { return this._ObjectReflection.Get<Boolean>("CanPaste"); } }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Boolean CanUndo
        { get { return this._ObjectReflection.Get<Boolean>("CanUndo"); } }

        /// <summary>
        /// Write-only: the value goes straight to the view's member and this wrapper keeps no copy.
        /// </summary>
        internal Int32 LabelPaintMargin
        { set { this._ObjectReflection.Set<Int32>("LabelPaintMargin", value); } }

        public PropertyGrid OwnerGrid { get => this._OwnerGrid; private set => this._OwnerGrid = value; }
        
        public Point ContextMenuDefaultLocation
        {
            get
            {
                return this._ObjectReflection.Get<Point>("ContextMenuDefaultLocation");
            }
        }
        internal GridEntryWrapper SelectedGridEntry
        {
            get
            {
                return this._ObjectReflection.Get<GridEntryWrapper>("SelectedGridEntry");
            }
            set
            {
                this._ObjectReflection.Set<GridEntryWrapper>("SelectedGridEntry", value);
            }
        }
        /// <summary>
        /// The getter reads the member as IServiceProvider, and the setter writes it as
        /// IServiceProvider.
        /// </summary>
        public IServiceProvider ServiceProvider { get { return this._ObjectReflection.Get<IServiceProvider>("ServiceProvider"); } set { this._ObjectReflection.Set<IServiceProvider>("ServiceProvider", value); } }
        

        /// <summary>
        /// The view's VScrollBar child is measured when the splitter is sized; Mono's view holds its
        /// scroll bar out of its controls, and keeps no entry list to size the splitter by.
        /// </summary>
        public PropertyGridViewWrapper(PropertyGrid propertyGrid, Control propertyGridView)
        {
            // OwnerGrid and the view are stored before InitializeComponent runs, because it
            // subscribes to the grid's event and reads the view's controls and width.
            this.OwnerGrid = propertyGrid;
            this._PropertyGridView = propertyGridView;
            this._ObjectReflection = new ObjectReflection(propertyGridView);

            // This region handler stays attached for the wrapper's lifetime. It is separate from
            // the auto-size handler that AutoSizeProperties adds and removes.
            this._PropertyGridView.SizeChanged += new EventHandler(this.OnSizeChanged);
            this.InitializeComponent();
        }
        /// <summary>
        /// Clips a one-pixel ring off every edge of the view's window area. For example, a 300×200
        /// view gets the region (1, 1, 298, 198).
        /// </summary>
        private void OnSizeChanged(Object sender, EventArgs e)
        {
            _PropertyGridView.Region = new Region(new Rectangle(1, 1, _PropertyGridView.Width - 2, _PropertyGridView.Height - 2));
        }
                
        /// <summary>
        /// The starting splitter value is only cached here, at half the view's current width (401
        /// gives 200), and MoveSplitterTo is not called. The view keeps its own splitter until
        /// SplitterX is set to a different value.
        /// </summary>
        private void InitializeComponent()
        {
            this._OwnerGrid.SelectedObjectsChanged += new EventHandler(this.OnPropertyGridSelectedItemChanged);
            this._VScrollBar = this._PropertyGridView.Controls.OfType<VScrollBar>().FirstOrDefault();

            this._SplitterX = this._PropertyGridView.Width / 2;
            
            this.Margin = 32;
        }
        private void MoveSplitterTo(Int32 xPos)
        {
            this._ObjectReflection.Invoke("MoveSplitterTo", xPos);
        }
        /// <summary>
        /// Runs on every change of the grid's selected objects; with auto-sizing off, Refresh does
        /// nothing.
        /// </summary>
        private void OnPropertyGridSelectedItemChanged(Object sender, EventArgs e)
        {
            this.Refresh();
        }
        /// <summary>
        /// Public way to remeasure on demand; RefreshAutoSizeSplitter repeats the auto-size check
        /// itself.
        /// </summary>
        public void Refresh()
        {
            if (this.AutoSizeProperties == true)
            {
                this.RefreshAutoSizeSplitter();
            }
        }
        /// <summary>
        /// Attached only while AutoSizeProperties is true.
        /// </summary>
        private void OnPropertyGridViewSizeChanged(Object sender, EventArgs e)
        {
            this.RefreshAutoSizeSplitter();
        }
        public Font GetBoldFont()
        {
            return this._ObjectReflection.Invoke<Font>("GetBoldFont");
        }
        public Font GetBaseFont()
        {
            return this._ObjectReflection.Invoke<Font>("GetBaseFont");
        }
        /// <summary>
        /// Leaves the splitter untouched when auto-sizing is off or GridItems is null or empty.
        /// Only Property rows are measured, with TextRenderer in the view's Font: the label, and
        /// the text GridEntryWrapper.GetPropertyTextValue gives for the row. Category, ArrayValue
        /// and Root rows are skipped, and any other GridItemType throws InvalidOperationException.
        /// </summary>
        private void RefreshAutoSizeSplitter()
        {
            if (this._AutoSizeProperties == true)
            {
                GridItemCollection gridItems = this.GridItems;
                if (gridItems != null && gridItems.Count > 0)
                {
                    Int32 nameMaxWidth = 0;
                    Int32 valueMaxWidth = 0;

                    foreach (GridItem gridItem in gridItems)
                    {
                        switch (gridItem.GridItemType)
                        {
                            case GridItemType.Property:
                                nameMaxWidth = Math.Max(nameMaxWidth, TextRenderer.MeasureText(gridItem.Label, this.Font).Width);
                                valueMaxWidth = Math.Max(valueMaxWidth, TextRenderer.MeasureText(GridEntryWrapper.GetPropertyTextValue(gridItem), this.Font).Width);

                                break;
                            case GridItemType.Category:
                            case GridItemType.ArrayValue:
                            case GridItemType.Root:
                                break;
                            default:
                                throw new InvalidOperationException();
                        }
                    }
                    // Example: a widest label of 80 and a widest value of 120 with Margin 32
                    // become 112 and 152. A 400-pixel view with a 17-pixel scroll bar leaves 383;
                    // 264 is below that, so the splitter goes to 191. With a 200-pixel label the
                    // sum is 384, not below 383, so the splitter goes to the padded label width,
                    // 232.
                    nameMaxWidth += this.Margin;
                    valueMaxWidth += this.Margin;

                    // Uses the scroll bar found at construction, so the split is computed over the
                    // view's width minus that bar.
                    Int32 totalMaxWidth = this.Bounds.Width - this._VScrollBar.Width;

                    // When both padded columns fit, the splitter is centred. Otherwise labels get
                    // their full padded width and values take the rest.
                    if ((nameMaxWidth + valueMaxWidth) < totalMaxWidth)
                    {
                        this.SplitterX = totalMaxWidth / 2;
                    }
                    else
                    {
                        this.SplitterX = nameMaxWidth;
                    }
                }
            }
        }

        /// <summary>
        /// The accessibility methods forward to the view's methods of the same names, passing the
        /// GridEntryWrapper arguments through unchanged.
        /// </summary>
        internal GridEntryWrapperCollection AccessibilityGetGridEntries()
        {
            return this._ObjectReflection.Invoke<GridEntryWrapperCollection>("AccessibilityGetGridEntries");
        }
        internal Rectangle AccessibilityGetGridEntryBounds(GridEntryWrapper gridEntry)
        {
            return this._ObjectReflection.Invoke<Rectangle>("AccessibilityGetGridEntryBounds", gridEntry);
        }
        internal Int32 AccessibilityGetGridEntryChildId(GridEntryWrapper gridEntry)
        {
            // The member name on the view is spelled "AccessibilityGetGridEntryChildID", which
            // differs in case from this method's name.
            return this._ObjectReflection.Invoke<Int32>("AccessibilityGetGridEntryChildID", gridEntry);
        }
        internal void AccessibilitySelect(GridEntryWrapper entry)
        {
            this._ObjectReflection.Invoke("AccessibilitySelect", entry);
        }
                
        /// <summary>
        /// Like this one, the methods below mostly forward to the same-named method on the view
        /// with their arguments unchanged. They return its result as the declared type; the
        /// exceptions are noted where they occur.
        /// </summary>
        public void ClearProps()
        {
            this._ObjectReflection.Invoke("ClearProps");
        }
        public void CloseDropDown()
        {
            this._ObjectReflection.Invoke("CloseDropDown");
        }
        public void DoCopyCommand()
        {
            this._ObjectReflection.Invoke("DoCopyCommand");
        }
        public void DoCutCommand()
        {
            this._ObjectReflection.Invoke("DoCutCommand");
        }
        public void DoPasteCommand()
        {
            this._ObjectReflection.Invoke("DoPasteCommand");
        }
        public void DoUndoCommand()
        {
            this._ObjectReflection.Invoke("DoUndoCommand");
        }
        public void DoubleClickRow(Int32 row, Boolean toggleExpand, Int32 type)
        {
            this._ObjectReflection.Invoke("DoubleClickRow", row, toggleExpand, type);
        }
        internal IntPtr GetBaseHfont()
        {
            return this._ObjectReflection.Invoke<IntPtr>("GetBaseHfont");
        }
        internal IntPtr GetBoldHfont()
        {
            return this._ObjectReflection.Invoke<IntPtr>("GetBoldHfont");
        }
        /// <summary>
        /// Taken from the owning PropertyGrid's LineColor, not from the view.
        /// </summary>
        public virtual Color GetLineColor()
        {
            return this.OwnerGrid.LineColor;
        }
        public virtual Brush GetLineBrush(Graphics g)
        {
            return this._ObjectReflection.Invoke<Brush>("GetLineBrush", g);
        }
        /// <summary>
        /// Returns the view's own window handle directly; reading Control.Handle creates the handle
        /// if it does not exist yet.
        /// </summary>
        public virtual IntPtr GetHostHandle()
        {
            return this._PropertyGridView.Handle;
        }
        public virtual Int32 GetLabelWidth()
        {
            return this._ObjectReflection.Invoke<Int32>("GetLabelWidth");
        }
        public virtual Int32 GetOutlineIconSize()
        {
            return this._ObjectReflection.Invoke<Int32>("GetOutlineIconSize");
        }
        public virtual Int32 GetGridEntryHeight()
        {
            return this._ObjectReflection.Invoke<Int32>("GetGridEntryHeight");
        }
        /// <summary>
        /// The two flags are passed to the view as given; the returned Int32 is whatever the view's
        /// method computes.
        /// </summary>
        internal Int32 GetPropertyLocation(String propName, Boolean getXy, Boolean rowValue)
        {
            return this._ObjectReflection.Invoke<Int32>("GetPropertyLocation", propName, getXy, rowValue);
        }
        public Object GetService(Type classService)
        {
            return this._ObjectReflection.Invoke<Object>("GetService", classService);
        }
        public virtual Int32 GetSplitterWidth()
        {
            return this._ObjectReflection.Invoke<Int32>("GetSplitterWidth");
        }
        public virtual Int32 GetTotalWidth()
        {
            return this._ObjectReflection.Invoke<Int32>("GetTotalWidth");
        }
        public virtual Int32 GetValuePaintIndent()
        {
            return this._ObjectReflection.Invoke<Int32>("GetValuePaintIndent");
        }
        public virtual Int32 GetValuePaintWidth()
        {
            return this._ObjectReflection.Invoke<Int32>("GetValuePaintWidth");
        }
        public virtual Int32 GetValueStringIndent()
        {
            return this._ObjectReflection.Invoke<Int32>("GetValueStringIndent");
        }
        public virtual Int32 GetValueWidth()
        {
            return this._ObjectReflection.Invoke<Int32>("GetValueWidth");
        }
        public void DropDownControl(Control ctl)
        {
            this._ObjectReflection.Invoke("DropDownControl", ctl);
        }
        public virtual void DropDownDone()
        {
            this._ObjectReflection.Invoke("DropDownDone");
        }
        public virtual void DropDownUpdate()
        {
            this._ObjectReflection.Invoke("DropDownUpdate");
        }
        public Boolean EnsurePendingChangesCommitted()
        {
            return this._ObjectReflection.Invoke<Boolean>("EnsurePendingChangesCommitted");
        }
        public virtual Boolean WillFilterKeyPress(Char charPressed)
        {
            return this._ObjectReflection.Invoke<Boolean>("WillFilterKeyPress", charPressed);
        }
        public void FilterKeyPress(Char keyChar)
        {
            this._ObjectReflection.Invoke("FilterKeyPress", keyChar);
        }
        public virtual void Flush()
        {
            this._ObjectReflection.Invoke("Flush");
        }
        public virtual Int32 GetDefaultOutlineIndent()
        {
            return this._ObjectReflection.Invoke<Int32>("GetDefaultOutlineIndent");
        }
        public virtual Int32 GetScrollOffset()
        {
            return this._ObjectReflection.Invoke<Int32>("GetScrollOffset");
        }
        public Rectangle GetRectangle(Int32 row, Int32 flRow)
        {
            return this._ObjectReflection.Invoke<Rectangle>("GetRectangle", row, flRow);
        }
        public virtual Boolean GetInPropertySet()
        {
            return this._ObjectReflection.Invoke<Boolean>("GetInPropertySet");
        }
        /// <summary>
        /// Same value as the ForeColor property, which reads the view's ForeColor.
        /// </summary>
        public Color GetTextColor()
        {
            return this.ForeColor;
        }
        public virtual void PopupDialog(Int32 row)
        {
            this._ObjectReflection.Invoke("PopupDialog", row);
        }
        internal void RecursivelyExpand(GridEntryWrapper gridEntry, Boolean fInit, Boolean expand, Int32 maxExpands)
        {
            this._ObjectReflection.Invoke("RecursivelyExpand", gridEntry, fInit, expand, maxExpands);
        }
        public virtual void Reset()
        {
            this._ObjectReflection.Invoke("Reset");
        }
        internal void RestoreHierarchyState(ArrayList expandedItems)
        {
            this._ObjectReflection.Invoke("RestoreHierarchyState", expandedItems);
        }
        /// <summary>
        /// Routes through this wrapper's ShowDialog rather than calling the view directly, so an
        /// override of RunDialog can change how dialogs open.
        /// </summary>
        public virtual DialogResult RunDialog(Form dialog)
        {
            return this.ShowDialog(dialog);
        }
        /// <summary>
        /// Returns an ArrayList, the same type RestoreHierarchyState accepts.
        /// </summary>
        internal ArrayList SaveHierarchyState(GridEntryWrapperCollection entries)
        {
            return this._ObjectReflection.Invoke<ArrayList>("SaveHierarchyState", entries);
        }
        internal void SelectGridEntry(GridEntryWrapper gridEntry, Boolean fPageIn)
        {
            this._ObjectReflection.Invoke("SelectGridEntry", gridEntry, fPageIn);
        }
        public virtual void SetConstants()
        {
            this._ObjectReflection.Invoke("SetConstants");
        }
        internal void SetExpand(GridEntryWrapper gridEntry, Boolean value)
        {
            this._ObjectReflection.Invoke("SetExpand", gridEntry, value);
        }
        public virtual void SetScrollOffset(Int32 cOffset)
        {
            this._ObjectReflection.Invoke("SetScrollOffset", cOffset);
        }
        internal Boolean CommitValue(GridEntryWrapper ipeCur, Object value)
        {
            return this._ObjectReflection.Invoke<Boolean>("CommitValue", ipeCur, value);
        }
        internal void ReverseFocus()
        {
            this._ObjectReflection.Invoke("ReverseFocus");
        }
        /// <summary>
        /// The view's DialogResult is returned as is; RunDialog also ends here.
        /// </summary>
        public DialogResult ShowDialog(Form dialog)
        {
            return _ObjectReflection.Invoke<DialogResult>("ShowDialog", dialog);
        }
        internal void RemoveSelectedEntryHelpAttributes()
        {
            _ObjectReflection.Invoke("RemoveSelectedEntryHelpAttributes");
        }
        /// <summary>
        /// Returns the view's answer for the given tab direction unchanged.
        /// </summary>
        internal Boolean WantsTab(Boolean forward)
        {
            return _ObjectReflection.Invoke<Boolean>("WantsTab", forward);
        }
    }
}
