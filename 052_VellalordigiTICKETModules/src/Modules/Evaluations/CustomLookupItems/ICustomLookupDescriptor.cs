/*
 * Pairs a custom lookup's type parameter with the runtime type its stored values deserialize to.
 */
using Vellalor.digiTICKET.Data.DataFramework;
using System;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.CustomLookupItems
{
	public interface ICustomLookupDescriptor
	{
		IParameter CustomLookupType { get; }
		Type DeserializedValueType { get; }
	}
}
