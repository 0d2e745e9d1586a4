using System;
using System.Collections.Generic;
using System.IO;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data
{
    /// <summary>
    /// Items a data request returned, read from the server's reply (a run of sibling item
    /// elements) when no error came back.
    /// </summary>
    public class DataAccessEventArgs<T> : ResultEventArgs<IEnumerable<T>>
        where T : IXmlConvertible
    {
        public DataAccessEventArgs([NotNull] ResultEventArgs<TextReader> result)
            : this(GetReader(result), result.Error)
        {
        }

        public DataAccessEventArgs([CanBeNull] TextReader reader, [CanBeNull] Exception error)
            : base(reader != null && error == null ? Serialization.DeserializeEnumerableContent<T>(reader) : null, error)
        {
        }

        public DataAccessEventArgs([CanBeNull] IEnumerable<T> result, [CanBeNull] Exception error)
            : base(result, error)
        {
        }

        private static TextReader GetReader([NotNull] ResultEventArgs<TextReader> value)
        {
            if (value == null) throw new ArgumentNullException("value");
            return value.Result;
        }
    }
}
