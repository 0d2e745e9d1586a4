// Stand-in for the .NET Compact Framework's Microsoft.WindowsCE.Forms soft input panel (SIP),
// which the desktop framework does not have. A desktop has no input panel: it lists no input
// methods, covers nothing, and leaves the whole working area visible. Only the members that
// 008's System.Windows.Forms.InputPanel wrapper calls are here.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
    public class InputMethod
    {
        public string Name { get; private set; }
        public Guid Clsid { get; private set; }
    }

    public class InputPanel : Component
    {
        private bool _Enabled;

        public InputPanel() { }

        public InputPanel(IContainer container)
        {
            container.Add(this);
        }

        public event EventHandler EnabledChanged;

        public Rectangle Bounds { get { return Rectangle.Empty; } }

        public InputMethod CurrentInputMethod { get; set; }

        public bool Enabled
        {
            get { return _Enabled; }
            set
            {
                if (_Enabled == value) return;
                _Enabled = value;
                EnabledChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public InputMethodCollection InputMethods { get { return new InputMethodCollection(); } }

        public Rectangle VisibleDesktop { get { return Screen.PrimaryScreen.WorkingArea; } }

        public sealed class InputMethodCollection
        {
            public int Count { get { return 0; } }

            public InputMethod this[int index] { get { throw new ArgumentOutOfRangeException("index"); } }
        }
    }
}
