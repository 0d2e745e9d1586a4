/*
 * Fetches change sets through a Begin/End asynchronous pair. End takes the IAsyncResult from
 * Begin, returns success, and reports the change sets and any error through out parameters.
 */
namespace Vellalor.digiTICKET.Data.DataObjects {
    using System;
    using System.Collections.Generic;
    using Vellalor.digiTICKET.Utilities.Annotations;

    public interface IChangeSetCollectionProvider {
        IAsyncResult BeginTryGetChangeSets([CanBeNull] IApplicationCredentials credentials, [CanBeNull] AsyncCallback callback, [CanBeNull] object state);
        bool EndTryGetChangeSets(IAsyncResult ar, out IReadOnlyCollection<IChangeSet> changeSets, out Exception error);
    }

}
