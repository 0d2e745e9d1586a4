/*
 * Fetches records newer than the given templates from the server one page at a time and stores
 * each page in the local store. Every public overload funnels into UpdateInternal, with the
 * generic ones casting their items first. SelectPagedInternal hands the templates to
 * Server.Paged.SelectNewer. Each non-empty page is saved locally and counted, and then its items
 * are disposed. The return value is the number of items saved, which is 0 when the network is not
 * connected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.Client
{
    public static class UpdateFromServer
    {
        public static int Update(int? userId, IDataFramework template, int pageSize) { return UpdateInternal(userId, new[] { template }, pageSize); }

        public static int Update(int? userId, IEnumerable<IDataFramework> templates, int pageSize) { return UpdateInternal(userId, templates, pageSize); }

        public static int Update<T>(int? userId, T template, int pageSize) where T : IDatabaseObject, IDataFramework { return UpdateInternalTyped(userId, new[] { template }, pageSize); }

        public static int Update<T>(int? userId, IEnumerable<T> templates, int pageSize) where T : IDatabaseObject, IDataFramework { return UpdateInternalTyped(userId, templates, pageSize); }

        private static int UpdateInternal(int? userId, IEnumerable<IDataFramework> templates, int pageSize)
        {
            int count = 0;

            // When offline, nothing is requested and the method returns 0.
            if(Utilities.Network.IsConnected)
            {
                foreach(IEnumerable<IDataFramework> collection in SelectPagedInternal(userId, templates, pageSize))
                {
                    // Pages that come back empty are skipped, so they are neither saved nor
                    // counted.
                    int collectionCount = collection.Count();

                    if(collectionCount > 0)
                    {
                        DataAccessLocal.Save(userId, collection);
                        // The running total sums the page sizes: pages of 50, 50 and 12 give 112.
                        count += collectionCount;

                        foreach(IDataFramework t in collection)
                        {
                            // Items are disposed right after the local save, so nothing should
                            // hold on to them once their page has been processed.
                            t.TryDispose();
                        }
                    }
                }
            }

            return count;
        }

        private static int UpdateInternalTyped<T>(int? userId, IEnumerable<T> templates, int pageSize) { return UpdateInternal(userId, templates.Cast<IDataFramework>(), pageSize); }

        private static IEnumerable<IEnumerable<IDataFramework>> SelectPagedInternal(int? userId, IEnumerable<IDataFramework> templates, int pageSize) { return Server.Paged.SelectNewer(userId, templates, pageSize); }
    }
}
