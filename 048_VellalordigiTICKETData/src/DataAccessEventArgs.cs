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
            : this(Read(reader, ref error), error)
        {
        }

        public DataAccessEventArgs([CanBeNull] IEnumerable<T> result, [CanBeNull] Exception error)
            : base(result, error)
        {
        }

        /// <summary>
        /// A reply that can't be read becomes the event's error: the event is raised on the reply's
        /// thread, so a throw here would be lost there and the handlers (and their waiters) never run.
        /// </summary>
        private static IEnumerable<T> Read([CanBeNull] TextReader reader, ref Exception error)
        {
            if (reader == null || error != null) return null;
            try { return Serialization.DeserializeEnumerableContent<T>(reader); }
            catch (Exception ex) { error = ex; return null; }
        }

        private static TextReader GetReader([NotNull] ResultEventArgs<TextReader> value)
        {
            if (value == null) throw new ArgumentNullException("value");
            return value.Result;
        }
    }
}
