/*
 * Marker attribute for fields; it carries no data, so only its presence matters.
 */
using System;

namespace System.Net.Bluetooth.ServiceRecords
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class StringWithLanguageBaseAttribute : Attribute
	{
		public StringWithLanguageBaseAttribute()
		{
		}
	}
}
