#region Using

using System;
using System.Collections.Generic;
using System.Threading;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.Printing.PrintJobs;
using Vellalor.digiTICKET.Utilities.Threading;

#endregion

namespace Vellalor.digiTICKET.Printing
{
	public class VerifyPrinter
	{
		#region Constructor

		public VerifyPrinter()
		{
		}

		#endregion

		#region Overloads for PrintItem - Entry Points for Async

		/// <summary>
		/// Starts an asynchronous operation to perform the printout or the action specified by the print items
		/// given in <paramref name="items"/>.
		/// </summary>
		/// <typeparam name="T">The type of the items given in <paramref name="items"/>.</typeparam>
		/// <param name="items">An enumeration of items that should be printed / cause the given action.</param>
		/// <param name="checkPrintItemMethod">The method used to determine whether an item needs printing.
		/// If the method returns <c>true</c> the following actions take place:
		/// The item will be printed, or respectively, the action that the item represents will be performed.
		/// If the method returns <c>false</c> the item will be excluded form the print.</param>
		/// <param name="checkPrintItemState">A user defined state that is passed to <paramref name="checkPrintItemMethod"/>
		/// for each call to it.</param>
		/// <param name="callback">The delegate that should be called when the asynchronous operation is finished.</param>
		/// <param name="state">An object with information about the asynchronous state of the asynchronous function call.</param>
		/// <returns>An async result object used to wait for the operation to be finished.</returns>
		public static IAsyncResult BeginPrint<T>([NotNull] IEnumerable<T> items, [CanBeNull] Func<int, T, object, bool> checkPrintItemMethod,
		                                         [CanBeNull] object checkPrintItemState, [CanBeNull] AsyncCallback callback, [CanBeNull] object state)
			where T : IXmlConvertiblePrint
		{
			if (items == null)
			{
				throw new ArgumentNullException(nameof(items));
			}
			else
			{
				// The queue copies the sequence right away on the caller's thread. Any exception
				// from enumerating it is thrown here and not returned by EndPrint, and later
				// changes to the source do not affect the run.
				var retVal = new VerifyItemsAsyncResult<T>(null, callback, state)
				{
					Items = new Queue<T>(items),
					CheckPrintItemMethod = checkPrintItemMethod,
					CheckPrintItemState = checkPrintItemState,
				};
				// Only the first item is started from the thread pool. Every later item is started
				// from the printer's completion callback of the one before.
				ThreadPool.QueueUserWorkItem(x => retVal.PrintNext());
				return retVal;
			}
		}

		/// <summary>
		/// Starts an asynchronous operation to perform the printout or the action specified by the print items
		/// given in <paramref name="items"/>.
		/// </summary>
		/// <typeparam name="T">The type of the items given in <paramref name="items"/>.</typeparam>
		/// <param name="items">An enumeration of items that should be printed / cause the given action.</param>
		/// <param name="checkPrintItemMethod">The method used to determine whether an item needs printing.
		/// If the method returns <c>true</c> the following actions take place:
		/// The item will be printed, or respectively, the action that the item represents will be performed.
		/// If the method returns <c>false</c> the item will be excluded form the print.</param>
		/// <param name="checkPrintItemState">A user defined state that is passed to <paramref name="checkPrintItemMethod"/>
		/// for each call to it.</param>
		/// <param name="callback">The delegate that should be called when the asynchronous operation is finished.</param>
		/// <param name="state">An object with information about the asynchronous state of the asynchronous function call.</param>
		/// <returns>An async result object used to wait for the operation to be finished.</returns>
		public static IAsyncResult BeginPrint<T>([NotNull] IEnumerable<T> items, [CanBeNull] Func<T, object, bool> checkPrintItemMethod,
		                                         [CanBeNull] object checkPrintItemState, [CanBeNull] AsyncCallback callback, [CanBeNull] object state)
			where T : IXmlConvertiblePrint
		{
			// A null check method stays null and is not wrapped, so the shared overload falls back
			// to printing every item. The wrapper ignores the index.
			Func<int, T, object, bool> method = null;
			if (checkPrintItemMethod != null)
			{
				method = (index, item, stat) => checkPrintItemMethod(item, stat);
			}
			return BeginPrint(items, method, checkPrintItemState, callback, state);
		}

