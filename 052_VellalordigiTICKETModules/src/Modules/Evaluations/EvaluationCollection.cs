using System.Collections.ObjectModel;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations
{
	/// <summary>
	/// A list of evaluations that chains each added evaluation after the last one
	/// (<see cref="IEvaluation.Add"/>), and disposes them with itself.
	/// </summary>
	public class EvaluationCollection : Collection<IEvaluation>, IEvaluationCollection
	{
		protected override void InsertItem(int index, IEvaluation item)
		{
			if (index > 0)
				this[index - 1].Add(item);
			base.InsertItem(index, item);
		}

		public void Dispose()
		{
			foreach (var evaluation in this)
				evaluation.Dispose();
			Clear();
		}
	}
}
