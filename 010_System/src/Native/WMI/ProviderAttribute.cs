namespace System.Native.WMI
{
    /// <summary>
    /// Attribute that identifies the WMI provider the marked object relates to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ProviderAttribute : Attribute
    {
        #region Public constructors
            
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="value">Name of the WMI provider of the attributed object model.</param>
        public ProviderAttribute(string value)
        {
        }
            
        #endregion
    }
}
