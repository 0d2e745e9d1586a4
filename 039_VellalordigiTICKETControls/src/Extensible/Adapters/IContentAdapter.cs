/*
 * Declares a readable and writable untyped Content value with no change event and no disposal.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	public interface IContentAdapter
	{
		Object Content
		{
			get;
			set;
		}
	}
}
