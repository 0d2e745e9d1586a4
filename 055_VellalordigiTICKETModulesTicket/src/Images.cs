namespace Vellalor.digiTICKET.Modules.Ticket
{
    using Vellalor.digiTICKET.Controls.VectorGraphics;

    /// <summary>
    /// The ticket module's button icons, each loaded from the modules' <see cref="ImagesVectorResources"/> by its property name.
    /// </summary>
    internal class Images
    {
        private static VectorResourceHelper<ImagesVectorResources> _VectorResourceHelper = new VectorResourceHelper<ImagesVectorResources>();

        public static VectorGraphic Add => _VectorResourceHelper[nameof( Add )];

        public static VectorGraphic Delete => _VectorResourceHelper[nameof( Delete )];

        public static VectorGraphic Print => _VectorResourceHelper[nameof( Print )];
    }
}
