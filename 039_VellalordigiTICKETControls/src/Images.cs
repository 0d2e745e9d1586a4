/*
 * Exposes vector graphics from one shared static resource helper, each looked up by its property
 * name on every access.
 */
namespace Vellalor.digiTICKET.Controls
{
    using System.Diagnostics.CodeAnalysis;
    using Vellalor.digiTICKET.Controls.VectorGraphics;

    internal class Images
    {
        private static VectorResourceHelper<ImagesVectorResources> _VectorResourceHelper = new VectorResourceHelper<ImagesVectorResources>();

        public static VectorGraphic Connected => _VectorResourceHelper[nameof( Connected )];

        public static VectorGraphic Menu => _VectorResourceHelper[nameof( Menu )];

        public static VectorGraphic NotConnected => _VectorResourceHelper[nameof( NotConnected )];

        /// <summary>
        /// There is no separate resource for the unknown state, so it shows the not-connected
        /// graphic.
        /// </summary>
        public static VectorGraphic UnknownConnected => NotConnected;
    }
}
