using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Vellalor.Activity.Application;
using Vellalor.Activity.Common.Activities.Repeater;
using Vellalor.Activity.Definitions;
using Vellalor.Activity.Instantiables;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Activity.Tests
{
    public class ActivityTests
    {
        // One stand-in Web API for the whole run, on the address the test config's webApiUri names.
        private static readonly string Work = Path.Combine(Path.GetTempPath(), "ActivityTests" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Lazy starts the API only once, on the first read of Api.Value. It takes the address, the
        /// Jobs folder beside the test assembly, and the work directory. Every test that runs a job
        /// reads Value first.
        /// </summary>
        private static readonly Lazy<object> Api = new Lazy<object>(() =>
            ActivityWebApi.Start("http://127.0.0.1:18642/", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Jobs"), Work));

        /// <summary>
        /// initialRepository is inserted as raw JSON, so callers pass object text such as
        /// {"Text":"a,b,c"}; null leaves the key out. jobName goes in between quotes without
        /// escaping.
        /// </summary>
        private static string Json(string jobName, string initialRepository = null) =>
            "{\"userName\":\"demo\",\"password\":\"demo\",\"customerName\":\"Demo\",\"environmentName\":\"TEST\",\"jobName\":\"" + jobName + "\"" +
            (initialRepository == null ? "" : ",\"initialRepository\":" + initialRepository) + "}";

        // Runs the engine's exe entry point as the command line would and returns what it printed.
        private static string RunMain(params string[] args)
        {
            _ = Api.Value;
            // The saved writer is put back in finally, so the console is restored even when the
            // entry point throws and later tests do not write into this test's StringWriter.
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // args is wrapped in an object[] so it reaches Main as its single string[]
                // parameter rather than being spread as separate arguments. An exception from Main
                // arrives wrapped in TargetInvocationException.
                typeof(ActivityEngineForm).Assembly.EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>
        /// Creates the file's directory, and writes text only when it is given, so the same call
        /// serves to prepare an input or just to get a path to check. For "tellefen/" it creates
        /// the folder and returns a path ending in a separator.
        /// </summary>
        private static string WorkFile(string path, string text = null)
        {
            var file = Path.Combine(Work, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            if (text != null) File.WriteAllText(file, text);
            return file;
        }

        [Fact]
        public void CommonActivitiesJobRunsFromJsonArgument()
        {
            // Inputs for the job: after the run, in/ is found as in.zip and Logs/x.log as
            // Uploads/Logs/x.log.
            WorkFile("in/a.txt", "hi");
            WorkFile("Logs/x.log", "log");

            var output = RunMain(Json("CommonActivities", "{\"Text\":\"a,b,c\"}"));

            // The repository's Text "a,b,c" comes back as three Items and a Count of 3.
            Assert.Contains("Job Output: {\"Items\":[\"a\",\"b\",\"c\"],\"Count\":3,\"FilePath\":", output);
            Assert.True(File.Exists(WorkFile("in.zip")));
            Assert.Equal("hello", File.ReadAllText(WorkFile("Uploads/Posted/hello.txt")));
            Assert.Equal("log", File.ReadAllText(WorkFile("Uploads/Logs/x.log")));
        }

        [Fact]
        public void AppConfigModeRunsTheConfiguredJob()
        {
            // With no argument, the engine runs the job its config names; that job's output also
            // holds Count 3.
            Assert.Contains("\"Count\":3", RunMain());
        }

        [Fact]
        public void AnArgumentThatFailsRunsNoOtherJob()
        {
            // No jobName: the argument can't be read, and the job the config names must not run instead.
            var output = RunMain("{\"userName\":\"demo\",\"password\":\"demo\",\"customerName\":\"Demo\",\"environmentName\":\"TEST\"}");

            Assert.DoesNotContain("Job Output", output);
        }

        [Fact]
        public void DigiTicketExportRequestsDataUpdatesStatusThenFindsNoneLeft()
        {
            // The first run exports ticket 1001 and updates its status.
            var output = RunMain(Json("DigiTicketExport"));
            Assert.Contains("1001", output);
            Assert.Contains("\"UpdateSucceeded\":true", output);

            // The batch is now exported: the no-tickets branch ends the job without output.
            Assert.DoesNotContain("Job Output", RunMain(Json("DigiTicketExport")));
        }

        [Fact]
        public void AnExportBatchWithNullContentTakesTheNoTicketsStep()
        {
            _ = Api.Value;
            // The export service answers the batch request with a batch whose content is null.
            var service = new HttpListener();
            service.Prefixes.Add("http://127.0.0.1:18642/api/AutoExport/");
            service.Start();
            var served = false;
            // Serves a single request. The catch absorbs the exception EndGetContext raises if the
            // listener is closed before any request came.
            service.BeginGetContext(ar =>
            {
                try
                {
                    var response = service.EndGetContext(ar).Response;
                    served = true;
                    var bytes = System.Text.Encoding.UTF8.GetBytes("{\"Base64Content\":null}");
                    response.OutputStream.Write(bytes, 0, bytes.Length);
                    response.Close();
                }
                catch (Exception) { }
            }, null);
            try
            {
                var output = RunMain(Json("NullBatchExport", "{\"Text\":\"none\"}"));

                Assert.True(served);
                Assert.Contains("Job Output: {\"NoTickets\":[\"none\"]}", output);
            }
            finally
            {
                service.Close();
            }
        }

        [Fact]
        public void TellefenExportWritesTablesZipsAndReportsTicketIds()
        {
            var output = RunMain(Json("TellefenExport"));

            Assert.Contains("{\"ProcessedData\":[2001],\"UpdateSucceeded\":true}", output);
            // Exactly one file named after the processed ticket 2001 must appear in the tellefen
            // folder.
            Assert.Single(Directory.GetFiles(WorkFile("tellefen/"), "D7_2001_*.tellefen"));
        }

        [Fact]
        public void ILeadsImportFormatsInfrespMessages()
        {
            Assert.Contains("{\"Messages\":[\"NO RECORD FOUND FOR TAG ABC123\",\"DRIVER LICENSE VALID\"]}", RunMain(Json("ILeadsImport")));
        }

        [Fact]
        public void FastJobGetsTicketAndConvertsIt()
        {
            var output = RunMain(Json("FastVelriRix", "{\"CitationNumber\":\"T100\"}"));

            Assert.Contains("\"TicketId\":42", output);
            Assert.Contains("\"CitationNumber\":\"T100\"", output);
            Assert.Contains("\"StateCode\":\"545.351\"", output);
        }

        [Fact]
        public void FastJobMarksAParkingTicketAsAParkingViolation()
        {
            // The incident has no injuries: the flag comes from the ticket's IsParking.
            Assert.Contains("\"IsParkingViolation\":true", RunMain(Json("FastVelriRix", "{\"CitationNumber\":\"T101\"}")));
        }

        [Fact]
        public void IxvevioJobChopsPdfPerPage()
        {
            // Builds a two-page source PDF for citation C1. The job splits it into
            // C1_L9_Citation.pdf and C1_L9_Notice.pdf, named citation_location_kind, and removes
            // the source.
            var pdf = WorkFile("pdf/C1.pdf");
            var document = new Document();
            PdfWriter.GetInstance(document, new FileStream(pdf, FileMode.Create));
            document.Open();
            document.Add(new Paragraph("page 1"));
            document.NewPage();
            document.Add(new Paragraph("page 2"));
            document.Close();

            RunMain(Json("IxvevioPdf", "{\"CitationNumber\":\"C1\",\"LocationCode\":\"L9\"}"));

            Assert.True(File.Exists(WorkFile("pdf/C1_L9_Citation.pdf")));
            Assert.True(File.Exists(WorkFile("pdf/C1_L9_Notice.pdf")));
            Assert.False(File.Exists(pdf));
        }

        [Fact]
        public void IxvevioJobKeepsTheExtraPagesOfEachCitation()
        {
            // Each citation gets a three-page PDF, so pages beyond the first two exist.
            foreach (var citation in new[] { "C2", "C3" })
            {
                var document = new Document();
                PdfWriter.GetInstance(document, new FileStream(WorkFile("pdf/" + citation + ".pdf"), FileMode.Create));
                document.Open();
                for (var page = 1; page <= 3; page++)
                {
                    document.NewPage();
                    document.Add(new Paragraph(citation + " page " + page));
                }
                document.Close();
            }

            // Comma-separated lists pair each citation with its location: C2 with L1, C3 with L2.
            RunMain(Json("IxvevioPdf", "{\"CitationNumber\":\"C2,C3\",\"LocationCode\":\"L1,L2\"}"));

            Assert.True(File.Exists(WorkFile("pdf/C2_Notice_3.pdf")));
            Assert.True(File.Exists(WorkFile("pdf/C3_Notice_3.pdf")));
        }

        [Fact]
        public void DeveloperWindowRunsAJobWhileStayingResponsiveAndShowsWhatItWrites()
        {
            // The window's thread needs the API up before Run Job is clicked.
            _ = Api.Value;
            var console = Console.Out;
            string shown = null;
            // The window on a thread of its own, run as TryDeveloperMode runs it; the timer ticks only while the window's thread is free.
            var thread = new Thread(() =>
            {
                var form = new ActivityEngineForm();
                var fields = form.Controls.OfType<FlowLayoutPanel>().Single().Controls;
                var output = form.Controls.OfType<RichTextBox>().Single(x => x.Dock == DockStyle.Bottom);
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                // The Forms timer ticks on the window's own thread, so reading the box's text
                // there is safe. Closing the form ends Application.Run and with it the thread.
                timer.Tick += (s, e) => { if (output.Text.Contains("Job Output")) { shown = output.Text; form.Close(); } };
                form.Shown += (s, e) =>
                {
                    // Zip stops at the shorter sequence, so the first five text boxes get user,
                    // password, customer, environment and job name in that order.
                    foreach (var (box, text) in fields.OfType<TextBox>().Zip(new[] { "demo", "demo", "Demo", "TEST", "FailBranch" }, (b, t) => (b, t))) box.Text = text;
                    fields.OfType<Button>().Single(x => x.Text == "Run Job").PerformClick();
                    timer.Start();
                };
                System.Windows.Forms.Application.Run(form);
            });
            thread.Start();
            // The 60-second limit makes a hung window fail the test instead of blocking the run.
            // Console.Out is put back afterwards, whatever the window did with it.
            var ended = thread.Join(60000);
            Console.SetOut(console);

            Assert.True(ended);
            // FailBranch's failing activity is shown, and the job still reaches its output.
            Assert.Contains("ThrowAnException - ContinueOnFail:True", shown);
            Assert.Contains("Job Output: ", shown);
        }

        [Fact]
        public void UnknownJobFailsWithItsReason()
        {
            Assert.Contains("Job Output: System.InvalidOperationException: JobDefinition not found", RunMain(Json("NoSuchJob")));
        }

        [Theory]
        [InlineData(typeof(Vellalor.Activity.Exporting.IXVEVIO.ELBEFEN.API.Edge.Startup))]
        [InlineData(typeof(Vellalor.Activity.Exporting.FAST.VelriRix.API.Edge.Startup))]
        [InlineData(typeof(Vellalor.Activity.Exporting.ShowMe_1_1.API.Edge.Startup))]
        [InlineData(typeof(Vellalor.Activity.Exporting.MelraNia.API.Edge.Startup))]
        public void EdgeStartupRunsAJob(Type startup)
        {
            _ = Api.Value;
            // dynamic binds Invoke at run time. Its Task<object> is awaited with Result, which
            // blocks and wraps any failure in AggregateException.
            dynamic edge = Activator.CreateInstance(startup);
            var result = ((Task<object>)edge.Invoke(Json("ILeadsImport", "{\"IncludePreviouslyExported\":true}"))).Result;

            Assert.Contains("DRIVER LICENSE VALID", (string)result);
        }

        [Fact]
        public void ContinueOnFailDecidesWhetherTheChainGoesOn()
        {
            var output = RunMain(Json("FailBranch", "{\"Text\":\"x\"}"));

            // Only the branch after a ContinueOnFail activity runs; the one after a stopping
            // failure does not appear.
            Assert.Contains("\"AfterContinue\":[\"x\"]", output);
            Assert.DoesNotContain("AfterStop", output);
        }

        [Fact]
        public void ActivitySettingsMustNameAPropertyAndConvertToItsType()
        {
            // Setting values are strings converted to each property's type: "3" becomes an int and
            // "false" a bool. A name that is not a property throws NotSupportedException.
            var repeater = (Repeater)ActivityFactory.Create(typeof(Repeater), new Dictionary<string, string> { { "Repetitions", "3" }, { "ClearRepository", "false" } });
            Assert.Equal(3, repeater.Repetitions);
            Assert.False(repeater.ClearRepository);

            Assert.Throws<NotSupportedException>(() => ActivityFactory.Create(typeof(Repeater), new Dictionary<string, string> { { "Nope", "1" } }));
        }

        [Fact]
        public void JobDefinitionRejectsAnActivityTypeThatCannotBeLoaded()
        {
            // The activity's type name cannot be resolved, and the exception message must name it.
            var xml = "<Job><ID>1</ID><CustomerEnvironment><Name>a</Name><Environment>b</Environment></CustomerEnvironment><SequenceDefs><SequenceDef><ID>1</ID>" +
                      "<Activity><A type=\"No.Such.Activity, NoSuchAssembly\" /></Activity></SequenceDef></SequenceDefs></Job>";

            var ex = Assert.Throws<NotSupportedException>(() => new JobDefFormatter().Deserialize(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml))));
            Assert.Contains("No.Such.Activity", ex.Message);
        }

        [Fact]
        public void JobDefinitionMayStartWithAnXmlDeclaration()
        {
            // An XML declaration and a comment before the root element must not stop the job from
            // being read.
            var xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<!-- a job --><Job><ID>7</ID><Name>Declared</Name><CustomerEnvironment><Name>a</Name><Environment>b</Environment></CustomerEnvironment>" +
                      "<SequenceDefs><SequenceDef><ID>1</ID><StartupOrder>1</StartupOrder><Activity><A type=\"Vellalor.Activity.Common.Activities.Sandbox.ThrowAnException, Vellalor.Activity.Common.Activities\" /></Activity></SequenceDef></SequenceDefs></Job>";

            var def = (IJobDef)new JobDefFormatter().Deserialize(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml)));
            Assert.Equal("Declared", def.Name);
        }

        [Fact]
        public void TryCastReturnsFalseForTextThatIsNoNumber()
        {
            // On failure the out value is the type's default, 0 for int.
            Assert.False(Vellalor.Activity.Utils.TypeHelper.TryCast<int>("abc", out var value));
            Assert.Equal(0, value);
        }
    }
}
