/*
 * Exposes the module icons as static properties, each read through one shared VectorResourceHelper
 * indexed by the property's own name via nameof. Renaming a property therefore changes the
 * resource key it asks for. Every read goes back to the helper's indexer, since this class keeps
 * no image of its own.
 */
namespace Vellalor.digiTICKET.Modules
{
    using Vellalor.digiTICKET.Controls.VectorGraphics;

    /// <summary>
    /// The module icons, each loaded from <see cref="ImagesVectorResources"/> by its property name.
    /// </summary>
    internal class Images
    {
        /// <summary>
        /// One helper is created with the class and shared by all the properties.
        /// </summary>
        private static VectorResourceHelper<ImagesVectorResources> _VectorResourceHelper = new VectorResourceHelper<ImagesVectorResources>();

        public static VectorGraphic Add => _VectorResourceHelper[nameof( Add )];

        public static VectorGraphic Camera => _VectorResourceHelper[nameof( Camera )];

        public static VectorGraphic Checkout => _VectorResourceHelper[nameof( Checkout )];

        public static VectorGraphic Complete => _VectorResourceHelper[nameof( Complete )];

        public static VectorGraphic Copy => _VectorResourceHelper[nameof( Copy )];

        public static VectorGraphic Edit => _VectorResourceHelper[nameof( Edit )];

        public static VectorGraphic Logout => _VectorResourceHelper[nameof( Logout )];

        public static VectorGraphic Profile => _VectorResourceHelper[nameof( Profile )];

        public static VectorGraphic ScanBarcode => _VectorResourceHelper[nameof( ScanBarcode )];

        public static VectorGraphic Sync => _VectorResourceHelper[nameof( Sync )];
    }
}
