/*
 * Marker attribute that can go only on fields and carries no data, so only its presence matters.
 */
namespace System.Net.Bluetooth.ServiceRecords
{
    using System;

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class StringWithLanguageBaseAttribute : Attribute
    {
        public StringWithLanguageBaseAttribute()
        {
        }
    }

}
