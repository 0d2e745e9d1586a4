namespace Vellalor.digiTICKET.Modules.Modules.Evaluations
{
	/// <summary>
	/// Creates the <see cref="IEvaluation"/> for a value.
	/// </summary>
	public interface IEvaluationProvider<in T>
	{
		bool TryGetItem(T value, out IEvaluation result);
	}

	/// <summary>
	/// Creates the <see cref="IEvaluation"/> for a value and a second argument (for example the
	/// type of the evaluation items' values).
	/// </summary>
	public interface IEvaluationProvider<in T1, in T2>
	{
		bool TryGetItem(T1 value, T2 argument, out IEvaluation result);
	}
}
