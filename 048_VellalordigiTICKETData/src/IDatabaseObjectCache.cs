using System.Collections.Generic;

namespace Vellalor.digiTICKET.Data
{
    /// <summary>
    /// A lookup cache enumerated as its item type.
    /// </summary>
    public interface IDatabaseObjectCache<TLookup> : IDatabaseObjectCache, IEnumerable<TLookup>
        where TLookup : IDatabaseObject
    {
    }
}
