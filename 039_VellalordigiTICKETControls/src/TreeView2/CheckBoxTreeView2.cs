/*
 * A TreeView2 with check boxes switched on. The node properties flatten every root together with
 * its descendants and filter by the node's nullable IsChecked. True counts as checked, and null
 * counts as mixed. The item properties project each of those nodes to its Value. All four are lazy
 * queries, so they are evaluated again on each enumeration.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Controls.TreeView2.TreeViewNodes;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using System.ComponentModel;

namespace Vellalor.digiTICKET.Controls.TreeView2 {
    public class CheckBoxTreeView2 : TreeView2 {
        public CheckBoxTreeView2() {
            CheckBoxes = true;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IEnumerable CheckedItems {
            get { return this.CheckedNodes.Select(x => x.Value); }
        }
        /// <summary>
        /// Provides a set of nodes that are checked
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IEnumerable<TreeViewNode> CheckedNodes { get { return this.Nodes.SelectMany(x => x.GetDescendantsAndSelf()).Where(x => x.IsChecked.HasValue && x.IsChecked.Value); } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IEnumerable MixedItems {
            get { return this.MixedNodes.Select(x => x.Value); }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IEnumerable<TreeViewNode> MixedNodes { get { return this.Nodes.SelectMany(x => x.GetDescendantsAndSelf()).Where(x => !x.IsChecked.HasValue); } }
    }
}
