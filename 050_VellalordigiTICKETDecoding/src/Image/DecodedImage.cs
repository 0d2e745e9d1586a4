namespace Vellalor.digiTICKET.Decoding.Image
{
    #region Namespaces

    using System;
    using System.Drawing;
    using System.Drawing.Imaging;

    #endregion Namespaces

    /// <summary>
    /// Classe che mantiene il contenuto di un'immagine decodificata.
    /// </summary>
    internal class DecodedImage : IDecodedImage, IDecodedObject
    {
        #region Properties

        /// <summary>
        /// Ottiene o imposta il formato di memorizzazione dell'immagine.
        /// </summary>
        /// <value>
        /// Il formato di memorizzazione dell'immagine.
        /// </value>
        public ImageFormat ImageFormat { get; set; }

        /// <summary>
        /// Ottiene o imposta il formato dei pixel dell'immagine.
        /// </summary>
        /// <value>
        /// Il formato dei pixel dell'immagine.
        /// </value>
        public PixelFormat PixelFormat { get; set; }

        /// <summary>
        /// Ottiene o imposta le dimensioni dell'immagine.
        /// </summary>
        /// <value>
        /// Le dimensioni dell'immagine.
        /// </value>
        public Size Size { get; set; }

        /// <summary>
        /// Ottiene o imposta il contenuto dell'immagine.
        /// </summary>
        /// <value>
        /// Il contenuto dell'immagine;
        /// </value>
        public Byte[] ImageData { get; set; }

        #endregion Properties
    }
} // Fine namespace Vellalor.digiTICKET.Decoding.Image
