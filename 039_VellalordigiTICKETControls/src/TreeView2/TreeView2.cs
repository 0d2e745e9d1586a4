/*
 * Wraps the WinForms TreeView so that each native TreeNode carries a TreeViewNode in its Tag, and
 * callers work with those wrappers and the plain values they hold. Most native node notifications
 * go through a sealed override that raises this class's own event with converted arguments, tells
 * the owning TreeViewNode through ITreeViewNodeEvents, and calls the base handler. Selection is
 * held in three places that must agree: _SelectedNode, _SelectedItem (the selected node's Value)
 * and base.SelectedNode. The SelectedNode and SelectedItem setters update each other and the
 * native selection, and values are matched to nodes with NodeValueComparer. Setters that raise
 * PropertyChanged do so only after the stored value actually changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using Vellalor.digiTICKET.Controls.TreeView2.TreeViewNodes;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Comparers;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.TreeView2 {
	/// <summary>
	/// Hides the base Nodes, SelectedNode and CheckBoxes with versions that work on TreeViewNode
	/// objects. The native collection stays reachable through UnderlyingNodes.
	/// </summary>
	public abstract class TreeView2 : TreeView, INotifyPropertyChanged {
		/// <summary>
		/// Property names passed to OnPropertyChanged. Each string equals the name of the property
		/// whose setter reports it, so binding code can match the notification to the property.
		/// </summary>
		private const string ALLOW_DROP = "AllowDrop";
		private const string ANCHOR = "Anchor";
		private const string AUTO_SCROLL_OFFSET = "AutoScrollOffset";
		private const string AUTO_SIZE = "AutoSize";
		private const string BACK_COLOR = "BackColor";
		private const string BACKGROUND_IMAGE = "BackgroundImage";
		private const string BACKGROUND_IMAGE_LAYOUT = "BackgroundImageLayout";
		private const string BINDING_CONTEXT = "BindingContext";
		private const string CHECK_BOXES = "CheckBoxes";
		private const string CHECK_BOXES_TRI_STATE = "CheckBoxesTriState";
		private const string CONTEXT_MENU = "ContextMenu";
		private const string CONTEXT_MENU_STRIP = "ContextMenuStrip";
		private const string CURSOR = "Cursor";
		private const string DOCK = "Dock";
		private const string FONT = "Font";
		private const string FORE_COLOR = "ForeColor";
		private const string MAXIMUM_SIZE = "MaximumSize";
		private const string MINIMUM_SIZE = "MinimumSize";
		private const string NODE_VALUE_COMPARER = "NodeValueComparer";
		private const string RIGHT_TO_LEFT = "RightToLeft";
		private const string RIGHT_TO_LEFT_LAYOUT = "RightToLeftLayout";
		private const string SITE = "Site";
		private const string TEXT = "Text";
		private const string TREE_VIEW_NODE_PROVIDER = "TreeViewNodeProvider";
		private const string SELECTED_ITEM = "SelectedItem";
		private const string SELECTED_NODE = "SelectedNode";

		#region Private Fields

		/// <summary>
		/// Kept apart from base.CheckBoxes, which the constructor turns off. Check boxes are shown
		/// as state images instead (see OnCheckBoxesChanged).
		/// </summary>
		private bool _CheckBoxes;
		private bool _CheckBoxesTriState;
		/// <summary>
		/// Decides when a node's Value matches an item in TryFindNode and OnSelectedItemChanging.
		/// Defaults to Equals-based comparison of objects. It must not be null, because both
		/// callers use it without a check.
		/// </summary>
		private IEqualityComparer _NodeValueComparer = EqualityComparer<object>.Default;
		/// <summary>
		/// Null means CreateTreeViewNode falls back to DefaultTreeViewNodeProvider.Default.
		/// </summary>
		private IAssociatedItemProvider<TreeViewNode> _TreeViewNodeProvider;

		#endregion

		#region Public Events

		/// <summary>
		/// Each public node event is raised from the sealed native overrides below with arguments
		/// converted from the WinForms ones, before the owning TreeViewNode is notified.
		/// </summary>
		[Category("Behavior")]
		public event EventHandler<TreeView2EventArgs> AfterNodeCheck;

		[Category("Behavior")]
		public event EventHandler<TreeView2EventArgs> AfterNodeCollapse;

		[Category("Behavior")]
		public event EventHandler<TreeViewNodeEditEventArgs> AfterNodeEdit;

		[Category("Behavior")]
		public event EventHandler<TreeView2EventArgs> AfterNodeExpand;

		[Category("Behavior")]
		public event EventHandler<TreeView2EventArgs> AfterNodeSelect;

		[Category("Behavior")]
		public event EventHandler<TreeView2CancelEventArgs> BeforeNodeCheck;

		[Category("Behavior")]
		public event EventHandler<TreeView2CancelEventArgs> BeforeNodeCollapse;

		[Category("Behavior")]
		public event EventHandler<TreeViewNodeEditEventArgs> BeforeNodeEdit;

		[Category("Behavior")]
		public event EventHandler<TreeView2CancelEventArgs> BeforeNodeExpand;

		[Category("Behavior")]
		public event EventHandler<TreeView2CancelEventArgs> BeforeNodeSelect;

		[Category("Behavior")]
		public event EventHandler<TreeViewNodeDrawEventArgs> DrawTreeViewNode;

		[Category("Behavior")]
		public event EventHandler<TreeViewNodeMouseEventArgs> NodeClick;

		[Category("Behavior")]
		public event EventHandler<TreeViewNodeMouseEventArgs> NodeDoubleClick;

		[Category("Action")]
		public event EventHandler<TreeView2EventArgs> NodeMouseOver;

		/// <summary>
		/// Raised by OnSelectedItemChanged with the stored item after each accepted SelectedItem
		/// change, including a change to null.
		/// </summary>
		[Category("Behavior")]
		public event EventHandler<ValueChangedEventArgs> SelectedItemChanged;

		/// <summary>
		/// Raised after the old and new nodes have been told of the change and base.SelectedNode
		/// has been moved, but before SelectedItem is brought in line.
		/// </summary>
		[Category("Behavior")]
		public event EventHandler<ValueChangedEventArgs<TreeViewNode>> SelectedNodeChanged;

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		#region Private Events

		private event EventHandler BeforeLabelEdit;

		private event EventHandler AfterLabelEdit;

		private event EventHandler BeforeCheck;

		private event EventHandler AfterCheck;

		private event EventHandler BeforeCollapse;

		private event EventHandler AfterCollapse;

		private event EventHandler BeforeExpand;

		private event EventHandler AfterExpand;

		private event EventHandler BeforeSelect;

		private event EventHandler AfterSelect;

		private event EventHandler NodeMouseHover;

		private event EventHandler NodeMouseClick;

		private event EventHandler NodeMouseDoubleClick;

		#endregion

		#region Public Properties

		/// <summary>
		/// Each override below passes through to the base value and raises PropertyChanged only
		/// when the value differs. Setting the same value twice therefore gives one notification.
		/// </summary>
		public override bool AllowDrop {
			get { return base.AllowDrop; }
			set {
				if (base.AllowDrop != value) {
					base.AllowDrop = value;
					OnPropertyChanged(ALLOW_DROP);
				}
			}
		}

		public override AnchorStyles Anchor {
			get { return base.Anchor; }
			set {
				if (base.Anchor != value) {
					base.Anchor = value;
					OnPropertyChanged(ANCHOR);
				}
			}
		}

		public override Point AutoScrollOffset {
			get { return base.AutoScrollOffset; }
			set {
				if (base.AutoScrollOffset != value) {
					base.AutoScrollOffset = value;
					OnPropertyChanged(AUTO_SCROLL_OFFSET);
				}
			}
		}

		public override bool AutoSize {
			get { return base.AutoSize; }
			set {
				if (base.AutoSize != value) {
					base.AutoSize = value;
					OnPropertyChanged(AUTO_SIZE);
				}
			}
		}

		public override Color BackColor {
			get { return base.BackColor; }
			set {
				if (base.BackColor != value) {
					base.BackColor = value;
					OnPropertyChanged(BACK_COLOR);
				}
			}
		}

		public override Image BackgroundImage {
			get { return base.BackgroundImage; }
			set {
				if (base.BackgroundImage != value) {
					base.BackgroundImage = value;
					OnPropertyChanged(BACKGROUND_IMAGE);
				}
			}
		}

		public override ImageLayout BackgroundImageLayout {
			get { return base.BackgroundImageLayout; }
			set {
				if (base.BackgroundImageLayout != value) {
					base.BackgroundImageLayout = value;
					OnPropertyChanged(BACKGROUND_IMAGE_LAYOUT);
				}
			}
		}

		public override BindingContext BindingContext {
			get { return base.BindingContext; }
			set {
				if (base.BindingContext != value) {
					base.BindingContext = value;
					OnPropertyChanged(BINDING_CONTEXT);
				}
			}
		}

		/// <summary>
		/// Setting true builds a fresh state image list of check box pictures, and setting false
		/// removes the state images. base.CheckBoxes stays false in both cases.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(false)]
		[Description("Sets tree view to display checkboxes or not.")]
		public bool CheckBoxes {
			get { return _CheckBoxes; }
			set {
				if (_CheckBoxes != value) {
					_CheckBoxes = value;
					OnCheckBoxesChanged(_CheckBoxes);
					OnPropertyChanged(CHECK_BOXES);
				}
			}
		}

		[Category("Appearance")]
		[DefaultValue(false)]
		[Description("Sets tree view to use tri-state checkboxes or not.")]
		public bool CheckBoxesTriState {
			get { return _CheckBoxesTriState; }
			set {
				if (_CheckBoxesTriState != value) {
					_CheckBoxesTriState = value;
					OnPropertyChanged(CHECK_BOXES_TRI_STATE);
				}
			}
		}

		public override ContextMenu ContextMenu {
			get { return base.ContextMenu; }
			set {
				if (base.ContextMenu != value) {
					base.ContextMenu = value;
					OnPropertyChanged(CONTEXT_MENU);
				}
			}
		}

		public override ContextMenuStrip ContextMenuStrip {
			get { return base.ContextMenuStrip; }
			set {
				if (base.ContextMenuStrip != value) {
					base.ContextMenuStrip = value;
					OnPropertyChanged(CONTEXT_MENU_STRIP);
				}
			}
		}

		public override Cursor Cursor {
			get { return base.Cursor; }
			set {
				if (base.Cursor != value) {
					base.Cursor = value;
					OnPropertyChanged(CURSOR);
				}
			}
		}

		public override DockStyle Dock {
			get { return base.Dock; }
			set {
				if (base.Dock != value) {
					base.Dock = value;
					OnPropertyChanged(DOCK);
				}
			}
		}

		/// <summary>
		/// Fonts are compared with FontComparer.IsEqual instead of by reference. Assigning a new
		/// Font instance that FontComparer treats as equal raises no PropertyChanged.
		/// </summary>
		public override Font Font {
			get { return base.Font; }
			set {
				if (!FontComparer.IsEqual(base.Font, value)) {
					base.Font = value;
					OnPropertyChanged(FONT);
				}
			}
		}

		public override Color ForeColor {
			get { return base.ForeColor; }
			set {
				if (base.ForeColor != value) {
					base.ForeColor = value;
					OnPropertyChanged(FORE_COLOR);
				}
			}
		}

		public override Size MaximumSize {
			get { return base.MaximumSize; }
			set {
				if (base.MaximumSize != value) {
					base.MaximumSize = value;
					OnPropertyChanged(MAXIMUM_SIZE);
				}
			}
		}

		public override Size MinimumSize {
			get { return base.MinimumSize; }
			set {
				if (base.MinimumSize != value) {
					base.MinimumSize = value;
					OnPropertyChanged(MINIMUM_SIZE);
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IEqualityComparer NodeValueComparer {
			get { return _NodeValueComparer; }
			set {
				if (!ReferenceEquals(_NodeValueComparer, value)) {
					_NodeValueComparer = value;
					OnPropertyChanged(NODE_VALUE_COMPARER);
				}
			}
		}

		public override RightToLeft RightToLeft {
			get { return base.RightToLeft; }
			set {
				if (base.RightToLeft != value) {
					base.RightToLeft = value;
					OnPropertyChanged(RIGHT_TO_LEFT);
				}
			}
		}

		public override bool RightToLeftLayout {
			get { return base.RightToLeftLayout; }
			set {
				if (base.RightToLeftLayout != value) {
					base.RightToLeftLayout = value;
					OnPropertyChanged(RIGHT_TO_LEFT_LAYOUT);
				}
			}
		}

		public override ISite Site {
			get { return base.Site; }
			set {
				if (base.Site != value) {
					base.Site = value;
					OnPropertyChanged(SITE);
				}
			}
		}

		public override string Text {
			get { return base.Text; }
			set {
				if (base.Text != value) {
					base.Text = value;
					OnPropertyChanged(TEXT);
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IAssociatedItemProvider<TreeViewNode> TreeViewNodeProvider {
			get { return _TreeViewNodeProvider; }
			set {
				if (_TreeViewNodeProvider != value) {
					_TreeViewNodeProvider = value;
					OnPropertyChanged(TREE_VIEW_NODE_PROVIDER);
				}
			}
		}

		#endregion

		#region Events to Overrride

		/// <summary>
		/// Raises AfterNodeCheck, runs the base handler, then tells the node its new Checked state.
		/// _InOnAfterMouseClick blocks re-entry. If the node's OnCheckedChanged sets Checked on
		/// this or another node and the control raises AfterCheck again, the nested call still
		/// raises the events but skips the node notification.
		/// </summary>
		protected sealed override void OnAfterCheck(TreeViewEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			TreeView2EventArgs eventArgs = TreeView2EventArgs.FromTreeViewEventArgs(e);
			OnAfterNodeCheck(eventArgs);
			base.OnAfterCheck(e);
			if (!_InOnAfterMouseClick) {
				_InOnAfterMouseClick = true;
				((ITreeViewNodeEvents)GetNode(e.Node)).OnCheckedChanged(e.Node.Checked);
				_InOnAfterMouseClick = false;
			}
		}

		/// <summary>
		/// Order is the public AfterNodeCollapse handlers, then the owning TreeViewNode, then the
		/// base handler that raises the standard AfterCollapse event.
		/// </summary>
		protected sealed override void OnAfterCollapse(TreeViewEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			TreeView2EventArgs eventArgs = TreeView2EventArgs.FromTreeViewEventArgs(e);
			OnAfterNodeCollapse(eventArgs);
			((ITreeViewNodeEvents)GetNode(e.Node)).OnCollapsed();
			base.OnAfterCollapse(e);
		}

		protected sealed override void OnAfterExpand(TreeViewEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			TreeView2EventArgs eventArgs = TreeView2EventArgs.FromTreeViewEventArgs(e);
			OnAfterNodeExpand(eventArgs);
			((ITreeViewNodeEvents)GetNode(e.Node)).OnExpanded();
			base.OnAfterExpand(e);
		}

		/// <summary>
		/// The public handlers and the node receive the same converted arguments object, so the
		/// node sees whatever AfterNodeEdit handlers changed on it.
		/// </summary>
		protected sealed override void OnAfterLabelEdit(NodeLabelEditEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			TreeViewNodeEditEventArgs eventArgs = TreeViewNodeEditEventArgs.FromTreeViewEventArgs(e);
			OnAfterNodeEdit(eventArgs);
			((ITreeViewNodeEvents)GetNode(e.Node)).OnAfterLabelEdit(eventArgs);
			base.OnAfterLabelEdit(e);
		}

		/// <summary>
		/// These protected virtual raisers let subclasses add work around the public events. Each
		/// one raises only when a handler is attached.
		/// </summary>
		protected virtual void OnAfterNodeCheck(TreeView2EventArgs eventArgs) {
			if (AfterNodeCheck != null) {
				AfterNodeCheck(this, eventArgs);
			}
		}

		protected virtual void OnAfterNodeCollapse(TreeView2EventArgs eventArgs) {
			if (AfterNodeCollapse != null) {
				AfterNodeCollapse(this, eventArgs);
			}
		}

		protected virtual void OnAfterNodeEdit(TreeViewNodeEditEventArgs eventArgs) {
			if (AfterNodeEdit != null) {
				AfterNodeEdit(this, eventArgs);
			}
		}

		protected virtual void OnAfterNodeExpand(TreeView2EventArgs eventArgs) {
			if (AfterNodeExpand != null) {
				AfterNodeExpand(this, eventArgs);
			}
		}

		protected virtual void OnAfterNodeSelect(TreeView2EventArgs eventArgs) {
			if (AfterNodeSelect != null) {
				AfterNodeSelect(this, eventArgs);
			}
		}

		/// <summary>
		/// AfterNodeSelect runs before SelectedNode is updated, so its handlers still read the
		/// previous SelectedNode and SelectedItem. Setting SelectedNode then syncs the wrapper
		/// state. Because base.SelectedNode already equals e.Node, OnSelectedNodeChanging does not
		/// set it again.
		/// </summary>
		protected sealed override void OnAfterSelect(TreeViewEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			TreeView2EventArgs eventArgs = TreeView2EventArgs.FromTreeViewEventArgs(e);
			OnAfterNodeSelect(eventArgs);
			SelectedNode = GetNode(e.Node);
			base.OnAfterSelect(e);
		}

		/// <summary>
		/// Only the public BeforeNodeCheck event is raised here. No TreeViewNode is told before a
		/// check.
		/// </summary>
		protected sealed override void OnBeforeCheck(TreeViewCancelEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			OnBeforeNodeCheck(TreeView2CancelEventArgs.FromTreeViewEventArgs(e));
			base.OnBeforeCheck(e);
		}

		/// <summary>
		/// Public handlers get converted arguments, while the node gets the original
		/// TreeViewCancelEventArgs. The node can therefore set e.Cancel before the base handler
		/// runs.
		/// </summary>
		protected sealed override void OnBeforeCollapse(TreeViewCancelEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			OnBeforeNodeCollapse(TreeView2CancelEventArgs.FromTreeViewEventArgs(e));
			((ITreeViewNodeEvents)GetNode(e.Node)).OnBeforeCollapse(e);
			base.OnBeforeCollapse(e);
		}

		protected sealed override void OnBeforeExpand(TreeViewCancelEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			OnBeforeNodeExpand(TreeView2CancelEventArgs.FromTreeViewEventArgs(e));
			((ITreeViewNodeEvents)GetNode(e.Node)).OnBeforeExpand(e);
			base.OnBeforeExpand(e);
		}

		/// <summary>
		/// Converted arguments go to the BeforeNodeEdit handlers and then to the node as the same
		/// instance. The original arguments then go to the base handler.
		/// </summary>
		protected sealed override void OnBeforeLabelEdit(NodeLabelEditEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			TreeViewNodeEditEventArgs eventArgs = TreeViewNodeEditEventArgs.FromTreeViewEventArgs(e);
			OnBeforeNodeEdit(eventArgs);
			((ITreeViewNodeEvents)GetNode(e.Node)).OnBeforeLabelEdit(eventArgs);
			base.OnBeforeLabelEdit(e);
		}

		protected virtual void OnBeforeNodeCheck(TreeView2CancelEventArgs eventArgs) {
			if (BeforeNodeCheck != null) {
				BeforeNodeCheck(this, eventArgs);
			}
		}

		protected virtual void OnBeforeNodeCollapse(TreeView2CancelEventArgs eventArgs) {
			if (BeforeNodeCollapse != null) {
				BeforeNodeCollapse(this, eventArgs);
			}
		}

		protected virtual void OnBeforeNodeEdit(TreeViewNodeEditEventArgs eventArgs) {
			if (BeforeNodeEdit != null) {
				BeforeNodeEdit(this, eventArgs);
			}
		}

		protected virtual void OnBeforeNodeExpand(TreeView2CancelEventArgs eventArgs) {
			if (BeforeNodeExpand != null) {
				BeforeNodeExpand(this, eventArgs);
			}
		}

		protected virtual void OnBeforeNodeSelect(TreeView2CancelEventArgs eventArgs) {
			if (BeforeNodeSelect != null) {
				BeforeNodeSelect(this, eventArgs);
			}
		}

		protected sealed override void OnBeforeSelect(TreeViewCancelEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			OnBeforeNodeSelect(TreeView2CancelEventArgs.FromTreeViewEventArgs(e));
			((ITreeViewNodeEvents)GetNode(e.Node)).OnBeforeSelect(e);
			base.OnBeforeSelect(e);
		}

		/// <summary>
		/// Unlike the other native handlers this one is not sealed, so subclasses can replace the
		/// drawing sequence. The base TreeView calls it only when DrawMode asks for owner drawing.
		/// </summary>
		protected override void OnDrawNode(DrawTreeNodeEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			TreeViewNodeDrawEventArgs eventArgs = TreeViewNodeDrawEventArgs.FromTreeViewEventArgs(e);
			OnDrawTreeViewNode(eventArgs);
			((ITreeViewNodeEvents)GetNode(e.Node)).OnDrawTreeViewNode(eventArgs);
			base.OnDrawNode(e);
		}

		protected virtual void OnDrawTreeViewNode(TreeViewNodeDrawEventArgs eventArgs) {
			if (DrawTreeViewNode != null) {
				DrawTreeViewNode(this, eventArgs);
			}
		}

		/// <summary>
		/// The selected TreeViewNode sees the key before the base handler raises KeyPress. With
		/// nothing selected, only the base handler runs.
		/// </summary>
		protected sealed override void OnKeyPress(KeyPressEventArgs e) {
			if (SelectedNode != null) {
				((ITreeViewNodeEvents)SelectedNode).OnKeyPress(e);
			}
			base.OnKeyPress(e);
		}

		protected virtual void OnNodeClick(TreeViewNodeMouseEventArgs eventArgs) {
			if (NodeClick != null) {
				NodeClick(this, eventArgs);
			}
		}

		protected void OnNodeDoubleClick(TreeViewNodeMouseEventArgs eventArgs) {
			if (NodeDoubleClick != null) {
				NodeDoubleClick(this, eventArgs);
			}
		}

		protected sealed override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			TreeViewNodeMouseEventArgs eventArgs = TreeViewNodeMouseEventArgs.FromTreeViewEventArgs(e);
			OnNodeClick(eventArgs);
			((ITreeViewNodeEvents)GetNode(e.Node)).OnMouseClick(e);
			base.OnNodeMouseClick(e);
		}

		protected sealed override void OnNodeMouseDoubleClick(TreeNodeMouseClickEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			TreeViewNodeMouseEventArgs eventArgs = TreeViewNodeMouseEventArgs.FromTreeViewEventArgs(e);
			OnNodeDoubleClick(eventArgs);
			((ITreeViewNodeEvents)GetNode(e.Node)).OnMouseDoubleClick(e);
			base.OnNodeMouseDoubleClick(e);
		}

		/// <summary>
		/// Public NodeMouseOver handlers receive TreeView2EventArgs without mouse data, while the
		/// node receives hover-specific arguments built from the same event.
		/// </summary>
		protected sealed override void OnNodeMouseHover(TreeNodeMouseHoverEventArgs e) {
			if (e == null) {
				throw new ArgumentNullException("e");
			}
			OnNodeMouseOver(TreeView2EventArgs.FromTreeViewEventArgs(e));
			((ITreeViewNodeEvents)GetNode(e.Node)).OnMouseOver(TreeViewNodeMouseHoverEventArgs.FromTreeViewEventArgs(e));
			base.OnNodeMouseHover(e);
		}

		protected virtual void OnNodeMouseOver(TreeView2EventArgs eventArgs) {
			if (NodeMouseOver != null) {
				NodeMouseOver(this, eventArgs);
			}
		}

		#endregion

		#region Other Events

		/// <summary>
		/// Shared by each notifying setter. The name passed is one of the constants at the top of
		/// the class.
		/// </summary>
		protected void OnPropertyChanged(string propertyName) {
			if (PropertyChanged != null) {
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		protected virtual void OnSelectedItemChanged(object value) {
			if (SelectedItemChanged != null) {
				SelectedItemChanged(this, new ValueChangedEventArgs(value));
			}
		}

		private void OnSelectedNodeChanged(TreeViewNode value) {
			if (SelectedNodeChanged != null) {
				SelectedNodeChanged(this, new ValueChangedEventArgs<TreeViewNode>(value));
			}
		}

		#endregion

		/// <summary>
		/// Stored on the Nodes collection, not in this class. Reading or writing it creates that
		/// collection on first use.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public IEnumerable ItemsSource {
			get { return this.Nodes.ItemsSource; }
			set { this.Nodes.ItemsSource = value; }
		}

		internal int NodeImageWidth { get { return ImageList == null ? 0 : 18; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(false)]
		public new TreeViewNodeCollection Nodes {
			get {
				EnsureNodes();
				return _Nodes;
			}
		}

		/// <summary>
		/// The native TreeNode collection behind Nodes. It is needed inside the assembly because
		/// Nodes hides base.Nodes.
		/// </summary>
		internal TreeNodeCollection UnderlyingNodes {
			get { return base.Nodes; }
		}

		/// <summary>
		/// Turns off native check boxes, because the CheckBoxes property here shows them as state
		/// images instead.
		/// </summary>
		protected TreeView2()
			: base() {
			base.CheckBoxes = false;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public object SelectedItem {
			get { return _SelectedItem; }
			set {
				if (_SelectedItem != value) {
					_SelectedItem = value;
					OnSelectedItemChanging(value);
					OnPropertyChanged(SELECTED_ITEM);
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public TreeViewNode SelectedNode {
			get { return _SelectedNode; }
			set {
				if (_SelectedNode != value) {
					TreeViewNode oldValue = _SelectedNode;
					_SelectedNode = value;
					OnSelectedNodeChanging(oldValue, _SelectedNode);
					OnPropertyChanged(SELECTED_NODE);
				}
			}
		}

		#region Other Private Fields

		/// <summary>
		/// Re-entry guard for the node notification in OnAfterCheck. It is true only while a node's
		/// OnCheckedChanged runs.
		/// </summary>
		private bool _InOnAfterMouseClick;
		private TreeViewNodeCollection _Nodes;
		private object _SelectedItem;
		private TreeViewNode _SelectedNode;

		#endregion

		#region Other Methods on Properties

		/// <summary>
		/// Builds the wrapper for a data item through the configured provider, or through the
		/// default provider when none is set.
		/// </summary>
		internal TreeViewNode CreateTreeViewNode(object item) { return GetTreeViewNodeProviderSafe().GetItem(item); }

		private void EnsureNodes() {
			if (_Nodes == null) {
				_Nodes = new TreeViewNodeCollection(this);
			}
		}

		/// <summary>
		/// A null value returns null without searching. A non-null value that no node matches
		/// throws instead of returning null.
		/// </summary>
		public TreeViewNode FindNode(object value) {
			TreeViewNode result = null;
			if (value != null && !TryFindNode(value, out result)) {
				throw new InvalidOperationException("Unable to locate tree view node");
			}
			return result;
		}

		private IAssociatedItemProvider<TreeViewNode> GetTreeViewNodeProviderSafe() {
			return TreeViewNodeProvider ?? DefaultTreeViewNodeProvider.Default;
		}

		private void OnCheckBoxesChanged(bool value) {
			base.StateImageList = value ? GetStateImageList() : null;
		}

		/// <summary>
		/// Null clears SelectedNode. A value that NodeValueComparer finds equal to the current
		/// node's Value keeps that node, so re-setting an equal item never moves the selection.
		/// Setting SelectedNode here re-enters the SelectedItem setter through
		/// OnSelectedNodeChanging. SelectedItemChanged is then raised with whatever item ends up
		/// stored.
		/// </summary>
		private void OnSelectedItemChanging(object newValue) {
			if (newValue != null) {
				if (null == SelectedNode || !(NodeValueComparer.Equals(SelectedNode.Value, newValue))) {
					// When no node carries newValue, _SelectedItem is put back to the current node's
					// value and the lookup throws, with no change event raised.
					TreeViewNode node;
					if (!TryFindNode(newValue, out node)) {
						_SelectedItem = (SelectedNode != null) ? SelectedNode.Value : null;
						throw new InvalidOperationException("Unable to locate tree view node");
					}
					SelectedNode = node;
				}
			}
			else {
				SelectedNode = null;
			}
			OnSelectedItemChanged(_SelectedItem);
		}

		/// <summary>
		/// Runs in this order: the old node is unselected, the new node is selected, the native
		/// selection is moved if it differs, SelectedNodeChanged is raised, and SelectedItem is set
		/// to the new node's Value. That last step re-enters OnSelectedItemChanging only when the
		/// Value is a different reference from _SelectedItem. There the comparer matches the node
		/// just chosen, so it does not loop.
		/// </summary>
		private void OnSelectedNodeChanging(TreeViewNode oldValue, TreeViewNode newValue) {
			if (oldValue != null) {
				((ITreeViewNodeEvents)oldValue).OnUnselected();
			}
			TreeNode newNode;
			if (newValue != null) {
				((ITreeViewNodeEvents)newValue).OnSelected();
				newNode = newValue.Node;
			}
			else {
				newNode = null;
			}
			// Skipped when the selections already match, as when reached from OnAfterSelect, so
			// the native control is not asked to select the same node again.
			if (!ReferenceEquals(base.SelectedNode, newNode)) {
				base.SelectedNode = newNode;
			}
			this.OnSelectedNodeChanged(this._SelectedNode);
			SelectedItem = (_SelectedNode != null)
							   ? _SelectedNode.Value : null;
			// Checks that the wrapper selection and the native selection point at the same node
			// once all callbacks have run.
			Debug.Assert(ReferenceEquals(_SelectedNode, GetNode(base.SelectedNode)), "SelectedNode is out of sync");
		}

		/// <summary>
		/// Walks each root in Nodes plus its descendants via GetDescendantsAndSelf and returns the
		/// first node whose Value the comparer matches. The comparer is read once, so the whole
		/// search uses one instance. A null value never matches and yields false with a null
		/// result.
		/// </summary>
		public bool TryFindNode(object value, out TreeViewNode result) {
			result = null;
			var comparer = NodeValueComparer;
			return null != value && Nodes.SelectMany(x => x.GetDescendantsAndSelf()).TryGetFirst(x => comparer.Equals(x.Value, value), out result);
		}

		#endregion

		#region Other Overrides

		/// <summary>
		/// Clears the selection fields directly, so no selection events or node notifications fire
		/// during disposal. The node collection is disposed only if it was ever created.
		/// </summary>
		protected override void Dispose(bool disposing) {
			_SelectedItem = null;
			_SelectedNode = null;
			if (_Nodes != null) {
				_Nodes.Dispose();
				_Nodes = null;
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Other Static Methods

		/// <summary>
		/// Maps the three CheckState values to the renderer's normal states, not the hot or pressed
		/// ones. Any other value throws ArgumentOutOfRangeException.
		/// </summary>
		private static CheckBoxState GetCheckBoxState(CheckState treeViewNodeState) {
			switch (treeViewNodeState) {
				case CheckState.Unchecked:
					return CheckBoxState.UncheckedNormal;
				case CheckState.Checked:
					return CheckBoxState.CheckedNormal;
				case CheckState.Indeterminate:
					return CheckBoxState.MixedNormal;
				default:
					throw new ArgumentOutOfRangeException("treeViewNodeState");
			}
		}

		/// <summary>
		/// Each native node handled by this class must carry its TreeViewNode in Tag. Another Tag
		/// type throws InvalidCastException, and a null Tag makes the callers' interface calls
		/// fail. A null node yields null.
		/// </summary>
		private static TreeViewNode GetNode(TreeNode node) {
			return node == null ? null : (TreeViewNode)node.Tag;
		}

		/// <summary>
		/// Draws one 16 by 16 check box image per CheckState value, with the box placed at offset
		/// 2,2, in the order EnumHelper.GetValues returns the values. If drawing fails, the partly
		/// filled list is disposed before the exception is rethrown, so the caller gets no list to
		/// clean up.
		/// </summary>
		private static ImageList GetStateImageList() {
			var result = new ImageList();
			try {
				foreach (var treeViewNodeState in EnumHelper.GetValues<CheckState>()) {
					var image = new Bitmap(16, 16);
					using (var imageGraphics = Graphics.FromImage(image)) {
						CheckBoxRenderer.DrawCheckBox(imageGraphics, new Point(2, 2), GetCheckBoxState(treeViewNodeState));
						imageGraphics.Save();
					}
					result.Images.Add(image);
				}
			}
			catch {
				result.Dispose();
				throw;
			}
			return result;
		}

		#endregion
	}
}
