/*
 * An indexable read-only list of path steps, with its Path string, StepSeperator character and
 * source and target types.
 */
using System;
using System.Collections.Generic;

namespace Vellalor.Activity.digiTICKET.Utilities.Binding.DataPaths
{
    public interface IDataBindingPath : IReadOnlyList<IDataPathStep>
    {
        string Path { get; set; }
        Type SourceType { get; set; }
        char StepSeperator { get; }
        Type TargetType { get; }
    }
}
