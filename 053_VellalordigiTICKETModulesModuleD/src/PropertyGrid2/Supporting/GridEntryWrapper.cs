using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2.Supporting
{
    /// <summary>
    /// A row of the property grid's inner view: the framework's own grid entry, reached by name
    /// through reflection like the other wrappers here.
    /// </summary>
    internal abstract class GridEntryWrapper : GridItem, System.IServiceProvider
    {
        private static MethodInfo _GetPropertyTextValueMethodInfo;

        public abstract object GetService(System.Type serviceType);

        /// <summary>
        /// The text the grid shows for the row's value (the entry's parameterless GetPropertyTextValue).
        /// </summary>
        public static string GetPropertyTextValue(GridItem gridItem)
        {
            if (_GetPropertyTextValueMethodInfo == null)
                _GetPropertyTextValueMethodInfo = gridItem.GetType().GetMethod("GetPropertyTextValue", System.Type.EmptyTypes);
            return (string)_GetPropertyTextValueMethodInfo.Invoke(gridItem, null);
        }
    }

    internal class GridEntryWrapperCollection : List<GridEntryWrapper>
    {
    }
}
