/*
 * Holds save-dialog options on top of the shared file dialog settings and copies them onto a
 * Windows Forms SaveFileDialog.
 */
using System.ComponentModel;

namespace Vellalor.digiTICKET.Utilities.Connections.EndPoints
{
    public class SaveFileDialogInfo : FileDialogInfo
    {
        private bool _CreatePrompt;
        private bool _OverwritePrompt;

        [DefaultValue(false)]
        public bool CreatePrompt
        {
            get => _CreatePrompt;
            set => _CreatePrompt = value;
        }

        [DefaultValue(true)]
        public bool OverwritePrompt
        {
            get => _OverwritePrompt;
            set => _OverwritePrompt = value;
        }


        public SaveFileDialogInfo ()
        {
            // DefaultValue does not set the field, so the constructor sets it to match the
            // declared default of true.
            OverwritePrompt = true;
        }


        internal void ApplyTo(System.Windows.Forms.SaveFileDialog value)
        {
            base.ApplyTo(value);
            value.CreatePrompt = this.CreatePrompt;
            value.OverwritePrompt = this.OverwritePrompt;
        }
    }
}
