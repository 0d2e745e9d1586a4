/*
 * Declares an abstract provider base fixed to string, Size and Image type arguments, adding no
 * members.
 */
using System.Drawing;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Mvc
{
    internal abstract class ImageProvider : AssociatedItemProviderBase<string, Size, Image>
    {
    }
}
