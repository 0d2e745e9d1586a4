/*
 * Flags: Summary is 1, Detail is 2, and both together are 3.
 */
namespace Vellalor.digiTICKET.Modules.ModuleManagers.Scofflaws {
    using System;

    [Flags]
    public enum ScofflawGridColumnType {
        Summary = 1,

        Detail = 1 << 1
    }
}