		/// <summary>
		/// Starts an asynchronous operation to perform the printout or the action specified by the print items
		/// given in <paramref name="items"/>.
		/// </summary>
		/// <typeparam name="T">The type of the items given in <paramref name="items"/>.</typeparam>
		/// <param name="items">An enumeration of items that should be printed / cause the given action.</param>
		/// <param name="tryGetPrintJobMethod">The method used to determine whether an item needs printing,
		/// and if so, to create a printjob that can be printed by the <see cref="Printer"/>
		/// that represents the print action. If the method returns <c>true</c> the following actions take place:
		/// 
		/// 1) If the item needs printing the created printjob will be printed via the <see cref="Printer"/>.
		/// 2) If the item does NOT need to be printed, the printjob might have been created anyway and result the
		///     action for the item to be performed via the Printer.
		///     ('ticket reactivation').
		/// 
		/// If the method returns <c>false</c> the item will be excluded form the print.</param>
		/// <param name="tryGetPrintJobState">A user defined state that is passed to <paramref name="tryGetPrintJobMethod"/>
		/// for each call to it.</param>
		/// <param name="callback">The delegate that should be called when the asynchronous operation is finished.</param>
		/// <param name="state">An object with information about the asynchronous state of the asynchronous function call.</param>
		/// <returns>An async result object used to wait for the operation to be finished.</returns>
		public static IAsyncResult BeginPrint<T>([NotNull] IEnumerable<T> items, [NotNull] TryGetValueDelegate<int, T, object, PrintJob<T>> tryGetPrintJobMethod,
		                                         [CanBeNull] object tryGetPrintJobState, [CanBeNull] AsyncCallback callback, [CanBeNull] object state)
			where T : IXmlConvertiblePrint
		{
			if (items == null)
			{
				throw new ArgumentNullException(nameof(items));
			}
			else if (tryGetPrintJobMethod == null)
			{
				throw new ArgumentNullException(nameof(tryGetPrintJobMethod));
			}
			else
			{
			    // The queue copies the sequence right away on the caller's thread, so an
			    // enumeration exception is thrown here.
			    var retVal = new VerifyItemsTryGetPrintJobAsyncResult<T>(null, callback, state)
				{
					Items = new Queue<T>(items),
					TryGetPrintJob = tryGetPrintJobMethod,
					TryGetPrintJobState = tryGetPrintJobState,
				};
				ThreadPool.QueueUserWorkItem(x => retVal.PrintNext());
				return retVal;
			}
		}

		/// <summary>
		/// Starts an asynchronous operation to perform the printout or the action specified by the print items
		/// given in <paramref name="items"/>.
		/// </summary>
		/// <typeparam name="T">The type of the items given in <paramref name="items"/>.</typeparam>
		/// <param name="items">An enumeration of items that should be printed / cause the given action.</param>
		/// <param name="tryGetPrintJobMethod">The method used to determine whether an item needs printing,
		/// and if so, to create a printjob that can be printed by the <see cref="Printer"/>
		/// that represents the print action. If the method returns <c>true</c> the following actions take place:
		/// 
		/// 1) If the item needs printing the created printjob will be printed via the <see cref="Printer"/>.
		/// 2) If the item does NOT need to be printed, the printjob might have been created anyway and result the
		///     action for the item to be performed via the Printer.
		///     ('ticket reactivation').
		/// 
		/// If the method returns <c>false</c> the item will be excluded form the print.</param>
		/// <param name="tryGetPrintJobState">A user defined state that is passed to <paramref name="tryGetPrintJobMethod"/>
		/// for each call to it.</param>
		/// <param name="callback">The delegate that should be called when the asynchronous operation is finished.</param>
		/// <param name="state">An object with information about the asynchronous state of the asynchronous function call.</param>
		/// <returns>An async result object used to wait for the operation to be finished.</returns>
		public static IAsyncResult BeginPrint<T>([NotNull] IEnumerable<T> items, [NotNull] TryGetValueDelegate<T, object, PrintJob<T>> tryGetPrintJobMethod,
		                                         [CanBeNull] object tryGetPrintJobState, [CanBeNull] AsyncCallback callback, [CanBeNull] object state)
			where T : IXmlConvertiblePrint
		{
			if (tryGetPrintJobMethod == null)
			{
				throw new ArgumentNullException(nameof(tryGetPrintJobMethod));
			}
			else
			{
				// The adapter discards the index and passes the item, the state and the out job
				// through unchanged. A null items argument is rejected by the overload this calls.
				var method = new TryGetValueDelegate<int, T, object, PrintJob<T>>((int index, T item, object tryState, out PrintJob<T> result)
					=> tryGetPrintJobMethod(item, tryState, out result));
				return BeginPrint(items, method, tryGetPrintJobState, callback, state);
			}
		}

