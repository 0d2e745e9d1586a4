/*
 * Exposes static members that forward to RuntimeHelpers, except PrepareConstrainedRegions, which
 * does nothing.
 */
using System;
using System.Runtime.CompilerServices;

namespace System.Runtime.CompilerServices
{
	public sealed class RuntimeHelpersCF
	{
		public static int OffsetToStringData
		{
			get { return RuntimeHelpers.OffsetToStringData; }
		}
	
		public static void PrepareConstrainedRegions ()
		{
		}

		public static void InitializeArray (Array array, RuntimeFieldHandle fldHandle)
		{
			// Fills array from the static data of the field behind fldHandle.
			RuntimeHelpers.InitializeArray(array, fldHandle);
		}

		public static object GetObjectValue(object obj)
		{
			return RuntimeHelpers.GetObjectValue(obj);
		}
	}
}
