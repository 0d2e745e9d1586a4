/*
 * One step of a binding path: a binding element plus its StepPath text.
 */
namespace Vellalor.Activity.digiTICKET.Utilities.Binding.DataPaths
{
    public interface IDataPathStep : IDataBindingElement
    {
        string StepPath { get; }
    }
}
