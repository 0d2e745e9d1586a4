/*
 * Typed stores of endpoints that take one, two or three inputs. Each is an ExtensibleStore of the
 * matching IEndPoint interface and exposes one shared Default instance.
 */
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;

namespace Vellalor.digiTICKET.Exporting.ConnectionsBase.EndPoints
{
    public class EndPointStore<TIn> : ExtensibleStore<IEndPoint<TIn>>
    {
        /// <summary>
        /// Static fields of a generic class exist once per set of type arguments, so
        /// EndPointStore&lt;string&gt; and EndPointStore&lt;int&gt; each get their own Default
        /// store.
        /// </summary>
        private static readonly EndPointStore<TIn> _Default = new EndPointStore<TIn>();
        public static EndPointStore<TIn> Default
        {
            get
            {
                return _Default;
            }
        }
    }

    public class EndPointStore<TIn1, TIn2> : ExtensibleStore<IEndPoint<TIn1, TIn2>>
    {
        private static EndPointStore<TIn1, TIn2> _Default = new EndPointStore<TIn1, TIn2>();
        public static EndPointStore<TIn1, TIn2> Default
        {
            get
            {
                return _Default;
            }
        }
    }

    public class EndPointStore<TIn1, TIn2, TIn3> : ExtensibleStore<IEndPoint<TIn1, TIn2, TIn3>>
    {
        private static EndPointStore<TIn1, TIn2, TIn3> _Default = new EndPointStore<TIn1, TIn2, TIn3>();
        public static EndPointStore<TIn1, TIn2, TIn3> Default
        {
            get
            {
                return _Default;
            }
        }
    }
}
