/*
 * Internal callbacks a tree node implements to react to tree events.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.TreeView2.TreeViewNodes {
    internal interface ITreeViewNodeEvents {
        void OnAfterLabelEdit([NotNull] TreeViewNodeEditEventArgs eventArgs);
        /// <summary>
        /// The Before callbacks receive cancellable arguments, so the implementer can veto
        /// collapsing, expanding or selecting; label editing gets its own argument type both before
        /// and after the edit.
        /// </summary>
        void OnBeforeCollapse([NotNull] CancelEventArgs eventArgs);
        void OnBeforeExpand([NotNull] CancelEventArgs eventArgs);
        void OnBeforeLabelEdit([NotNull] TreeViewNodeEditEventArgs eventArgs);
        void OnBeforeSelect([NotNull] CancelEventArgs eventArgs);
        void OnCheckedChanged(bool value);
        void OnCollapsed();
        void OnDrawTreeViewNode([NotNull] TreeViewNodeDrawEventArgs eventArgs);
        void OnExpanded();
        void OnKeyPress([NotNull] KeyPressEventArgs eventArgs);
        void OnMouseClick([NotNull] MouseEventArgs eventArgs);
        void OnMouseDoubleClick([NotNull] MouseEventArgs eventArgs);
        void OnMouseOver([NotNull] EventArgs eventArgs);
        void OnSelected();
        void OnUnselected();
    }
}
