using System;
using System.IO;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Transformers
{
    /// <summary>
    /// Declaration of a data information object.
    /// </summary>
    public interface IDataInfo : IDisposable, IXmlConvertible
    {
        /// <summary>
        /// Gets the name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Reads all the data into the given output stream.
        /// </summary>
        void ReadAll([NotNull] Stream output);
    }
}
