namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    /// <summary>
    /// Themed pop-up window of which at most one is open; closing any other Metro form closes it.
    /// </summary>
    internal class MetroTaskWindow : MetroForm
    {
        private static MetroTaskWindow _Current;

        public MetroTaskWindow()
        {
            ForceClose();
            _Current = this;
        }

        public static void ForceClose()
        {
            var current = _Current;
            _Current = null;
            if (current != null && !current.IsDisposed)
                current.Close();
        }
    }
}
