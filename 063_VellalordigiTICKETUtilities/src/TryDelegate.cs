/*
 * Defines try-pattern delegates for zero to three contravariant inputs. Each returns whether the
 * attempt succeeded and passes back any error through an out Exception.
 */
using System;

namespace Vellalor.digiTICKET.Utilities
{
	public delegate bool TryDelegate(out Exception error);

	public delegate bool TryDelegate<in TIn1>(TIn1 value, out Exception error);

	public delegate bool TryDelegate<in TIn1, in TIn2>(TIn1 value1, TIn2 value2, out Exception error);

	public delegate bool TryDelegate<in TIn1, in TIn2, in TIn3>(TIn1 value1, TIn2 value2, TIn3 value3, out Exception error);
}