		/// <summary>
		/// Starts an asynchronous operation to perform the printout or the action specified by the already queried
		/// print jobs given in <paramref name="items"/>.
		/// </summary>
		/// <param name="items">An enumeration of print jobs that should be printed / cause the given action.</param>
		/// <param name="checkPrintItemMethod">The method used to determine whether an item needs printing.
		/// If the method returns <c>true</c> the following actions take place:
		/// The item will be printed, or respectively, the action that the item represents will be performed.
		/// If the method returns <c>false</c> the item will be excluded form the print.</param>
		/// <param name="checkPrintItemState">A user defined state that is passed to <paramref name="checkPrintItemMethod"/>
		/// for each call to it.</param>
		/// <param name="callback">The delegate that should be called when the asynchronous operation is finished.</param>
		/// <param name="state">An object with information about the asynchronous state of the asynchronous function call.</param>
		/// <returns>An async result object used to wait for the operation to be finished.</returns>
		public static IAsyncResult BeginPrint([NotNull] IEnumerable<PrintJob> items, [CanBeNull] Func<int, PrintJob, object, bool> checkPrintItemMethod,
		                                      [CanBeNull] object checkPrintItemState, [CanBeNull] AsyncCallback callback, [CanBeNull] object state)
		{
			if (items == null)
			{
				throw new ArgumentNullException(nameof(items));
			}
			else
			{
			    // The queue copies the sequence right away on the caller's thread, so an
			    // enumeration exception is thrown here.
			    var retVal =
				new VerifyPrintJobsAsyncResult(null, callback, state)
				{
					Items = new Queue<PrintJob>(items),
					CheckPrintItemMethod = checkPrintItemMethod,
					CheckPrintItemState = checkPrintItemState,
				};
				ThreadPool.QueueUserWorkItem(x => retVal.PrintNext());
				return retVal;
			}
		}

		/// <summary>
		/// Starts an asynchronous operation to perform the printout or the action specified by the already queried
		/// print jobs given in <paramref name="items"/>.
		/// </summary>
		/// <param name="items">An enumeration of print jobs that should be printed / cause the given action.</param>
		/// <param name="checkPrintItemMethod">The method used to determine whether an item needs printing.
		/// If the method returns <c>true</c> the following actions take place:
		/// The item will be printed, or respectively, the action that the item represents will be performed.
		/// If the method returns <c>false</c> the item will be excluded form the print.</param>
		/// <param name="checkPrintItemState">A user defined state that is passed to <paramref name="checkPrintItemMethod"/>
		/// for each call to it.</param>
		/// <param name="callback">The delegate that should be called when the asynchronous operation is finished.</param>
		/// <param name="state">An object with information about the asynchronous state of the asynchronous function call.</param>
		/// <returns>An async result object used to wait for the operation to be finished.</returns>
		public static IAsyncResult BeginPrint([NotNull] IEnumerable<PrintJob> items, [CanBeNull] Func<PrintJob, object, bool> checkPrintItemMethod,
		                                      [CanBeNull] object checkPrintItemState, [CanBeNull] AsyncCallback callback, [CanBeNull] object state)
		{
			// A null check method stays null, so every job is printed. The wrapper ignores the
			// index.
			Func<int, PrintJob, object, bool> method = null;
			if (checkPrintItemMethod != null)
			{
				method = (index, printJob, printJobState) => checkPrintItemMethod(printJob, printJobState);
			}
			return BeginPrint(items, method, checkPrintItemState, callback, state);
		}

		#endregion

		#region Completion

