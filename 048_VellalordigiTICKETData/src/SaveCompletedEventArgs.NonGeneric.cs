/*
 * Carries what a save or sync sent back, built from a pending text result, a reader with its
 * error, or transactions already in hand, and exposes them as Transactions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Data
{
    /// <summary>
    /// Transactions a save or sync returned, one per item sent.
    /// </summary>
    public class SaveCompletedEventArgs : DataAccessEventArgs<Transaction>
    {
        public IEnumerable<Transaction> Transactions
        {
            // Never null: when no result was set, as with an error, callers get an empty array to
            // enumerate.
            get { return Result ?? new Transaction[0]; }
        }

        public SaveCompletedEventArgs([NotNull] ResultEventArgs<TextReader> result)
            : base(result)
        {
        }

        public SaveCompletedEventArgs([CanBeNull] TextReader reader, [CanBeNull] Exception error)
            : base(reader, error)
        {
        }

        /// <summary>
        /// With both arguments left out, this gives no error and an empty Transactions.
        /// </summary>
        public SaveCompletedEventArgs([CanBeNull] IEnumerable<Transaction> result = null, [CanBeNull] Exception exception = null)
            : base(result, exception)
        {
        }
    }
}
