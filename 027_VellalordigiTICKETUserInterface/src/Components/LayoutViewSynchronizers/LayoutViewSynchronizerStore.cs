/*
 * Holds layout view synchronizers keyed by view type, with a shared Default instance for callers
 * that do not need a store of their own.
 */
using System;
using Vellalor.digiTICKET.UserInterface.Components.Stores;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;

namespace Vellalor.digiTICKET.UserInterface.Components.LayoutViewSynchronizers
{
    public class LayoutViewSynchronizerStore : ExtensibleStore<Type, ILayoutViewSynchronizer<ILayoutView>>
    {
        #region Constructors (1) 

        public LayoutViewSynchronizerStore()
        {
        }

        #endregion Constructors (1) 

        #region Properties (1) 

        public static readonly LayoutViewSynchronizerStore Default = new LayoutViewSynchronizerStore();

        #endregion Properties (1) 
    }
}
