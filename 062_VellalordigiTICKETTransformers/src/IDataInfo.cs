/*
 * Named data, convertible to XML and disposable, whose full content ReadAll writes into a
 * caller-supplied non-null stream.
 */
using System;
using System.IO;

using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Transformers {
    public interface IDataInfo : IDisposable, IXmlConvertible {
        string Name {
            get;
        }

        void ReadAll([NotNull] Stream output);
    }
}
