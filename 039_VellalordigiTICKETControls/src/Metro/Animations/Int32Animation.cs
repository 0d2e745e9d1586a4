using System;

namespace Vellalor.digiTICKET.Controls.Metro.Animations
{
	class Int32Animation
		: RangeAnimation<Int32>
	{
		#region Constructors

		public Int32Animation(object target, Func<object, Int32> getValueMethod,
			Action<object, Int32> setValueMethod)
			: base(target, getValueMethod, setValueMethod)
		{ }

		#endregion

		#region Methods

		/// <summary>
		/// Returns the start value plus the change scaled by progress, truncated toward zero.
		/// </summary>
		protected override Int32 CalculateValue(Int32 from, Int32 to, double progress)
		{
			return from + (Int32) ((to - from)*progress);
		}

		#endregion
	}
}
