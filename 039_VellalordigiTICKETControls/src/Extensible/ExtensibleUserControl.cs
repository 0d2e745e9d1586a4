/*
 * Base user control that adds a lazily created extension collection, a lazily created OnDispose
 * collection of cleanup actions, and Loaded and Unloaded events. The creating thread's
 * synchronization context is captured in the constructor. Unloaded is raised when the window
 * handle is destroyed. Disposal runs in a fixed order: event handler removal if flagged, the
 * OnDispose actions, the extensions on explicit disposal, and finally the base control.
 */
using System;
using System.Drawing;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;

using Vellalor.digiTICKET.Controls.Mvc;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible
{
    public class ExtensibleUserControl : UserControlCF, ISynchronizable, IExtensibleObject<ExtensibleUserControl>, IDisposableFriendly
    {
        private OnDisposeCollection _OnDispose;

        public SynchronizationContext Context { get; private set; }

        /// <summary>
        /// OnDispose collection.
        /// </summary>
        public OnDisposeCollection OnDispose
        {
            get
            {
                // Created on first read after the not-disposed check, so callers never get null
                // here.
                EnsureOnDispose();
                return _OnDispose;
            }
        }

        private void EnsureOnDispose()
        {
            this.EnsureNotDisposed();
            if (_OnDispose == null)
            {
                _OnDispose = new OnDisposeCollection();
            }
        }

        public event EventHandler Loaded;

        public event EventHandler Unloaded;

        private IExtensionCollection<ExtensibleUserControl> _Extensions;
        private bool _FontSet;

        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                // Records that a font was assigned explicitly before passing the value on to the
                // base.
                _FontSet = true;

                base.Font = value;
            }
        }

        protected bool IsDesignMode
        {
            get
            {
                return ControlExtends.IsDesignMode(this);
            }
        }

        private bool _HandlingEvents;

        protected ExtensibleUserControl()
        {
            // Captured once; null when the creating thread has no synchronization context.
            Context = SynchronizationContext.Current;
        }

        public IExtensionCollection<ExtensibleUserControl> Extensions
        {
            get
            {
                EnsureExtensions();
                return _Extensions;
            }
        }

        private void EnsureExtensions()
        {
            this.EnsureNotDisposed();
            if (_Extensions == null)
            {
                _Extensions = new ExtensionCollection<ExtensibleUserControl>(this);
            }
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            // Raised after the base handling, so Unloaded handlers run after HandleDestroyed
            // subscribers.
            OnUnloaded();
        }

        public bool AutoSize { get; set; }

        public Padding Margin { get; set; }

        public Padding Padding { get; set; }

        protected virtual void OnLoaded()
        {
            EventHandler handler = Loaded;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        protected virtual void OnRemoveEventHandlers()
        {
            // Overrides that unhook their own handlers should call this base, so the flag clears
            // and Dispose does not call it again.
            _HandlingEvents = false;
        }

        protected virtual void OnUnloaded()
        {
            EventHandler handler = Unloaded;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Runs whether or not disposing is true, as does the OnDispose cleanup below.
            if (_HandlingEvents)
            {
                OnRemoveEventHandlers();
            }

            if (_OnDispose != null)
            {
                _OnDispose.Dispose();
                // Cleared so a later Dispose call does not run the collected actions a second
                // time.
                _OnDispose = null;
            }

            if (disposing)
            {
                // Extensions are disposed only on explicit disposal, and only after the OnDispose
                // actions have run.
                ExtensionManager.DisposeExtensions(ref _Extensions);
            }

            base.Dispose(disposing);
        }
    }
}
