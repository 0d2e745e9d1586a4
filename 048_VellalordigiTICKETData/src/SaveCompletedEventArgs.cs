/*
 * Typed save-completion arguments: the base class holds untyped transactions, and this class
 * converts them to and from Transaction<T> with Cast. Cast checks each element only when the
 * sequence is enumerated, so a mismatched item throws at that point.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities.Events;
using System.Linq;
using System.IO;

namespace Vellalor.digiTICKET.Data
{
    public class SaveCompletedEventArgs<T> : SaveCompletedEventArgs
        where T : IDatabaseObject
    {
        public new IEnumerable<Transaction<T>> Transactions
        {
            get { return Result.Cast<Transaction<T>>(); }
        }

        public SaveCompletedEventArgs(ResultEventArgs<TextReader> result)
          : base(result)
        {
        }
        public SaveCompletedEventArgs(TextReader reader, Exception error)
          : base(reader, error)
        {
        }
        public SaveCompletedEventArgs(IEnumerable<Transaction<T>> result, Exception error)
          : base(result.Cast<Transaction>(), error)
        {
        }
    }
}
