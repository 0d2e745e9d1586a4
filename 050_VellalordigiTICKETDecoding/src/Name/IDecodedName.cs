/*
 * Exposes a decoded personal name split into title, first, middle, last and suffix.
 */
using System;
using Vellalor.digiTICKET.Decoding.Name;

namespace Vellalor.digiTICKET.Decoding.Name
{
	public interface IDecodedName : IDecodedObject
	{
		String Title { get; }
		String FirstName { get; }
		String MiddleNames { get; }
		String LastName { get; }
		String Suffix { get; }
	}
}
