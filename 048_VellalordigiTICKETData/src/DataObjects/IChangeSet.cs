/*
 * Describes a set of changes for one object type: when it was checked, whether updates exist, and
 * a read-only collection of removed entries.
 */
namespace Vellalor.digiTICKET.Data.DataObjects {
    using System;
    using System.Collections.Generic;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Xml;

    public interface IChangeSet : IXmlConvertible {
        DateTime CheckedTime { get; }
        bool HasUpdates { get; }
        Type ObjectType { get; }
        IReadOnlyCollection<string> Removes { get; }
        string TypeName { get; }
    }


}
