/*
 * Builds a window with five input fields and two buttons. Load Job looks up the allowed job
 * definition for the typed user, password, customer, environment and job name, and shows it
 * re-indented and coloured. Run Job runs the job for the same five values and appends its
 * deserialized response to the output box. Errors from either button go to that box as messages,
 * and from construction on the console writer is a TextBoxWriter over it.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using Vellalor.Activity.Application.Internal;
using Vellalor.Activity.Engine;
using Vellalor.Activity.Utils;
using Vellalor.Activity.Utils.Extensions;
using XmlView = Vellalor.Activity.Application.Internal.XmlRichTextBox.XmlRichTextBox;

namespace Vellalor.Activity.Application
{
    /// <summary>
    /// Developer window: loads a job definition from the Web API, shows its XML and runs the job.
    /// </summary>
    public class ActivityEngineForm : Form
    {
        private readonly TextBox _UserName = new TextBox();
        private readonly TextBox _Password = new TextBox { UseSystemPasswordChar = true };
        private readonly TextBox _CustomerName = new TextBox();
        private readonly TextBox _EnvironmentName = new TextBox();
        private readonly TextBox _JobName = new TextBox();
        private readonly XmlView _JobXml = new XmlView { Dock = DockStyle.Fill, ReadOnly = true, Font = new Font(FontFamily.GenericMonospace, 9) };
        private readonly RichTextBox _Output = new RichTextBox { Dock = DockStyle.Bottom, Height = 120, ReadOnly = true };

        public ActivityEngineForm()
        {
            Text = "Activity Engine";
            Size = new Size(800, 600);

            var fields = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 60 };
            foreach (var field in new[] { Tuple.Create("User", _UserName), Tuple.Create("Password", _Password), Tuple.Create("Customer", _CustomerName), Tuple.Create("Environment", _EnvironmentName), Tuple.Create("Job", _JobName) })
            {
                fields.Controls.Add(new Label { Text = field.Item1, AutoSize = true });
                fields.Controls.Add(field.Item2);
            }
            var load = new Button { Text = "Load Job" };
            load.Click += (s, e) => LoadJob();
            var run = new Button { Text = "Run Job" };
            run.Click += (s, e) => RunJob();
            fields.Controls.Add(load);
            fields.Controls.Add(run);

            // The filling XML view is added first because docking lays out the last-added control
            // first: the field strip takes the top, the output box the bottom, and the XML view
            // gets what remains.
            Controls.Add(_JobXml);
            Controls.Add(_Output);
            Controls.Add(fields);

            Console.SetOut(new TextBoxWriter(_Output));
        }

        private void LoadJob()
        {
            try
            {
                var jobView = JobDefsHelper.GetAllowedJobDefinitionConfiguration(_UserName.Text, _Password.Text, _CustomerName.Text, _EnvironmentName.Text, _JobName.Text);
                // A null result puts a notice in the XML view instead; a value that is not
                // well-formed XML throws in XElement.Parse, and its message lands in the output
                // box.
                _JobXml.SetXml(jobView == null ? "JobDefinition not found for the provided criteria." : XElement.Parse(jobView.Value).ToString());
            }
            catch (Exception ex)
            {
                _Output.AppendText(ex.Message + Environment.NewLine);
            }
        }

        /// <summary>
        /// This is async void, so the catch below is all that keeps a failure from escaping to the
        /// window.
        /// </summary>
        private async void RunJob()
        {
            try
            {
                var jobInformation = new JobInformation(_UserName.Text, _Password.Text, _CustomerName.Text, _EnvironmentName.Text, _JobName.Text);
                // The job runs off this window's thread, so its awaits don't wait on the window.
                var response = await Task.Run(() => jobInformation.InokeAsync());
                // After the await the code is back on the window thread, so the output box can be
                // written directly; a null response prints just the prefix.
                _Output.AppendText("Job Output: " + (response == null ? string.Empty : response.Deserialize()) + Environment.NewLine);
            }
            catch (Exception ex)
            {
                _Output.AppendText(ex.Message + Environment.NewLine);
            }
        }
    }
}
