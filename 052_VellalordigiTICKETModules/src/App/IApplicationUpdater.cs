/*
 * Declares the operations that bring an application install up to date: configuration, the device
 * record, local files fetched from URIs, lookups, templates, scofflaw data and system time. The
 * Ensure methods take non-null arguments and return nothing except the IDevice from EnsureDevice.
 * Each Try method returns a bool, passes any failure out as an Exception, and accepts null where
 * annotated.
 */
namespace Vellalor.digiTICKET.Modules.App {
    using Data;
    using Data.DataFramework;
    using System;
    using System.Collections.Generic;
    using Utilities.Annotations;
    using IO = System.IO;

    public interface IApplicationUpdater {
        void EnsureConfiguration([NotNull] IApplicationCredentials credentials);

        IDevice EnsureDevice([NotNull] IApplicationCredentials credentials);

        /// <summary>
        /// Each entry pairs a local file with the Uri it corresponds to.
        /// </summary>
        void EnsureFiles([NotNull] IEnumerable<KeyValuePair<IO.FileInfo, Uri>> files);

        void EnsureLookups([NotNull] IApplicationCredentials credentials, IEnumerable<Type> requiredLookupTypes);

        void EnsureSystemTime([NotNull] IApplicationCredentials credentials);

        void EnsureTemplates([NotNull] IApplicationCredentials credentials, [NotNull] IEnumerable<IDataFramework> templates);

        void EnsureScofflaws([NotNull] IApplicationUserCredentials credentials, IEnumerable<Type> scofflawTypes);

        /// <summary>
        /// Unlike the other Try methods it takes no input, and any failure comes back only through
        /// error.
        /// </summary>
        bool TryRunAutoUpdater(out Exception error);

        bool TryUpdateConfiguration([CanBeNull] IApplicationCredentials credentials, out Exception error);

        bool TryUpdateFiles([CanBeNull] IEnumerable<KeyValuePair<IO.FileInfo, Uri>> files, out Exception error);

        bool TryUpdateLookups([CanBeNull] IApplicationCredentials credentials, out Exception error);

        bool TryUpdateTemplates([CanBeNull] IApplicationCredentials credentials, [CanBeNull] IEnumerable<IDataFramework> templates, out Exception error);

        bool TryUpdateScofflaws([CanBeNull] IApplicationCredentials credentials, IEnumerable<Type> scofflawTypes, out Exception error);

        void VerifySystemTime();
    }
}
