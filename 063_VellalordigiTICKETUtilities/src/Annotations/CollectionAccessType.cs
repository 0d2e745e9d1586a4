using System;

namespace Vellalor.digiTICKET.Utilities.Annotations
{
	/// <summary>
	/// Flags for how a collection is accessed. UpdatedContent (6) covers ModifyExistingContent (2)
	/// together with bit 4, which has no name of its own.
	/// </summary>
	[Flags]
	public enum CollectionAccessType
	{
		None = 0,
		Read = 1,
		ModifyExistingContent = 2,
		UpdatedContent = 6,
	}
}
