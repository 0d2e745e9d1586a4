/*
 * Defines a disposable data store connection that opens and closes, reports its state and timeout,
 * and raises Closed. It also supplies encryptor and decryptor transforms. Select, Exists and
 * Delete work either on a whole object type or on template objects, and column selects yield one
 * object array per row. Delete and Save return an int, and knownTypes may be null.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.Client.DataStores {
    internal interface IClientDataStoreConnection : IDisposable {
        event EventHandler Closed;

        TimeSpan ConnectionTimeout { get; }
        ConnectionStates State { get; }
        ICryptoTransform CreateDecryptor();
        ICryptoTransform CreateEncryptor();
        int Delete([NotNull] System.Type objectType, [CanBeNull] Type[] knownTypes);
        int Delete([NotNull] IEnumerable<IDatabaseObject> templates, [CanBeNull] Type[] knownTypes);
        bool Exists([NotNull] System.Type objectType, [CanBeNull] Type[] knownTypes);
        bool Exists([NotNull] IEnumerable<IDatabaseObject> templates, [CanBeNull] Type[] knownTypes);
        void Open();
        void Close();
        int Save([NotNull] IEnumerable<IDatabaseObject> items);
        IEnumerable<IDatabaseObject> Select([NotNull] System.Type objectType, [CanBeNull] Type[] knownTypes);
        IEnumerable<IDatabaseObject> Select([NotNull] IEnumerable<IDatabaseObject> templates, [CanBeNull] Type[] knownTypes);
        IEnumerable<object[]> Select([NotNull] System.Type objectType, [NotNull] IEnumerable<QueryColumn> columns, [CanBeNull] Type[] knownTypes);
        IEnumerable<object[]> Select([NotNull] IEnumerable<IDatabaseObject> templates, [NotNull] IEnumerable<QueryColumn> columns, [CanBeNull] Type[] knownTypes);
    }
}
