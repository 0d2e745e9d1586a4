namespace System.Native.WMI
{
    /// <summary>
    /// Marker with no data, on classes and their members.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Method)]
    public class AMENDMENTAttribute : Attribute
    {
        public AMENDMENTAttribute()
            : base()
        {
        }
    }
}
