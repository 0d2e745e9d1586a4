/*
 * Extends IDisposable with an OnDispose collection exposed to users of the object.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Mvc
{
	public interface IDisposableFriendly : IDisposable
	{
		Vellalor.digiTICKET.Utilities.OnDisposeCollection OnDispose
		{
			get;
		}
	}
}
