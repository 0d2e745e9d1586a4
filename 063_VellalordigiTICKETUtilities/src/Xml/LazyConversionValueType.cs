using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Utilities.Xml
{
    /// <summary>
    /// Enumerators defining lazy value conversion types. 
    /// This is used by method extensions on <see cref="XmlReader"/> and <see cref="XmlWriter"/>.
    /// </summary>
    public enum LazyConversionValueType
    {
        /// <summary>
        /// No changes are made.
        /// The write or read operation behaves as normal.
        /// </summary>
        None,
        /// <summary>
        /// The effect is restritcted to the source.
        /// </summary>
        Source,
        /// <summary>
        /// The effect is restricted to the target.
        /// </summary>
        Target,
        /// <summary>
        /// The effects applied to both source and target.
        /// </summary>
        Both
    }
}
