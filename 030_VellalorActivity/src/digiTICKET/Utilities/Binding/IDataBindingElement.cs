/*
 * One named member access: TryGetValue and TrySetValue each take a source marked NotNull, the
 * value to set may be null, and SourceType is settable while TargetType is read-only.
 */
using Vellalor.Activity.digiTICKET.Utilities.Annotations;
using System;

namespace Vellalor.Activity.digiTICKET.Utilities.Binding
{
    public interface IDataBindingElement
    {
        string Name { get; }
        Type SourceType { get; set; }
        Type TargetType { get; }

        bool TryGetValue([NotNull] object source, out object result);
        bool TrySetValue([NotNull] object source, [CanBeNull] object value);
    }
}
