/*
 * Before installation this clears the application's folder under the common application data
 * folder. It first looks for .DTR incident files in any "Incident" subfolder. If there are any, it
 * asks the user to confirm, then moves them into a backup subfolder that the cleanup leaves alone.
 * Declining throws InstallException, which stops the install before anything is deleted. Static
 * helpers register and delete a Task Scheduler task that runs an executable under the SYSTEM
 * service account.
 */
using Microsoft.Win32.TaskScheduler;
using Vellalor.digiTICKET.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using IOPath = System.IO.Path;
using TSTask = Microsoft.Win32.TaskScheduler.Task;

namespace Vellalor.digiTICKET
{
	/// <summary>
	/// RunInstaller(true) lets installer tooling find and run this class as a custom installer.
	/// </summary>
	[RunInstaller(true)]
	public class CustomInstall : Installer
	{
		#region Constructor
		public CustomInstall()
		{
			InitializeComponent();
		}
		#endregion

		#region Methods

		/// <summary>
		/// Incidents must be moved before RemoveExistingApplicationFiles runs, otherwise its
		/// recursive folder delete would remove them too.
		/// </summary>
		protected override void OnBeforeInstall(IDictionary savedState)
		{
			string programData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

			DirectoryInfo folder = new DirectoryInfo(IOPath.Combine(programData, DIGITICKET_FOLDER));

			if (folder.Exists)
			{
				Context.LogMessage(string.Format("Folder \"{0}\" already exists", folder.FullName));

				// Now check to see if there are any incidents that need to be preserved
				var existingIncidents = GetExistingIncidents(folder);

				if (existingIncidents.Any())
				{
					// Incidents exist, ask user if we should save them?
					Context.LogMessage(string.Format("Found incidents \"{0}\"", string.Join(", ", existingIncidents.Select(x => x.Name).ToArray())));
					
					var backupFolder = new DirectoryInfo(IOPath.Combine(folder.FullName, BACKUP_FOLDER));

					// Form.ActiveForm can be null, in which case the message box has no owner
					// window.
					if (System.Windows.Forms.MessageBox.Show(System.Windows.Forms.Form.ActiveForm, 
						"Previous tickets have been detected on the device, if you continue these tickets will be deleted.  Would you like to continue?", "Warning", 
						System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
					{
						Context.LogMessage("Moving incidents to backup");

						if (!backupFolder.Exists)
						{
							backupFolder.Create();
						}

						MoveIncidents(existingIncidents, backupFolder);
					}
					else
					{
						throw new InstallException("Installation Stopped");
					}
				}
				
				// Runs whether or not incidents were found, as long as the folder exists.
				RemoveExistingApplicationFiles(folder);
			}

			base.OnBeforeInstall(savedState);
		}

		private void RemoveExistingApplicationFiles(DirectoryInfo folder)
		{
			foreach (var item in folder.GetFiles())
			{
				try
				{
					// Clearing attributes first lets read-only files be deleted. A failure is
					// logged and the loop continues with the next file.
					item.Attributes = FileAttributes.Normal;
					item.Delete();
				}
				catch (Exception exception)
				{
					Context.LogMessage(string.Format("Unable to remove file \"{0}\" : {1}", item.FullName, exception.Message));
				}
			}

			// The backup folder is skipped by exact, case-sensitive name so moved incidents
			// survive. Every other subfolder is deleted recursively.
			foreach (var item in folder.GetDirectories().Where(x => !x.Name.Equals(BACKUP_FOLDER)))
			{
				try
				{
					item.Delete(recursive: true);
				}
				catch (Exception exception)
				{
					Context.LogMessage(string.Format("Unable to remove folder \"{0}\" : {1}", item.FullName, exception.Message));
				}
			}

		}

		/// <summary>
		/// Incidents from different Incident folders all land flat in one backup folder, so names
		/// can collide.
		/// </summary>
		private static void MoveIncidents(IEnumerable<FileInfo> incidents, DirectoryInfo backupFolder)
		{			
			foreach (var incident in incidents)
			{
				// Set the destination filename
				var destinationIncident = new FileInfo(IOPath.Combine(backupFolder.FullName, incident.Name));

				// Each pass appends "X" to the current candidate's base name and keeps the
				// original extension. For example, "A.DTR" becomes "AX.DTR", then "AXX.DTR", until
				// a free name is found.
				while (destinationIncident.Exists)
				{
					// The name already exists (i.e. Ticket has been submitted to Web over 2 times?), so just change the filename
					destinationIncident = new FileInfo(IOPath.Combine(backupFolder.FullName, IOPath.GetFileNameWithoutExtension(destinationIncident.Name) + "X" + incident.Extension));
				}

				try
				{
					incident.MoveTo(destinationIncident.FullName);
				}
				catch (Exception exception)
				{
					// A failed move aborts the install. Files moved earlier stay in the backup
					// folder.
					throw new InstallException(string.Format("Unable to backup incident \"{0}\"", destinationIncident.Name), exception);
				}
			}
		}

		private static IEnumerable<FileInfo> GetExistingIncidents(DirectoryInfo folder)
		{
			// Matches directories named Incident at any depth. ToArray fixes the result, so Any()
			// and the later move loop see the same files.
			return folder.GetDirectories(INCIDENT_FOLDER, SearchOption.AllDirectories).SelectMany(x => x.GetFiles("*.DTR")).ToArray();
		}

		protected override void OnAfterInstall(System.Collections.IDictionary savedState)
		{
		}

		protected override void OnAfterUninstall(System.Collections.IDictionary savedState)
		{
		}

		/// <summary>
		/// Fires ten seconds after registration and at every logon, running the executable in the
		/// MobileToMobile subfolder of AppConfig.AppDirectory.
		/// </summary>
		private static void ScheduleMobileToMobileTask()
		{
			using (TaskService ts = new TaskService())
			{
				// Create a new task definition and assign properties
				TaskDefinition td = ts.NewTask();
				td.RegistrationInfo.Description = "Listens for response data";

				// Start shortly after registration and at every logon
				td.Triggers.Add(new TimeTrigger(DateTime.Now + TimeSpan.FromSeconds(10.0)));
				td.Triggers.Add(new LogonTrigger());

				// Create an action that will launch the activity engine whenever a trigger fires
				td.Actions.Add(new ExecAction(AppConfig.AppDirectory +@"\MobileToMobile\Vellalor.Activity.ActivityEngine.digiTICKET.exe", null, null));

				td.Settings.DisallowStartIfOnBatteries = false;
				td.Settings.StopIfGoingOnBatteries = false;
				td.Settings.IdleSettings.StopOnIdleEnd = false;
				// TimeSpan.Zero removes the execution time limit, so the listener is not stopped
				// after a set run time.
				td.Settings.ExecutionTimeLimit = TimeSpan.Zero;
				td.RegistrationInfo.Description = "Listens for response data";

				// Register the task in the root folder
				ts.RootFolder.RegisterTaskDefinition(@"Listens for response data", td, TaskCreation.Create, "SYSTEM", null, TaskLogonType.ServiceAccount, null);
			}
		}

		private static void DeleteMobileToMobileTask()
		{
			using (TaskService ts = new TaskService())
			{
				// Throws if no task with this name exists in the root folder.
				ts.RootFolder.DeleteTask(SERVICE_NAME, exceptionOnNotExists: true);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
		}

		#endregion

		/// <summary>
		/// Name of the backup subfolder, used both as the move target and as the exclusion in
		/// cleanup.
		/// </summary>
		const string BACKUP_FOLDER = "digiTICKET_Backup";
		#region Variables
		const string DIGITICKET_FOLDER = "digiTICKET";		
		const string INCIDENT_FOLDER = "Incident";

		private IContainer components = null;
		#endregion

		const string SERVICE_NAME = "Mobile-To-Mobile";
	}
}
