using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Vellalor.digiTICKET.Data.Utils;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data {
    #region SaveContext<T>

    public class SaveContext<T> : EventThenContext<SaveCompletedEventArgs, IEnumerable<T>>
        where T : IDatabaseObject
    {
        #region Construction

        public SaveContext(
            [CanBeNull] WaitHandle waitHandle, [NotNull] Action<IEnumerable<T>> onSuccess,
            [NotNull] Action<Exception> onFailure)
        : base(waitHandle, onSuccess, onFailure) {}

        #endregion

        #region Overrides

        /// <summary>
        /// Each transaction result is cast to T, so a result of another type throws during
        /// enumeration.
        /// </summary>
        protected override IEnumerable<T> GetResult(SaveCompletedEventArgs eventArgs) {
            return eventArgs.Transactions.Select(x => x.Result).Cast<T>();
        }

        /// <summary>
        /// This handler should be considered the opposite of Execute.  Any actions taken within
        /// that function should be reversed in this function.
        /// Only one of onSuccess or onFailure will be executed, so unless you need to unconditionally
        /// affect the context's state, you should place all state-change logic in onSuccess (because
        /// this handler is only executed if an exception has NOT been thrown).
        /// </summary>
        protected override void HandleEvent(
            object sender, SaveCompletedEventArgs e, WaitHandle waitHandle, Action<IEnumerable<T>> onSuccess,
            Action<Exception> onFailure)
        {
            // Unsubscribes first so one context handles a single save completion and is not kept
            // alive by the data access object.
            IDataAccess dao = (IDataAccess) sender;

            dao.SaveCompleted -= OnEvent;

            base.HandleEvent(sender, e, waitHandle, onSuccess, onFailure);
        }

        protected override bool TryGetError(SaveCompletedEventArgs eventArgs, out Exception error) {
            // A top-level error wins; otherwise the first failed transaction in order is reported,
            // and null means the save succeeded.
            error = eventArgs.Error ?? eventArgs
                .Transactions
                .Select(x => x.Error)
                .FirstOrDefault(x => x != null);

            return error != null;
        }

        #endregion
    }

    #endregion
}
