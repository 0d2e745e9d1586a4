/*
 * Declares an asynchronous web client in the Begin/End pattern for GET, POST and PUT. Each Begin
 * call returns an IAsyncResult to pass to the matching End call, which gives back any error
 * through an out parameter. GET and POST take an output stream from the caller, and all three POST
 * overloads share EndPost.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Communications
{
    internal interface IWebRequestClient
    {
        IAsyncResult BeginGet([NotNull] Uri uri, [NotNull] Stream outputStream, AsyncCallback callback, object state);
        void EndGet(IAsyncResult ar, out Exception error);

        IAsyncResult BeginPost(Uri uri, Stream inputStream, Stream outputStream, AsyncCallback callback, object state);

        /// <summary>
        /// userId, deviceName and options may be null, but utilityOption may not.
        /// </summary>
        IAsyncResult BeginPost(int? userId, [CanBeNull] string deviceName, [NotNull] string utilityOption,
            [CanBeNull] IEnumerable<KeyValuePair<string, object>> options, Stream outputStream, AsyncCallback callback,
            object state);

        IAsyncResult BeginPost<T>(int? userId, [CanBeNull] string deviceName, RequestType requestType, [NotNull] IEnumerable<T> items,
            [CanBeNull] IEnumerable<KeyValuePair<string, object>> options, Stream outputStream, AsyncCallback callback,
            object state)
            where T : IXmlConvertible;
        void EndPost(IAsyncResult ar, out Exception error);

        /// <summary>
        /// Unlike GET and POST, PUT takes no output stream.
        /// </summary>
        IAsyncResult BeginPut(Uri uri, Stream inputStream, AsyncCallback callback, object state);
        void EndPut(IAsyncResult ar, out Exception error);
    }
}
