/*
 * Paints a tree view by drawing its own background and content and then asking each visible node
 * to draw itself. Nodes are found by starting at the first visible node and following
 * NextVisibleNode until it returns null. Background passes call node.RenderBackground and content
 * passes call node.Render. The preferred size is a fixed 100×100.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Native;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Validation;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal class MetroTreeViewRenderer : MetroRendererBase<IMetroTreeView>
    {
        private static IMetroRenderer _Default = new MetroTreeViewRenderer();

        public static IMetroRenderer Default
        {
            get { return _Default; }
        }

        protected override Size GetPreferredSize(IMetroTreeView owner, Size proposedSize)
        {
            if (owner == null) { throw new ArgumentNullException("owner"); }
            // Always 100×100, whatever size is proposed.
            return new Size(100, 100);
        }

        /// <summary>
        /// This is a lazy iterator. Each foreach re-reads the starting node, so the background pass
        /// and the content pass each walk the list separately. The owner must really be a
        /// MetroTreeView, or the cast throws.
        /// </summary>
        private static IEnumerable<IMetroTreeNode> GetVisisbleNodes(IMetroTreeView owner)
        {
            // Reads the native handle, so the control's window must already exist.
            // Off Windows the tree is no native tree view, so the first visible node is asked of
            // Mono's TreeView instead of the message the user32 stand-in answers empty.
            var node = (IMetroTreeNode)(Environment.OSVersion.Platform == PlatformID.Win32NT
                ? TreeNode.FromHandle((MetroTreeView)owner, Win32.TreeView_GetFirstVisible(owner.Handle))
                : ((MetroTreeView)owner).TopNode);

            // An empty tree gives a null first node, so nothing is yielded.
            while (node != null)
            {
                yield return node;
                node = node.NextVisibleNode;
            }
        }

        protected override void RenderBackground(Graphics graphics, IMetroTreeView owner, Rectangle bounds)
        {
            base.RenderBackground(graphics, owner, bounds);
            // Node backgrounds are drawn after the control's own background, so they cover it.
            foreach (var item in GetVisisbleNodes(owner))
            {
                item.RenderBackground(graphics);
            }
        }

        protected override void RenderBackgroundContainer(Graphics graphics, IMetroTreeView owner, Rectangle bounds)
        {
            base.RenderBackgroundContainer(graphics, owner, bounds);
        }

        protected override void RenderBorder(Graphics graphics, IMetroTreeView owner, Rectangle bounds)
        {
            base.RenderBorder(graphics, owner, bounds);
        }

        protected override void RenderContent(Graphics graphics, IMetroTreeView owner, Rectangle bounds)
        {
            base.RenderContent(graphics, owner, bounds);
            // Each node's content is drawn after the base content.
            foreach (var item in GetVisisbleNodes(owner))
            {
                item.Render(graphics, false);
            }
        }
    }
}
