using System;
using System.Collections.Generic;
using System.Windows.Input;
using Vellalor.digiTICKET.Utilities.Commanding;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Modules.SummaryItems.Controllers;
using Vellalor.digiTICKET.Data.DataFramework;

namespace Vellalor.digiTICKET.Controls.Hardware.PrinterTest.laptop
{
	/// <summary>
	/// Represents an extension item on the toolbar that allows the operator to test the printer
	/// </summary>
	public class TestPrinterExtensionToolBarItem : ToolBarExtensionBase<ISummaryItems>
	{
		// ------------------------------------------------------------------
		#region Private Constants

		/// <summary>
		/// The text that shows in the item
		/// </summary>
		private const string ITEM_TEXT = "Test Printer";

		#endregion // Private Constants


		// ------------------------------------------------------------------
		#region Private Fields

		/// <summary>
		/// Contains the backing field of <see cref="PrinterTestCommand" />.
		/// </summary>
		private EnableableCommand _PrinterTestCommand;

		#endregion // Private Fields


		// ------------------------------------------------------------------
		#region Private Properties

		/// <summary>
		/// Gets the <see cref="ICommand"/> that triggers the printer test
		/// </summary>
		/// <value>The printer test command.</value>
		private ICommand PrinterTestCommand
		{
			get
			{
				EnsurePrinterTestCommand();
				return _PrinterTestCommand;
			}
		}

		#endregion // Private Properties


		// ------------------------------------------------------------------
		#region Private Methods

		/// <summary>
		/// Ensures that the <see cref="PrinterTestCommand"/> is created.
		/// </summary>
		private void EnsurePrinterTestCommand()
		{
			// Created lazily once and reused, so every button built for this item shares one
			// command instance.
			if (_PrinterTestCommand == null)
			{
				EnableableCommand newCommand =
					new EnableableCommand(TestPrinter);

				_PrinterTestCommand = newCommand;
			}
		}

		/// <summary>
		/// Only failures raised while starting the print are handled here; errors during printing
		/// arrive later in TestPrintFinished.
		/// </summary>
		private void TestPrinter() 
		{
			Exception thrownException = null;
			try
			{
				//Creates an incident and tests the printer with it for testing data
				Incident incident = new Incident();
				// An empty Incident is printed as the sample record, so the output only shows that
				// the printer responds.
				Printing.Printer.BeginPrint(incident, new AsyncCallback(TestPrintFinished), null);

			}
			catch (Exception e)
			{
				thrownException = e;
			}
			if (thrownException != null)
			{
				Utilities.ExceptionHandler.Handle(thrownException);
			}
		}
		
		/// <summary>
		/// Runs as the callback of BeginPrint, possibly on another thread. AsyncState is always
		/// null as started here, so the dispose branches only act if a caller passes an IDisposable
		/// state.
		/// </summary>
		protected void TestPrintFinished(IAsyncResult ar)
		{
			IDisposable disposable = ar.AsyncState as IDisposable;
			Exception error;
			try
			{
				// EndPrint reports failure through the out parameter; rethrowing it sends it to
				// the same catch blocks as an exception thrown by EndPrint itself.
				Printing.Printer.EndPrint(ar, out error);
				if (error != null)
				{
					throw error;
				}
			}
			catch (Printing.PrintCanceledException) 
			{ 
				//user canceled
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			catch (Exception ex)
			{
				if (disposable != null)
				{
					disposable.Dispose();
				}
				//send to exception handler
				Utilities.ExceptionHandler.Handle(ex);
			}
		}

		#endregion // Private Methods


		// ------------------------------------------------------------------
		#region Protected Methods

		protected override bool TryCreateToolBarBandItems(ViewContext context, out IEnumerable<IVisualToolItem> result)
		{
			List<IVisualToolItem> returnList = new List<IVisualToolItem>();
			// The single toolbar button is always created visible.
			returnList.Add(CreateViewReturnsVisualToolItem(context, PrinterTestCommand, true));

			result = returnList;
			// Always true, since the list is created just above.
			return result != null;
		}

		#endregion // Protected Methods


		// ------------------------------------------------------------------
		#region Private Static Methods

		private static IVisualToolItem
			CreateViewReturnsVisualToolItem(ViewContext context, ICommand command, bool visible)
		{
			return
				VisualToolItemFactory
					.CreateButton
					(
						context,
						Images.TestPrinter,
						ITEM_TEXT,
						command,
						visible
					);
		}

		#endregion // Private Static Methods
	}
}