		/// <summary>
		/// Must be called to perform the necessary cleanup actions before your application can dispose of the asynchrounous
		/// state provided by the <paramref name="ar"/> returned from <see cref="BeginPrint"/>.
		/// </summary>
		/// <param name="ar">The async result that the async method <see cref="BeginPrint"/> returned.</param>
		/// <param name="error">An object that contains detailed information about the error that occurred
		/// while the <see cref="AsyncResult.Complete"/> method completed the operation.</param>
		public static void EndPrint(IAsyncResult ar, out Exception error)
		{
			// Only results created by BeginPrint derive from AsyncResult. Any other IAsyncResult
			// is rejected with InvalidOperationException.
			var result = ar as AsyncResult;
			if (result == null)
			{
				throw new InvalidOperationException();
			}
			else
			{
				// This blocks until the run has finished. It hands back the first error that ended
				// the run, or null when every selected item was printed.
				result.WaitForCompletion(out error);
			}
		}

		#endregion

		#region Sub-Classes for AsyncResult

		/// <summary>
		/// This holds one run over generic items: a queue of what is left, an optional check, and
		/// the running position index.
		/// </summary>
		internal class VerifyItemsAsyncResult<T> : AsyncResult
			where T : IXmlConvertiblePrint
		{
			#region Members

			private int _ItemIndex;

			#endregion

			#region Properties

			internal Func<int, T, object, bool> CheckPrintItemMethod { get; set; }
			internal object CheckPrintItemState { get; set; }
			internal Queue<T> Items { get; set; }

			#endregion

			#region Constructor

			public VerifyItemsAsyncResult(object asyncObject, AsyncCallback asyncCallback, object asyncState)
				: base(asyncObject, asyncCallback, asyncState)
			{
			}

			#endregion

			#region Methods

			/// <summary>
			/// References to the caller's delegate, state and remaining items are released here, so
			/// the finished result holds none of them.
			/// </summary>
			protected override void Cleanup()
			{
				CheckPrintItemMethod = null;
				CheckPrintItemState = null;
				Items = null;
				base.Cleanup();
			}

			/// <summary>
			/// Internally called to start printout of next item.
			/// </summary>
			internal void PrintNext()
			{
				T item;
				Exception error;
				if (TryGetNextItem(out item, out error))
				{
					Printer.BeginPrint(item, PrintNextCallback, null);
				}
				else
				{
					// Error is assigned before Complete is called. When the queue simply ran out,
					// it is null and the run ends without an error. With an empty input the run
					// ends here on its first call and nothing is printed.
					Error = error;
					Complete(true);
				}
			}

			/// <summary>
			/// This runs once the printer finishes an item. Only after a successful print is the
			/// next item dequeued and sent, so items go out strictly one at a time and in order.
			/// </summary>
			private void PrintNextCallback(IAsyncResult ar)
			{
				Exception error;
				Printer.EndPrint(ar, out error);

				// The first print failure stops the run. Items still in the queue are never sent.
				if (error != null)
				{
					Error = error;
					Complete(true);
				}
				else
				{
					PrintNext();
				}
			}

			private bool TryGetNextItem(out T result, out Exception error)
			{
				result = default(T);
				error = null;
				var item = default(T);
				bool found = false;
				try
				{
					while (!found && Items.Count > 0)
					{
						item = Items.Dequeue();

						// The index counts every dequeued item, skipped ones included, so it is
						// the item's zero-based position in the original sequence. A missing check
						// method prints every item.
						if (CheckPrintItemMethod?.Invoke(_ItemIndex++, item, CheckPrintItemState) ?? true)
						{
							// Use this item
							result = item;
							found = true;
						}
					}
				}
				catch (Exception ex)
				{
					error = ex;
				}
				// False means either the queue ran out without a match or an error was caught.
				// PrintNext completes the run in both cases, with error left null on a normal end.
				return (error == null) && found;
			}

			#endregion
		}

