namespace Vellalor.digiTICKET.Controls.Properties
{
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// The assembly's resources (Properties/Resources.resx).
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager _ResourceManager;

        internal static ResourceManager ResourceManager
        {
            get { return _ResourceManager ?? (_ResourceManager = new ResourceManager("Vellalor.digiTICKET.Controls.Properties.Resources", typeof(Resources).Assembly)); }
        }

        /// <summary>
        /// The application icon; null while the resource holds no icon, so forms keep their default.
        /// </summary>
        internal static Icon dT
        {
            get { return (Icon)ResourceManager.GetObject("dT"); }
        }
    }
}
