/*
 * Keeps each TreeNode that shows an imported item in step with that item. DecorateItem finds, or
 * creates and stores, a synchronizer for the exact item and node pair and runs it once. From then
 * on the synchronizer runs again whenever the item reports a change to Status, ImageKey or
 * IsActive. Synchronizers hold the item and node only through weak references, and lookups drop
 * any synchronizer whose item or node has been collected.
 */
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.ImportedItems;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Decorators;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;


namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Exporting.Views
{
    internal class ImportedItemTreeViewItemDecorator : ItemDecoratorBase<IImportedItem, TreeNode>
    {
        /// <summary>
        /// One entry per decorated item and node pair. Dead entries are removed only during
        /// lookups, not when their targets are collected.
        /// </summary>
        private IList<ImportItemTreeNodeSynchronizer> _Synchronizers;

        #region Constructors

        public ImportedItemTreeViewItemDecorator()
        {
            _Synchronizers = new List<ImportItemTreeNodeSynchronizer>();
        }

        #endregion Constructors

        #region Methods

        public override void DecorateItem(IImportedItem item, TreeNode node)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            if (node == null)
                throw new ArgumentNullException("node");

            // Decorating the same pair again reuses its synchronizer, so no second change
            // subscription is added and the node is only refreshed.
            var synchronizer = GetOrCreateSynchronizer(item, node);
            synchronizer.Synchronize();
        }

        private ImportItemTreeNodeSynchronizer GetOrCreateSynchronizer(IImportedItem item, TreeNode node)
        {
            ImportItemTreeNodeSynchronizer result;
            if (!TryGetSynchronizer(item, node, out result)){
                result = new ImportItemTreeNodeSynchronizer(item, node);
                _Synchronizers.Add(result);
            }
            return result;
        }

        /// <summary>
        /// Matches by reference on both item and node, and prunes dead entries along the way. The
        /// scan stops at the first match, so entries after it wait for a later call.
        /// </summary>
        private bool TryGetSynchronizer(IImportedItem item, TreeNode node, out ImportItemTreeNodeSynchronizer result)
        {
            result = null;
            for (var i = 0; i < _Synchronizers.Count; i++){
                var current = _Synchronizers[i];
                IImportedItem importedItem;
                TreeNode otherNode;
                if (!current.TryGetImportedItem(out importedItem) || !current.TryGetTreeNode(out otherNode)){
                    _Synchronizers.RemoveAt(i);
                    // Steps back because RemoveAt shifts the next entry into slot i. With [dead,
                    // live], i goes from 0 to -1, and the loop then checks live at index 0.
                    i--;
                }else if (item == importedItem && node == otherNode){
                    result = current;
                    break;
                }
            }
            return result != null;
        }

        #endregion Methods

        #region Classes

        private class ImportItemTreeNodeSynchronizer
        {
            #region Static Fields

            private const InteractionStatuses ACTIVE_STATUS = InteractionStatuses.Custom01;

            private const InteractionStatuses EXPORTED_STATUS = InteractionStatuses.Custom02;

            #endregion Static Fields

            #region Fields

            /// <summary>
            /// Weak, so the synchronizer does not keep a discarded item or node alive; the
            /// decorator's list is what keeps the synchronizer itself alive.
            /// </summary>
            private WeakReference _WeakImportedItem;

            private WeakReference _WeakTreeNode;

            #endregion Fields

            #region Properties

            /// <summary>
            /// Throws ObjectDisposedException once the item is collected. Synchronize reads both
            /// properties, so running it after either target is gone throws.
            /// </summary>
            private IImportedItem ImportedItem
            {
                get{
                    IImportedItem result;
                    if (!TryGetImportedItem(out result))
                        throw new ObjectDisposedException(typeof (IImportedItem).Name);
                    return result;
                }
            }

            private TreeNode TreeNode
            {
                get{
                    TreeNode result;
                    if (!TryGetTreeNode(out result))
                        throw new ObjectDisposedException(typeof (TreeNode).Name);
                    return result;
                }
            }

            #endregion Properties

            #region Constructors

            public ImportItemTreeNodeSynchronizer([NotNull] IImportedItem value, [NotNull] TreeNode node)
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                if (node == null)
                    throw new ArgumentNullException("node");

                _WeakImportedItem = new WeakReference(value);
                _WeakTreeNode = new WeakReference(node);
                // This subscription is what lets later property changes refresh the node without
                // another DecorateItem call.
                value.AddWeakPropertyChangedHandler(OnItemPropertyChanged);
            }

            #endregion Constructors

            #region Methods

            /// <summary>
            /// Only these three names trigger a refresh; a change to Text alone does not.
            /// </summary>
            private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName){
                    case "Status":
                    case "ImageKey":
                    case "IsActive":
                        Synchronize();
                        break;
                }
            }

            public void Synchronize()
            {
                var node = TreeNode;
                var treeView = node.TreeView;
                // For a node in a tree view owned by another thread, Invoke blocks until
                // Synchronize has run again on the UI thread. A node not yet in a tree is updated
                // on the calling thread.
                if (treeView != null && treeView.InvokeRequired)
                    treeView.Invoke(new Action(Synchronize));
                else
                    SynchronizeUIThread(ImportedItem, node);
            }

            private void SynchronizeUIThread(IImportedItem importedItem, TreeNode node)
            {
                // Cleared for sessions and for exported items, so Remove is shown only for
                // non-session items whose status is None. Example: an inactive session with status
                // None has both statuses removed and Remove hidden.
                var allowRemove = true;

                node.Text = importedItem.Text;

                var importedSession = importedItem as IImportedSession;
                if (importedSession != null){
                    if (importedSession.IsActive)
                        node.AddStatus(ACTIVE_STATUS);
                    else
                        node.RemoveStatus(ACTIVE_STATUS);
                    allowRemove = false;
                }

                node.ImageKey = importedItem.ImageKey;

                switch (importedItem.Status){
                    case ImportedItemStatus.None:
                        node.RemoveStatus(EXPORTED_STATUS);
                        break;

                    case ImportedItemStatus.Exported:
                        node.AddStatus(EXPORTED_STATUS);
                        allowRemove = false;
                        break;

                    // Any other status throws, after the text, image key and active status have
                    // already been applied.
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                var contextMenu = node.ContextMenuStrip;
                if (contextMenu != null){
                    // First throws InvalidOperationException if no menu item's text is exactly
                    // Remove.
                    var removeItem = contextMenu.Items.Cast<ToolStripItem>().First(x => x.Text == "Remove");
                    removeItem.Visible = allowRemove;
                }
            }

            public bool TryGetImportedItem(out IImportedItem result)
            {
                result = _WeakImportedItem.Target as IImportedItem;
                return result != null;
            }

            public bool TryGetTreeNode(out TreeNode result)
            {
                result = _WeakTreeNode.Target as TreeNode;
                return result != null;
            }

            #endregion Methods
        }

        #endregion Classes
    }
}
