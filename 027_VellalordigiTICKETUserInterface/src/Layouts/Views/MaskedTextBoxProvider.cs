/*
 * Builds extensible masked text boxes for masked text box layouts, creating each with error
 * beeping on. When the layout specifies a mask, it attaches a mask handler chosen by the kind of
 * mask.
 */
using System;
using Vellalor.digiTICKET.Controls.Extensible;
using Vellalor.digiTICKET.UserInterface.Components;
using Vellalor.digiTICKET.UserInterface.Layouts.ViewModels;
using Vellalor.digiTICKET.UserInterface.Layouts.Views.Utils;

namespace Vellalor.digiTICKET.UserInterface.Layouts.Views
{
    public class MaskedTextBoxProvider : ControlProvider<ExtensibleMaskedTextBox>
    {
        #region Methods

        protected override void ApplyLayoutSpecificProperties(ILayoutComponent value, ExtensibleMaskedTextBox control)
        {
            // The layout is cast directly, so a component whose layout is not a
            // MaskedTextBoxLayout throws InvalidCastException.
            var layout = (MaskedTextBoxLayout)value.Layout;
            // With a null or empty mask, no handler is added and HidePromptOnLeave keeps its
            // default.
            if (!String.IsNullOrEmpty(layout.Mask))
            {
                control.HidePromptOnLeave = true;
                control.Extensions.Add(CreateMaskHandler(layout.Mask));
            }
        }

        protected override ExtensibleMaskedTextBox CreateControl()
        {
            var textBox = new ExtensibleMaskedTextBox();
            textBox.BeepOnError = true;
            return textBox;
        }

        private static MaskHandlerBase CreateMaskHandler(string mask)
        {
            MaskHandlerBase retVal;
            // Masks recognized as date/time masks get the date-time handler; every other mask gets
            // the default handler.
            if (DateTimeMaskHandler.IsDateTimeMask(mask))
            {
                retVal = new DateTimeMaskHandler(mask);
            }
            else
            {
                retVal = new DefaultMaskHandler(mask);
            }
            return retVal;
        }

        #endregion Methods
    }
}
