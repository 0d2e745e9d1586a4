/*
 * Lets a summary start and finish reading its full data object by forwarding both calls to the
 * summary's own ModuleManager.
 */
using System;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.SummaryItems
{
    /// <summary>
    /// Reads the whole data object behind a summary from the summary's module manager.
    /// </summary>
    public static class SummaryItemExtends
    {
        public static IAsyncResult BeginRead([NotNull] this ISummaryItem value, AsyncCallback callback, object state)
        {
            if (value == null) throw new ArgumentNullException("value");
            // The summary itself is passed as the item to read, so the manager finds the data
            // object through it.
            return value.ModuleManager.BeginRead(value, callback, state);
        }

        public static IModuleDataObject EndRead([NotNull] this ISummaryItem value, IAsyncResult ar, out Exception error)
        {
            if (value == null) throw new ArgumentNullException("value");
            // The same summary's manager must end the read it began.
            return value.ModuleManager.EndRead(ar, out error);
        }
    }
}
