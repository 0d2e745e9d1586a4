/*
 * Defines the visual states a check box can be drawn in, and a delegate type for invoking a method
 * on a component with arguments.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
	public enum CheckBoxState
	{
		/// <summary>
		/// Values start at 1 in blocks of four per check state (Normal, Hot, Pressed, Disabled), so
		/// (value - 1) / 4 gives 0 unchecked, 1 checked, 2 mixed; e.g. CheckedHot 6 gives 5 / 4 =
		/// 1.
		/// </summary>
		UncheckedNormal = 1
		, UncheckedHot = 2
		, UncheckedPressed = 3
		, UncheckedDisabled = 4
		, CheckedNormal = 5
		, CheckedHot = 6
		, CheckedPressed = 7
		, CheckedDisabled = 8
		, MixedNormal = 9
		, MixedHot = 10
		, MixedPressed = 11
		, MixedDisabled = 12
	}

	public delegate Object InvokeWithParams<TComponent>(
			TComponent component
		, Delegate method
		, params Object[] args);
}
