/*
 * Combines the checkable and selectable-text contracts for a list entry and adds a read-only flag
 * for whether its check box is shown.
 */
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal interface IMetroListItem : IMetroCheckable, IMetroSelectableText
    {
        bool DisplayCheckBox { get; }
    }
}
