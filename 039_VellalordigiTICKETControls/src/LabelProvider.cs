/*
 * Holds a process-wide ILabelProvider that callers may replace. Reading Default when nothing has
 * been set installs a fallback whose every factory method returns a new plain Label.
 */
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls
{
    public static class LabelProvider
    {
        private static ILabelProvider _Default;

        public static ILabelProvider Default
        {
            get
            {
                // Because of the lazy check, assigning null to Default does not stick: the next
                // read creates and keeps a fresh fallback provider.
                EnsureDefault();
                return _Default;
            }
            set { _Default = value; }
        }

        private static void EnsureDefault()
        {
            if (_Default == null)
            {
                _Default = new DefaultLabelProvider();
            }
            return;
        }

        /// <summary>
        /// Each call builds a separate Label, so the caller owns the returned control and is
        /// responsible for disposing it.
        /// </summary>
        private class DefaultLabelProvider : ILabelProvider
        {
            public Label CreateHeading1Label()
            {
                return (new Label());
            }

            public Label CreateHeading1StrongLabel()
            {
                return (new Label());
            }

            public Label CreateLabel()
            {
                return (new Label());
            }

            public Label CreateStrongLabel()
            {
                return (new Label());
            }

            public Label CreateTitleLabel()
            {
                return (new Label());
            }
        }

    }
}
