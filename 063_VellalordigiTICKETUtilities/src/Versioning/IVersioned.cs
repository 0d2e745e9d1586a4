/*
 * Exposes a System.Version that is read-only through this interface.
 */
using System;

namespace Vellalor.digiTICKET.Utilities.Versioning
{
  public interface IVersioned
  {
    Version Version { get; }
  }
}
