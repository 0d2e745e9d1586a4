/*
 * Declares the callbacks a tree node controller receives for label editing, expanding and
 * collapsing, checking, selection, drawing, and key and mouse input. The Before methods take
 * CancelEventArgs, so the node can ask for the change to be cancelled through the Cancel property.
 */
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.ImportedItems;
using Vellalor.digiTICKET.Utilities.Annotations;
using System.ComponentModel;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes
{
  internal interface IRelayTreeNodeEvents
  {
    void OnAfterLabelEdit([NotNull] TreeNodeControllerEditEventArgs eventArgs);

    void OnBeforeCollapse([NotNull] CancelEventArgs eventArgs);

    void OnBeforeCheck([NotNull] CancelEventArgs eventArgs);

    void OnBeforeExpand([NotNull] CancelEventArgs eventArgs);

    void OnBeforeLabelEdit([NotNull] TreeNodeControllerEditEventArgs eventArgs);

    void OnBeforeSelect([NotNull] CancelEventArgs eventArgs);

    /// <summary>
    /// Receives the new checked state after the change, unlike OnBeforeCheck, which comes before
    /// it.
    /// </summary>
    void OnCheckedChanged(bool value);

    void OnCollapsed();

    void OnDrawNode([NotNull] TreeNodeControllerDrawEventArgs eventArgs);

    void OnExpanded();

    void OnKeyPress([NotNull] KeyPressEventArgs eventArgs);
    
    void OnMouseClick([NotNull] MouseEventArgs eventArgs);

    void OnMouseDoubleClick([NotNull] MouseEventArgs eventArgs);

    void OnMouseOver([NotNull] System.EventArgs eventArgs);

    void OnSelected();

    void OnUnselected();
  }
}
