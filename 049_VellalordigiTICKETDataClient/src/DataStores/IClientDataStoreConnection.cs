/*
 * Defines a connection to an encrypted local data store. It can be opened and closed, reports its
 * state and timeout, and supplies the cipher transforms used to read and write stored records. It
 * offers delete, existence, save and select operations that take either an object type or a set of
 * template objects. Each also accepts optional known types for serialization.
 */
namespace Vellalor.digiTICKET.Data.Client.DataStores
{
    using System;
    using System.Collections.Generic;
    using System.Security.Cryptography;
    using Utilities.Annotations;

    internal interface IClientDataStoreConnection
        : IDisposable
    {
        event EventHandler Closed;

        TimeSpan ConnectionTimeout { get; }
        ConnectionStates State { get; }

        void Open();
        void Close();

        /// <summary>
        /// Record creates a new decryptor for each file it reads and disposes it afterwards; it
        /// uses the encryptor the same way for each write.
        /// </summary>
        ICryptoTransform CreateDecryptor();
        ICryptoTransform CreateEncryptor();

        int Delete([NotNull] Type objectType, [CanBeNull] Type[] knownTypes);
        int Delete([NotNull] IEnumerable<IDatabaseObject> templates, [CanBeNull] Type[] knownTypes);

        bool Exists([NotNull] Type objectType, [CanBeNull] Type[] knownTypes);
        bool Exists([NotNull] IEnumerable<IDatabaseObject> templates, [CanBeNull] Type[] knownTypes);

        void Save([NotNull] IEnumerable<IDatabaseObject> items);

        IEnumerable<IDatabaseObject> Select([NotNull] Type objectType, [CanBeNull] Type[] knownTypes);
        IEnumerable<IDatabaseObject> Select([NotNull] IEnumerable<IDatabaseObject> templates, [CanBeNull] Type[] knownTypes);
        
        IEnumerable<object[]> Select([NotNull] Type objectType, [NotNull] IEnumerable<QueryColumn> columns, [CanBeNull] Type[] knownTypes);
        IEnumerable<object[]> Select([NotNull] IEnumerable<IDatabaseObject> templates, [NotNull] IEnumerable<QueryColumn> columns, [CanBeNull] Type[] knownTypes);
    }
}
