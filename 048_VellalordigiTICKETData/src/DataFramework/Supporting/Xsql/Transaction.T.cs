using Vellalor.digiTICKET.Utilities.Xml;

using System.IO;
using System;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql
{
    /// <summary>The Transaction class wraps the logic required to communicate with databases
    /// and to track the errors and message that come back as a result of the action taken</summary>
    public class Transaction<T> :
        Transaction
        where T : IDatabaseObject
    {
        /// <summary>
        /// Gets the result of the transaction as the typed database object
        /// </summary>
        public T Result { get { return (T)base.Result; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="Transaction"/> class.
        /// </summary>
        public Transaction()
            : base()
        { }        

        /// <summary>
        /// Initializes a new instance of the <see cref="Transaction"/> class from the reader
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="error">Transaction exception</param>
        public Transaction(TextReader reader, Exception error)
            : base(reader, error)
        { }

        /// <summary>
        /// This method will set the result and error properties with the input parameters 
        /// </summary>
        /// <param name="result">Object wrapped by the transaction.</param>
        /// <param name="error">Transaction exception</param>
        public Transaction(T result, Exception error)
            : base((IXmlConvertible)result, error)
        { }
    }
}
