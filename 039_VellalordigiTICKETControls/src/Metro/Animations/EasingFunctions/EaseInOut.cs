/*
 * Two easing functions: LinearEasing returns progress unchanged, and EaseInOut bends it into a
 * slow-fast-slow curve.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Metro.Animations.EasingFunctions
{
	class LinearEasing
		: IEasingFunction
	{
		#region IEasingFunction Members

		public double Ease(double progress)
		{
			return progress;
		}

		#endregion
	}

	class EaseInOut
		: IEasingFunction
	{
		#region IEasingFunction Members

		public double Ease(double progress)
		{
			return Calculate(progress);
		}

		#endregion

		#region Methods

		private static double Calculate(double progress)
		{
			// At 0, 0.5 and 1 the sine term is zero, so the output equals the input; at 0.25 it
			// gives 0.25 − 1/(2π) ≈ 0.091.
			return progress - Math.Sin(progress*2*Math.PI)/(2*Math.PI);
		}
		#endregion
	}
}
