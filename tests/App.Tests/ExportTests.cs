/*
 * Exports a saved ticket through the Court exporter and checks two outcomes: the export file lands
 * in a temporary folder, and the ticket gains an export item for that exporter. TicketExporter
 * hands the download to its DownloadExportFileCommand. Here that command writes the file through
 * FileEndPoint and then reports success on the AsyncStatusMonitor it is passed, either by calling
 * Completed or by setting Result. Each test covers one of those two ways of finishing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Exporting;
using Vellalor.digiTICKET.Exporting.EndPoints;
using Vellalor.digiTICKET.Exporting.Exporters;
using Vellalor.digiTICKET.Transformers;
using Vellalor.digiTICKET.Utilities.Providers;
using Xunit;

namespace App.Tests
{
    [Collection("session")]
    public class ExportTests
    {
        /// <summary>The officer's choice of a folder for the downloaded export file: the file end point writes it there.</summary>
        private sealed class DownloadToFolder : ICommand
        {
            /// <summary>
            /// Folder the file end point writes into; each test creates a fresh one under the temp
            /// path and deletes it at the end.
            /// </summary>
            public string Folder;
            /// <summary>
            /// Chooses how success is reported: true calls Completed(true, null), false only sets
            /// Result.
            /// </summary>
            public bool CallCompleted;
            public event EventHandler CanExecuteChanged { add { } remove { } }
            public bool CanExecute(object parameter) { return true; }

            public void Execute(object parameter)
            {
                // The exporter passes an object array. Element 1 is the export file's IDataInfo
                // and element 2 is the monitor awaiting the download; element 0 is not read here.
                var args = (object[])parameter;
                new FileEndPoint().Send(Folder, (IDataInfo)args[1]);
                if (CallCompleted)
                    ((AsyncStatusMonitor<bool>)args[2]).Completed(true, null);
                else
                    ((AsyncStatusMonitor<bool>)args[2]).Result = true;
            }
        }

        public ExportTests(SessionFixture fixture)
        {
        }

        [Fact]
        public void TicketExportWritesTheServersExportFileToAFolderAndMarksTheTicketExported()
        {
            var credentials = new ApplicationCredentialsProvider().GetItem(1, Device.CurrentDevice);
            // The ticket returned by Save carries the TicketId used later to read its export items
            // back.
            var ticket = (Ticket)DataAccess.Save(credentials, new Ticket { CitationNumber = "EXP-1" }).Result;
            var exporter = ExportManager.VisibleExporters.Single(x => x.Name == "Court");
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

            ITransformer<IApplicationCredentials, IExporter, IEnumerable<Ticket>, TemplateParts?, bool> export = new TicketExporter { DownloadExportFileCommand = new DownloadToFolder { Folder = folder } };
            // Null is passed for the TemplateParts argument; the assertion expects Transform to
            // return true once the download command has reported success.
            Assert.True(export.Transform(credentials, exporter, new[] { ticket }, null));

            Assert.Contains("EXP-1", File.ReadAllText(Directory.GetFiles(folder).Single()));
            // A template limited to export items and keyed by TicketId selects only this ticket's
            // export record. Single asserts exactly one exists, and it must name the Court
            // exporter.
            var template = Ticket.GetTemplate(TemplateParts.TicketExportItems);
            template.TicketId = ticket.TicketId;
            Assert.Equal(exporter.ExporterId, DataAccess.Select(credentials, new[] { template }).Single().ExportItems.Single().ExporterId);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TicketExportWhoseDownloadCallsCompletedMarksTheTicketExported()
        {
            var credentials = new ApplicationCredentialsProvider().GetItem(1, Device.CurrentDevice);
            var ticket = (Ticket)DataAccess.Save(credentials, new Ticket { CitationNumber = "EXP-2" }).Result;
            var exporter = ExportManager.VisibleExporters.Single(x => x.Name == "Court");
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

            ITransformer<IApplicationCredentials, IExporter, IEnumerable<Ticket>, TemplateParts?, bool> export = new TicketExporter { DownloadExportFileCommand = new DownloadToFolder { Folder = folder, CallCompleted = true } };
            Assert.True(export.Transform(credentials, exporter, new[] { ticket }, null));

            var template = Ticket.GetTemplate(TemplateParts.TicketExportItems);
            template.TicketId = ticket.TicketId;
            Assert.Equal(exporter.ExporterId, DataAccess.Select(credentials, new[] { template }).Single().ExportItems.Single().ExporterId);
            Directory.Delete(folder, true);
        }
    }
}
