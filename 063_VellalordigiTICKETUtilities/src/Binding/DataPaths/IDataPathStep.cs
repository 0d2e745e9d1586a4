namespace Vellalor.digiTICKET.Utilities.Binding.DataPaths
{
	/// <summary>
	/// Defines one binding-path step: a binding element that also exposes its own part of the path.
	/// </summary>
	public interface IDataPathStep : IDataBindingElement
	{
		string StepPath { get; }
	}
}