		/// <summary>
		/// In this run a delegate decides per item and also builds the print job that gets sent.
		/// When the delegate returns false, the item is skipped.
		/// </summary>
		internal class VerifyItemsTryGetPrintJobAsyncResult<T> : AsyncResult
			where T : IXmlConvertiblePrint
		{
			#region Members

			private int _ItemIndex;

			#endregion

			#region Properties

			internal Queue<T> Items { get; set; }
			internal TryGetValueDelegate<int, T, object, PrintJob<T>> TryGetPrintJob { get; set; }
			internal object TryGetPrintJobState { get; set; }

			#endregion

			#region Constructor

			public VerifyItemsTryGetPrintJobAsyncResult(object asyncObject, AsyncCallback asyncCallback, object asyncState)
				: base(asyncObject, asyncCallback, asyncState)
			{
			}

			#endregion

			#region Methods

			/// <summary>
			/// References to the caller's delegate, state and remaining items are released here.
			/// </summary>
			protected override void Cleanup()
			{
				TryGetPrintJob = null;
				TryGetPrintJobState = null;
				Items = null;
				base.Cleanup();
			}

			/// <summary>
			/// Internally called to start printout of next item.
			/// </summary>
			internal void PrintNext()
			{
				PrintJob<T> printJob;
				Exception error;
				if (TryGetNextPrintJob(out printJob, out error))
				{
					Printer.BeginPrint(printJob, PrintNextCallback, null);
				}
				else
				{
					// Error is assigned before Complete is called, and it is null when the queue
					// simply ran out. With an empty input nothing is printed.
					Error = error;
					Complete(true);
				}
			}

			private void PrintNextCallback(IAsyncResult ar)
			{
				Exception error;
				Printer.EndPrint(ar, out error);

				// The first print failure stops the run. Items still in the queue are never sent.
				if (error != null)
				{
					Error = error;
					Complete(true);
				}
				else
				{
					PrintNext();
				}
			}

			private bool TryGetNextPrintJob(out PrintJob<T> result, out Exception error)
			{
				result = null;
				error = null;
				var item = default(T);
				bool found = false;
				try
				{
					while (!found && (Items.Count > 0))
					{
						item = Items.Dequeue();

						// The index advances for every dequeued item, so it is the item's
						// zero-based position in the original sequence whether or not a job is
						// produced. A job handed out alongside a false return is never printed,
						// because the method's result then reports no item.
						found = TryGetPrintJob(_ItemIndex++, item, TryGetPrintJobState, out result);
					}
				}
				catch (Exception ex)
				{
					error = ex;
				}
				return (error == null) && found;
			}

			#endregion
		}

		/// <summary>
		/// In this run the jobs are already built. An optional check only decides which of them are
		/// sent.
		/// </summary>
		internal class VerifyPrintJobsAsyncResult : AsyncResult
		{
			#region Members

			private int _ItemIndex;

			#endregion

			#region Properties

			internal Func<int, PrintJob, object, bool> CheckPrintItemMethod { get; set; }
			internal object CheckPrintItemState { get; set; }
			internal Queue<PrintJob> Items { get; set; }

			#endregion

			#region Constructor

			public VerifyPrintJobsAsyncResult(object asyncObject, AsyncCallback asyncCallback, object asyncState)
				: base(asyncObject, asyncCallback, asyncState)
			{
			}

			#endregion

			#region Methods

			/// <summary>
			/// References to the caller's delegate, state and remaining jobs are released here.
			/// </summary>
			protected override void Cleanup()
			{
				CheckPrintItemMethod = null;
				CheckPrintItemState = null;
				Items = null;
				base.Cleanup();
			}

			/// <summary>
			/// Internally called to start printout of next item.
			/// </summary>
			internal void PrintNext()
			{
				PrintJob item;
				Exception error;
				if (TryGetNextItem(out item, out error))
				{
					Printer.BeginPrint(item, PrintNextCallback, null);
				}
				else
				{
					// Error is assigned before Complete is called, and it is null when the queue
					// simply ran out. With an empty input nothing is printed.
					Error = error;
					Complete(true);
				}
			}

			private void PrintNextCallback(IAsyncResult ar)
			{
				Exception error;
				Printer.EndPrint(ar, out error);

				// The first print failure stops the run. Jobs still in the queue are never sent.
				if (error != null)
				{
					Error = error;
					Complete(true);
				}
				else
				{
					PrintNext();
				}
			}

			private bool TryGetNextItem(out PrintJob result, out Exception error)
			{
				result = null;
				error = null;
				var item = default(PrintJob);
				bool found = false;
				try
				{
					while (!found && (Items.Count > 0))
					{
						item = Items.Dequeue();

						// The index counts every dequeued job, skipped ones included, so it is the
						// job's zero-based position in the original sequence. A missing check
						// method prints every job.
						if (CheckPrintItemMethod?.Invoke(_ItemIndex++, item, CheckPrintItemState) ?? true)
						{
							// Use this item
							result = item;
							found = true;
						}
					}
				}
				catch (Exception ex)
				{
					error = ex;
				}
				return (error == null) && found;
			}

			#endregion
		}

		#endregion
	}
}
