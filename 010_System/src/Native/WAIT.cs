/*
 * Names the uint results of a wait call: which handle in a list was signalled or abandoned, a
 * timeout, or a failure. OBJECT_n and ABANDONED_n carry the handle index n, named only for n from
 * 0 to 19.
 */
#region Using Directives

using System.Diagnostics.CodeAnalysis;

#endregion

namespace System.Native
{
	//------------------------------
	// SECTION: Return Value Enum: WAIT
	//------------------------------
	[SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
	[SuppressMessage("Microsoft.Performance", "CA1008:EnumsShouldHaveZeroValue")]
	[SuppressMessage("Microsoft.Performance", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]		// justification: we need this when using this enum!
	public enum WAIT : uint
	{
		/// <summary>
		/// The signalled handle's index is result - OBJECT_0; OBJECT_0 is 0, so the result itself
		/// is the index.
		/// </summary>
		OBJECT_0              = ((0) + 0),
		OBJECT_1              = ((0) + 1),
		OBJECT_2              = ((0) + 2),
		OBJECT_3              = ((0) + 3),
		OBJECT_4              = ((0) + 4),
		OBJECT_5              = ((0) + 5),
		OBJECT_6              = ((0) + 6),
		OBJECT_7              = ((0) + 7),
		OBJECT_8              = ((0) + 8),
		OBJECT_9              = ((0) + 9),
		OBJECT_10             = ((0) + 10),
		OBJECT_11             = ((0) + 11),
		OBJECT_12             = ((0) + 12),
		OBJECT_13             = ((0) + 13),
		OBJECT_14             = ((0) + 14),
		OBJECT_15             = ((0) + 15),
		OBJECT_16             = ((0) + 16),
		OBJECT_17             = ((0) + 17),
		OBJECT_18             = ((0) + 18),
		OBJECT_19             = ((0) + 19),
		/// <summary>
		/// Abandoned results start at 128, so index = result - ABANDONED_0, e.g. 131 - 128 = 3 for
		/// ABANDONED_3.
		/// </summary>
		ABANDONED_0           = ((0) + 128),
		ABANDONED_1           = ((0) + 129),
		ABANDONED_2           = ((0) + 130),
		ABANDONED_3           = ((0) + 131),
		ABANDONED_4           = ((0) + 132),
		ABANDONED_5           = ((0) + 133),
		ABANDONED_6           = ((0) + 134),
		ABANDONED_7           = ((0) + 135),
		ABANDONED_8           = ((0) + 136),
		ABANDONED_9           = ((0) + 137),
		ABANDONED_10          = ((0) + 138),
		ABANDONED_11          = ((0) + 139),
		ABANDONED_12          = ((0) + 140),
		ABANDONED_13          = ((0) + 141),
		ABANDONED_14          = ((0) + 142),
		ABANDONED_15          = ((0) + 143),
		ABANDONED_16          = ((0) + 144),
		ABANDONED_17          = ((0) + 145),
		ABANDONED_18          = ((0) + 146),
		ABANDONED_19          = ((0) + 147),
		/// <summary>
		/// TIMEOUT is 0x102 = 258, above ABANDONED_19 = 147, so a range check for OBJECT_ or
		/// ABANDONED_ codes cannot mistake it.
		/// </summary>
		TIMEOUT               = ((0) + 0x00000102),
		/// <summary>
		/// FAILED equals uint.MaxValue, the largest possible value, so it lies outside every other
		/// range here.
		/// </summary>
		FAILED                = unchecked((uint) 0XFFFFFFFF),
	}
}
