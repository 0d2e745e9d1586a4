/*
 * Supplies the shared button renderer and the text format flags it uses for a button's text, built
 * from the button's text alignment and its mnemonic setting.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    /// <summary>
    /// Provides a base class for rendering <see cref="IMetroButton"/>.
    /// </summary>
    internal class MetroButtonRenderer : MetroTextImageRelationRenderer<IMetroButton>
    {
        #region Static

        /// <summary>
        /// One shared instance is handed out through Default.
        /// </summary>
        private static IMetroRenderer _Default = new MetroButtonRenderer();

        public static IMetroRenderer Default
        {
            get
            {
                return _Default;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a fixed sample string, "MeasureText", to the base renderer through this
        /// override.
        /// </summary>
        protected override string MeasureEmptyTextValue
        {
            get
            {
                return "MeasureText";
            }
        }

        protected override TextFormatFlags GetTextFormatFlags([NotNull] IMetroButton owner)
        {
            if(owner == null) throw new ArgumentNullException("owner");

            // The second argument passed to the converter is true here, while the column header
            // renderer passes false.
            var result = TextFormatFlagsConverter.Convert(owner.TextAlign, true);

            // With mnemonics off, NoPrefix makes an ampersand draw literally instead of
            // underlining the next character.
            if(!owner.UseMnemonic)
            {
                result |= TextFormatFlags.NoPrefix;
            }

            return result;
        }

        #endregion

    }
}
