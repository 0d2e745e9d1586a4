/*
 * Static entry point that turns printable items into print jobs and renders them asynchronously
 * through the configured SVG renderer. The item and collection overloads fill in the current
 * culture or null additional data, wrap each item in a PrintContext, and pass each context to the
 * first transformer that TransformerStore returns, which produces the job. Several jobs are merged
 * into a collection job, and a single job is passed on unwrapped. BeginPrint takes the renderer
 * from SvgRendererStore and wraps its begin call. EndPrint must be given the IAsyncResult that
 * BeginPrint returned, and its end step reads the output stream and error before disposing the
 * renderer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Vellalor.digiTICKET.Printing.PrintJobs;
using Vellalor.digiTICKET.Printing.SvgRendering;
using Vellalor.digiTICKET.Transformers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.Extensibility.Providers;
using Vellalor.digiTICKET.Utilities.Threading;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Printing
{
    public static class Printer
    {
        /// <summary>
        /// Core overload that all other BeginPrint overloads reach. It validates the job, picks the
        /// renderer and pairs that renderer's begin and end calls into one wrapped asynchronous
        /// operation.
        /// </summary>
        public static IAsyncResult BeginPrint([NotNull] IPrintJob printJob, [CanBeNull] AsyncCallback callback, [CanBeNull] object state)
        {
            if (printJob == null)
            {
                throw new ArgumentNullException("printJob");
            }

            // ConfiguredRenderer is read once per call. Both lambdas below capture this same
            // device, so the job begun on it is also ended and disposed on it. A null renderer
            // fails here, before any work starts.
            ISvgRenderer device = SvgRendererStore.ConfiguredRenderer;
            if (device == null)
            {
                throw new InvalidOperationException("Device not found");
            }

            // End step run on EndPrint. The stream and error are read from the device before
            // Dispose, so the result is taken before the renderer is torn down. Failures come back
            // through the out error rather than as a throw from this lambda.
            var endMethod = new EndAsyncResultWithError<Stream>(
                (IAsyncResult ar, out Exception error) =>
                {
                    Stream results = device.EndRenderPrintJob(ar, out error);
                    device.Dispose();

                    return results;
                });

            // The begin delegate forwards the job, callback and state to the device. endMethod is
            // passed along with them so that the later WrappedAsyncResult.End call in EndPrint can
            // run it.
            return WrappedAsyncResult.WrapBegin(
                (IPrintJob job, AsyncCallback asyncCallback, object asyncState) => device.BeginRenderPrintJob(job, asyncCallback, asyncState),
                printJob,
                callback,
                state,
                endMethod);
        }

        /// <summary>
        /// Casts to the non-generic job so the core overload, and from it the renderer, handles
        /// typed and untyped jobs alike.
        /// </summary>
        public static IAsyncResult BeginPrint<T>([NotNull] IPrintJob<T> printJob, [CanBeNull] AsyncCallback callback, [CanBeNull] object state)
            where T : IXmlConvertiblePrint
        {
            return BeginPrint((IPrintJob)printJob, callback, state);
        }

        public static IAsyncResult BeginPrint<T>([NotNull] T item, AsyncCallback callback, object state)
            where T : IXmlConvertiblePrint
        {
            // Comparing with default(T) rejects null for reference types. For a value type T, an
            // instance equal to its default value would also be rejected as null.
            if (Equals(item, default(T)))
            {
                throw new ArgumentNullException("item");
            }

            // The cast gives the null a type, so the call binds to the overload that takes an
            // item, a culture and an additional-data dictionary.
            return BeginPrint(
                item,
                CultureInfo.CurrentCulture,
                (IDictionary<string, string>)null,
                callback,
                state);
        }

        public static IAsyncResult BeginPrint<T>([NotNull] T item, [NotNull] CultureInfo culture, IDictionary<string, string> additionalData, AsyncCallback callback, object state)
            where T : IXmlConvertiblePrint
        {
            if (Equals(item, default(T)))
            {
                throw new ArgumentNullException("item");
            }

            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }

            // Single item path: item and culture become a context, the registered transformer
            // turns that context into a job, and the job is started.
            return BeginPrint(CreatePrintJob(item, culture, additionalData), callback, state);
        }

        public static IAsyncResult BeginPrint<T>([NotNull] IEnumerable<T> items, [NotNull] CultureInfo culture, IDictionary<string, string> additionalData, AsyncCallback callback, object state)
            where T : IXmlConvertiblePrint
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }

            // A collection becomes one job through CreatePrintJob, which throws
            // ArgumentEmptyException when there are no items.
            return BeginPrint(CreatePrintJob(items, culture, additionalData), callback, state);
        }

        public static IAsyncResult BeginPrint<T>([NotNull] IEnumerable<T> items, [NotNull] CultureInfo culture, AsyncCallback callback, object state)
            where T : IXmlConvertiblePrint
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }

            // Forwards with null additional data to the overload that takes culture and additional
            // data.
            return BeginPrint(items, culture, null, callback, state);
        }

        public static IAsyncResult BeginPrint<T>([NotNull] IEnumerable<T> items, IDictionary<string, string> additionalData, AsyncCallback callback, object state)
            where T : IXmlConvertiblePrint
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            // Uses the culture of the calling thread at the time of the call.
            return BeginPrint(items, CultureInfo.CurrentCulture, additionalData, callback, state);
        }

        public static IAsyncResult BeginPrint<T>([NotNull] IEnumerable<T> items, AsyncCallback callback, object state)
            where T : IXmlConvertiblePrint
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            // The cast types the null so the call binds to the IDictionary overload.
            return BeginPrint(items, CultureInfo.CurrentCulture, (IDictionary<string, string>)null, callback, state);
        }

        public static IAsyncResult BeginPrint<T>([NotNull] IEnumerable<PrintContext<T>> contexts, AsyncCallback callback, object state)
            where T : IXmlConvertiblePrint
        {
            if (contexts == null)
            {
                throw new ArgumentNullException("contexts");
            }

            // Contexts carry their own culture and data, so they go straight to job creation: one
            // transformed job per context, merged when there are several.
            return BeginPrint(CreatePrintJob(contexts), callback, state);
        }

        /// <summary>
        /// Full context factory that every other CreatePrintContext overload reaches. The
        /// additional data is stored as given and may be null.
        /// </summary>
        public static PrintContext<T> CreatePrintContext<T>([NotNull] T item, [NotNull] CultureInfo culture, IDictionary<string, string> additionalData)
            where T : IXmlConvertiblePrint
        {
            if (Equals(item, default(T)))
            {
                throw new ArgumentNullException("item");
            }

            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }

            return new PrintContext<T>(item, culture) { AdditionalData = additionalData };
        }

        public static PrintContext<T> CreatePrintContext<T>([NotNull] T item, [NotNull] CultureInfo culture)
            where T : IXmlConvertiblePrint
        {
            if (Equals(item, default(T)))
            {
                throw new ArgumentNullException("item");
            }

            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }

            // Forwards with no additional data.
            return CreatePrintContext(item, culture, null);
        }

        public static PrintContext<T> CreatePrintContext<T>([NotNull] T item, IDictionary<string, string> additionalData)
            where T : IXmlConvertiblePrint
        {
            if (Equals(item, default(T)))
            {
                throw new ArgumentNullException("item");
            }

            // Uses the thread's current culture.
            return CreatePrintContext(item, CultureInfo.CurrentCulture, additionalData);
        }

        public static PrintContext<T> CreatePrintContext<T>([NotNull] T item)
            where T : IXmlConvertiblePrint
        {
            if (Equals(item, default(T)))
            {
                throw new ArgumentNullException("item");
            }

            return CreatePrintContext(item, CultureInfo.CurrentCulture, null);
        }

        /// <summary>
        /// Single-item job creation: builds a context, then defers to the context overload, which
        /// throws when no transformer is registered.
        /// </summary>
        public static IPrintJob<T> CreatePrintJob<T>([NotNull] T item, [NotNull] CultureInfo culture, IDictionary<string, string> additionalData)
            where T : IXmlConvertiblePrint
        {
            if (Equals(item, default(T)))
            {
                throw new ArgumentNullException("item");
            }

            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }

            return CreatePrintJob(CreatePrintContext(item, culture, additionalData));
        }

        public static IPrintJob<T> CreatePrintJob<T>([NotNull] T item, [NotNull] CultureInfo culture)
            where T : IXmlConvertiblePrint
        {
            if (Equals(item, default(T)))
            {
                throw new ArgumentNullException("item");
            }

            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }

            return CreatePrintJob(item, culture, null);
        }

        public static IPrintJob<T> CreatePrintJob<T>([NotNull] T item, IDictionary<string, string> additionalData)
            where T : IXmlConvertiblePrint
        {
            if (Equals(item, default(T)))
            {
                throw new ArgumentNullException("item");
            }

            return CreatePrintJob(item, CultureInfo.CurrentCulture, additionalData);
        }

        public static IPrintJob<T> CreatePrintJob<T>([NotNull] T item)
            where T : IXmlConvertiblePrint
        {
            if (Equals(item, default(T)))
            {
                throw new ArgumentNullException("item");
            }

            return CreatePrintJob(item, CultureInfo.CurrentCulture, null);
        }

        public static IPrintJob<T> CreatePrintJob<T>([NotNull] IEnumerable<T> items, [NotNull] CultureInfo culture, IDictionary<string, string> additionalData)
            where T : IXmlConvertiblePrint
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            // The input is materialized once, so it is enumerated only a single time and its
            // length can be checked. Empty input throws ArgumentEmptyException before culture is
            // checked, so an empty list paired with a null culture reports the empty list.
            T[] itemsArray = items.ToArray();
            if (itemsArray.Length == 0)
            {
                throw new ArgumentEmptyException("items");
            }

            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }

            // Example: one item takes the single-item path and yields the transformer's job
            // itself. Three items yield three contexts that share culture and additionalData.
            // These become three jobs inside a PrintJobCollection<T>.
            return itemsArray.Length == 1
                ? CreatePrintJob(itemsArray[0], culture, additionalData)
                : CreatePrintJob(itemsArray.Select(x => CreatePrintContext(x, culture, additionalData)));
        }

        public static IPrintJob<T> CreatePrintJob<T>([NotNull] IEnumerable<T> items, [NotNull] CultureInfo culture)
            where T : IXmlConvertiblePrint
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }

            return CreatePrintJob(items, culture, null);
        }

        public static IPrintJob<T> CreatePrintJob<T>([NotNull] IEnumerable<T> items, IDictionary<string, string> additionalData)
            where T : IXmlConvertiblePrint
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            return CreatePrintJob(items, CultureInfo.CurrentCulture, additionalData);
        }

        /// <summary>
        /// Has no checks of its own. The three-argument overload it calls rejects null or empty
        /// items.
        /// </summary>
        public static IPrintJob<T> CreatePrintJob<T>([NotNull] IEnumerable<T> items)
            where T : IXmlConvertiblePrint
        {
            return CreatePrintJob(items, CultureInfo.CurrentCulture, null);
        }

        public static IPrintJob<T> CreatePrintJob<T>([NotNull] PrintContext<T> context)
            where T : IXmlConvertiblePrint
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            ITransformer<PrintContext<T>, IPrintJob<T>> transformer;
            // Only the first transformer from PrintContext<T> to IPrintJob<T> is used. When
            // TryGetFirst finds none, job creation fails with InvalidOperationException.
            if (TransformerStore.GetTransformers<PrintContext<T>, IPrintJob<T>>().TryGetFirst(out transformer) == false)
            {
                throw new InvalidOperationException("Unable to locate print context transformer");
            }

            return transformer.Transform(context);
        }

        public static IPrintJob<T> CreatePrintJob<T>([NotNull] IEnumerable<PrintContext<T>> contexts)
            where T : IXmlConvertiblePrint
        {
            if (contexts == null)
            {
                throw new ArgumentNullException("contexts");
            }

            // Materialized once so the emptiness check and the transforms see the same contexts.
            PrintContext<T>[] printContexts = contexts.ToArray();
            if (printContexts.Length == 0)
            {
                throw new ArgumentEmptyException("contexts");
            }

            // Each context is transformed on its own. The resulting sequence binds to the
            // IEnumerable<IPrintJob<T>> overload, which merges them.
            return printContexts.Length == 1
                ? CreatePrintJob(printContexts[0])
                : CreatePrintJob(printContexts.Select(x => CreatePrintJob(x)));
        }

        /// <summary>
        /// Merges untyped jobs. One job is returned as is and several are wrapped in
        /// PrintJobCollection. An empty sequence throws.
        /// </summary>
        public static IPrintJob CreatePrintJob([NotNull] IEnumerable<IPrintJob> printJobs)
        {
            if (printJobs == null)
            {
                throw new ArgumentNullException("printJobs");
            }

            IPrintJob[] printJobsArray = printJobs.ToArray();
            if (printJobsArray.Length == 0)
            {
                throw new ArgumentEmptyException("printJobs");
            }

            // A lone job is never wrapped, so a collection job always holds at least two jobs.
            return printJobsArray.Length == 1 ? printJobsArray[0] : new PrintJobCollection(printJobsArray);
        }

        public static IPrintJob<T> CreatePrintJob<T>([NotNull] IEnumerable<IPrintJob<T>> printJobs)
            where T : IXmlConvertiblePrint
        {
            if (printJobs == null)
            {
                throw new ArgumentNullException("printJobs");
            }

            IPrintJob<T>[] printJobsArray = printJobs.ToArray();
            if (printJobsArray.Length == 0)
            {
                throw new ArgumentEmptyException("printJobs");
            }

            // Same rule as the untyped merge: one job passes through unwrapped, and two or more
            // become a PrintJobCollection<T>.
            return printJobsArray.Length == 1 ? printJobsArray[0] : new PrintJobCollection<T>(printJobsArray);
        }

        /// <summary>
        /// Completes a BeginPrint call. It returns the rendered stream and reports a render failure
        /// through error instead of throwing it.
        /// </summary>
        public static Stream EndPrint([NotNull] IAsyncResult ar, out Exception error)
        {
            if (ar == null)
            {
                throw new ArgumentNullException("ar");
            }

            return WrappedAsyncResult.End<Stream>(ar, out error);
        }

        /// <summary>
        /// Prints the item and waits for the job; a failure of the job is thrown.
        /// </summary>
        public static void Print<T>([NotNull] T item)
            where T : IXmlConvertiblePrint
        {
            Exception error;
            // Null callback and state are passed. The returned stream is discarded, and only the
            // error is inspected.
            EndPrint(BeginPrint(item, null, null), out error);
            if (error != null)
            {
                // Rethrowing with throw error resets the captured exception's stack trace to this
                // line.
                throw error;
            }
        }
    }
}
