/*
 * Prints a sequence of items or print jobs one after another in the background and reports a
 * single outcome. Each BeginPrint overload snapshots the input into a queue, stores an optional
 * filter or job-producing delegate in an AsyncResult subclass, and queues that object's PrintNext
 * on the thread pool. PrintNext pulls the next accepted entry and hands it to Printer.BeginPrint,
 * and the callback either stops on an error or calls PrintNext again. Only one entry is in flight
 * at a time. The chain ends by setting Error and calling Complete, and EndPrint then collects that
 * Error.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Threading;

using Vellalor.digiTICKET.Printing;
using Vellalor.digiTICKET.Printing.PrintJobs;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Threading;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Printing
{
	public class VerifyPrinter
	{
		#region Public Methods and Operators
		#region Get
		/// <summary>
		/// Returns at once; the thread pool starts the chain. Copying items into a Queue fixes the
		/// set to be printed at call time, so later changes to the source enumerable are not seen.
		/// A null checkPrintItemMethod prints every item.
		/// </summary>
		public static IAsyncResult BeginPrint<T>([NotNull] IEnumerable<T> items, [CanBeNull] Func<int, T, object, bool> checkPrintItemMethod, [CanBeNull] object checkPrintItemState, [CanBeNull] AsyncCallback callback, [CanBeNull] object state)
			where T : IXmlConvertiblePrint
		{
			if (items == null)
				throw new ArgumentNullException("items");

			VerifyItemsAsyncResult<T> retVal = new VerifyItemsAsyncResult<T>(null, callback, state)
			{
				Items = new Queue<T>(items),
				CheckPrintItemMethod = checkPrintItemMethod,
				CheckPrintItemState = checkPrintItemState
			};
			// The work item captures retVal, so all later steps run against this one result object
			// that is also returned to the caller.
			ThreadPool.QueueUserWorkItem(x => retVal.PrintNext());

			return retVal;
		}

		public static IAsyncResult BeginPrint<T>([NotNull] IEnumerable<T> items, [CanBeNull] Func<T, object, bool> checkPrintItemMethod, [CanBeNull] object checkPrintItemState, [CanBeNull] AsyncCallback callback, [CanBeNull] object state)
			where T : IXmlConvertiblePrint
		{
			// Adapts the index-free filter by dropping the index argument, and a null filter stays
			// null so all items print. A null items argument is rejected by the overload this
			// forwards to.
			Func<int, T, object, bool> checkMethod = checkPrintItemMethod != null ? (index, item, stat) => checkPrintItemMethod(item, stat) : default(Func<int, T, object, bool>);

			return BeginPrint(items, checkMethod, checkPrintItemState, callback, state);
		}

		/// <summary>
		/// Instead of a yes/no filter, the delegate converts each item into an IPrintJob&lt;T&gt;,
		/// and items for which it returns false are skipped.
		/// </summary>
		public static IAsyncResult BeginPrint<T>([NotNull] IEnumerable<T> items, [NotNull] TryGetValueDelegate<int, T, object, IPrintJob<T>> tryGetPrintJobMethod, [CanBeNull] object tryGetPrintJobState, [CanBeNull] AsyncCallback callback, [CanBeNull] object state)
			where T : IXmlConvertiblePrint
		{
			if (items == null)
				throw new ArgumentNullException("items");

			if (tryGetPrintJobMethod == null)
				throw new ArgumentNullException("tryGetPrintJobMethod");

			VerifyItemsTryGetPrintJobAsyncResult<T> retVal = new VerifyItemsTryGetPrintJobAsyncResult<T>(null, callback, state)
			{
				Items = new Queue<T>(items),
				TryGetPrintJob = tryGetPrintJobMethod,
				TryGetPrintJobState = tryGetPrintJobState
			};
			ThreadPool.QueueUserWorkItem(x => retVal.PrintNext());

			return retVal;
		}

		public static IAsyncResult BeginPrint<T>([NotNull] IEnumerable<T> items, [NotNull] TryGetValueDelegate<T, object, IPrintJob<T>> tryGetPrintJobMethod, [CanBeNull] object tryGetPrintJobState, [CanBeNull] AsyncCallback callback, [CanBeNull] object state)
			where T : IXmlConvertiblePrint
		{
			if (tryGetPrintJobMethod == null)
				throw new ArgumentNullException("tryGetPrintJobMethod");

			// Wraps the index-free delegate in the indexed form; the null check above is needed
			// because this lambda would otherwise capture a null and fail only later on the worker
			// thread.
			TryGetValueDelegate<int, T, object, IPrintJob<T>> tryGetDelegate = (int index, T item, object tryState, out IPrintJob<T> result) => tryGetPrintJobMethod(item, tryState, out result);

			return BeginPrint(items, tryGetDelegate, tryGetPrintJobState, callback, state);
		}
		#endregion

		#region IPrintJob
		/// <summary>
		/// Same flow as the generic filter overload, but the queued entries are already print jobs
		/// and are sent to the printer as they are.
		/// </summary>
		public static IAsyncResult BeginPrint([NotNull] IEnumerable<IPrintJob> items, [CanBeNull] Func<int, IPrintJob, object, bool> checkPrintItemMethod, [CanBeNull] object checkPrintItemState, [CanBeNull] AsyncCallback callback, [CanBeNull] object state)
		{
			if (items == null)
				throw new ArgumentNullException("items");

			VerifyPrintJobsAsyncResult retVal = new VerifyPrintJobsAsyncResult(null, callback, state)
			{
				Items = new Queue<IPrintJob>(items),
				CheckPrintItemMethod = checkPrintItemMethod,
				CheckPrintItemState = checkPrintItemState
			};
			ThreadPool.QueueUserWorkItem(x => retVal.PrintNext());

			return retVal;
		}

		public static IAsyncResult BeginPrint([NotNull] IEnumerable<IPrintJob> items, [CanBeNull] Func<IPrintJob, object, bool> checkPrintItemMethod, [CanBeNull] object checkPrintItemState, [CanBeNull] AsyncCallback callback, [CanBeNull] object state)
		{
			Func<int, IPrintJob, object, bool> checkMethod = checkPrintItemMethod != null ? (index, printJob, printJobState) => checkPrintItemMethod(printJob, printJobState) : default(Func<int, IPrintJob, object, bool>);

			return BeginPrint(items, checkMethod, checkPrintItemState, callback, state);
		}
		#endregion

		/// <summary>
		/// Accepts only results produced by this class's overloads or other AsyncResult instances,
		/// and throws InvalidOperationException for any other IAsyncResult. error is null when
		/// every accepted entry printed or the input was empty.
		/// </summary>
		public static void EndPrint(IAsyncResult ar, out Exception error)
		{
			AsyncResult asyncResult = ar as AsyncResult;
			if (asyncResult == null)
				throw new InvalidOperationException();

			asyncResult.WaitForCompletion(out error);
		}
		#endregion

		#region VerifyItemsAsyncResult
		internal class VerifyItemsAsyncResult<T> : AsyncResult
			where T : IXmlConvertiblePrint
		{
			#region Fields
			/// <summary>
			/// Counts every entry passed to the filter across all PrintNext calls, so the index is
			/// the position in the original sequence rather than among printed items.
			/// </summary>
			private int _ItemIndex;
			#endregion

			#region Constructors and Destructors
			public VerifyItemsAsyncResult([CanBeNull] object asyncObject, [CanBeNull] AsyncCallback asyncCallback, [CanBeNull] object asyncState)
				: base(asyncObject, asyncCallback, asyncState)
			{
			}
			#endregion

			#region Properties
			internal Func<int, T, object, bool> CheckPrintItemMethod { get; set; }
			internal object CheckPrintItemState { get; set; }
			internal Queue<T> Items { get; set; }
			#endregion

			#region Overrides
			/// <summary>
			/// Drops references to the queue, delegate and state so they are not kept alive by the
			/// finished result.
			/// </summary>
			protected override void Cleanup()
			{
				CheckPrintItemMethod = null;
				CheckPrintItemState = null;
				Items = null;

				base.Cleanup();
			}
			#endregion

			#region Methods
			/// <summary>
			/// With an empty queue, or when the filter rejects every remaining item, ex is null and
			/// the operation completes successfully. Error is assigned before Complete so it is in
			/// place when completion is signalled.
			/// </summary>
			internal void PrintNext()
			{
				T nextItem;
				Exception ex;
				if (TryGetNextItem(out nextItem, out ex))
					Printer.BeginPrint(nextItem, PrintNextCallback, null);
				else
				{
					Error = ex;
					Complete(true);
				}
			}

			/// <summary>
			/// The next item starts only after this print has ended, which keeps printing strictly
			/// sequential. The first failure stops the chain, and items still in the queue are
			/// never printed.
			/// </summary>
			private void PrintNextCallback(IAsyncResult ar)
			{
				Exception error;
				Printer.EndPrint(ar, out error);
				if (error != null)
				{
					Error = error;
					Complete(true);
				}
				else
					PrintNext();
			}

			/// <summary>
			/// Returns true with an item, or false with either a null error (queue exhausted) or
			/// the exception thrown by the filter.
			/// </summary>
			private bool TryGetNextItem(out T result, out Exception error)
			{
				result = default(T);
				error = null;
				bool found = false;

				try
				{
					while (!found && Items.Count > 0)
					{
						T curItem = Items.Dequeue();
						// Because of the short-circuit, _ItemIndex advances only when a filter is
						// set. Example with items A, B, C and a filter that rejects B: A is
						// checked at index 0 and printed; the next call checks B at 1, drops it,
						// then checks C at 2 and prints it.
						if (CheckPrintItemMethod == null || CheckPrintItemMethod(_ItemIndex++, curItem, CheckPrintItemState))
						{
							result = curItem;
							found = true;
						}
					}
				}
				catch (Exception ex)
				{
					// An exception from the filter ends the whole operation, and the item being
					// checked has already been dequeued and is lost.
					error = ex;
				}

				if (error != null)
					return false;

				return found;
			}
			#endregion
		}
		#endregion

		#region VerifyItemsTryGetPrintJobAsyncResult
		/// <summary>
		/// Same sequential chain as VerifyItemsAsyncResult, except each item is turned into a print
		/// job by TryGetPrintJob before printing.
		/// </summary>
		internal class VerifyItemsTryGetPrintJobAsyncResult<T> : AsyncResult
			where T : IXmlConvertiblePrint
		{
			#region Fields
			private int _ItemIndex;
			#endregion

			#region Constructors and Destructors
			public VerifyItemsTryGetPrintJobAsyncResult([CanBeNull] object asyncObject, [CanBeNull] AsyncCallback asyncCallback, [CanBeNull] object asyncState)
				: base(asyncObject, asyncCallback, asyncState)
			{
			}
			#endregion

			#region Properties
			internal Queue<T> Items { get; set; }
			internal TryGetValueDelegate<int, T, object, IPrintJob<T>> TryGetPrintJob { get; set; }
			internal object TryGetPrintJobState { get; set; }
			#endregion

			#region Overrides
			protected override void Cleanup()
			{
				TryGetPrintJob = null;
				TryGetPrintJobState = null;
				Items = null;

				base.Cleanup();
			}
			#endregion

			#region Methods
			internal void PrintNext()
			{
				IPrintJob<T> nextPrintJob;
				Exception ex;
				if (TryGetNextPrintJob(out nextPrintJob, out ex))
					Printer.BeginPrint(nextPrintJob, PrintNextCallback, null);
				else
				{
					Error = ex;
					Complete(true);
				}
			}

			private void PrintNextCallback(IAsyncResult ar)
			{
				Exception error;
				Printer.EndPrint(ar, out error);
				if (error != null)
				{
					Error = error;
					Complete(true);
				}
				else
					PrintNext();
			}

			private bool TryGetNextPrintJob(out IPrintJob<T> result, out Exception error)
			{
				result = null;
				error = null;
				bool found = false;

				try
				{
					while (!found && Items.Count > 0)
					{
						T curItem = Items.Dequeue();
						// The loop keeps dequeuing until the delegate reports success, so result
						// holds the job from the accepted item. Here the index advances on every
						// dequeued item, since the delegate is never null.
						found = TryGetPrintJob(_ItemIndex++, curItem, TryGetPrintJobState, out result);
					}
				}
				catch (Exception ex)
				{
					error = ex;
				}

				if (error != null)
					return false;

				return found;
			}
			#endregion
		}
		#endregion

		#region VerifyPrintJobsAsyncResult
		/// <summary>
		/// Non-generic counterpart of VerifyItemsAsyncResult that filters and prints IPrintJob
		/// entries directly.
		/// </summary>
		internal class VerifyPrintJobsAsyncResult : AsyncResult
		{
			#region Fields
			private int _ItemIndex;
			#endregion

			#region Constructors and Destructors
			public VerifyPrintJobsAsyncResult([CanBeNull] object asyncObject, [CanBeNull] AsyncCallback asyncCallback, [CanBeNull] object asyncState)
				: base(asyncObject, asyncCallback, asyncState)
			{
			}
			#endregion

			#region Properties
			internal Func<int, IPrintJob, object, bool> CheckPrintItemMethod { get; set; }
			internal object CheckPrintItemState { get; set; }
			internal Queue<IPrintJob> Items { get; set; }
			#endregion

			#region Overrides
			protected override void Cleanup()
			{
				CheckPrintItemMethod = null;
				CheckPrintItemState = null;
				Items = null;

				base.Cleanup();
			}
			#endregion

			#region Methods
			internal void PrintNext()
			{
				IPrintJob nextItem;
				Exception ex;
				if (TryGetNextItem(out nextItem, out ex))
					Printer.BeginPrint(nextItem, PrintNextCallback, null);
				else
				{
					Error = ex;
					Complete(true);
				}
			}

			private void PrintNextCallback(IAsyncResult ar)
			{
				Exception error;
				Printer.EndPrint(ar, out error);
				if (error != null)
				{
					Error = error;
					Complete(true);
				}
				else
					PrintNext();
			}

			private bool TryGetNextItem(out IPrintJob result, out Exception error)
			{
				result = null;
				error = null;
				bool found = false;

				try
				{
					while (!found && Items.Count > 0)
					{
						IPrintJob curItem = Items.Dequeue();
						// As in the generic version, the index advances only while a filter is
						// present, and rejected jobs are discarded from the queue.
						if (CheckPrintItemMethod == null || CheckPrintItemMethod(_ItemIndex++, curItem, CheckPrintItemState))
						{
							result = curItem;
							found = true;
						}
					}
				}
				catch (Exception ex)
				{
					error = ex;
				}

				if (error != null)
					return false;

				return found;
			}
			#endregion
		}
		#endregion
	}
}
