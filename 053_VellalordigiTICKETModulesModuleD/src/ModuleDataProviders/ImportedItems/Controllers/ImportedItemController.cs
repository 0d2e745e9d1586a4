/*
 * Shows one imported item as a tree node whose image, bold font, read-only status and Remove menu
 * entry follow the item's state. The constructor captures the current synchronization context,
 * holds the item through a WeakValue and attaches a weak property-change handler. Loading and
 * changes to Status, ImageKey or IsActive call UpdateLayout, which sends the recalculation through
 * that captured context. The context menu is built the first time it is read, and its Remove entry
 * deletes the item from the parent node collection's items source after the user confirms.
 * Disposal detaches the handler if the item is still alive.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.ImportedItems.Controllers
{
    /// <summary>
    ///     Defines a <see cref="TreeNodeController" /> that directly wraps a <see cref="IImportedItem" />
    /// </summary>
    internal class ImportedItemController : TreeNodeController, ISynchronizable
    {
        /// <summary>
        ///     The text for the remove context menu item
        /// </summary>
        public const string REMOVE_CONTEXT_MENU_TEXT = "Remove";

        /// <summary>
        /// The item is reached only through this wrapper; Dispose checks IsAlive before touching
        /// it.
        /// </summary>
        private WeakValue<IImportedItem> _WeakImportedItem;

        #region Images

        /// <summary>
        /// Static, so one image is shared by every instance; EnsureRemoveImage fills it on first
        /// use.
        /// </summary>
        private static object _RemoveImage;

        #endregion

        #region Setup

        /// <summary>
        ///     Initializes a new instance of the <see cref="ImportedItemController" /> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ImportedItemController(IImportedItem item) : base(item.Text, item)
        {
            // Captured at construction because UpdateLayout runs all visual changes through this
            // context, whatever thread raised the property change.
            Context = SynchronizationContext.Current;

            _WeakImportedItem = new WeakValue<IImportedItem>(item);
            // Dispose removes this same handler; the first layout pass waits for OnLoaded.
            item.AddWeakPropertyChangedHandler(OnItemPropertyChanged);

            IsSelected = true;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets or sets the context menu strip.
        /// </summary>
        /// <value>The context menu strip.</value>
        public override ContextMenuStrip ContextMenuStrip
        {
            get
            {
                // Every read builds the menu if needed, so RemoveContextMenuItem can rely on the
                // Remove entry existing; EnsureNotDisposed runs first.
                EnsureContextMenuStrip();
                return base.ContextMenuStrip;
            }
            set
            {
                base.ContextMenuStrip = value;
            }
        }

        /// <summary>
        ///     Gets the imported item.
        /// </summary>
        /// <value>The imported item.</value>
        internal IImportedItem ImportedItem
        {
            get
            {
                return _WeakImportedItem.Value;
            }
        }

        /// <summary>
        ///     Gets the remove context menu item.
        /// </summary>
        /// <value>The remove context menu item.</value>
        private ToolStripItem RemoveContextMenuItem
        {
            get
            {
                // The entry is found by its text, so the constant and the text set in
                // EnsureContextMenuStrip must stay equal; SingleOrDefault throws if two entries
                // share it.
                return ContextMenuStrip.Items.OfType<ToolStripItem>().SingleOrDefault(x => x.Text == REMOVE_CONTEXT_MENU_TEXT);
            }
        }

        #endregion

        #region Synchronization

        #region ISynchronizable Members

        public SynchronizationContext Context { get; private set; }

        #endregion

        #endregion

        #region Events

        private void EnsureContextMenuStrip()
        {
            EnsureNotDisposed();
            // Built only once; a menu assigned through the setter is kept as it is.
            if (base.ContextMenuStrip == null)
            {
                var contextMenu = ComponentProvider.Default.CreateComponent<ContextMenuStrip>();

                var delItem = ComponentProvider.Default.CreateComponent<ToolStripMenuItem>();
                delItem.Text = REMOVE_CONTEXT_MENU_TEXT;
                delItem.SetImage(RemoveImage);
                delItem.Click += RemoveItem;
                contextMenu.Items.Add(delItem);

                base.ContextMenuStrip = contextMenu;
            }
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!IsDisposed && !IsDisposing)
            {
                // Only these three properties change what UpdateLayoutUIThread shows, so other
                // notifications are ignored.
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

        #endregion

        #region Context Menu Item Actions

        /// <summary>
        ///     Removes this item from the current tree view.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void RemoveItem(object sender, EventArgs e)
        {
            // Cancel leaves the collection untouched.
            if (MessageHandler.ShowQuestion("Delete the current item?", "Delete Item", MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                // The node is removed by editing the parent's source list, which must implement
                // IList or an InvalidOperationException is thrown.
                var collection = ParentNodeCollection.ItemsSource as System.Collections.IList;
                if (collection == null)
                {
                    throw new InvalidOperationException("Invalid parent collection");
                }
                collection.Remove(ImportedItem);
            }
        }

        #endregion

        #region Methods

        private void UpdateLayout()
        {
            if (!IsDisposed && !IsDisposing)
            {
                // Disposal is checked again inside UpdateLayoutUIThread, because the node may be
                // disposed before the delegate runs.
                Context.InvokeSync(new Action(UpdateLayoutUIThread));
            }
        }

        private void UpdateLayoutUIThread()
        {
            if (!IsDisposed && !IsDisposing)
            {
                // Defaults give a regular font and a visible Remove entry; for example, an active
                // session that was exported gets Bold, the read-only status and no Remove entry.
                bool showRemoveMenuItem = true;
                FontStyle fontStyle = FontStyle.Regular;

                var importedItem = ImportedItem;
                var importedSession = importedItem as IImportedSession;
                if (importedSession != null)
                {
                    if (importedSession.IsActive)
                    {
                        fontStyle |= FontStyle.Bold;
                    }
                    showRemoveMenuItem = false;
                }

                ImageKey = importedItem.ImageKey;
                // Only None and Exported are handled; any other status throws
                // ArgumentOutOfRangeException, so a new status needs its own case here.
                switch (importedItem.Status)
                {
                    case ImportedItemStatus.None:
                        Node?.RemoveStatus(InteractionStatuses.ReadOnly);
                        break;
                    case ImportedItemStatus.Exported:
                        Node?.AddStatus(InteractionStatuses.ReadOnly);
                        showRemoveMenuItem = false;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // The node's own font is compared, or the tree's font when the node has none; a
                // new font is created only when the style differs, keeping the tree's family and
                // size.
                if (fontStyle != (Font ?? TreeView.Font).Style)
                {
                    Font = new Font(TreeView.Font.FontFamily, TreeView.Font.Size, fontStyle);
                }

                RemoveContextMenuItem.Visible = showRemoveMenuItem;
            }
        }

        #endregion

        #region Disposal

        protected override void Dispose(bool disposing)
        {
            // The handler is removed only while the item is still alive.
            if (_WeakImportedItem.IsAlive)
            {
                _WeakImportedItem.Value?.RemoveWeakPropertyChangedHandler(OnItemPropertyChanged);
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Images

        /// <summary>
        ///     Gets the remove image.
        /// </summary>
        /// <value>The remove image.</value>
        private static object RemoveImage
        {
            get
            {
                EnsureRemoveImage();
                return _RemoveImage;
            }
        }

        /// <summary>
        ///     Ensures that the remove image exists
        /// </summary>
        private static void EnsureRemoveImage()
        {
            // Loaded lazily with no lock, so two threads on first use may both assign the same
            // image.
            if (_RemoveImage == null)
            {
                _RemoveImage = Images.Remove;
            }
        }

        #endregion
    }
}
