/*
 * Button contract for Metro controls. It combines the text, image, text-image relation and
 * rendered-text members with settings for auto-ellipsis, mnemonics and a default image size. The
 * attributes supply Windows Forms designer metadata, such as default values, localizability and
 * property-grid converters and editors.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal interface IMetroButtonBase : IMetroControl,
                                          IMetroTextImageRelation,
                                          IMetroImage,
                                          IMetroText,
                                          IMetroRenderedText
    {
        [DefaultValue(false), EditorBrowsable(EditorBrowsableState.Always), Browsable(true)]
        bool AutoEllipsis { get; set; }

        Size DefaultImageSize { get; set; }

        /// <summary>
        /// Declared with new so these designer attributes, including the image-index converter and
        /// the editor named by an assembly-qualified string, attach to this interface's own member.
        /// </summary>
        [DefaultValue(-1), Localizable(true), RefreshProperties(RefreshProperties.Repaint), TypeConverter(typeof(ImageIndexConverter)), Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        new int ImageIndex { get; set; }

        [DefaultValue(""), Localizable(true), RefreshProperties(RefreshProperties.Repaint), TypeConverter(typeof(ImageKeyConverter)), Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        new string ImageKey { get; set; }

        [RefreshProperties(RefreshProperties.Repaint), DefaultValue(null)]
        new ImageList ImageList { get; set; }

        [DefaultValue(true)]
        bool UseMnemonic { get; set; }
    }
}
