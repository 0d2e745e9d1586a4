/*
 * One stored record: a disposable, named item exposing its object, primary key, indexed values, an
 * existence flag and deletion.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Data.Client.DataStores {
    internal interface IRecord : INamed, IDisposable {
        bool Exists { get; }
        IReadOnlyDictionary<string, object> IndexedValues { get; }
        object PrimaryKeyValue { get; }
        IDatabaseObject Value { get; set; }

        void Delete();
    }
}
