/*
 * Adds two events to Form: Loaded, raised right after the standard Load handling, and Unloaded,
 * raised just before the standard FormClosed handling.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls
{
    /// <summary>
    /// Names the standard form designer so that derived forms open in the designer as forms.
    /// </summary>
    [Designer("System.Windows.Forms.Design.FormDocumentDesigner, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(IRootDesigner))]
    public class FormBase : Form
    {
        protected bool IsDesignMode
        {
            get { return ControlHelper.IsDesignMode; }
        }

        protected FormBase()
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            OnLoaded();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Unloaded is raised before base.OnFormClosed, so its handlers run ahead of FormClosed
            // handlers.
            OnUnloaded();

            base.OnFormClosed(e);
        }

        public event EventHandler Loaded;

        protected virtual void OnLoaded()
        {
            if (Loaded != null)
                Loaded(this, new EventArgs());
        }


        public event EventHandler Unloaded;

        protected virtual void OnUnloaded()
        {
            if (Unloaded != null)
                Unloaded(this, EventArgs.Empty);
        }
    }
}
