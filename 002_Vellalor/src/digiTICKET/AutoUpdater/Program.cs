/*
 * Entry point that logs the start and runs Updater.ProcessUpdates. Any exception ProcessUpdates
 * throws is caught and logged by its message instead of escaping Main.
 */
using System;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.AutoUpdater
{
	internal static class Program
	{
		[MTAThread]
		private static void Main(params string[] args)
		{
			try
			{
				Log.Add("*************Starting digiTICKETUpdater process***************", LogMessageType.Debug);
				// This handler is registered only around the ProcessUpdates call and is removed
				// once that call returns normally.
				AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(Program.OnUnhandledException);
				Updater.ProcessUpdates();
				AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler(Program.OnUnhandledException);
			}
			catch (Exception exception)
			{
				Log.Add(string.Format("EXCEPTION : Unable to start diBgiTICKET Updater. Exception : {0}.", exception.Message), LogMessageType.Debug);
			}
		}

		private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			MessageBox.Show("UnhandledException");
		}
	}
}
