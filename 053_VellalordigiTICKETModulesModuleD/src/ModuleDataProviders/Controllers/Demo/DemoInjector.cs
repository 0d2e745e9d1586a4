/*
 * A small form for loading demo text and injecting it. The user picks a file from a demo
 * "Responses" folder and its text is shown. On Process Data, that text is matched against fixed
 * markers to choose a sample file from a demo "Objects" folder, which is copied into a live
 * "MobileToMobile\Objects" folder under the common application data path. The form runs on its own
 * thread, and the file dialog runs on a separate STA thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing.Controllers;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Controllers.Demo
{
	internal partial class DemoInjector : Form
	{
		/// <summary>
		/// Backing fields for the three lazily resolved folders; each stays null until its property
		/// is first read.
		/// </summary>
		private DirectoryInfo _DemoDataDirectory;
		private DirectoryInfo _DemoResponsesDirectory;
		private DirectoryInfo _MobileToMobileDataDirectory; 

		/// <summary>
		/// Each property resolves its folder once, caches it and returns the cached instance after
		/// that.
		/// </summary>
		private DirectoryInfo DemoDataDirectory { get { EnsureDemoDataDirectory(); return _DemoDataDirectory; } }
		private DirectoryInfo DemoResponsesDirectory { get { EnsureDemoResponsesDirectory(); return _DemoResponsesDirectory; } }
		private DirectoryInfo MobileToMobileDataDirectory { get { EnsureMobileToMobileDataDirectory(); return _MobileToMobileDataDirectory; } }

		
		public DemoInjector()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Called from any thread; off the UI thread it re-enters itself through Invoke, so the
		/// text box is only written on its owning thread.
		/// </summary>
		private void AppendRawResponse(string value)
		{
			if (InvokeRequired)
			{
				Invoke(new Action<string>(AppendRawResponse), value); 
			}
			else
			{
				RawResponse.Text += value;
			}
		}

		private void EnsureDemoDataDirectory()
		{
			if (_DemoDataDirectory == null)
			{
				// The folder is built from CommonApplicationData, then "DemoResources",
				// "MobileToMobile" and "Objects", and is passed to EnsureExists before it is
				// cached.
				var result = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DemoResources", "MobileToMobile", "Objects"));
				result.EnsureExists(); 
				_DemoDataDirectory = result;
			}
		}

		private void EnsureDemoResponsesDirectory()
		{
			if (_DemoResponsesDirectory == null)
			{
				var result = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DemoResources", "MobileToMobile", "Responses"));
				result.EnsureExists(); 
				_DemoResponsesDirectory = result;
			}
		}

		private void EnsureMobileToMobileDataDirectory()
		{
			if (_MobileToMobileDataDirectory == null)
			{
				// This path has no "DemoResources" segment, so copies land outside the demo tree.
				var result = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "MobileToMobile", "Objects"));
				result.EnsureExists(); 
				_MobileToMobileDataDirectory = result;
			}
		}

		/// <summary>
		/// The text box is cleared on every click, whether or not a marker matched.
		/// </summary>
		private void OnProcessData(object sender, EventArgs e)
		{
			string rawData = RawResponse.Text; 
			FileInfo sampleDataFile; 
			if(TryFindFile(DemoDataDirectory, rawData, out sampleDataFile)){
				if (!sampleDataFile.Exists)
				{
					// A marker matched but its sample file is absent; the exception leaves this
					// click handler.
					throw new InvalidOperationException(string.Format("File '{0}' does not exist", sampleDataFile.FullName));
				}
				var destinationFile = MobileToMobileDataDirectory.GetFile(sampleDataFile.Name); 
				// The copy overwrites any earlier copy with the same name.
				sampleDataFile.CopyTo(destinationFile, true);
				// The read-only flag is cleared on the copy so later writers can change or replace
				// it.
				if ((destinationFile.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
				{
					destinationFile.Attributes &= ~FileAttributes.ReadOnly;
				}
			}
			RawResponse.Clear(); 
		}

		private void OnSelectFile(object sender, EventArgs e)
		{
			string data;
			// Nothing is appended when the dialog is cancelled or the read fails, because
			// TrySelectFile then returns false.
			if (TrySelectFile(DemoResponsesDirectory, out data))
			{
				AppendRawResponse(data);
			}
		}
	 
		private static void Restart(IModuleDataImporter importer)
		{
			importer.Stop();
			importer.Start(); 
		}

		/// <summary>
		/// Returns the file's text, or null when the dialog is not confirmed or reading throws;
		/// read errors are reported in a message box.
		/// </summary>
		private static string SelectFile(DirectoryInfo responsesDirectory)
		{
			string result = null;
			responsesDirectory.EnsureExists();
			using (var dialog = new OpenFileDialog())
			{
				dialog.InitialDirectory = responsesDirectory.FullName;
				dialog.Filter = "Sample Files (*.M2M)|*.demo";
				dialog.FilterIndex = 2;
				dialog.RestoreDirectory = true;

				if (dialog.ShowDialog()  == DialogResult.OK)
				{
					try
					{
						using (var stream = dialog.OpenFile()){
							result = stream.ToString(digiTICKETEncoding.Default);
						}
					}
					catch (Exception ex)
					{
						result = null; 
						MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
					}
				}
			}

			return result; 
		}

		/// <summary>
		/// Starts the form on a new thread so the caller is not blocked by ShowDialog.
		/// </summary>
		public static void ShowInjector(IEnumerable<IModuleDataImporter> importers)
		{
			var injectorThread = new Thread(ShowInjector);
			injectorThread.Start(); 
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		private static void ShowInjector()
		{
			// Any injector already open is closed first. Close is sent through Invoke because each
			// form belongs to the thread that created it.
			var injectorForms = Application.OpenForms.OfType<DemoInjector>().ToArray();
			injectorForms.ForEach(x => x.Invoke(new Action(x.Close))); 
			using (var injectorForm = new DemoInjector())
			{
				injectorForm.ShowDialog(); 
			}
		}

		/// <summary>
		/// Markers are tested in order and the first match wins. If a text holds two markers, the
		/// earlier branch decides. With no match, result stays null and false is returned.
		/// </summary>
		private static bool TryFindFile(DirectoryInfo directory, string value, out FileInfo result)
		{
			result = null;
			if (value.Contains("A23241340"))
			{
				result = directory.GetFile("Sam_Sample.M2M"); 
			}
			else if (value.Contains("C12345678"))
			{
				result = directory.GetFile("Terry_Test.M2M"); 
			}
			else if (value.Contains("CHEV-SUB"))
			{
				result = directory.GetFile("1999_Chev.M2M"); 
			}
			else if (value.Contains("SUBURBAN"))
			{
				result = directory.GetFile("2007_Chev.M2M"); 
			}
			else if (value.Contains("NISS"))
			{
				result = directory.GetFile("1990_Niss.M2M"); 
			}
			else if (value.Contains("Exampleton"))
			{
				result = directory.GetFile("Pat_Exampleton.M2M"); 
			}
			else if (value.Contains("08/22/2014 11:11"))
			{
				result = directory.GetFile("2003_Cadillac.M2M"); 
			}
			else if (value.Contains("08/28/2014 10:16"))
			{
				result = directory.GetFile("2003_Mercury.M2M"); 
			}
			else if (value.Contains("07/14/2014 01:21"))
			{
				result = directory.GetFile("Jane_Doe.M2M"); 
			}
			else if (value.Contains("07/14/2014 01:12"))
			{
				result = directory.GetFile("John_Doe.M2M"); 
			}

			return (result != null);
		}

		private static bool TrySelectFile(DirectoryInfo responsesDirectory, out string result)
		{
			string data = null;
			// OpenFileDialog needs an STA thread. The caller blocks on Join until the dialog
			// closes, and then reads the captured data.
			var thread = new Thread(new ThreadStart(() => data = SelectFile(responsesDirectory)));
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start(); 
			thread.Join();
			result = data; 
			return (result != null);
		}
	}
}
