using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationTargets
{
	/// <summary>
	/// Gives the <see cref="EvaluationTarget"/> (the control side a bound evaluation fills) for an
	/// object.
	/// </summary>
	public interface IEvaluationTargetProvider : IAssociatedItemProvider<EvaluationTarget>
	{
	}

	public interface IEvaluationTargetProvider<in T> : IEvaluationTargetProvider, IAssociatedItemProvider<T, EvaluationTarget>
	{
	}
}
