/*
 * Abstract event-args base for tree node controller events, exposing the affected controller
 * through Node.
 */
using System;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes
{
    public abstract class TreeNodeControllerEventArgsBase : EventArgs
    {
        #region Constructors (1) 

        protected TreeNodeControllerEventArgsBase()
        {
        }

        #endregion Constructors 

        public abstract TreeNodeController Node { get; }
    }
}
