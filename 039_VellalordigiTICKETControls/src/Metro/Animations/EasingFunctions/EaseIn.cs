/*
 * Quadratic ease-in. Ease delegates to the static Calculate, so code without an instance can use
 * the same curve.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Animations.EasingFunctions
{
	internal class EaseIn : IEasingFunction
	{
		#region Methods (2)

		public double Ease
		(double progress)
		{
			return Calculate(progress);
		}

		internal static double Calculate
		(double progress)
		{
			// Quadratic curve: 0 gives 0, 0.5 gives 0.25 and 1 gives 1.
			return progress * progress;
		}

		#endregion
	}
}
