/*
 * Builds a tree node that shows one imported item and keeps it current. It holds the item weakly
 * and listens through a weak property-changed handler. When Status, ImageKey or IsActive changes,
 * the layout is recomputed on the synchronization context captured when the node was built. A
 * context menu with one Remove entry is created on first access. That entry is hidden for sessions
 * and for exported items. Dispose detaches the handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.TreeView2.TreeViewNodes;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.ImportedItems;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Exporting.Views
{
	internal class ImportedItemTreeViewNode : TreeViewNode, ISynchronizable
	{
		private const string REMOVE_CONTEXT_MENU_TEXT = "Remove";
		/// <summary>
		/// A weak reference, so the node does not keep the item alive.
		/// </summary>
		private WeakValue<IImportedItem> _WeakImportedItem; 
		/// <summary>
		/// Shared by all nodes and loaded once from the shared image list.
		/// </summary>
		private static Image _RemoveImage; 

		public override ContextMenuStrip ContextMenuStrip
		{
			get
			{
				EnsureContextMenuStrip();
				return base.ContextMenuStrip;
			}
			set { base.ContextMenuStrip = value; }
		}
		private IImportedItem ImportedItem { get { return _WeakImportedItem.Value; } }
		/// <summary>
		/// Reading this builds the context menu if needed, then finds the Remove entry by its text.
		/// </summary>
		private ToolStripItem RemoveContextMenuItem { get { return ((ToolStrip)ContextMenuStrip).Items.OfType<ToolStripItem>().SingleOrDefault(x => (x.Text == REMOVE_CONTEXT_MENU_TEXT)); } }

		public ImportedItemTreeViewNode(IImportedItem item) : base(item.Text, item)
		{
			// Captures the context of the constructing thread; UpdateLayout later marshals layout
			// work onto it.
			Context = SynchronizationContext.Current; 
			_WeakImportedItem = new WeakValue<IImportedItem>(item);
			item.AddWeakPropertyChangedHandler(OnItemPropertyChanged);
			IsSelected = true; 
		}

		#region ISynchronizable Implementation

		public SynchronizationContext Context { get; private set; }

		#endregion

		private void EnsureContextMenuStrip()
		{
			EnsureNotDisposed(); 
			if (base.ContextMenuStrip == null)
			{
				var item = new ContextMenuStrip();
				item.Items.Add(REMOVE_CONTEXT_MENU_TEXT, RemoveImage, RemoveItem);
				ContextMenuStrip = item;
			}
		}

		private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!IsDisposed && !IsDisposing)
			{
				switch (e.PropertyName)
				{
					case "Status":
					case "ImageKey":
					case "IsActive":
						UpdateLayout(); 
						break; 
				}
			}
		}

		protected override void OnLoaded()
		{
			UpdateLayout(); 
			base.OnLoaded();
		}

		private void RemoveItem(object sender, EventArgs e)
		{
			// After confirmation, the item is removed from the parent collection's source list; a
			// source that is not an IList throws.
			if (MessageHandler.ShowQuestion("Delete the current item?", "Delete Item", QuestionType.Default) == QuestionResult.Yes)
			{
				var source = ParentNodeCollection.ItemsSource as System.Collections.IList;
				if (source == null)
				{
					throw new InvalidOperationException("Invalid parent collection");
				}
				source.Remove(ImportedItem);
			}
		}

		private void UpdateLayout()
		{
			if (!IsDisposed && !IsDisposing)
			{
				Context.InvokeSync(new Action(UpdateLayoutUIThread));
			}
		}

		private void UpdateLayoutUIThread()
		{
			if (!IsDisposed && !IsDisposing)
			{
				bool allowWrite = true; 
				// Starts with no style; bold and italic are added below.
				FontStyle style = 0; 
				var item = ImportedItem;

				var session = item as IImportedSession;
				if (session != null)
				{
					if (session.IsActive)
					{
						style |= FontStyle.Bold; 
					}
					// Sessions never offer Remove, even when their status is None.
					allowWrite = false; 
				}
				
				ImageKey = item.ImageKey;
				switch (item.Status)
				{
					case ImportedItemStatus.None:
						BackColor = SystemColors.Window; 
						break;
					case ImportedItemStatus.Exported:
						style |= FontStyle.Italic; 
						BackColor = SystemColors.ControlLight; 
						allowWrite = false;
						break;
					default:
						// Any status other than None or Exported throws.
						throw new ArgumentOutOfRangeException();
				}

				// A new Font is created only when the style differs from the current one, falling
				// back to the tree's font.
				if (style != (Font ?? TreeView.Font).Style)
				{
					Font = new Font(TreeView.Font.FontFamily, TreeView.Font.Size, style); 
				}
				RemoveContextMenuItem.Visible = allowWrite; 
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (_WeakImportedItem.IsAlive)
			{
				var item = ImportedItem; 
				if(item != null){
					item.RemoveWeakPropertyChangedHandler(OnItemPropertyChanged);
				}
			}
			
			base.Dispose(disposing);
		}

		private static Image RemoveImage { get { EnsureRemoveImage(); return _RemoveImage; } }

		private static void EnsureRemoveImage()
		{
			if (_RemoveImage == null)
			{
				_RemoveImage = SharedImageList.Default.Images[REMOVE_CONTEXT_MENU_TEXT];
			}
		}
	}
}
