/*
 * An evaluation choice exposing its underlying value as an untyped object.
 */
namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.EvaluationItems
{
	public interface IEvaluationItem
	{
		object Value { get; }
	}
}
