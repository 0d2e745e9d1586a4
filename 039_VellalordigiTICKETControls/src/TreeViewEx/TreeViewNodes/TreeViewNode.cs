namespace Vellalor.digiTICKET.Controls.TreeViewEx.TreeViewNodes
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using System.Collections;
	using System.Diagnostics;
	using System.Linq;

	using ComponentModel = System.ComponentModel;

	using Vellalor.digiTICKET.Utilities.Events;

	/// <summary>
	/// Wraps a System.Windows.Forms.TreeNode and adds some additional functionality: 
	/// -- DrawTreeViewNode event
	/// -- BeforeLabelEdit event
	/// -- AfterLabelEdit event
	/// -- BeforeCollapse event
	/// -- BeforeExpand event
	/// -- BeforeSelect event
	/// -- Collapsed event
	/// -- Expanded event
	/// -- MouseClick event
	/// -- MouseDoubleClick event
	/// -- MouseOver EventHandler event
	/// -- SelectionChanged EventHandler event
	/// -- KeyPress event
	/// -- ItemsSource property
	/// -- Loaded event
	/// </summary>
	public class TreeViewNode : ITreeViewNode
	{
		private TreeNode _Node;
		private ITreeViewNodeCollection _ParentNodeCollection;
		private bool _IsSelected;

		/// <summary>
		/// Set to True if IsSelected is notifying a selection from TreeView.SelectedNode
		/// ... otherwise, IsSelected will set TreeView.SelectedNode (could raise 2 disparate events).
		/// </summary>
		private bool _IsInNotifySelection;

		private ITreeViewNodeCollection _Nodes;

		/// <summary>
		/// Creates a new instance of TreeViewNode.
		/// </summary>
		public TreeViewNode()
		{
			// The wrapped TreeNode's Tag points back to this wrapper so the tree view can find the
			// TreeViewNode from its native node. The public Tag property below is a separate field
			// and never touches this.
			_Node = new TreeNode() { Tag = this };
			_Nodes = new TreeViewNodeCollection(this);

			// Puts the native state image and Checked in line with the initial _IsChecked of
			// false, so the IsChecked asserts hold from the start.
			ApplyIsChecked(false);
		}

		/// <summary>
		/// Creates a new instance of TreeViewNode.
		/// </summary>
		/// <param name="text">The text to display in the control.</param>
		public TreeViewNode(string text)
			: this(null, text, null)
		{
		}

		/// <summary>
		/// Creates a new instance of TreeViewNode.
		/// </summary>
		/// <param name="text">The text to display in the control.</param>
		/// <param name="value">The value associated with this node.</param>
		public TreeViewNode(string text, object value)
			: this(null, text, value)
		{
		}

		/// <summary>
		/// Creates a new instance of TreeViewNode.
		/// </summary>
		/// <param name="key">The Name property is set to this value.</param>
		/// <param name="text">The text to display in the control.</param>
		public TreeViewNode(string key, string text)
			: this(key, text, null)
		{
		}

		/// <summary>
		/// Creates a new instance of TreeViewNode.
		/// </summary>
		/// <param name="key">The Name property is set to this value.</param>
		/// <param name="text">The text to display in the control.</param>
		/// <param name="value">The value associated with this node.</param>
		public TreeViewNode(string key, string text, object value)
			: this()
		{
			// Key is applied before Value, because setting Value may fill the child nodes.
			Key = key;
			Text = text;
			Value = value;
		}

		/// <summary>
		/// Occurs when the owner TreeView needs to draw a node.
		/// </summary>
		public event EventHandler<TreeViewNodeDrawEventArgs> DrawTreeViewNode;

		/// <summary>
		/// Occurs when editing of a node's label and provides an editing TextBox control
		/// for the tree node.
		/// </summary>
		public event EventHandler<TreeViewNodeEditEventArgs> BeforeLabelEdit;
		/// <summary>
		/// Occurs when the user has finished editing the label of a node.
		/// </summary>
		public event EventHandler<TreeViewNodeEditEventArgs> AfterLabelEdit;

		/// <summary>
		/// Occurs before the node is collapsed.
		/// </summary>
		public event EventHandler<CancelEventArgs> BeforeCollapse;
		/// <summary>
		/// Occurs before the tree node is expanded.
		/// </summary>
		public event EventHandler<CancelEventArgs> BeforeExpand;
		/// <summary>
		/// Occurs before the tree node is selected.
		/// </summary>
		public event EventHandler<CancelEventArgs> BeforeSelect;

		/// <summary>
		/// Occurs when the tree node has been collapsed.
		/// </summary>
		public event EventHandler Collapsed;
		/// <summary>
		/// Occurs when the tree node has been expanded.
		/// </summary>
		public event EventHandler Expanded;

		/// <summary>
		/// Occurs when the user clicks the TreeViewNode with the mouse.
		/// </summary>
		public event EventHandler<MouseEventArgs> MouseClick;
		/// <summary>
		/// Occurs when the user double-clicks the TreeViewNode with the mouse.
		/// </summary>
		public event EventHandler<MouseEventArgs> MouseDoubleClick;

		/// <summary>
		/// Occurs when the mouse cursor hovers over the TreeViewNode.
		/// </summary>
		public event EventHandler MouseOver;

		/// <summary>
		/// Occurs when the node is selected or unselected.
		/// </summary>
		public event EventHandler<ValueChangedEventArgs<bool>> SelectionChanged;

		/// <summary>
		/// Occurs when a key is pressed while the node has focus.
		/// </summary>
		public event EventHandler<KeyPressEventArgs> KeyPress;

		/// <summary>
		/// The item has been fully loaded in the UI.
		/// </summary>
		public event EventHandler Loaded; // No Joke!

		/// <summary>
		/// Occurs when the tri-state value is changed (as a result of clicking).
		/// </summary>
		public event EventHandler<ValueChangedEventArgs<bool?>> IsCheckedChanged;

		System.Windows.Forms.TreeNode ITreeViewNode.Node
		{
			get { return _Node; }
		}

		ITreeViewNodeCollection ITreeViewNode.ParentNodeCollection
		{
			get { return _ParentNodeCollection; }
			set { _ParentNodeCollection = value; }
		}

		/// <summary>
		/// Gets the collection that contains this node, if any.
		/// </summary>
		public TreeViewNodeCollection ParentNodeCollection { get { return (TreeViewNodeCollection)_ParentNodeCollection; } }

		TreeViewEx ITreeViewNode.TreeView
		{
			get { return TreeView; }
			set
			{
				// OnTreeViewChanged, and so Loaded, runs only when the owner really changes.
				// Detaching (null) updates the children but raises no Loaded.
				if (TreeView != value)
				{
					TreeView = value;
					OnTreeViewChanged(value);
				}
			}
		}

		/// <summary>
		/// Gets the owner TreeView of this node, if the node is in the TreeView.
		/// Since DigiTreeviewNode's do not automatically attach to a treeview, internally
		/// their treeview is NOT set unless actually in the treeview's collection.
		/// </summary>
		public TreeViewEx TreeView { get; private set; }

		/// <summary>
		/// Gets or sets the image index used for both the normal and the selected state.
		/// </summary>
		public int ImageIndex
		{
			get { return _Node.ImageIndex; }
			set
			{
				if (_Node.ImageIndex != value)
				{
					// Normal and selected images are always kept the same, so selection never
					// changes the icon.
					_Node.ImageIndex = _Node.SelectedImageIndex = value;
				}
			}
		}
		/// <summary>
		/// Gets or sets the image key used for both the normal and the selected state.
		/// </summary>
		public string ImageKey
		{
			get { return _Node.ImageKey; }
			set
			{
				if (_Node.ImageKey != value)
				{
					// As with ImageIndex, the selected image key is kept equal to the normal one.
					_Node.ImageKey = _Node.SelectedImageKey = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the background color for the tree node.
		/// </summary>
		public Color BackColor
		{
			get { return _Node.BackColor; }
			set
			{
				if (_Node.BackColor != value)
				{
					_Node.BackColor = value;
				}
			}
		}

		/// <summary>
		/// Gets the bounds of the tree node.
		/// </summary>
		[Browsable(false)]
		public Rectangle Bounds
		{
			get { return _Node.Bounds; }
		}

		/// <summary>
		/// Gets or sets the shortcut menu associated with the tree node.
		/// </summary>
		[DefaultValue(null)]
		public virtual ContextMenu ContextMenu
		{
			get { return _Node.ContextMenu; }
			set
			{
				if (_Node.ContextMenu != value)
				{
					_Node.ContextMenu = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the shortcut menu associated with the tree node.
		/// </summary>
		[DefaultValue(null)]
		public virtual ContextMenuStrip ContextMenuStrip
		{
			get { return _Node.ContextMenuStrip; }
			set
			{
				if (_Node.ContextMenuStrip != value)
				{
					_Node.ContextMenuStrip = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the foreground color of the tree node.
		/// </summary>
		public Color ForeColor
		{
			get { return _Node.ForeColor; }
			set
			{
				if (_Node.ForeColor != value)
				{
					_Node.ForeColor = value;
				}
			}
		}

		/// <summary>
		/// Gets the tree node's handle.
		/// </summary>
		[Browsable(false)]
		public IntPtr Handle
		{
			get { return _Node.Handle; }
		}

		/// <summary>
		/// Gets the position of the tree node in the tree node collection.
		/// (Index within set of sibling TreeNodes)
		/// </summary>
		public int Index
		{
			get { return _Node.Index; }
		}

		/// <summary>
		/// Gets a value indicating whether the tree node label is in edit mode.
		/// </summary>
		[Browsable(false)]
		public bool IsEditing
		{
			get { return _Node.IsEditing; }
		}

		/// <summary>
		/// Gets a value indicating whether the tree node is in the expanded state.
		/// </summary>
		[Browsable(false)]
		public bool IsExpanded
		{
			get { return _Node.IsExpanded; }
			set
			{
				if (_Node.IsExpanded != value)
				{
					if (value)
					{
						this.Expand();
					}
					else
					{
						this.Collapse();
					}
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the node is currently selected, or sets as selected.
		/// </summary>
		public bool IsSelected
		{
			get { return _IsSelected; }
			set
			{
				if (_IsSelected != value)
				{
					// While the tree view is reporting a selection (OnSelected/OnUnselected), the
					// field is updated and SelectionChanged is raised here. Otherwise, with a tree
					// view attached, the request goes through TreeView.SelectedNode, and the tree
					// view's own notification later sets the field through the same flagged path.
					// This avoids raising two separate selection events.
					if (_IsInNotifySelection)
					{
						_IsSelected = value;
						OnSelectionChanged(value);
					}
					else if (TreeView != null)
					{
						// Setting false clears the tree view's selection entirely, even if another
						// node was selected.
						TreeView.SelectedNode = value ? this : null;
					}
					else
					{
						_IsSelected = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the tree node is visible or if it is obscured by a collapsed parent node or by one of its ancestors.
		/// </summary>
		[Browsable(false)]
		public bool IsVisible
		{
			get { return _Node.IsVisible; }
		}

		/// <summary>
		/// Gets the depth of a tree node. (Parent+Ancestors)
		/// </summary>
		[Browsable(false)]
		public int Level
		{
			get { return _Node.Level; }
		}

		/// <summary>
		/// Gets or sets the font used when displaying the text of a tree node.
		/// </summary>
		[Localizable(true)]
		[DefaultValue(null)]
		public Font Font
		{
			get { return _Node.NodeFont; }
			set
			{
				if (_Node.NodeFont != value)
				{
					// The text is cleared and restored after the font changes so the underlying
					// node recomputes its size with the new font. The Text setter ignores
					// unchanged values, so writing the same text once would do nothing.
					_Node.NodeFont = value;

					//force rebuild
					var temp = Text;
					Text = string.Empty;
					Text = temp;
				}
			}
		}

		/// <summary>
		/// Gets the collection that contains the child tree nodes.
		/// </summary>
		[ComponentModel.ListBindable(false)]
		[Browsable(false)]
		public TreeViewNodeCollection Nodes
		{
			get { return (TreeViewNodeCollection)_Nodes; }
		}

		/// <summary>
		/// Gets the collection that contains the child tree nodes.
		/// </summary>
		[ComponentModel.ListBindable(false)]
		[Browsable(false)]
		ITreeViewNodeCollection ITreeViewNode.Nodes
		{
			get { return _Nodes; }
		}

		/// <summary>
		/// Used when adding nodes.  Accepts anything that implements IEnumerable.
		/// </summary>
		[Browsable(false)]
		[ComponentModel.ListBindable(false)]
		public IEnumerable ItemsSource
		{
			get { return Nodes.ItemsSource; }
			set { Nodes.ItemsSource = value; }
		}

		/// <summary>
		/// Gets the parent tree node of the current tree node.
		/// </summary>
		[Browsable(false)]
		public TreeViewNode Parent
		{
			get { return (TreeViewNode)GetParent(); }
		}

		/// <summary>
		/// Gets the parent tree node of the current tree node.
		/// </summary>
		ITreeViewNode ITreeViewNode.Parent
		{
			get { return GetParent(); }
		}

		/// <summary>
		/// Gets or sets the object that contains data about the tree node.
		/// </summary>
		[Localizable(false)]
		[Bindable(true)]
		[DefaultValue(null)]
		[ComponentModel.TypeConverter(typeof(StringConverter))]
		public object Tag
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the text displayed in the tree node.
		/// </summary>
		[Localizable(true)]
		public string Text
		{
			get { return _Node.Text; }
			set
			{
				if (_Node.Text != value)
				{
					_Node.Text = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the text that will be displayed when the mouse hovers over
		/// the TreeViewNode.
		/// </summary>
		[Localizable(false)]
		[DefaultValue("")]
		public string ToolTipText
		{
			get { return _Node.ToolTipText; }
			set { _Node.ToolTipText = value; }
		}

		/// <summary>
		/// Gets or sets the key that is the name of the TreeViewNode.
		///  used to find TreeViewNodes by searching.
		/// </summary>
		public string Key
		{
			get { return _Node.Name; }
			set
			{
				if (_Node.Name != value)
				{
					_Node.Name = value;
				}
			}
		}

		/// <summary>
		/// Maps the state image index to the tri-state value: 0 is unchecked, 1 checked, 2 mixed.
		/// The state image list of the tree view is expected to follow this order.
		/// </summary>
		static readonly Dictionary<int, bool?> _StateToCheckedDictionary = new Dictionary<int, bool?>()
		{
			{0, false},
			{1, true},
			{2, null}
		};

		bool? _IsChecked = false;
		/// <summary>
		/// Gets or sets the tri-state checked value of the node.
		/// </summary>
		public bool? IsChecked
		{
			get
			{
				// The state image index and _IsChecked must always agree. This is checked only in
				// debug builds; the getter returns the field.
				var check = ConvertStateImageIndex(_Node.StateImageIndex);
				Debug.Assert(check == _IsChecked, "IsChecked is out of sync");
				return _IsChecked;
			}
			set
			{
				// Change handling runs only on a real change. The image is updated before
				// IsCheckedChanged is raised, so handlers see the new image.
				if (_IsChecked != value)
				{
					_IsChecked = value;
					ApplyIsChecked(_IsChecked);
					OnIsCheckedChanged(_IsChecked);
				}
				var check = ConvertStateImageIndex(_Node.StateImageIndex);
				Debug.Assert(check == _IsChecked, "IsChecked is out of sync");
			}
		}

		/// <summary>
		/// Gets or sets the instance of the object that contains the actual value of the item.
		/// </summary>
		public object Value
		{
			get { return _Value; }
			set
			{
				// Reference comparison for reference types, so assigning an equal but distinct
				// object still resets the child source.
				if (_Value != value)
				{
					_Value = value;
					// A value that is not IEnumerable sets the child items source to null. An
					// enumerable value becomes the source the child nodes are filled from.
					Nodes.ItemsSource = _Value as IEnumerable;
				}
			}
		}

		#region ITreeViewNode

		void ITreeViewNode.OnDrawTreeViewNode(TreeViewNodeDrawEventArgs eventArgs)
		{
			OnDrawTreeViewNode(eventArgs);
		}

		void ITreeViewNode.OnBeforeCollapse(TreeViewCancelEventArgs eventArgs)
		{
			OnBeforeCollapse(eventArgs);
		}

		void ITreeViewNode.OnBeforeExpand(TreeViewCancelEventArgs eventArgs)
		{
			OnBeforeExpand(eventArgs);
		}

		void ITreeViewNode.OnBeforeSelect(TreeViewCancelEventArgs eventArgs)
		{
			OnBeforeSelect(eventArgs);
		}

		void ITreeViewNode.OnBeforeEdit(TreeViewNodeEditEventArgs eventArgs)
		{
			OnBeforeLabelEdit(eventArgs);
		}

		void ITreeViewNode.OnAfterEdit(TreeViewNodeEditEventArgs eventArgs)
		{
			OnAfterLabelEdit(eventArgs);
		}

		void ITreeViewNode.OnKeyPress(KeyPressEventArgs eventArgs)
		{
			OnKeyPress(eventArgs);
		}

		void ITreeViewNode.OnMouseClick(MouseEventArgs eventArgs)
		{
			OnMouseClick(eventArgs);
			// The MouseClick event is raised first, for every click. Only a click on the check box
			// then selects the node and toggles it without the mixed state, so a click cycles only
			// between false and true.
			if (IsClickingCheckBox(this, eventArgs, TreeView.NodeImageWidth))
			{
				IsSelected = true;
				Toggle(false);
			}
		}

		void ITreeViewNode.OnMouseDoubleClick(MouseEventArgs eventArgs)
		{
			OnMouseDoubleClick(eventArgs);
		}

		void ITreeViewNode.OnMouseOver(TreeViewNodeEventArgs eventArgs)
		{
			OnMouseOver(eventArgs);
		}

		void ITreeViewNode.OnCheckedChanged(bool value)
		{
		}

		void ITreeViewNode.OnCollapsed()
		{
			OnCollapsed();
		}

		void ITreeViewNode.OnExpanded()
		{
			OnExpanded();
		}

		void ITreeViewNode.OnSelected()
		{
			// The flag makes IsSelected store the value and raise SelectionChanged instead of
			// writing back to the tree view. The finally block resets it even if a handler throws.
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

		void ITreeViewNode.OnUnselected()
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

		#endregion //ITreeViewNode

		#region Methods
		/// <summary>
		/// Begins in-place editing of the tree node label.
		/// </summary>
		public void BeginEdit()
		{
			_Node.BeginEdit();
		}

		/// <summary>
		/// Ends in-place editing of the tree node label.
		/// </summary>
		/// <param name="cancel">Indicates whether the editing is canceled</param>
		public void EndEdit(bool cancel)
		{
			_Node.EndEdit(cancel);
		}

		/// <summary>
		/// EnsureVisible
		/// </summary>
		public void EnsureVisible()
		{
			_Node.EnsureVisible();
		}

		/// <summary>
		/// Cycles IsChecked from False to True to Null and back to False.
		/// </summary>
		public void Toggle()
		{
			Toggle(true);
		}

		/// <summary>
		/// Collapses the tree node.
		/// </summary>
		public void Collapse()
		{
			_Node.Collapse();
		}

		/// <summary>
		/// Expands the tree node.
		/// </summary>
		public void Expand()
		{
			_Node.Expand();
		}

		/// <summary>
		/// Expands all the child tree nodes.
		/// </summary>
		public void ExpandAll()
		{
			_Node.ExpandAll();
		}

		#endregion //METHODS

		#region Helpers

		ITreeViewNode GetParent()
		{
			// A node outside any collection has no parent. A root node's collection may also
			// report no parent.
			return _ParentNodeCollection != null ? _ParentNodeCollection.Parent : null;
		}

		/// <summary>
		/// Occurs when the TreeView changes on the TreeNode (if it changes)
		/// </summary>
		protected virtual void OnTreeViewChanged(TreeViewEx value)
		{
			// Children are given the same tree view before Loaded is raised, so Loaded handlers
			// see a fully attached subtree.
			Nodes.TreeView = value;

			if (value != null)
			{
				// A node selected while detached becomes the tree view's selected node as soon as
				// it is attached.
				if (this.IsSelected)
				{
					value.SelectedNode = this;
				}

				OnLoaded();
			}
		}

		/// <summary>
		/// When the item has been rendered to the UI
		/// </summary>
		protected virtual void OnLoaded()
		{
			if (Loaded != null) Loaded(this, EventArgs.Empty);
		}

		void ApplyIsChecked(bool? state)
		{
			var index = ConvertStateImageIndex(state);
			_Node.StateImageIndex = index;
			// The ?? operator binds more loosely than ||, so this reads as state ??
			// !state.HasValue: true gives true, false gives false, and null (mixed) gives true, so
			// a mixed node counts as checked in the underlying TreeNode.
			_Node.Checked = state ?? false || !state.HasValue;
			// The state image index is written again after Checked, so the index written last is
			// always the one mapped from the tri-state value, whatever the Checked assignment did
			// to it.
			_Node.StateImageIndex = index;
		}

		internal void Toggle(bool allowMixed)
		{
			// Cycle: false to true; true to null when mixed is allowed, otherwise back to false;
			// null to false.
			if (IsChecked == false) IsChecked = true;
			else if (IsChecked == true)
			{
				if (allowMixed) IsChecked = null;
				else IsChecked = false;
			}
			else IsChecked = false;
		}

		void OnIsCheckedChanged(bool? value)
		{
			if (IsCheckedChanged != null)
			{
				IsCheckedChanged(this, new ValueChangedEventArgs<bool?>(value));
			}
		}

		/// <summary>
		/// Fires the DrawTreeViewNode event, and occurs when the owner requests the node to draw itself.
		/// </summary>
		protected virtual void OnDrawTreeViewNode(TreeViewNodeDrawEventArgs e)
		{
			if (DrawTreeViewNode != null) DrawTreeViewNode(this, e);
		}

		/// <summary>
		/// Fires the BeforeCollapse event, and occurs when a tree nodes collapses.
		/// </summary>
		protected virtual void OnBeforeCollapse(CancelEventArgs e)
		{
			if (BeforeCollapse != null) BeforeCollapse(this, e);
		}

		/// <summary>
		/// Fires the BeforeExpand event, and occurs when a tree nodes expands.
		/// </summary>
		protected virtual void OnBeforeExpand(CancelEventArgs e)
		{
			if (BeforeExpand != null) BeforeExpand(this, e);
		}

		/// <summary>
		/// Fires the BeforeSelect event, and occurs before the tree node is selected.
		/// </summary>
		protected virtual void OnBeforeSelect(CancelEventArgs e)
		{
			if (BeforeSelect != null) BeforeSelect(this, e);
		}

		/// <summary>
		/// Fires the BeforeLabelEdit event, and occurs when node label user-based editing has begun.
		/// </summary>
		protected virtual void OnBeforeLabelEdit(TreeViewNodeEditEventArgs e)
		{
			if (BeforeLabelEdit != null) BeforeLabelEdit(this, e);
		}

		/// <summary>
		/// Fires the AfterLabelEdit event, and occurs when node label user-based editing has ended.
		/// </summary>
		protected virtual void OnAfterLabelEdit(TreeViewNodeEditEventArgs e)
		{
			if (AfterLabelEdit != null) AfterLabelEdit(this, e);
		}

		/// <summary>
		/// Fires the KeyPress event, and occurs when a key is pressed while the node has focus.
		/// </summary>
		protected virtual void OnKeyPress(KeyPressEventArgs eventArgs)
		{
			if (KeyPress != null) KeyPress(this, eventArgs);
		}

		/// <summary>
		/// Fires the MouseClick event, and occurs when a mouse-click on the node has provoked the event (mouse down/mouse up in same control)
		/// </summary>
		protected virtual void OnMouseClick(MouseEventArgs eventArgs)
		{
			if (MouseClick != null) MouseClick(this, eventArgs);
		}

		/// <summary>
		/// Fires the MouseDoubleClick event, and occurs when the tree view node is double-clicked by the mouse.
		/// </summary>
		protected virtual void OnMouseDoubleClick(MouseEventArgs eventArgs)
		{
			if (MouseDoubleClick != null) MouseDoubleClick(this, eventArgs);
		}

		/// <summary>
		/// Fires the MouseOver event, and occurs when the tree view node is hovered over by the mouse.
		/// </summary>
		protected virtual void OnMouseOver(EventArgs eventArgs)
		{
			if (MouseOver != null) MouseOver(this, eventArgs);
		}

		/// <summary>
		/// Fires the Collapsed event, and occurs when a node has just collapsed
		/// </summary>
		protected virtual void OnCollapsed()
		{
			if (Collapsed != null) Collapsed(this, EventArgs.Empty);
		}

		/// <summary>
		/// Fires the Expanded event, and occurs when a node has just expanded
		/// </summary>
		protected virtual void OnExpanded()
		{
			if (Expanded != null) Expanded(this, EventArgs.Empty);
		}

		/// <summary>
		/// Fires the SelectionChanged event, and occurs when the node is selected or unselected.
		/// </summary>
		protected virtual void OnSelectionChanged(bool value)
		{
			if (SelectionChanged != null) SelectionChanged(this, new ValueChangedEventArgs<bool>(value));
		}

		/// <summary>
		/// Gets the name of the tree display object for heterogeneous collections
		/// </summary>
		public override string ToString()
		{
			return string.Format("TreeViewNode: {0}", Text);
		}

		#endregion //HELPERS

		static bool IsClickingCheckBox(TreeViewNode node, MouseEventArgs e, int nodeImageWidth)
		{
			// The check box hit area is the 16 pixels to the left of the node image, and only left
			// clicks count. For example, with Bounds.Left 100 and a 16 pixel image, X from 68 to
			// 84 hits the box. A zero or negative image width never counts as a hit.
			return (node.TreeView.CheckBoxes
				&& nodeImageWidth > 0
				&& e.X <= node.Bounds.Left - (nodeImageWidth)
				&& e.X >= node.Bounds.Left - (nodeImageWidth + 16)
				&& e.Button == MouseButtons.Left);
		}
		private static bool? ConvertStateImageIndex(int value)
		{
			// The lookup throws KeyNotFoundException for any index other than 0, 1 or 2.
			return _StateToCheckedDictionary[value];
		}
		private static int ConvertStateImageIndex(bool? value)
		{
			// Every bool? value has an entry, so First always finds a match.
			return _StateToCheckedDictionary.First(x => x.Value == value).Key;
		}

		object _Value;
	}
}
