/*
 * Abstract event data whose subclasses supply the affected TreeViewNode.
 */
using System;

namespace Vellalor.digiTICKET.Controls.TreeView2.TreeViewNodes
{
    public abstract class TreeViewNodeEventArgsBase : EventArgs
    {
        public abstract TreeViewNode Node { get; }
    }
}
