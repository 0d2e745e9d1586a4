/*
 * Factory for Label instances, with one method for each text role, from plain and strong labels to
 * headings and titles.
 */
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls
{
    public interface ILabelProvider
    {
        Label CreateHeading1Label();
        Label CreateHeading1StrongLabel();
        Label CreateLabel();
        Label CreateStrongLabel();
        Label CreateTitleLabel();
    }
}
