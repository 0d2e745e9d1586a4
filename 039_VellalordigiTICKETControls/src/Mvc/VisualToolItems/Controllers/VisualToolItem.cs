/*
 * Gives tool bar, menu and status strip items a shared base built on the tree node type. Each
 * property setter stores a value only when it differs from the current one, then raises the
 * matching change event. The child-list overrides let the base change the list first, then report
 * each add, insert, remove, replace and successful clear on CollectionChanged, with the index
 * used. SetParent ties items together: a child listens to its current parent's CollectionChanged,
 * so OnParentCollectionChanged sees changes to its siblings. Subclasses hook in through
 * OnVisibleChanged and OnParentCollectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using Vellalor.digiTICKET.Utilities.Collections.Trees;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers
{
	/// <summary>
	/// Base of the items shown on tool bars, menus and status strips: a tree node whose properties
	/// raise a change event, and which follows the changes of its parent's child list.
	/// </summary>
	public abstract class VisualToolItem : TreeNodeBase<IVisualToolItem>, IVisualToolItem, INotifyCollectionChanged
	{
		private ContentAlignment _Alignment;
		private bool _Enabled = true;
		private object _Image;
		private InteractionStatuses _Statuses;
		/// <summary>
		/// Text and ToolTipText start empty, and their setters turn null into empty, so neither is
		/// ever null.
		/// </summary>
		private string _Text = string.Empty;
		private string _ToolTipText = string.Empty;
		private bool _Visible = true;
		private int _Width;
		/// <summary>
		/// Stays null until Extensions is first read.
		/// </summary>
		private System.ServiceModel.IExtensionCollection<IVisualToolItem> _Extensions;

		/// <summary>
		/// Adapters and behaviours attached to the item.
		/// </summary>
		public System.ServiceModel.IExtensionCollection<IVisualToolItem> Extensions
		{
			// The collection is built on first access with this item as its owner. Items that are
			// never asked for extensions carry no collection.
			get { return _Extensions ?? (_Extensions = new System.ServiceModel.ExtensionCollection<IVisualToolItem>(this)); }
		}


		/// <summary>
		/// Each property event is raised with EventArgs.Empty and this item as sender, and only
		/// after the new value is stored. A handler that reads the property therefore sees the new
		/// value.
		/// </summary>
		public event EventHandler AlignmentChanged;
		public event EventHandler EnabledChanged;
		public event EventHandler ImageChanged;
		public event EventHandler StatusesChanged;
		public event EventHandler TextChanged;
		public event EventHandler ToolTipTextChanged;
		public event EventHandler VisibleChanged;
		public event EventHandler WidthChanged;
		public event NotifyCollectionChangedEventHandler CollectionChanged;

		public ContentAlignment Alignment
		{
			get { return _Alignment; }
			set { if (_Alignment != value) { _Alignment = value; Raise(AlignmentChanged); } }
		}

		public bool Enabled
		{
			get { return _Enabled; }
			set { if (_Enabled != value) { _Enabled = value; Raise(EnabledChanged); } }
		}

		public object Image
		{
			get { return _Image; }
			// Image is typed object, so != would compare references. Equals lets an equal value,
			// such as an equal boxed value, count as no change.
			set { if (!Equals(_Image, value)) { _Image = value; Raise(ImageChanged); } }
		}

		public InteractionStatuses Statuses
		{
			get { return _Statuses; }
			set { if (_Statuses != value) { _Statuses = value; Raise(StatusesChanged); } }
		}

		public string Text
		{
			get { return _Text; }
			// Null is stored as empty. Example: setting null on an item whose text is already
			// empty raises no TextChanged.
			set { value = value ?? string.Empty; if (_Text != value) { _Text = value; Raise(TextChanged); } }
		}

		public string ToolTipText
		{
			get { return _ToolTipText; }
			set { value = value ?? string.Empty; if (_ToolTipText != value) { _ToolTipText = value; Raise(ToolTipTextChanged); } }
		}

		public virtual bool Visible
		{
			get { return _Visible; }
			// Visible goes through the virtual OnVisibleChanged instead of Raise. An override that
			// skips the base call raises no VisibleChanged.
			set { if (_Visible != value) { _Visible = value; OnVisibleChanged(); } }
		}

		public int Width
		{
			get { return _Width; }
			set { if (_Width != value) { _Width = value; Raise(WidthChanged); } }
		}

		protected virtual void OnVisibleChanged()
		{
			Raise(VisibleChanged);
		}

		/// <summary>
		/// Called when the child list of this item's parent changes.
		/// </summary>
		protected virtual void OnParentCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
		}

		protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			// The delegate is copied to a local so that an unsubscribe between the check and the
			// call cannot leave a null to invoke.
			var handler = CollectionChanged;
			if (handler != null)
				handler(this, e);
		}

		protected override void SetParent(IVisualToolItem parent)
		{
			// The old parent must be read before base.SetParent replaces it; read afterwards it
			// would be the new parent.
			var oldParent = Parent as INotifyCollectionChanged;
			base.SetParent(parent);
			var newParent = Parent as INotifyCollectionChanged;
			// Setting the same parent again changes nothing here, so the handler is never attached
			// twice to one parent.
			if (!ReferenceEquals(oldParent, newParent))
			{
				// A parent that does not implement INotifyCollectionChanged shows as null and is
				// skipped on both sides.
				if (oldParent != null)
					oldParent.CollectionChanged -= OnParentCollectionChanged;
				if (newParent != null)
					newParent.CollectionChanged += OnParentCollectionChanged;
			}
		}

		protected override int AddItem(IVisualToolItem item)
		{
			// The Add event carries the index the base returned, so listeners learn where the item
			// landed.
			int index = base.AddItem(item);
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
			return index;
		}

		protected override void InsertItem(int index, IVisualToolItem item)
		{
			// The event is raised only after the base has inserted the item, so handlers see the
			// updated list.
			base.InsertItem(index, item);
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
		}

		protected override IVisualToolItem RemoveItemAt(int index)
		{
			var removed = base.RemoveItemAt(index);
			// The removed item comes from the base's return value, so listeners get the actual
			// object that left the index.
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removed, index));
			return removed;
		}

		protected override IVisualToolItem SetItem(int index, IVisualToolItem item)
		{
			var oldValue = base.SetItem(index, item);
			// Replace is reported with the new item, then the old item, then the index, as that
			// constructor overload expects.
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, oldValue, index));
			return oldValue;
		}

		protected override bool TryClearItems(out IEnumerable<IVisualToolItem> result)
		{
			// Reset is raised only when the base reports that it cleared. When the base returns
			// false, no event is raised.
			bool cleared = base.TryClearItems(out result);
			if (cleared)
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			return cleared;
		}

		/// <summary>
		/// The caller passes the event's current delegate value, so the null check and the call use
		/// the same snapshot.
		/// </summary>
		private void Raise(EventHandler handler)
		{
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}
}
