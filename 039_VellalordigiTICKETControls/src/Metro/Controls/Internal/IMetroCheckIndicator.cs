/*
 * Check mark drawn as an image-list item, with a read-only checked state, a mark size and a shape.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal interface IMetroCheckIndicator : IMetroImageListItem,
                                              IMetroComponent
    {
        bool Checked { get; }

        System.Drawing.Size CheckMarkSize { get; set; }

        MetroCheckIndicatorShape Shape { get; set; }
    }
}
