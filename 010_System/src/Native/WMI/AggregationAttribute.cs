namespace System.Native.WMI
{
    /// <summary>
    /// Indicates a WMI aggregation source.
    /// </summary>
    /// <example>
    /// <code>
    /// /// <summary>
    /// /// Information about the window placement (position and minimized/maximized state).
    /// /// </summary>
    /// [Aggregation]
    /// public Win32_WindowPlacement WindowPlacement
    /// {
    ///     get;
    ///     private set;
    /// }
    /// </code>
    /// </example>
    internal class AggregationAttribute : Attribute
    {
        /// <summary>
        /// Carries no data; only its presence on a property matters, as in the example, which marks
        /// a nested WMI object.
        /// </summary>
        public AggregationAttribute()
        {
        }
    }
}
