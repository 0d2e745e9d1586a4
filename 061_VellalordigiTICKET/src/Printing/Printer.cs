namespace Vellalor.digiTICKET.Printing
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using PrintJobs;
    using SvgRendering;
    using Transformers;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Exceptions;
    using Vellalor.digiTICKET.Utilities.Threading;
    using Vellalor.digiTICKET.Utilities.Xml;

    /// <summary>
    ///   Provides a API for executing print jobs
    /// </summary>
    public static class Printer
    {
        #region Methods

        /// <summary>
        /// Asynchronously executes a print job
        /// </summary>
        /// <param name="printJob">The print job.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        /// <returns></returns>
        public static IAsyncResult BeginPrint([NotNull] PrintJob printJob, [CanBeNull] AsyncCallback callback, [CanBeNull] Object state)
        {
            if (printJob == null)
            {
                throw new ArgumentNullException("printJob");
            }

            // The renderer comes from the store on every call and is disposed when the job ends,
            // so each print job uses its own instance and it must not be cached or reused between
            // calls.
            var device = SvgRendererStore.ConfiguredRenderer;

            if (device == null)
            {
                throw new InvalidOperationException("Device not found");
            }

            // The end function runs when the caller ends the operation; it collects the rendered
            // stream and any error, then disposes the renderer, so the stream is returned after
            // the device has been disposed.
            EndAsyncResultWithError<Stream> endFunc = (IAsyncResult ar, out Exception error) =>
            {
                var stream = device.EndRenderPrintJob(ar, out error);

                // Dispose runs even when error is set, because EndRenderPrintJob reports failure
                // through the out parameter and does not throw here; if the call itself throws,
                // Dispose is skipped.
                device.Dispose();

                return stream;
            };

            // The wrapped result is what EndPrint expects, and its state and callback belong to
            // the caller, so EndPrint must be used to finish it and fetch the stream.
            return WrappedAsyncResult.WrapBegin(device.BeginRenderPrintJob, printJob, callback, state, endFunc);
        }

        /// <summary>
        /// Asynchronously executes a print job
        /// </summary>
        /// <typeparam name="T">The type of job to print</typeparam>
        /// <param name="printJob">The print job.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        /// <returns></returns>
        public static IAsyncResult BeginPrint<T>([NotNull] PrintJob<T> printJob, [CanBeNull] AsyncCallback callback, [CanBeNull] Object state) where T : IXmlConvertiblePrint
        {
            // PrintJob<T> derives from PrintJob, so this cast always succeeds and the null check
            // in the non-generic overload also covers a null printJob here.
            return BeginPrint(printJob as PrintJob, callback, state);
        }

        /// <summary>
        ///   Asynchronously prints the specified item.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item">The item.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static IAsyncResult BeginPrint<T>([NotNull] T item, AsyncCallback callback, Object state) where T : IXmlConvertiblePrint
        {
            // Comparing against default(T) rejects null for reference types, and for a value type
            // it also rejects an item whose fields are all at their defaults.
            if (Equals(item, default(T)))
            {
                throw new ArgumentNullException("item");
            }

            // The current culture is read now, on the calling thread, not when the job renders
            // later.
            return BeginPrint(item, CultureInfo.CurrentCulture, null, callback, state);
        }

        /// <summary>
        ///   Asynchronously prints the specified item.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item">The item.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="additionalData">Additional data in the form of a key/value pair collection</param>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static IAsyncResult BeginPrint<T>([NotNull] T item, [NotNull] CultureInfo culture, System.Collections.Generic.IDictionary<string, string> additionalData, AsyncCallback callback, Object state) where T : IXmlConvertiblePrint
        {
            if (Equals(item, default(T)))
            {
                throw new ArgumentNullException("item");
            }
            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }

            // The job is built synchronously before rendering starts, so a missing transformer
            // throws here rather than through the async result.
            return BeginPrint(CreatePrintJob(item, culture, additionalData), callback, state);
        }

        /// <summary>
        ///   Asynchronously prints the specified items.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items">The items.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="additionalData">Additional data in the form of a key/value pair collection</param>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static IAsyncResult BeginPrint<T>([NotNull] IEnumerable<T> items, [NotNull] CultureInfo culture, System.Collections.Generic.IDictionary<string, string> additionalData, AsyncCallback callback, Object state) where T : IXmlConvertiblePrint
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }
            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }

            // An empty sequence throws ArgumentEmptyException from CreatePrintJob before any
            // renderer is requested.
            return BeginPrint(CreatePrintJob(items, culture, additionalData), callback, state);
        }

        /// <summary>
        ///   Asynchronously prints the specified items.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items">The items.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static IAsyncResult BeginPrint<T>([NotNull] IEnumerable<T> items, [NotNull] CultureInfo culture, AsyncCallback callback, Object state) where T : IXmlConvertiblePrint
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }
            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }

            return BeginPrint(items, culture, null, callback, state);
        }

        /// <summary>
        ///   Asynchronously prints the specified items.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items">The items.</param>
        /// <param name="additionalData">Additional data in the form of a key/value pair collection</param>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static IAsyncResult BeginPrint<T>([NotNull] IEnumerable<T> items, System.Collections.Generic.IDictionary<string, string> additionalData, AsyncCallback callback, Object state) where T : IXmlConvertiblePrint
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            return BeginPrint(items, CultureInfo.CurrentCulture, additionalData, callback, state);
        }

        /// <summary>
        ///   Asynchronously prints the specified items.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items">The items.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static IAsyncResult BeginPrint<T>([NotNull] IEnumerable<T> items, AsyncCallback callback, Object state) where T : IXmlConvertiblePrint
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            return BeginPrint(items, CultureInfo.CurrentCulture, null, callback, state);
        }

        /// <summary>
        ///   Asynchronously prints the specified contexts.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="contexts">The contexts.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static IAsyncResult BeginPrint<T>([NotNull] IEnumerable<PrintContext<T>> contexts, AsyncCallback callback, Object state) where T : IXmlConvertiblePrint
        {
            if (contexts == null)
            {
                throw new ArgumentNullException("contexts");
            }

            // The whole contexts sequence is enumerated once up front, so a lazy sequence is
            // evaluated before printing begins.
            return BeginPrint(CreatePrintJob(contexts), callback, state);
        }

        /// <summary>
        ///   Creates a print context object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item">The item.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="additionalData">Additional data in the form of a key/value pair collection</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static PrintContext<T> CreatePrintContext<T>([NotNull] T item, [NotNull] CultureInfo culture, System.Collections.Generic.IDictionary<string, string> additionalData) where T : IXmlConvertiblePrint
        {
            if (Equals(item, default(T)))
            {
                throw new ArgumentNullException("item");
            }
            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }

            // additionalData is stored as the given reference and may be null; later changes to
            // the dictionary are seen by the context.
            return new PrintContext<T>(item, culture) { AdditionalData = additionalData };
        }

        /// <summary>
        ///   Creates a print context object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item">The item.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static PrintContext<T> CreatePrintContext<T>([NotNull] T item, [NotNull] CultureInfo culture) where T : IXmlConvertiblePrint
        {
            if (Equals(item, default(T)))
            {
                throw new ArgumentNullException("item");
            }
            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }

            return CreatePrintContext(item, culture, null);
        }

        /// <summary>
        ///   Creates a print context object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item">The item.</param>
        /// <param name="additionalData">Additional data in the form of a key/value pair collection</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static PrintContext<T> CreatePrintContext<T>([NotNull] T item, System.Collections.Generic.IDictionary<string, string> additionalData) where T : IXmlConvertiblePrint
        {
            if (Equals(item, default(T)))
            {
                throw new ArgumentNullException("item");
            }

            return CreatePrintContext(item, CultureInfo.CurrentCulture, additionalData);
        }

        /// <summary>
        ///   Creates a print context object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static PrintContext<T> CreatePrintContext<T>([NotNull] T item) where T : IXmlConvertiblePrint
        {
            if (Equals(item, default(T)))
            {
                throw new ArgumentNullException("item");
            }

            return CreatePrintContext(item, CultureInfo.CurrentCulture, null);
        }

        /// <summary>
        ///   Creates a print job
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item">The item.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="additionalData">Additional data in the form of a key/value pair collection</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static PrintJob<T> CreatePrintJob<T>([NotNull] T item, [NotNull] CultureInfo culture, System.Collections.Generic.IDictionary<string, string> additionalData) where T : IXmlConvertiblePrint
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

        /// <summary>
        ///   Creates a print job
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item">The item.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static PrintJob<T> CreatePrintJob<T>([NotNull] T item, [NotNull] CultureInfo culture) where T : IXmlConvertiblePrint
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

        /// <summary>
        ///   Creates a print job
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item">The item.</param>
        /// <param name="additionalData">Additional data in the form of a key/value pair collection</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static PrintJob<T> CreatePrintJob<T>([NotNull] T item, System.Collections.Generic.IDictionary<string, string> additionalData) where T : IXmlConvertiblePrint
        {
            if (Equals(item, default(T)))
            {
                throw new ArgumentNullException("item");
            }

            return CreatePrintJob(item, CultureInfo.CurrentCulture, additionalData);
        }

        /// <summary>
        ///   Creates a print job
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static PrintJob<T> CreatePrintJob<T>([NotNull] T item) where T : IXmlConvertiblePrint
        {
            if (Equals(item, default(T)))
            {
                throw new ArgumentNullException("item");
            }

            return CreatePrintJob(item, CultureInfo.CurrentCulture, null);
        }

        /// <summary>
        ///   Creates a print job
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items">The items.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="additionalData">Additional data in the form of a key/value pair collection</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentEmptyException">The item list was empty</exception>
        public static PrintJob<T> CreatePrintJob<T>([NotNull] IEnumerable<T> items, [NotNull] CultureInfo culture, System.Collections.Generic.IDictionary<string, string> additionalData) where T : IXmlConvertiblePrint
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            // Materializing once keeps a lazy sequence from being enumerated twice, once for the
            // count and once for the jobs.
            T[] itemArray = items.ToArray();

            if (itemArray.Length == 0)
            {
                throw new ArgumentEmptyException("items");
            }

            if (culture == null)
            {
                throw new ArgumentNullException("culture");
            }

            // A single item gives a plain job without a collection wrapper; with two or more, each
            // item gets its own context with the same culture and additionalData, so all items
            // share one dictionary instance.
            return itemArray.Length == 1
                ? CreatePrintJob(itemArray[0], culture, additionalData)
                : CreatePrintJob(itemArray.Select(x => CreatePrintContext(x, culture, additionalData)));
        }

        /// <summary>
        ///   Creates a print job
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items">The items.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static PrintJob<T> CreatePrintJob<T>([NotNull] IEnumerable<T> items, [NotNull] CultureInfo culture) where T : IXmlConvertiblePrint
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

        /// <summary>
        ///   Creates a print job
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items">The items.</param>
        /// <param name="additionalData">Additional data in the form of a key/value pair collection</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static PrintJob<T> CreatePrintJob<T>([NotNull] IEnumerable<T> items, System.Collections.Generic.IDictionary<string, string> additionalData) where T : IXmlConvertiblePrint
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            return CreatePrintJob(items, CultureInfo.CurrentCulture, additionalData);
        }

        /// <summary>
        ///   Creates a print job
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items">The items.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static PrintJob<T> CreatePrintJob<T>([NotNull] IEnumerable<T> items) where T : IXmlConvertiblePrint
        {
            // No null check here; a null items argument is reported by the three-argument overload
            // with the same parameter name.
            return CreatePrintJob(items, CultureInfo.CurrentCulture, null);
        }

        /// <summary>
        ///   Creates a print job
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static PrintJob<T> CreatePrintJob<T>([NotNull] PrintContext<T> context) where T : IXmlConvertiblePrint
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            ITransformer<PrintContext<T>, PrintJob<T>> printContextTransformer;

            // Only the first registered transformer for this pair of types is used; any others
            // registered are ignored.
            if (
                !TransformerStore.GetTransformers<PrintContext<T>, PrintJob<T>>()
                    .TryGetFirst(out printContextTransformer))
            {
                throw new InvalidOperationException("Unable to locate print context transformer");
            }

            return printContextTransformer.Transform(context);
        }

        /// <summary>
        ///   Creates a print job from the list of contexts.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="contexts">The contexts.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentEmptyException">The context list was empty.</exception>
        public static PrintJob<T> CreatePrintJob<T>([NotNull] IEnumerable<PrintContext<T>> contexts) where T : IXmlConvertiblePrint
        {
            if (contexts == null)
            {
                throw new ArgumentNullException("contexts");
            }

            PrintContext<T>[] contextArray = contexts.ToArray();

            if (contextArray.Length == 0)
            {
                throw new ArgumentEmptyException("contexts");
            }

            // Every context is transformed separately and then merged; one context skips the merge
            // to avoid a collection with one entry.
            return contextArray.Length == 1
                ? CreatePrintJob(contextArray[0])
                : CreatePrintJob(contextArray.Select(x => CreatePrintJob(x)));
        }

        /// <summary>
        ///   Creates a print job from the list of print jobs.
        /// </summary>
        /// <param name="printJobs">The print jobs.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentEmptyException">The print job list was empty.</exception>
        public static PrintJob CreatePrintJob([NotNull] IEnumerable<PrintJob> printJobs)
        {
            if (printJobs == null)
            {
                throw new ArgumentNullException("printJobs");
            }

            PrintJob[] printJobArray = printJobs.ToArray();

            if (printJobArray.Length == 0)
            {
                throw new ArgumentEmptyException("printJobs");
            }

            // A single job is returned as the same instance, so the result is not always a
            // PrintJobCollection and callers should not assume it is.
            return printJobArray.Length == 1 ? printJobArray[0] : new PrintJobCollection(printJobArray);
        }

        /// <summary>
        ///   Creates a print job from a list of print jobs
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="printJobs">The print jobs.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentEmptyException">The print job list was empty.</exception>
        public static PrintJob<T> CreatePrintJob<T>([NotNull] IEnumerable<PrintJob<T>> printJobs) where T : IXmlConvertiblePrint
        {
            if (printJobs == null)
            {
                throw new ArgumentNullException("printJobs");
            }

            PrintJob<T>[] printJobArray = printJobs.ToArray();

            if (printJobArray.Length == 0)
            {
                throw new ArgumentEmptyException("printJobs");
            }

            // As in the non-generic overload, one job is passed through unchanged and two or more
            // are wrapped in PrintJobCollection<T>.
            return printJobArray.Length == 1 ? printJobArray[0] : new PrintJobCollection<T>(printJobArray);
        }

        /// <summary>
        /// Executes the asynchronous print process
        /// </summary>
        /// <param name="ar">The asynchronous result object.</param>
        /// <param name="error">Any error thrown that was caught</param>
        /// <returns></returns>
        public static Stream EndPrint([NotNull] IAsyncResult ar, out Exception error)
        {
            if (ar == null)
            {
                throw new ArgumentNullException("ar");
            }
            // Failure is reported through error instead of an exception, so callers must check
            // error before using the stream, which may then be null.
            return WrappedAsyncResult.End<Stream>(ar, out error);
        }

        #endregion
    }
}
