#region Usings

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;

#endregion

namespace Vellalor.digiTICKET.Data
{
    /// <summary>
    ///   Event arguments for data access events.
    /// </summary>
    public class SelectCompletedEventArgs : DataAccessEventArgs<IDatabaseObject>
    {
        #region Constructors

        /// <summary>
        ///   Initializes a new <see
        ///    cref = "SelectCompletedEventArgs" /> instance using the specified result.
        /// </summary>
        /// <param name = "result">
        ///   A <see
        ///    cref = "ResultEventArgs{TextReader}" /> containing the result of the call.
        /// </param>
        public SelectCompletedEventArgs([NotNull] ResultEventArgs<TextReader> result)
            : base(result)
        {
        }

        /// <summary>
        ///   Initializes a new <see
        ///    cref = "SelectCompletedEventArgs" /> instance using the specified response and error.
        /// </summary>
        /// <param name = "reader">
        ///   The response of the call.
        /// </param>
        /// <param name = "error">
        ///   The error of the call.
        /// </param>
        public SelectCompletedEventArgs([CanBeNull] TextReader reader, [CanBeNull] Exception error)
            : base(reader, error)
        {

        }

        /// <summary>
        ///   Initializes a new <see
        ///    cref = "SelectCompletedEventArgs" /> instance using the specified response and error.
        /// </summary>
        /// <param name = "result">
        ///   The result of the call.
        /// </param>
        /// <param name = "error">
        ///   The error of the call.
        /// </param>
        public SelectCompletedEventArgs([CanBeNull] IEnumerable<IDatabaseObject> result, [CanBeNull] Exception error)
            : base(result, error)
        {

        }
        #endregion
    }

    /// <summary>
    ///   Event arguments holding the typed result of a select call.
    /// </summary>
    /// <typeparam name = "T">
    ///   The type of the underlying collection element.
    /// </typeparam>
    public class SelectCompletedEventArgs<T> : SelectCompletedEventArgs
         where T : IDatabaseObject
    {

        #region Constructors

        /// <summary>
        ///   Initializes a new <see
        ///    cref = "SelectCompletedEventArgs{T}" /> instance using the specified result.
        /// </summary>
        /// <param name = "result">
        ///   A <see
        ///    cref = "ResultEventArgs{TextReader}" /> containing the result of the call.
        /// </param>
        public SelectCompletedEventArgs([NotNull] ResultEventArgs<TextReader> result)
            : base(result)
        {
        }

        /// <summary>
        ///   Initializes a new <see
        ///    cref = "SelectCompletedEventArgs{T}" /> instance using the specified reader and error.
        /// </summary>
        /// <param name = "reader">
        ///   The response of the call.
        /// </param>
        /// <param name = "error">
        ///   The error of the call.
        /// </param>
        public SelectCompletedEventArgs([CanBeNull] TextReader reader, [CanBeNull] Exception error)
            : base(reader, error)
        {
          
        }

        /// <summary>
        ///   Initializes a new <see
        ///    cref = "SelectCompletedEventArgs{T}" /> instance using the specified result and error.
        /// </summary>
        /// <param name="result">
        ///   The result of the call.
        /// </param>
        /// <param name="error">
        ///   The error of the call.
        /// </param>
        public SelectCompletedEventArgs(IEnumerable<T> result, [CanBeNull] Exception error)
            : base(result != null ? (IEnumerable<IDatabaseObject>)result.Cast<IDatabaseObject>() : null, error)
        {

        }
        #endregion
    }
}
