using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Vellalor.digiTICKET.Data.Utils;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data
{
    /// <summary>
    /// Waits for one SelectCompleted of a data access object and hands the selected items, as T,
    /// to onSuccess or the error to onFailure.
    /// </summary>
    public class SelectContext<T> : EventThenContext<SelectCompletedEventArgs, IEnumerable<T>>
    {
        public SelectContext(
            [CanBeNull] WaitHandle waitHandle, [NotNull] Action<IEnumerable<T>> onSuccess,
            [NotNull] Action<Exception> onFailure)
            : base(waitHandle, onSuccess, onFailure)
        {
        }

        protected override IEnumerable<T> GetResult(SelectCompletedEventArgs eventArgs)
        {
            return (eventArgs.Result ?? Enumerable.Empty<IDatabaseObject>()).Cast<T>().ToArray();
        }

        /// <summary>
        /// One context serves one select, so it unsubscribes before handling.
        /// </summary>
        protected override void HandleEvent(object sender, SelectCompletedEventArgs e, WaitHandle waitHandle, Action<IEnumerable<T>> onSuccess, Action<Exception> onFailure)
        {
            var dao = sender as IDataAccess;
            if (dao != null) dao.SelectCompleted -= OnEvent;

            base.HandleEvent(sender, e, waitHandle, onSuccess, onFailure);
        }

        protected override bool TryGetError(SelectCompletedEventArgs eventArgs, out Exception error)
        {
            error = eventArgs.Error;
            return error != null;
        }
    }
}
