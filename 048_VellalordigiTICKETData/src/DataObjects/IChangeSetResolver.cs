namespace Vellalor.digiTICKET.Data.DataObjects {
    using System;
    using Vellalor.digiTICKET.Utilities.Annotations;

    /// <summary>Provides a framework for resolving a IChangeSet from one database into another</summary>
    /// <remarks>classes implementing this definition must have a method that can be used for resolving a IChangeSet from one database into another</remarks>
    public interface IChangeSetResolver {
        /// <summary>
        /// Null means no check has run yet.
        /// </summary>
        DateTime? LastCheckDate { get; }
        Type ObjectType { get; }
        /// <summary>
        /// Unlike the other Begin calls, this one needs credentials.
        /// </summary>
        IAsyncResult BeginGetTargetExists([NotNull] IApplicationCredentials credentials, [CanBeNull] AsyncCallback callback, [CanBeNull] object state);
        /// <summary>
        /// Pair each Begin with its matching End on the same IAsyncResult.
        /// </summary>
        IAsyncResult BeginTryResolveChangeSet([CanBeNull] IApplicationCredentials credentials, [CanBeNull] IChangeSet changeSet, [CanBeNull] AsyncCallback callback, [CanBeNull] object state);
        bool EndGetTargetExists(IAsyncResult ar, out Exception error);
        /// <summary>
        /// The returned bool gives the outcome; failures come back through error.
        /// </summary>
        bool EndTryResolveChangeSet(IAsyncResult ar, out Exception error);
    }

}
