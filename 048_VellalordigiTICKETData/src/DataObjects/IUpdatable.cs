/*
 * Lets an object update itself through a Begin/End asynchronous pair whose End returns success and
 * gives any error through an out parameter. IsAuthorizedToUpdate requires non-null credentials,
 * while BeginTryUpdate accepts null.
 */
namespace Vellalor.digiTICKET.Data.DataObjects {
    using System;
    using Vellalor.digiTICKET.Utilities.Annotations;

    /// <summary>Provides a framework for objects that can update themselves</summary>
    public interface IUpdatable {
        IAsyncResult BeginTryUpdate([CanBeNull] IApplicationCredentials credentials, [CanBeNull] AsyncCallback callback, [CanBeNull] object state);
        bool EndTryUpdate(IAsyncResult ar, out Exception error);
        bool IsAuthorizedToUpdate([NotNull] IApplicationCredentials credentials);
    }

}
