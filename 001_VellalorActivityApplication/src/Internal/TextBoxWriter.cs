/*
 * Redirects text written through the TextWriter API into a RichTextBox, appending on the control's
 * UI thread whether or not the caller is on it. Single characters go through the buffer overload,
 * which does the marshalling.
 */
using Vellalor.Activity.Security.Encryption;
using Vellalor.Activity.Utils.Encoding;
using System.IO;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace Vellalor.Activity.Application.Internal
{
    /// <summary>
    /// Adapts a RichTextBox as a TextWriter and reports the Vellalor default encoding for anything
    /// that checks it.
    /// </summary>
    public class TextBoxWriter : TextWriter
    {
        RichTextBox _Output;

        public override System.Text.Encoding Encoding => VellalorEncoding.Default;

        public TextBoxWriter(RichTextBox output)
        {
            _Output = output;
        }

        public override void Write(char value)
        {
            Write(new[] { value }, 0, 1);
        }

        public override void Write(char[] buffer, int index, int count)
        {
            var text = new string(buffer, index, count);
            // BeginInvoke queues the append without waiting, so the chars are copied to a string
            // first; calls already on the UI thread append directly.
            if (_Output.InvokeRequired)
            {
                _Output.BeginInvoke((MethodInvoker)(() => _Output.AppendText(text)));
            }
            else
            {
                _Output.AppendText(text);
            }
        }
    }
}
