/*
 * Describes one named, typed property of a custom lookup's values; GetValue reads it from a value
 * object.
 */
using System;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.CustomLookupItems
{
	public interface ICustomLookupPropertyDescriptor
	{
		ICustomLookupDescriptor Descriptor { get; }
		string Name { get; }
		Type PropertyType { get; }

		object GetValue(object value);
	}
}
