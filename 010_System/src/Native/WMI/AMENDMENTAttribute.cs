namespace System.Native.WMI
{
    /// <summary>
    /// Marker with no data, allowed only on classes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class AMENDMENTAttribute : Attribute
    {
        public AMENDMENTAttribute()
            : base()
        {
        }
    }
}
