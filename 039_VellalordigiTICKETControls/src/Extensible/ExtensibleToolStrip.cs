/*
 * A ToolStrip that carries extensions, records its constructing thread's synchronization context,
 * and can let one click on an inactive window both activate it and reach the strip. WndProc lets
 * the base class answer WM_MOUSEACTIVATE first and then, when ClickThrough is on, rewrites that
 * answer. Extensions are created on first access and are disposed ahead of the base control.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Native;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;
using ExtensionManager = Vellalor.digiTICKET.Utilities.Extensibility.ExtensionManager;

namespace Vellalor.digiTICKET.Controls.Extensible
{
    public class ExtensibleToolStrip : ToolStrip, ISynchronizable, IExtensibleObject<ExtensibleToolStrip>
    {
        /// <summary>
        /// Win32 message sent when a mouse click lands in an inactive window. The reply decides
        /// whether to activate the window and whether to discard the click.
        /// </summary>
        private const int WM_MOUSEACTIVATE = 0x21;

        private const int MA_ACTIVATE = 1;

        private const int MA_ACTIVATEANDEAT = 2;

        private const int MA_NOACTIVATEANDEAT = 4;

        private IExtensionCollection<ExtensibleToolStrip> _Extensions;

        private bool _ClickThrough;

        private SynchronizationContext _Context;

        // Properties
        [DefaultValue(true)]
        public bool ClickThrough
        {
            get
            {
                return _ClickThrough;
            }
            set
            {
                _ClickThrough = value;
            }
        }

        public ExtensibleToolStrip()
        {
            Context = SynchronizationContext.Current;
            // This matches the DefaultValue attribute, so a designer treats true as the unchanged
            // value.
            ClickThrough = true;
        }

        // Properties
        public IExtensionCollection<ExtensibleToolStrip> Extensions
        {
            get
            {
                EnsureExtensions();
                return _Extensions;
            }
        }

        public SynchronizationContext Context
        {
            get
            {
                return _Context;
            }
            private set
            {
                _Context = value;
            }
        }

        // Methods
        private void EnsureExtensions()
        {
            ControlExtends.EnsureNotDisposed(this);
            if (_Extensions == null)
            {
                _Extensions = new ExtensionCollection<ExtensibleToolStrip>(this);
            }
        }

        protected override void WndProc(ref Message m)
        {
            // The base handler must run first, since the rewrite below only alters the result it
            // produced.
            base.WndProc(ref m);
            if (m.Msg == WM_MOUSEACTIVATE)
            {
                // This is compiled only into builds that define DEBUG, since Debug methods are
                // conditional.
                Debug.WriteLine((object)(MA) (int) m.Result);
            }
            // MA_ACTIVATEANDEAT activates the window but drops the click. Replacing it with
            // MA_ACTIVATE keeps the activation and lets the click through, so a single click both
            // focuses the form and presses the item.
            if (ClickThrough && m.Msg == WM_MOUSEACTIVATE && m.Result == (IntPtr) MA_ACTIVATEANDEAT)
            {
                m.Result = (IntPtr) MA_ACTIVATE;
            }
        }
        protected override void Dispose(bool disposing)
        {
            ExtensionManager.DisposeExtensions(ref _Extensions);
            base.Dispose(disposing);
        }
    }
}
