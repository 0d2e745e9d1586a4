/*
 * Supplies Metro-styled labels through ILabelProvider; every call returns a new instance of the
 * matching Metro label type, so no label is cached or shared between callers.
 */
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls;

namespace Vellalor.digiTICKET.Controls.Metro
{
    public class MetroLabelProvider : ILabelProvider
    {
        public Label CreateHeading1Label()
        {
            return new MetroHeading1Label();
        }

        public Label CreateHeading1StrongLabel()
        {
            return new MetroHeading1StrongLabel();
        }

        public Label CreateLabel()
        {
            return new MetroLabel();
        }

        public Label CreateStrongLabel()
        {
            return new MetroStrongLabel();
        }

        public Label CreateTitleLabel()
        {
            return new MetroTitleLabel();
        }
    }
}
