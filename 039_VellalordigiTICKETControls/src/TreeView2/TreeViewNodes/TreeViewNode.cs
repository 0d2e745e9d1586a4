using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Comparers;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.TreeView2.TreeViewNodes
{
	public class TreeViewNode : Disposable, ITreeViewNodeEvents, IChildOf<TreeViewNodeCollection>
	{
		private bool _IsInNotifySelection;
		private bool _IsSelected;
		private object? _Value;
		private WeakValue<TreeView2>? _WeakTreeView;
		private TreeNode? _Node;
		private TreeViewNodeCollection? _Nodes;
		private TreeViewNodeCollection? _ParentNodeCollection;
		
		object? _Tag;
		#region Events

		#region AfterLabelEdit

		/// <summary>Occurs after user is stop editting the node text.</summary>
		public event EventHandler<TreeViewNodeEditEventArgs> AfterLabelEdit;

		#endregion

		#region BeforeCollapse

		/// <summary>Occurs before collapsing the node, and providing an opportunity to cancel.</summary>
		public event EventHandler<CancelEventArgs> BeforeCollapse;

		#endregion

		#region BeforeExpand

		/// <summary>Occurs before expanding the node, and providing an opportunity to cancel.</summary>
		public event EventHandler<CancelEventArgs> BeforeExpand;

		#endregion

		#region BeforeLabelEdit

		/// <summary>Occurs before user is begin editting the node text.</summary>
		public event EventHandler<TreeViewNodeEditEventArgs> BeforeLabelEdit;

		#endregion

		#region BeforeSelect

		/// <summary>Occurs before the node is selected, and providing an opportunity to cancel.</summary>
		public event EventHandler<CancelEventArgs> BeforeSelect;

		#endregion

		#region Collapsed

		/// <summary>Occurs after the node is collapsed.</summary>
		public event EventHandler Collapsed;

		#endregion

		#region DrawTreeViewNode
		/// <summary>Occurs when TreeView needs painting this node.</summary>
		public event EventHandler<TreeViewNodeDrawEventArgs> DrawTreeViewNode;
		#endregion

		#region Expanded

		/// <summary>Occurs after the node is expanded.</summary>
		public event EventHandler Expanded;

		#endregion

		#region IsCheckedChanged

		/// <summary>Occurs when IsChecked changed.</summary> 
		/// <remarks>A nullable bool is returned to support Indeterminate state using CheckBox three state.</remarks>
		public event EventHandler<ValueChangedEventArgs<bool?>> IsCheckedChanged;
		#endregion

		#region KeyPress
		/// <summary>Occurs when a key is pressed while the node has focus.</summary>
		public event EventHandler<KeyPressEventArgs> KeyPress;
		#endregion

		#region Loaded
		/// <summary>Occurs after TreeView was assigned, meaning the node creation was completed.</summary>
		public event EventHandler Loaded;
		#endregion

		#region MouseClick
		/// <summary>Occurs when the mouse pointer is over the node and a mouse click occurs.</summary>
		public event EventHandler<MouseEventArgs> MouseClick;
		#endregion

		#region MouseDoubleClick
		/// <summary>Occurs when the mouse pointer is over the node and a mouse double-click occurs.</summary>
		public event EventHandler<MouseEventArgs> MouseDoubleClick;
		#endregion

		#region MouseOver
		/// <summary>Occurs when the mouse pointer is over the node.</summary>
		public event EventHandler? MouseOver;
		#endregion

		#region SelectionChanged
		/// <summary>Occurs after node was selected or unselected.</summary>
		public event EventHandler<ValueChangedEventArgs<bool>> SelectionChanged;
		#endregion

		#endregion

		#region Properties
		
		#region BackColor
		/// <summary>
		/// Gets or sets the background color of the tree node.
		/// </summary>
		public Color BackColor
		{
			get
			{
				return this.Node.BackColor;
			}
			set
			{
				if(this.Node.BackColor != value)
					this.Node.BackColor = value;
			}
		}
		#endregion

		#region Bounds
		/// <summary>
		/// Gets the bounds for the tree node.
		/// </summary>
		[Browsable(false)]
		public Rectangle Bounds
		{
			get
			{
				return this.Node.Bounds;
			}
		}
		#endregion

		#region ContextMenu
		/// <summary>Gets or sets the shortcut menu associated with this control.</summary>
		[DefaultValue(null)]
		public virtual ContextMenu ContextMenu 
		{
			get 
			{ 
				return this.Node.ContextMenu; 
			}
			set 
			{
				if(this.Node.ContextMenu != value)
					this.Node.ContextMenu = value;
			}
		}
		#endregion

		#region ContextMenuStrip
		/// <summary>Gets or sets the ContextMenuStrip for this tree node.</summary>
		[DefaultValue(null)]
		public virtual ContextMenuStrip ContextMenuStrip 
		{
			get 
			{ 
				return this.Node.ContextMenuStrip;
			}
			set 
			{
				if(this.Node.ContextMenuStrip != value)
					this.Node.ContextMenuStrip = value;
			}
		}
		#endregion

		#region Font
		/// <summary>Gets or sets the font used to display the text on the tree node label.</summary>
		[Localizable(true)]
		[DefaultValue(null)]
		public Font? Font
		{
			get
			{
				return this.Node.NodeFont;
			}
			set
			{
				// Setting the same font again is skipped. Otherwise the font is stored and, once the
				// handle exists, the text is cleared and then written back so the label is measured again
				// with the new font.
				if(FontComparer.IsEqual(this.Node.NodeFont, value) == false)
				{
					this.Node.NodeFont = value;

					// A node without a handle only stores the font; its label is measured when the
					// node is created in the tree view.
					if(this.Node.Handle == IntPtr.Zero)
						return;

					string text = this.Text;
				
					this.Text = string.Empty;
					this.Text = text;
				}
			}
		}
		#endregion

		#region ForeColor
		/// <summary>Gets or sets the foreground color of the tree node label text.</summary>
		public Color ForeColor
		{
			get
			{
				return this.Node.ForeColor;
			}
			set
			{
				if(this.Node.ForeColor != value)
					this.Node.ForeColor = value;
			}
		}
		#endregion

		#region Handle
		/// <summary>Gets the handle for this tree node.</summary>
		[Browsable(false)]
		public IntPtr Handle
		{
			get
			{
				return this.Node.Handle;
			}
		}
		#endregion

		#region ImageIndex
		/// <summary>Gets or sets the zero-based index value of the image displayed when the tree node is in the unselected state.</summary>
		public int ImageIndex
		{
			get
			{
				return this.Node.ImageIndex;
			}
			set
			{
				// The selected image is always kept equal to the normal image, so the icon does
				// not change when the node is selected.
				if(this.Node.ImageIndex != value)
					this.Node.ImageIndex = this.Node.SelectedImageIndex = value;
			}
		}
		#endregion

		#region ImageKey
		/// <summary>Gets or sets the key of the image to display in the tree node when it is in the unselected state.</summary>
		public string? ImageKey
		{
			get
			{
				return this.Node.ImageKey;
			}
			set
			{
				// As with ImageIndex, the selected image key follows the normal key.
				if(this.Node.ImageKey != value)
					this.Node.ImageKey = this.Node.SelectedImageKey = value;
			}
		}
		#endregion

		#region Index
		/// <summary>Gets the position of the tree node in the <see cref="TreeViewNodeCollection" /> collection.</summary>
		public int Index
		{
			get
			{
				return this.Node.Index;
			}
		}
		#endregion

		#region IsChecked
		/// <summary>Gets or sets a value indicating whether the tree node's checkbox is checked.</summary>
		public bool? IsChecked
		{
			get
			{
				return GetIsChecked(this.Node.StateImageIndex);
			}
			set
			{
				// The comparison uses the state image index rather than TreeNode.Checked, because
				// Checked cannot tell checked apart from the in-between state.
				if( GetIsChecked(this.Node.StateImageIndex) != value )
					OnIsCheckedChanged(value);
			}
		}
		/// <summary>
		/// State image 2 means the in-between state (null); 1 means checked; any other index reads
		/// as unchecked.
		/// </summary>
		private static bool? GetIsChecked(int value)
		{
			return (value == 2) ? (bool?)null : (value == 1);
		}
		private static int GetStateImageIndex(bool? value)
		{
			return value.HasValue ? (value.Value ? 1 : 0) : 2;
		}
		#endregion

		#region IsEditing
		/// <summary>Gets a value indicating whether the tree node is being edited.</summary>
		[Browsable(false)]
		public bool IsEditing
		{
			get
			{
				return this.Node.IsEditing;
			}
		}
		#endregion

		#region IsExpanded
		/// <summary>Gets a value indicating whether the tree node is in the expanded state.</summary>
		[Browsable(false)]
		public bool IsExpanded
		{
			get
			{
				return this.Node.IsExpanded;
			}
			set
			{
				// The setter goes through Expand or Collapse rather than setting the state
				// directly.
				if(this.Node.IsExpanded != value)
				{
					if(value)
						Expand();
					else
						Collapse();
				}
			}
		}
		#endregion

		#region IsSelected
		/// <summary>Gets or sets a value indicating whether the tree node is in the selected state.</summary>
		public bool IsSelected
		{
			get
			{
				return _IsSelected;
			}
			// _IsSelected is only stored here; the tree view moves the real selection. When the
			// node belongs to a tree view, the setter asks the view to select or clear it, and the
			// flag is then updated through OnSelected or OnUnselected.
			set
			{
				// The guard compares against the inner TreeNode selection, not _IsSelected. A
				// change the tree view has already applied therefore passes only while it is being
				// reported back.
				if(this.Node.IsSelected != value)
				{
					// _IsInNotifySelection is set only while OnSelected or OnUnselected runs.
					// Inside that window the flag is stored and SelectionChanged is raised without
					// calling back into the tree view, which keeps the update from looping.
					if(_IsInNotifySelection)
					{
						_IsSelected = value;
						OnSelectionChanged(value);
					}
					else
					{
						// A node that has no tree view yet only records the flag.
						// OnTreeViewChanged selects it once it is attached.
						if(this.TreeView != null)
							TreeView.SelectedNode = value ? this : null;
						else
							_IsSelected = value;
					}
				}
			}
		}
		#endregion

		#region IsVisible
		/// <summary>Gets a value indicating whether the tree node is at a position in the tree view where it can be seen.</summary>
		[Browsable(false)]
		public bool IsVisible
		{
			get
			{
				return this.Node.IsVisible;
			}
		}
		#endregion

		#region ItemsSource
		/// <summary>Gets or sets the collection of data objects to display.</summary>
		[Browsable(false)]
		[ListBindable(false)]
		public IEnumerable? ItemsSource
		{
			get
			{
				return this.Nodes.ItemsSource;
			}
			set
			{
				this.Nodes.ItemsSource = value;
			}
		}
		#endregion

		#region Key
		/// <summary>Gets or sets the name of the tree node.</summary>
		public string Key
		{
			get
			{
				return this.Node.Name;
			}
			set
			{
				if(this.Node.Name != value)
					this.Node.Name = value;
			}
		}
		#endregion

		#region Level
		/// <summary>Gets the zero-based depth of the tree node within the treeview.</summary>
		[Browsable(false)]
		public int Level
		{
			get
			{ 
				return this.Node.Level; 
			}
		}
		#endregion

		#region Node
		/// <summary>Gets the internal <see cref="TreeNode" />.</summary>
		internal TreeNode? Node
		{
			// Accessing Node, Nodes or ParentNodeCollection after dispose throws, so every wrapped
			// property fails the same way.
			get
			{
				EnsureNotDisposed();
				return _Node;
			}
		}
		#endregion

		#region Nodes
		/// <summary>Gets nodes of the node.</summary>
		[Browsable(false)]
		[ListBindable(false)]
		public TreeViewNodeCollection? Nodes
		{
			get
			{
				EnsureNotDisposed();
				return _Nodes;
			}
		}
		#endregion

		#region ParentNodeCollection
		/// <summary>Gets a node parent node collection.</summary>
		[Browsable(false)]
		public TreeViewNodeCollection? ParentNodeCollection
		{
			get
			{
				EnsureNotDisposed();
				return _ParentNodeCollection;
			}
		}
		#endregion
		
		#region Tag
		/// <summary>Gets or sets an object that is associated with this tree node</summary>
		[Browsable(false)]
		[Bindable(true)]
		[Localizable(false)]
		[ListBindable(false)]
		[DefaultValue(null)]
		[TypeConverter(typeof(StringConverter))]
		public object? Tag { get => _Tag; set => _Tag = value; }
		#endregion

		#region Text
		/// <summary>Gets or sets the label text that describes the node.</summary>
		[Localizable(true)]
		public string Text
		{
			get
			{
				return this.Node.Text;
			}
			set
			{
				if(this.Node.Text != value)
					this.Node.Text = value;
			}
		}
		#endregion

		#region ToolTipText
		/// <summary>Gets or sets the text to display when the mouse pointer hovers over the node.</summary>
		[DefaultValue("")]
		[Localizable(false)]
		public string ToolTipText
		{
			get
			{
				return this.Node.ToolTipText;
			}
			set
			{
				if(this.Node.ToolTipText != value)
					this.Node.ToolTipText = value;
			}
		}
		#endregion

		#region TreeView

		/// <summary>Gets the <see cref="TreeView2" /> controls that contains the tree.</summary>
		public TreeView2? TreeView
		{
			get
			{
				// The tree view is held only through a weak reference, so this getter can return
				// null once the view has been collected.
				return _WeakTreeView != null ? _WeakTreeView.Value : null;
			}
			set
			{
				// Assigning the same view again does nothing. A new view is wrapped in a fresh
				// weak reference and then passed down to the children.
				if( (_WeakTreeView != null ? _WeakTreeView.Value : null) != value)
				{
					_WeakTreeView = (value != null) ? new WeakValue<TreeView2>(value) : null;
					OnTreeViewChanged(value);
				}
			}
		}

		#endregion

		#region Value

		/// <summary>Gets or sets node value.</summary>
		/// <remarks>If value implements <see cref="IEnumerable" />, it will automatically set to <see cref="Nodes" />.</remarks>
		public object? Value
		{
			get
			{ 
				return _Value; 
			}
			set
			{
				// This compares references. Each new value replaces the child items source; a
				// value that does not implement IEnumerable clears it to null.
				if(_Value != value)
				{
					_Value = value;
					this.Nodes.ItemsSource = _Value as IEnumerable;
				}
			}
		}
		#endregion
		#endregion
		#region Methods

		#region construction and finalization

		/// <summary>Initializes a new instance of <see cref="TreeViewNode" />.</summary>
		public TreeViewNode()
		{
			// The inner TreeNode keeps a back reference to this wrapper in its Tag, which is how
			// it maps back to the wrapper. Dispose clears that reference.
			_Node	= new TreeNode { Tag = this };
			_Nodes	= new TreeViewNodeCollection(this);
			// New nodes start unchecked, with state image 0.
			OnIsCheckedChanged(false);
		}

		/// <summary>Initializes a new instance of <see cref="TreeViewNode" />.</summary>
		/// <param name="text">Text that is displayed.</param>
		public TreeViewNode(string text) : this(null, text, null)
		{}

		/// <summary>Initializes a new instance of <see cref="TreeViewNode" />.</summary>
		/// <param name="text">Text that is displayed.</param>
		/// <param name="value"></param>
		public TreeViewNode(string text, object? value) : this(null, text, value)
		{}

		/// <summary>Initializes a new instance of <see cref="TreeViewNode" />.</summary>
		/// <param name="key"></param>
		/// <param name="text">Text that is displayed.</param>
		public TreeViewNode(string key, string text) : this(key, text, null)
		{}

		/// <summary>Initializes a new instance of <see cref="TreeViewNode" />.</summary>
		/// <param name="key"></param>
		/// <param name="text">Text that is displayed.</param>
		/// <param name="value"></param>
		public TreeViewNode(string? key, string? text, object? value) : this()
		{
			// Key and Text go through the Node setters, so a null argument is compared against the
			// current value before it is assigned.
			Key		= key;
			Text	= text;
			Value	= value;
		}

		#endregion

		#region ITreeViewNodeEvents Members

		void ITreeViewNodeEvents.OnAfterLabelEdit(TreeViewNodeEditEventArgs eventArgs)
		{
			OnAfterLabelEdit(eventArgs);
		}

		void ITreeViewNodeEvents.OnBeforeCollapse(CancelEventArgs eventArgs)
		{
			OnBeforeCollapse(eventArgs);
		}

		void ITreeViewNodeEvents.OnBeforeExpand(CancelEventArgs eventArgs)
		{
			OnBeforeExpand(eventArgs);
		}

		void ITreeViewNodeEvents.OnBeforeLabelEdit(TreeViewNodeEditEventArgs eventArgs)
		{
			OnBeforeLabelEdit(eventArgs);
		}

		void ITreeViewNodeEvents.OnBeforeSelect(CancelEventArgs eventArgs)
		{
			OnBeforeSelect(eventArgs);
		}

		void ITreeViewNodeEvents.OnCheckedChanged(bool value)
		{
			OnCheckedChanged(value);
		}

		void ITreeViewNodeEvents.OnCollapsed()
		{
			OnCollapsed();
		}

		void ITreeViewNodeEvents.OnDrawTreeViewNode(TreeViewNodeDrawEventArgs eventArgs)
		{
			OnDrawTreeViewNode(eventArgs);
		}

		void ITreeViewNodeEvents.OnExpanded()
		{
			OnExpanded();
		}

		void ITreeViewNodeEvents.OnKeyPress(KeyPressEventArgs eventArgs)
		{
			OnKeyPress(eventArgs);
		}

		void ITreeViewNodeEvents.OnMouseClick(MouseEventArgs eventArgs)
		{
			OnMouseClick(eventArgs);
		}

		void ITreeViewNodeEvents.OnMouseDoubleClick(MouseEventArgs eventArgs)
		{
			OnMouseDoubleClick(eventArgs);
		}

		void ITreeViewNodeEvents.OnMouseOver(EventArgs eventArgs)
		{
			OnMouseOver(eventArgs);
		}

		void ITreeViewNodeEvents.OnSelected()
		{
			OnSelected();
		}

		void ITreeViewNodeEvents.OnUnselected()
		{
			OnUnselected();
		}

		#endregion

		/// <summary>Starts editting the node text.</summary>
		public void BeginEdit()
		{
			this.Node.BeginEdit();
		}

		/// <summary>Closes the tree node.</summary>
		public void Collapse()
		{
			this.Node.Collapse();
		}

		/// <summary>Finishes editting the node text. If <paramref name="cancel" /> is set to true, changes will not be applied.</summary>
		/// <param name="cancel"></param>
		public void EndEdit(bool cancel)
		{
			this.Node.EndEdit(cancel);
		}

		/// <summary>Ensures that node is visible by scrolling the TreeView vertically as needed, and expanding parent nodes if needed.</summary>
		public void EnsureVisible()
		{
			this.Node.EnsureVisible();
		}

		/// <summary>Expands the child tree nodes.</summary>
		public void Expand()
		{
			this.Node.Expand();
		}

		/// <summary>Expands all of the child tree nodes.</summary>
		public void ExpandAll()
		{
			this.Node.ExpandAll();
		}

		#region Event helpers

		#region AfterLabelEdit
		/// <summary>Called before the <see cref="AfterLabelEdit" /> event is raised.</summary>
		protected virtual void OnAfterLabelEdit(TreeViewNodeEditEventArgs eventArgs)
		{AfterLabelEdit?.Invoke(this, eventArgs);}
		#endregion

		#region BeforeCollapse
		/// <summary>Called before the <see cref="BeforeCollapse" /> event is raised.</summary>
		protected virtual void OnBeforeCollapse(CancelEventArgs eventArgs)
		{BeforeCollapse?.Invoke(this, eventArgs);}
		#endregion

		#region BeforeExpand
		/// <summary>Called before the <see cref="BeforeExpand" /> event is raised.</summary>
		protected virtual void OnBeforeExpand(CancelEventArgs eventArgs)
		{BeforeExpand?.Invoke(this, eventArgs);}
		#endregion

		#region BeforeLabelEdit
		/// <summary>Called before the <see cref="BeforeLabelEdit" /> event is raised.</summary>
		protected virtual void OnBeforeLabelEdit(TreeViewNodeEditEventArgs eventArgs)
		{BeforeLabelEdit?.Invoke(this, eventArgs);}
		#endregion

		#region BeforeSelect
		/// <summary>Called before the <see cref="BeforeSelect" /> event is raised.</summary>
		protected virtual void OnBeforeSelect(CancelEventArgs eventArgs)
		{BeforeSelect?.Invoke(this, eventArgs);}
		#endregion

		#region IsCheckedChanged
		/// <summary>Called when the checked state of the node has been changed.</summary>
		protected virtual void OnCheckedChanged(bool value)
		{}
		#endregion

		#region Collapsed
		/// <summary>Called before the <see cref="Collapsed" /> event is raised.</summary>
		protected virtual void OnCollapsed()
		{Collapsed?.Invoke(this, EventArgs.Empty); }
		#endregion

		#region DrawTreeViewNode
		/// <summary>Called before the <see cref="DrawTreeViewNode" /> event is raised.</summary>
		protected virtual void OnDrawTreeViewNode(TreeViewNodeDrawEventArgs eventArgs)
		{DrawTreeViewNode?.Invoke(this, eventArgs);}
		#endregion

		#region Expanded
		/// <summary>Called before the <see cref="Expanded" /> event is raised.</summary>
		protected virtual void OnExpanded()
		{Expanded?.Invoke(this, EventArgs.Empty);}
		#endregion

		#region IsCheckedChanged
		/// <summary>
		/// Maps the three-state value onto the tree node: false gives state image 0, true gives 1,
		/// null gives 2. The inner Checked flag is true for both true and null.
		/// </summary>
		private void OnIsCheckedChanged(bool? value)
		{
			var stateImageIndex = GetStateImageIndex(value);
			// The state image index is written both before and after Checked, so the index for the
			// wanted state is the one left in place after Checked is set.
			this.Node.StateImageIndex = stateImageIndex;
			this.Node.Checked		  = value is null or true;
			this.Node.StateImageIndex = stateImageIndex;
			// This raises IsCheckedChanged on every call, including the call from the constructor.
			OnIsCheckedChanged(new ValueChangedEventArgs<bool?>(value));
		}

		/// <summary>Called before the <see cref="IsCheckedChanged" /> event is raised.</summary>
		protected virtual void OnIsCheckedChanged(ValueChangedEventArgs<bool?> eventArgs)
		{IsCheckedChanged?.Invoke(this, eventArgs);}
		#endregion

		#region KeyPress
		/// <summary>Called before the <see cref="KeyPress" /> event is raised.</summary>
		protected virtual void OnKeyPress(KeyPressEventArgs eventArgs)
		{KeyPress?.Invoke(this, eventArgs);}
		#endregion

		#region Loaded
		/// <summary>Called before the <see cref="Loaded" /> event is raised.</summary>
		protected virtual void OnLoaded()
		{Loaded?.Invoke(this, EventArgs.Empty);}
		#endregion

		#region MouseClick
		/// <summary>Called before the <see cref="MouseClick" /> event is raised.</summary>
		protected virtual void OnMouseClick(MouseEventArgs eventArgs)
		{
			// Subscribers run before the check-box test, so a handler sees the click even when it
			// also toggles the check state.
			MouseClick?.Invoke(this, eventArgs);

			// A left click in the check-box area beside the node selects it and toggles between
			// checked and unchecked only, never into the mixed state.
			if(IsClickingCheckBox(this, eventArgs, TreeView.NodeImageWidth))
			{
				IsSelected = true;
				Toggle(false);
			}
		}
		#endregion

		#region MouseDoubleClick
		/// <summary>Called before the <see cref="MouseDoubleClick" /> event is raised.</summary>
		protected virtual void OnMouseDoubleClick(MouseEventArgs eventArgs)
		{MouseDoubleClick?.Invoke(this, eventArgs);}
		#endregion

		#region MouseOver
		/// <summary>Called before the <see cref="MouseOver" /> event is raised.</summary>
		protected virtual void OnMouseOver(EventArgs eventArgs)
		{MouseOver?.Invoke(this, eventArgs);}
		#endregion

		#region SelectionChanged
		/// <summary>Selecting the node.</summary>
		protected virtual void OnSelected()
		{
			// The flag is cleared in finally so a throwing SelectionChanged handler cannot leave
			// the node stuck in notify mode.
			_IsInNotifySelection = true;
			try
			{
				IsSelected = true;
			}
			finally
			{
				_IsInNotifySelection = false;
			}
		}

		internal void OnSelectionChanged(bool value)
		{SelectionChanged?.Invoke(this, new ValueChangedEventArgs<bool>(value));}
		#endregion

		#region TreeViewChanged
		/// <summary>Called when the <see cref="TreeView" /> property has been changed.</summary>
		protected virtual void OnTreeViewChanged(TreeView2? value)
		{
			// Child nodes are given the same tree view first, so they are attached by the time the
			// Loaded event fires.
			Nodes.TreeView = value;
			if(value != null)
			{
				// A selection recorded before the node was attached is applied to the view now.
				if(IsSelected)
					value.SelectedNode = this;
				
				// Loaded is raised on every assignment of a non-null tree view, so it can fire
				// more than once if the node is moved between views.
				OnLoaded();
			}
		}
		#endregion

		#endregion

		/// <summary>
		/// The check-box area is a 16-pixel strip that ends nodeImageWidth pixels left of the node
		/// bounds. For example, with Bounds.Left = 60 and nodeImageWidth = 16, X from 28 to 44
		/// counts as a hit. A width of zero or less never counts.
		/// </summary>
		private static bool IsClickingCheckBox(TreeViewNode node, MouseEventArgs e, int nodeImageWidth)
		{
			return node.TreeView.CheckBoxes && 
				nodeImageWidth > 0 && 
				e.X <= node.Bounds.Left - nodeImageWidth && e.X >= node.Bounds.Left - (nodeImageWidth + 16) &&
				e.Button == MouseButtons.Left;
		}

		/// <summary>Unselecting the node.</summary>
		protected virtual void OnUnselected()
		{
			_IsInNotifySelection = true;
			try
			{
				IsSelected = false;
			}
			finally
			{
				_IsInNotifySelection = false;
			}
		}

		/// <summary>Toggles <see cref="IsChecked" />.</summary>
		public void Toggle()
		{
			Toggle(true);
		}

		/// <summary>Toggles <see cref="IsChecked" />.</summary>
		internal void Toggle(bool allowMixed)
		{
			// Without mixed state, the cycle is false → true → false. With mixed state, it is
			// false → true → null → false.
			switch(IsChecked)
			{
				case false:
					IsChecked = true;
					break;
				
				case true:
					IsChecked = allowMixed ? null : (bool?)false;
					break;

				case null:
					IsChecked = false;
					break;
				
				default:
					throw new InvalidOperationException("Invalid check state");
			}
		}

		/// <summary>Sets <see cref="ParentNodeCollection" />.</summary>
		public void SetParent(TreeViewNodeCollection? parent)
		{
			// Setting the parent on a disposed node throws.
			EnsureNotDisposed();
			_ParentNodeCollection = parent;
		}

		/// <summary>Returns a <see cref="string" /> that represents this instance.</summary>
		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "TreeViewNode: {0}", Text);
		}

		/// <summary>Disposes the instance.</summary>
		protected override void Dispose(bool disposing)
		{
			// Children are disposed and the link from the TreeNode back to this wrapper is cut, so
			// the inner TreeNode no longer leads back to a disposed wrapper.
			_ParentNodeCollection = null;
			if(_Nodes != null)
			{
				_Nodes.Dispose();
				_Nodes = null;
			}

			if(_Node != null)
			{
				_Node.Tag = null;
				_Node = null;
			}
			
			base.Dispose(disposing);
		}

		#endregion
	}
}
