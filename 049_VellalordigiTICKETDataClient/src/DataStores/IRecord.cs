/*
 * Describes one stored row: whether it exists, its indexed values, its primary key and stored
 * object, and a way to delete it.
 */
namespace Vellalor.digiTICKET.Data.Client.DataStores
{
    using System;
    using System.Collections.Generic;
    using Utilities;
    using Utilities.Exceptions;

    internal interface IRecord
        : INamed,
          IDisposable
    {
        bool Exists { get; }
        IReadOnlyDictionary<string, object> IndexedValues { get; }
        object PrimaryKeyValue { get; }
        IDatabaseObject Value { get; set; }

        void Delete();
    }
}
