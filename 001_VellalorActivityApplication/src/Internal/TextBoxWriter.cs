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

        }

        public override void Write(char[] buffer, int index, int count)
        {

        }
    }
}
