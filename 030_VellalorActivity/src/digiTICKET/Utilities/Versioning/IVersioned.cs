/*
 * Exposes a System.Version for the implementing object.
 */
using System;

namespace Vellalor.Activity.digiTICKET.Utilities.Versioning
{
    public interface IVersioned
    {
        Version Version { get; }
    }
}
