/*
 * Turns asynchronous data-access calls into blocking calls for the client. Each operation creates
 * a DataAccess instance, subscribes to its completion event, starts the async call and waits on a
 * reset event that the handler sets; afterwards it rethrows any captured error or returns the
 * captured result. The nested Utility class sends named server utility operations whose options
 * are string name/value pairs, and deserializes the XML replies. The outer Select, SelectNewer,
 * Save and Sync methods pass IDatabaseObject templates or objects; the SelectNewer variants first
 * add a ModifiedDate filter to each template's SelectFilter, which changes the caller's template
 * objects. The nested Paged class returns results as a lazy sequence of pages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Utilities.Threading;
using Vellalor.digiTICKET.Utilities.Xml;
using System.IO;
using Vellalor.digiTICKET.Data.Client.DataUpdater;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.DataObjects;

namespace Vellalor.digiTICKET.Data.Client
{
    public static class Server
    {
        /// <summary>
        /// Passed as isSilent by the utility calls. SyncFiles passes true instead.
        /// </summary>
        const bool IS_SILENT_DEFAULT = false;

        /// <summary>
        /// Turns a flat array of alternating names and values into a dictionary. For example, ("A",
        /// "1", "B", "2") gives {A: "1", B: "2"}. A null or empty array gives null, not an empty
        /// collection, so the downstream call receives null when there are no options.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, object>> FormatUtilityOptions(params string[] optionParameters)
        {
            IDictionary<string, object> myOptionParameters;
            if (optionParameters == null || optionParameters.Length == 0)
            {
                myOptionParameters = null;
            }
            else
            {
                // An odd count would leave a name with no value, so it is rejected before any
                // pairing.
                if (optionParameters.Length % 2 != 0)
                {
                    throw new ArgumentException("Parameters must be specified as pairs of strings", "optionParameters");
                }

                myOptionParameters = new Dictionary<string, object>();
                // Steps by two, reading a name at i and its value at i + 1. The even-length check
                // above keeps i + 1 in range. A repeated name makes Dictionary.Add throw
                // ArgumentException.
                for (int i = 0; i < optionParameters.Length; i += 2)
                {
                    myOptionParameters.Add(optionParameters[i], optionParameters[i + 1]);
                }
            }
            // Returned as IEnumerable, so callers cannot tell whether it is a dictionary or null
            // without checking.
            return myOptionParameters;
        }

        #region Utility
        /// <summary>
        /// Wraps the server's utility endpoint. Each public method validates its inputs and
        /// connectivity, builds its named options, runs the call through InvokeUtilityInternal and
        /// either deserializes the reply or just disposes it.
        /// </summary>
        public static class Utility
        {
            #region Deserialization
            /// <summary>
            /// Maps the result from the server for a specific request to the appropriate object
            /// </summary>
            /// <param name="value">The XML reader result from the server</param>
            /// <param name="type">The initial type to map from.  If the type is assignable from <see cref="IXmlConvertable"/> then the whole of the text is mapped
            /// i.e. must be a single result XML object (not an array) in the format <code>type ID="value"</code>.
            /// Otherwise <see cref="T:IEnumerable{IXmlConvertable}"/> is assumed, so the initial XmlReader is inspected to ensure that child node are in the correct format i.e.
            /// must be a XML array of objects in the format <code>type ID="value"</code></param>
            private static object DeserializeUtility(TextReader value, Type type)
            {
                // Single-object types are tried first. A type that implements IXmlConvertable is
                // read as one XML element from the whole reader.
                if (typeof(IXmlConvertable).IsAssignableFrom(type))
                {
                    return Serialization.Deserialize(type, value);
                }

                Type collectionType;
                // For a sequence type, the item type is extracted and the reader is read as an XML
                // array. GetObjectInfos asks for IEnumerable<ObjectInfo>, which is not assignable
                // to IXmlConvertable, so it reaches this branch.
                if (type.TryGetGenericEnumerableItemType(out collectionType))
                {
                    return Serialization.DeserializeEnumerable(collectionType, value);
                }

                // Any other requested type, for example a plain string or int, cannot be mapped
                // and is rejected.
                throw new NotSupportedException();
            }
            #endregion

            #region InvokeUtilityInternal
            /// <summary>
            /// Convenience overload taking options as alternating name/value strings. It pairs them
            /// through FormatUtilityOptions and returns the raw reply without interpreting errors.
            /// </summary>
            private static ResultEventArgs<TextReader> InvokeUtility(
                int? userId,
                UtilityOption option,
                bool isSilent,
                params string[] optionParameters)
            {
                return InvokeUtility(
                    userId,
                    option,
                    FormatUtilityOptions(optionParameters),
                    isSilent);
            }

            /// <summary>
            /// Convenience overload taking alternating name/value strings, which returns the reply
            /// already deserialized as T.
            /// </summary>
            private static T InvokeUtility<T>(
                int? userId,
                UtilityOption option,
                bool isSilent,
                params string[] optionParameters)
            {
                return InvokeUtility<T>(userId, option, FormatUtilityOptions(optionParameters), isSilent);
            }

            /// <summary>
            /// Pass-through to InvokeUtilityInternal. The caller owns the returned TextReader and
            /// must dispose it.
            /// </summary>
            private static ResultEventArgs<TextReader> InvokeUtility(
                int? userId,
                UtilityOption option,
                IEnumerable<KeyValuePair<string, object>> optionParameters,
                bool isSilent)
            {
                return InvokeUtilityInternal(userId, option, optionParameters, isSilent);
            }

            /// <summary>
            /// Typed path: runs the call, throws the server-side error if there is one, then
            /// deserializes the reply.
            /// </summary>
            private static T InvokeUtility<T>(
                int? userId,
                UtilityOption option,
                IEnumerable<KeyValuePair<string, object>> optionParameters,
                bool isSilent)
            {
                var result = InvokeUtility(userId, option, optionParameters, isSilent);

                // The error is thrown on the calling thread, even though the handler that recorded
                // it may have run on another thread.
                if (result.Error != null)
                {
                    throw result.Error;
                }

                // The reader is disposed as soon as DeserializeUtility returns, so the
                // deserialized value must not depend on reading further from it.
                using (var reader = result.Result)
                {
                    return (T)DeserializeUtility(reader, typeof(T));
                }
            }

            /// <summary>
            /// Blocks the caller until DataAccess raises UtilityCompleted. The outcome comes back
            /// as a ResultEventArgs pair instead of being thrown, so each caller decides how to
            /// treat Error. When there is no error, Result carries the reply reader, and ownership
            /// of that reader passes to the caller.
            /// </summary>
            private static ResultEventArgs<TextReader> InvokeUtilityInternal(
                int? userId,
                UtilityOption option,
                IEnumerable<KeyValuePair<string, object>> optionParameters,
                bool isSilent)
            {
                // Both locals are written by the completion handler and read here only after
                // WaitOne returns. The wait is what orders the handler's writes before these
                // reads.
                TextReader retVal = null;
                Exception error = null;
                DebugX.WriteLine(string.Format("Server.InvokeInternal({0})", option));

                // The using disposes the wait handle only after WaitOne has returned, which
                // happens only after the handler's Set. The handler therefore never signals a
                // disposed handle.
                using (var waitHandle = new UiFriendlyManualResetEvent(false))
                {
                    var data = new DataAccess();
                    // Subscribed before UtilityAsync is started, so a completion raised during the
                    // start call still finds a handler.
                    data.UtilityCompleted +=
                        (s, e) =>
                        {
                            try
                            {
                                // If the error is set, Result is left unread and retVal stays
                                // null.
                                error = e.Error;
                                if (error == null)
                                {
                                    retVal = e.Result; // We can assume that there is a result - I would rather not rely on this though
                                }
                            }
                            catch (Exception ex)
                            {
                                error = ex;
                            }
                            finally
                            {
                                // Set sits in finally so the waiting thread is released even when
                                // reading the event args throws. Without it, WaitOne below would
                                // block forever.
                                waitHandle.Set();
                            }
                        };
                    // The option name and the paired string options are sent together. A null
                    // option set means no options at all.
                    data.UtilityAsync(
                        userId,
                        option,
                        optionParameters,
                        isSilent);

                    // No timeout is given, so if UtilityCompleted is never raised, the calling
                    // thread waits indefinitely.
                    waitHandle.WaitOne();
                }
                DebugX.WriteLine(string.Format("Server.InvokeInternal({0}) - Completed", option));
                // If no error is reported and no reply is given, both fields are null, and callers
                // check Result for null before disposing it.
                return new ResultEventArgs<TextReader>(retVal, error);
            }
            #endregion

            #region Authentication
            /// <summary>
            /// No userId is sent because nobody is logged in yet. The reply is deserialized as a
            /// User, and a failed login surfaces as the thrown server error.
            /// </summary>
            public static User Login(string userName, string password)
            {
                if (!Network.IsConnected)
                {
                    throw ExceptionHandler.GetNotConnectedError();
                }

                // Credentials are sent as the USERNAME and PASSWORD option pairs.
                return InvokeUtility<User>(
                    null,
                    UtilityOption.Login,
                    IS_SILENT_DEFAULT,
                    "USERNAME",
                        userName,
                    "PASSWORD",
                        password);
            }

            /// <summary>
            /// Same pattern as Login with three named options. The server's reply is returned
            /// deserialized as a User.
            /// </summary>
            public static User ChangePassword(string userName, string oldPassword, string newPassword)
            {
                if (!Network.IsConnected)
                {
                    throw ExceptionHandler.GetNotConnectedError();
                }

                return InvokeUtility<User>(
                    null,
                    UtilityOption.ChangePassword,
                    IS_SILENT_DEFAULT,
                    "USERNAME",
                        userName,
                    "OLDPASSWORD",
                        oldPassword,
                    "NEWPASSWORD",
                        newPassword);
            }
            #endregion

            #region System time
            /// <summary>
            /// Reads the server's current time as a UTC DateTime. It throws when the device is
            /// offline, when the server reports an error, or when the reply text is not a parseable
            /// date.
            /// </summary>
            public static DateTime GetServerUtc(int? userId)
            {
                if (!Network.IsConnected)
                {
                    throw ExceptionHandler.GetNotConnectedError();
                }

                var output = InvokeUtility(
                    userId,
                    UtilityOption.ServerGetUtc,
                    IS_SILENT_DEFAULT);

                // A server error is thrown before the reader is touched. The reader is then left
                // undisposed on this path, because the using below is never reached.
                if (output.Error != null)
                {
                    throw output.Error;
                }

                string utcString;
                using (var r = output.Result)
                {
                    // The reply is treated as text, not parsed as XML. Only the exact opening and
                    // closing ServerUTC tags are removed, so anything else around the value stays
                    // in the string passed to TryParse.
                    utcString = r.ReadToEnd()
                                 .Replace("<ServerUTC>", string.Empty)
                                 .Replace("</ServerUTC>", string.Empty);
                }

                DateTime serverTime;
                // A null provider means the current culture's formats are used. AssumeUniversal
                // treats a string with no offset as UTC, and TryParse then returns it converted to
                // local time.
                if (!DateTime.TryParse(utcString, null, System.Globalization.DateTimeStyles.AssumeUniversal, out serverTime))
                {
                    throw new InvalidOperationException("Unable to parse server time");
                }

                // Converts the local-kind value produced by the parse back to UTC, so callers get
                // a UTC value.
                return serverTime.ToUniversalTime();
            }

            /// <summary>
            /// Returns the time offset between the local system clock as compared to the server time. 
            /// NOTE: this is not displaying the difference in time zones, it returns the difference in Universal time across the whole day (yyyy/MM/dd)
            /// </summary>
            public static TimeSpan GetSystemTimeOffset(int? userId)
            {
                DebugX.WriteLine("Server.GetServerUTCAsync()");
                if (!Network.IsConnected)
                {
                    throw ExceptionHandler.GetNotConnectedError();
                }

                // The server time is fetched first and the local clock is read only after the
                // reply arrives, so the round-trip delay is folded into the offset.
                var serverTime = GetServerUtc(userId);
                var localTime = DateTime.UtcNow;
                // Server minus local: a server at 10:00:05 UTC and a local clock at 10:00:00 UTC
                // give +5 seconds, so a positive result means the server is ahead.
                return serverTime.Subtract(localTime); //this is the time offset 
            }
            #endregion

            #region Ticket Book
            /// <summary>
            /// Uses the registered current device. A missing device, or a DeviceId still at 0, is
            /// refused before any network check.
            /// </summary>
            public static void AllocateTicketBook(
                int? userId,
                int officerId,
                int ticketTypeParameterId)
            {
                if (Device.CurrentDevice == null || Device.CurrentDevice.DeviceId == default(int))
                {
                    throw new InvalidOperationException("Device has not been registered");
                }

                // A null userId is replaced with 0, so the overload below receives a value rather
                // than null.
                AllocateTicketBook(
                    userId ?? 0,
                    Device.CurrentDevice.DeviceId,
                    officerId,
                    ticketTypeParameterId);
            }

            /// <summary>
            /// Allocates a book for one ticket type to an officer on a device. Every id must be 1
            /// or more, and the ids are checked before connectivity, so bad arguments throw even
            /// when offline.
            /// </summary>
            public static void AllocateTicketBook(
                int? userId,
                int deviceId,
                int officerId,
                int ticketTypeParameterId)
            {
                if (deviceId < 1)
                {
                    throw new ArgumentOutOfRangeException("deviceId");
                }

                if (officerId < 1)
                {
                    throw new ArgumentOutOfRangeException("officerId");
                }

                if (ticketTypeParameterId < 1)
                {
                    throw new ArgumentOutOfRangeException("ticketTypeParameterId");
                }

                // The connection is checked only after the arguments, so the argument exceptions
                // take priority.
                if (!Network.IsConnected)
                {
                    throw ExceptionHandler.GetNotConnectedError();
                }

                // Ids are sent as decimal strings under DeviceId, OfficerId and
                // TicketTypeParameterId. The reply body is not used; success means only that no
                // error came back.
                var output = InvokeUtility(
                    userId,
                    UtilityOption.AllocateTicketBook,
                    IS_SILENT_DEFAULT,
                    "DeviceId",
                    deviceId.ToString(),
                    "OfficerId",
                    officerId.ToString(),
                    "TicketTypeParameterId",
                    ticketTypeParameterId.ToString());

                if (output.Error != null)
                {
                    throw output.Error;
                }

                // The unread reply reader is disposed here. The null check covers a call that
                // completed without error but also without a reply.
                if (output.Result != null)
                {
                    output.Result.Dispose();
                }
            }

            /// <summary>
            /// Current-device variant of the overload below. Like AllocateTicketBook, it turns a
            /// null userId into 0.
            /// </summary>
            public static void AllocateTicketBooks(
                int? userId,
                int officerId)
            {
                if (Device.CurrentDevice == null || Device.CurrentDevice.DeviceId == default(int))
                {
                    throw new InvalidOperationException("Device has not been registered");
                }

                // Forwards the current device's id with a userId that is not null.
                AllocateTicketBooks(
                    userId ?? 0,
                    Device.CurrentDevice.DeviceId,
                    officerId);
            }

            /// <summary>
            /// Sends the same AllocateTicketBook option but without TicketTypeParameterId. This
            /// overload and the four-argument one differ only in which option pairs the server
            /// receives.
            /// </summary>
            public static void AllocateTicketBooks(
                int? userId,
                int deviceId,
                int officerId)
            {
                if (deviceId < 1)
                {
                    throw new ArgumentOutOfRangeException("deviceId");
                }

                if (officerId < 1)
                {
                    throw new ArgumentOutOfRangeException("officerId");
                }

                if (!Network.IsConnected)
                {
                    throw ExceptionHandler.GetNotConnectedError();
                }

                var output = InvokeUtility(
                    userId,
                    UtilityOption.AllocateTicketBook,
                    IS_SILENT_DEFAULT,
                    "DeviceId",
                    deviceId.ToString(),
                    "OfficerId",
                    officerId.ToString());

                if (output.Error != null)
                {
                    throw output.Error;
                }

                if (output.Result != null)
                {
                    output.Result.Dispose();
                }
            }

            /// <summary>
            /// Current-device variant. Unlike the allocate variants, it forwards a null userId
            /// unchanged rather than replacing it with 0.
            /// </summary>
            public static void UnallocateTicketBook(
                int? userId,
                int officerId,
                int ticketTypeParameterId)
            {
                if (Device.CurrentDevice == null || Device.CurrentDevice.DeviceId == default(int))
                {
                    throw new InvalidOperationException("Device has not been registered");
                }

                UnallocateTicketBook(
                    userId,
                    Device.CurrentDevice.DeviceId,
                    officerId,
                    ticketTypeParameterId);
            }

            /// <summary>
            /// Mirrors the four-argument AllocateTicketBook with the UnallocateTicketBook option:
            /// ids of 1 or more, then a connection check, then a call whose reply is only disposed.
            /// </summary>
            public static void UnallocateTicketBook(
                int? userId,
                int deviceId,
                int officerId,
                int ticketTypeParameterId)
            {
                if (deviceId < 1)
                {
                    throw new ArgumentOutOfRangeException("deviceId");
                }

                if (officerId < 1)
                {
                    throw new ArgumentOutOfRangeException("officerId");
                }

                if (ticketTypeParameterId < 1)
                {
                    throw new ArgumentOutOfRangeException("ticketTypeParameterId");
                }

                if (!Network.IsConnected)
                {
                    throw ExceptionHandler.GetNotConnectedError();
                }

                var output = InvokeUtility(
                    userId,
                    UtilityOption.UnallocateTicketBook,
                    IS_SILENT_DEFAULT,
                    "DeviceId",
                    deviceId.ToString(),
                    "OfficerId",
                    officerId.ToString(),
                    "TicketTypeParameterId",
                    ticketTypeParameterId.ToString());

                if (output.Error != null)
                {
                    throw output.Error;
                }

                if (output.Result != null)
                {
                    output.Result.Dispose();
                }
            }

            /// <summary>
            /// Current-device variant that turns a null userId into 0 before forwarding.
            /// </summary>
            public static void UnallocateTicketBooks(
                int? userId)
            {
                if (Device.CurrentDevice == null || Device.CurrentDevice.DeviceId == default(int))
                {
                    throw new InvalidOperationException("Device has not been registered");
                }

                UnallocateTicketBooks(
                    userId ?? 0,
                    Device.CurrentDevice.DeviceId);
            }

            /// <summary>
            /// Sends only DeviceId with the UnallocateTicketBook option, so no officer or ticket
            /// type narrows the request the server receives.
            /// </summary>
            public static void UnallocateTicketBooks(
                int? userId,
                int deviceId)
            {
                if (deviceId < 1)
                {
                    throw new ArgumentOutOfRangeException("deviceId");
                }

                if (!Network.IsConnected)
                {
                    throw ExceptionHandler.GetNotConnectedError();
                }

                // One option pair: DeviceId.
                var output = InvokeUtility(
                    userId,
                    UtilityOption.UnallocateTicketBook,
                    IS_SILENT_DEFAULT,
                    "DeviceId",
                    deviceId.ToString());

                if (output.Error != null)
                {
                    throw output.Error;
                }

                if (output.Result != null)
                {
                    output.Result.Dispose();
                }
            }

            /// <summary>
            /// Device-and-officer form of the UnallocateTicketBook call, with no ticket type sent.
            /// </summary>
            public static void UnallocateTicketBooks(
                int? userId,
                int deviceId,
                int officerId)
            {
                if (deviceId < 1)
                {
                    throw new ArgumentOutOfRangeException("deviceId");
                }

                if (officerId < 1)
                {
                    throw new ArgumentOutOfRangeException("officerId");
                }

                if (!Network.IsConnected)
                {
                    throw ExceptionHandler.GetNotConnectedError();
                }

                if (deviceId < 1)
                {
                    throw new ArgumentOutOfRangeException("deviceId");
                }

                if (officerId < 1)
                {
                    throw new ArgumentOutOfRangeException("officerId");
                }

                if (!Network.IsConnected)
                {
                    throw ExceptionHandler.GetNotConnectedError();
                }

                // Sends DeviceId and OfficerId with the UnallocateTicketBook option. The reply is
                // only disposed.
                var output = InvokeUtility(
                    userId,
                    UtilityOption.UnallocateTicketBook,
                    IS_SILENT_DEFAULT,
                    "DeviceId",
                    deviceId.ToString(),
                    "OfficerId",
                    officerId.ToString());

                if (output.Error != null)
                {
                    throw output.Error;
                }

                if (output.Result != null)
                {
                    output.Result.Dispose();
                }


            }
            #endregion

            #region Ticket checkin/checkout

            /// <summary>
            /// Makes two server calls in order: an OfficerCheckoutTickets call, then
            /// AllocateTicketBook with the same ids. A checkout error throws before allocation is
            /// attempted. If allocation then fails, nothing in this method reverses the completed
            /// checkout.
            /// </summary>
            public static void CheckoutTicketBook(
                int? userId, 
                int deviceId, 
                int officerId, 
                int ticketTypeParameterId)
            {
                if (deviceId < 1)
                {
                    throw new ArgumentOutOfRangeException("deviceId");
                }

                if (officerId < 1)
                {
                    throw new ArgumentOutOfRangeException("officerId");
                }

                if (ticketTypeParameterId < 1)
                {
                    throw new ArgumentOutOfRangeException("ticketTypeParameterId");
                }

                if (!Network.IsConnected)
                {
                    throw ExceptionHandler.GetNotConnectedError();
                }

                // The checkout sends the same three option pairs that the allocation sends
                // afterwards.
                var output = InvokeUtility(
                    userId,
                    UtilityOption.OfficerCheckoutTickets,
                    IS_SILENT_DEFAULT,
                    "DeviceId",
                    deviceId.ToString(),
                    "OfficerId",
                    officerId.ToString(),
                    "TicketTypeParameterId",
                    ticketTypeParameterId.ToString());

                if (output.Error != null)
                {
                    throw output.Error;
                }

                if (output.Result != null)
                {
                    output.Result.Dispose();
                }
                // The allocation repeats the argument and connection checks, so connectivity lost
                // between the two calls shows up as the not-connected error.
                AllocateTicketBook(userId, deviceId, officerId, ticketTypeParameterId);

            }


            #endregion

            #region Data Updater (Schema Syncing)
            /// <summary>
            /// Fetches object metadata for the named objects, deserialized as a sequence of
            /// ObjectInfo. A null objectNames throws from ToArray before anything is sent.
            /// </summary>
            public static IEnumerable<ObjectInfo> GetObjectInfos(int? userId, IEnumerable<string> objectNames)
            {
                if (!Network.IsConnected)
                {
                    throw ExceptionHandler.GetNotConnectedError();
                }

                // Names are joined into one comma-separated OBJECTS value. For example, ["A", "B"]
                // becomes "A,B", and an empty list sends an empty string.
                return InvokeUtility<IEnumerable<ObjectInfo>>(
                    userId,
                    UtilityOption.GetObjectInfo,
                    IS_SILENT_DEFAULT,
                    "OBJECTS",
                    string.Join(",", objectNames.ToArray()));
            }

            /// <summary>
            /// Sends the given file descriptions to the server and returns the server's list of
            /// SyncedFile entries.
            /// </summary>
            public static IEnumerable<SyncedFile> SyncFiles(int? userId, IEnumerable<SyncedFile> files)
            {
                if (!Network.IsConnected)
                {
                    throw ExceptionHandler.GetNotConnectedError();
                }

                // The whole collection is serialized to text and sent as the single FILES option.
                var output = InvokeUtility(
                    userId,
                    UtilityOption.SyncFiles,
                    true, // We're using silent here because we don't want to mess with the wait cursor
                    "FILES",
                    Serialization.SerializeCollectionAsText(files).ToString());

                if (output.Error != null)
                {
                    throw output.Error;
                }

                // The reply reader is disposed when this method returns, after
                // DeserializeEnumerable has been given it.
                using (output.Result)
                {
                    return Serialization.DeserializeEnumerable<SyncedFile>(output.Result);
                }
            }
            #endregion
        }
        #endregion

        #region Select/Save
        // Select updated
        internal static IEnumerable<IDatabaseObject> SelectNewer(int? userId, IDatabaseObject template)
        {
            // Null is rejected here because a null entry in the array would otherwise reach
            // GetLastModified.
            if (template == null)
            {
                throw new ArgumentNullException("template");
            }

            // The template is wrapped in a one-element array and goes through the local
            // last-modified lookup.
            return SelectNewerInternal(userId, new[] {template}, false);
        }

        internal static IEnumerable<IDatabaseObject> SelectNewer(int? userId, IDatabaseObject template, bool isSilent)
        {
            if (template == null)
            {
                throw new ArgumentNullException("template");
            }

            return SelectNewerInternal(userId, new[] {template}, isSilent);
        }

        internal static IEnumerable<IDatabaseObject> SelectNewer(int? userId, IEnumerable<IDatabaseObject> templates)
        {
            if (templates == null)
            {
                throw new ArgumentNullException("templates");
            }

            return SelectNewerInternal(userId, templates, false);
        }

        internal static IEnumerable<IDatabaseObject> SelectNewer(int? userId, IEnumerable<IDatabaseObject> templates, bool isSilent)
        {
            if (templates == null)
            {
                throw new ArgumentNullException("templates");
            }

            return SelectNewerInternal(userId, templates, isSilent);
        }

        internal static IEnumerable<T> SelectNewer<T>(int? userId, T template) where T : IDatabaseObject
        {
            // object.Equals against default(T) rejects a null reference. If T were a value type,
            // it would also reject an all-default instance.
            if (object.Equals(template, default(T)))
            {
                throw new ArgumentNullException("template");
            }

            return SelectNewerInternalTyped<T>(userId, new[] { template }, false);
        }

        internal static IEnumerable<T> SelectNewer<T>(int? userId, T template, bool isSilent) where T : IDatabaseObject
        {
            if (object.Equals(template, default(T)))
            {
                throw new ArgumentNullException("template");
            }

            return SelectNewerInternalTyped<T>(userId, new[] { template }, isSilent);
        }

        internal static IEnumerable<T> SelectNewer<T>(int? userId, IEnumerable<T> templates) where T : IDatabaseObject
        {
            if (templates == null)
            {
                throw new ArgumentNullException("templates");
            }

            return SelectNewerInternalTyped(userId, templates, false);
        }

        internal static IEnumerable<T> SelectNewer<T>(int? userId, IEnumerable<T> templates, bool isSilent) where T : IDatabaseObject
        {
            if (templates == null)
            {
                throw new ArgumentNullException("templates");
            }

            return SelectNewerInternalTyped(userId, templates, isSilent);
        }

        /// <summary>
        /// For each template, the local store's latest ModifiedDate is looked up, and a newer-than
        /// filter is added when one exists. A template with no local date keeps its filters
        /// unchanged and so selects everything it already matched.
        /// </summary>
        private static IEnumerable<IDatabaseObject> SelectNewerInternal(int? userId, IEnumerable<IDatabaseObject> templates, bool isSilent)
        {
            // The templates are enumerated here and again inside SelectInternal. The filters
            // survive only if the second pass yields the same objects, as arrays and lists do.
            foreach (var template in templates)
            {
                // The lookup reads the local store, not the server, so the filter depends on what
                // has already been stored on this device.
                var g = DataAccessLocal.GetLastModified(userId, template, isSilent);

                if (g.HasValue)
                {
                    AddModifiedDateNewerThanFilter(template, g.Value);
                }
            }

            // The templates passed on are the same objects the caller gave, now carrying the extra
            // filter. Reusing a template therefore adds the condition again.
            return SelectInternal(userId, templates, isSilent);
        }

        private static IEnumerable<T> SelectNewerInternalTyped<T>(int? userId, IEnumerable<T> templates, bool isSilent) where T : IDatabaseObject
        {
            // Both Casts are lazy, so an element of the wrong type fails only when the result is
            // enumerated.
            return SelectNewerInternal(userId, templates.Cast<IDatabaseObject>(), isSilent).Cast<T>();
        }

        // Select updated by date
        internal static IEnumerable<IDatabaseObject> SelectNewer(
            int? userId,
            IDatabaseObject template,
            DateTime modifiedDate)
        {
            // The caller supplies the cutoff date instead of having it read from the local store.
            return SelectNewerInternal(
                userId,
                new Dictionary<IDatabaseObject, DateTime>
                {
                    {template, modifiedDate}
                },
            false);
        }

        internal static IEnumerable<IDatabaseObject> SelectNewer(
            int? userId,
            IDatabaseObject template,
            DateTime modifiedDate,
            bool isSilent)
        {
            // Null is rejected here because the dictionary initializer below would otherwise throw
            // for a null key.
            if (template == null)
            {
                throw new ArgumentNullException("template");
            }

            return SelectNewerInternal(
                userId,
                new Dictionary<IDatabaseObject, DateTime>
                {
                    {template, modifiedDate}
                },
                isSilent);
        }

        internal static IEnumerable<T> SelectNewer<T>(
            int? userId,
            T template,
            DateTime modifiedDate)
            where T : IDatabaseObject
        {
            if (object.Equals(template, default(T)))
            {
                throw new ArgumentNullException("template");
            }

            // The typed dictionary is projected to IDatabaseObject keys by
            // SelectNewerInternalTyped.
            return SelectNewerInternalTyped(
                userId,
                new Dictionary<T, DateTime>
                {
                    {template, modifiedDate}
                },
             false);
        }

        internal static IEnumerable<T> SelectNewer<T>(
            int? userId,
            T template,
            DateTime modifiedDate,
            bool isSilent)
            where T : IDatabaseObject
        {
            if (object.Equals(template, default(T)))
            {
                throw new ArgumentNullException("template");
            }

            return SelectNewerInternalTyped(
                userId,
                new Dictionary<T, DateTime>
                {
                    {template, modifiedDate}
                },
                isSilent);
        }

        /// <summary>
        /// Pairs each template with its own cutoff date. DateTime.MinValue as a date means no
        /// filter for that template.
        /// </summary>
        internal static IEnumerable<IDatabaseObject> SelectNewer(
            int? userId,
            IEnumerable<KeyValuePair<IDatabaseObject, DateTime>> templatesWithModifiedDates)
        {
            if (templatesWithModifiedDates == null)
            {
                throw new ArgumentNullException("templatesWithModifiedDates");
            }

            return SelectNewerInternal(userId, templatesWithModifiedDates, false);
        }

        internal static IEnumerable<IDatabaseObject> SelectNewer(
            int? userId,
            IEnumerable<KeyValuePair<IDatabaseObject, DateTime>> templatesWithModifiedDates,
            bool isSilent)
        {
            if (templatesWithModifiedDates == null)
            {
                throw new ArgumentNullException("templatesWithModifiedDates");
            }

            return SelectNewerInternal(userId, templatesWithModifiedDates, isSilent);
        }

        internal static IEnumerable<T> SelectNewer<T>(
            int? userId,
            IEnumerable<KeyValuePair<T, DateTime>> templatesWithModifiedDates) where T : IDatabaseObject
        {
            return SelectNewerInternalTyped(userId, templatesWithModifiedDates, false);
        }

        internal static IEnumerable<T> SelectNewer<T>(
            int? userId,
            IEnumerable<KeyValuePair<T, DateTime>> templatesWithModifiedDates,
            bool isSilent) where T : IDatabaseObject
        {
            return SelectNewerInternalTyped(userId, templatesWithModifiedDates, isSilent);
        }

        /// <summary>
        /// Adds the caller's date as a filter to each template and collects the templates. Copying
        /// them into a List fixes the set of objects, so later enumeration sees the filtered
        /// instances even if the input was a lazy projection.
        /// </summary>
        private static IEnumerable<IDatabaseObject> SelectNewerInternal(
            int? userId,
            IEnumerable<KeyValuePair<IDatabaseObject, DateTime>> templatesWithModifiedDates,
            bool isSilent)
        {
            // Materialized so that SelectInternal enumerates the same filtered objects.
            var templates = new List<IDatabaseObject>();
            foreach (var templateWithModifiedDate in templatesWithModifiedDates)
            {
                var template = templateWithModifiedDate.Key;
                var lastModifiedDate = templateWithModifiedDate.Value;

                // Mutates the template's SelectFilter in place; the change remains after the call.
                AddModifiedDateNewerThanFilter(template, lastModifiedDate);

                templates.Add(template);
            }

            // The list preserves the input order of the templates.
            return SelectInternal(userId, templates, isSilent);
        }

        private static IEnumerable<T> SelectNewerInternalTyped<T>(
            int? userId,
            IEnumerable<KeyValuePair<T, DateTime>> templatesWithModifiedDates,
            bool isSilent) where T : IDatabaseObject
        {
            // KeyValuePair is not covariant, so each pair is rebuilt with an IDatabaseObject key.
            // The template objects inside are the same instances.
            return SelectNewerInternal(userId, templatesWithModifiedDates.Select(x => new KeyValuePair<IDatabaseObject, DateTime>(x.Key, x.Value)), isSilent).Cast<T>();
        }

        // Select
        internal static IEnumerable<IDatabaseObject> Select(int? userId, IDatabaseObject template)
        {
            // Non-silent default for the single-template overload.
            return Select(userId, template, false);
        }

        internal static IEnumerable<IDatabaseObject> Select(int? userId, IDatabaseObject template, bool isSilent)
        {
            if (template == null)
            {
                throw new ArgumentNullException("template");
            }

            return SelectInternal(userId, new[] {template}, isSilent);
        }

        internal static IEnumerable<T> Select<T>(int? userId, T template) where T : IDatabaseObject
        {
            return Select(userId, template, false);
        }

        internal static IEnumerable<T> Select<T>(int? userId, T template, bool isSilent) where T : IDatabaseObject
        {
            // No null check here: a null template is sent inside the array to SelectAsync.
            return SelectInternalTyped(userId, new[] {template}, isSilent);
        }

        internal static IEnumerable<IDatabaseObject> Select(int? userId, IEnumerable<IDatabaseObject> templates)
        {
            return Select(userId, templates, false);
        }

        internal static IEnumerable<IDatabaseObject> Select(int? userId, IEnumerable<IDatabaseObject> templates, bool isSilent)
        {
            return SelectInternal(userId, templates, isSilent);
        }

        internal static IEnumerable<T> Select<T>(int? userId, IEnumerable<T> templates) where T : IDatabaseObject
        {
            return Select(userId, templates, false);
        }

        internal static IEnumerable<T> Select<T>(int? userId, IEnumerable<T> templates, bool isSilent) where T : IDatabaseObject
        {
            return SelectInternalTyped<T>(userId, templates, isSilent);
        }

        /// <summary>
        /// Blocking select. It subscribes to SelectCompleted, starts SelectAsync, waits for the
        /// handler to signal, then throws the captured error or returns the captured results.
        /// </summary>
        private static IEnumerable<IDatabaseObject> SelectInternal(int? userId, IEnumerable<IDatabaseObject> templates, bool isSilent)
        {
            // The handle is created before the using and is disposed by it, after WaitOne has
            // returned.
            var waitHandle = new UiFriendlyManualResetEvent(false);
            Exception error = null;
            IEnumerable<IDatabaseObject> results = null;

            using (waitHandle)
            {
                var data = new DataAccess();
                // The handler only copies values and signals. Its finally ensures Set runs even if
                // reading the event args throws.
                data.SelectCompleted += (s, e) =>
                {
                    try
                    {
                        error = e.Error;
                        if (error == null)
                        {
                            results = e.Result;
                        }
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    finally
                    {
                        waitHandle.Set();
                    }
                };
                // The templates, with any filters already added by SelectNewer, are sent as they
                // are.
                data.SelectAsync(
                    userId,
                    templates,
                    isSilent);

                // Waits with no timeout until the handler has run.
                waitHandle.WaitOne();
            }
            // Thrown after the handle is disposed, on the calling thread.
            if (error != null)
            {
                throw error;
            }

            // Returns whatever SelectCompleted supplied. A null result with no error is passed
            // back as null.
            return results;
        }

        /// <summary>
        /// Casts the templates to the interface in and the results to T out. The output Cast is
        /// lazy, so a mismatched element fails during enumeration.
        /// </summary>
        private static IEnumerable<T> SelectInternalTyped<T>(int? userId, IEnumerable<T> templates, bool isSilent) where T : IDatabaseObject
        {
            return SelectInternal(userId, templates.Cast<IDatabaseObject>(), isSilent).Cast<T>();
        }

        // Save
        internal static IDatabaseObject Save(int? userId, IDatabaseObject dataObject)
        {
            // Null is rejected before wrapping, so the saved sequence never contains a null single
            // object.
            if (dataObject == null)
            {
                throw new ArgumentNullException("dataObject");
            }

            // Single() is expected to hold because SaveInternal already checks that the result
            // count matches the input count.
            return SaveInternal(userId, new[] { dataObject }).Single();
        }

        internal static T Save<T>(int? userId, T dataObject) where T : IDatabaseObject
        {
            // The one-element array goes through a sequence overload of Save, and Single() unwraps
            // the result.
            return Save(userId, new[] { dataObject }).Single();
        }

        internal static IEnumerable<IDatabaseObject> Save(int? userId, IEnumerable<IDatabaseObject> dataObjects)
        {
            return SaveInternal(userId, dataObjects);
        }

        internal static IEnumerable<T> Save<T>(int? userId, IEnumerable<T> dataObjects) where T : IDatabaseObject
        {
            // The input is cast to the interface; the results are cast back to T lazily.
            var result = SaveInternal(userId, dataObjects.Cast<IDatabaseObject>());
            return result.Cast<T>();
        }

        /// <summary>
        /// Saves the objects and returns one IDatabaseObject per server transaction, in the order
        /// the transactions arrive. It throws for a top-level error, for a missing transaction
        /// list, for the first transaction carrying an error, or for a count mismatch.
        /// </summary>
        private static IEnumerable<IDatabaseObject> SaveInternal(int? userId, IEnumerable<IDatabaseObject> dataObjects)
        {
            if (dataObjects == null)
            {
                throw new ArgumentNullException("dataObjects");
            }

            // The input is counted before saving, which enumerates it once; SaveAsync enumerates
            // it again.
            var itemCount = dataObjects.Count();
            Exception error = null;
            IEnumerable<Transaction> transactions = null;

            using (var waitHandle = new UiFriendlyManualResetEvent(false))
            {
                var data = new DataAccess();
                // Same handler pattern as the select: record the error or the result, then signal
                // in finally.
                data.SaveCompleted += (s, e) =>
                {
                    try
                    {
                        error = e.Error;
                        if (error == null)
                        {
                            transactions = e.Result;
                        }
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    finally
                    {
                        waitHandle.Set();
                    }
                };
                // Unlike the utility and select calls, no isSilent flag is passed to SaveAsync.
                data.SaveAsync(
                    userId,
                    dataObjects);

                waitHandle.WaitOne();
            }
            if (error != null)
            {
                throw error;
            }

            // A null transaction list with no error is treated as a failed save.
            if (transactions == null)
            {
                throw new InvalidOperationException("Error saving");
            }

            var results = new List<IDatabaseObject>();
            // The first transaction with an error is thrown, and the results collected before it
            // are discarded.
            foreach (var transaction in transactions)
            {
                if (transaction.Error != null)
                {
                    throw transaction.Error;
                }

                // Each transaction's Result is cast to IDatabaseObject, so a different type throws
                // InvalidCastException.
                results.Add((IDatabaseObject)transaction.Result);
            }

            // Guards against partial replies. For example, 3 objects sent and 2 transactions
            // returned give "Incorrect number of saved results returned 2.  Expecting 3".
            if (results.Count != itemCount)
            {
                throw new InvalidOperationException(String.Format("Incorrect number of saved results returned {0}.  Expecting {1}", results.Count, itemCount));
            }

            return results;
        }
        
        // Sync
        internal static IDatabaseObject Sync(int? userId, IDatabaseObject dataObject)
        {
            if (dataObject == null)
            {
                throw new ArgumentNullException("dataObject");
            }

            return SyncInternal(userId, new[] { dataObject }).Single();
        }

        internal static T Sync<T>(int? userId, T dataObject) where T : IDatabaseObject
        {
            return Sync(userId, new[] { dataObject }).Single();
        }

        internal static IEnumerable<IDatabaseObject> Sync(int? userId, IEnumerable<IDatabaseObject> dataObjects)
        {
            return SyncInternal(userId, dataObjects);
        }

        internal static IEnumerable<T> Sync<T>(int? userId, IEnumerable<T> dataObjects) where T : IDatabaseObject
        {
            return SyncInternal(userId, dataObjects.Cast<IDatabaseObject>()).Cast<T>();
        }

        /// <summary>
        /// Same flow and checks as SaveInternal, but it raises SyncCompleted and also sends the
        /// current device's name.
        /// </summary>
        private static IEnumerable<IDatabaseObject> SyncInternal(int? userId, IEnumerable<IDatabaseObject> dataObjects)
        {
            if (dataObjects == null)
            {
                throw new ArgumentNullException("dataObjects");
            }

            // Counted first, to compare with the number of transactions that come back.
            var itemCount = dataObjects.Count();
            Exception error = null;
            IEnumerable<Transaction> transactions = null;

            using (var waitHandle = new UiFriendlyManualResetEvent(false))
            {
                var data = new DataAccess();
                data.SyncCompleted += (s, e) =>
                {
                    try
                    {
                        error = e.Error;
                        if (error == null)
                        {
                            transactions = e.Result;
                        }
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    finally
                    {
                        waitHandle.Set();
                    }
                };
                // The device name is sent as null when no device is registered.
                data.SyncAsync(
                    userId,
                    dataObjects,
                    Device.CurrentDevice == null ? null : Device.CurrentDevice.Name);

                waitHandle.WaitOne();
            }
            if (error != null)
            {
                throw error;
            }

            // The missing-transaction message is the same one used by the save path.
            if (transactions == null)
            {
                throw new InvalidOperationException("Error saving");
            }

            var results = new List<IDatabaseObject>();
            foreach (var transaction in transactions)
            {
                if (transaction.Error != null)
                {
                    throw transaction.Error;
                }

                results.Add((IDatabaseObject)transaction.Result);
            }

            // Each input object must produce exactly one synced result, and the message reports
            // both counts.
            if (results.Count != itemCount)
            {
                throw new InvalidOperationException(String.Format("Incorrect number of synced results returned {0}.  Expecting {1}", results.Count, itemCount));
            }

            return results;
        }
        #endregion

        #region DataFramework
        /// <summary>
        /// Orders the query ascending by ModifiedDate, using the template's runtime type name as
        /// the entity name. Each call appends another order entry to the same template.
        /// </summary>
        private static void AddOrderBy(IDataFramework template)
        {
            // The template must implement IDataFramework, or the callers' cast throws before this
            // line runs.
            template.SelectFilter.OrderBy.Add(ListSortDirection.Ascending, new Field(template.GetType().Name, "ModifiedDate"));
        }

        /// <summary>
        /// Adds a ModifiedDate greater-than condition to the template's SelectFilter. The value
        /// passes through the IDataFramework cast, so a template that does not implement it throws
        /// InvalidCastException.
        /// </summary>
        internal static void AddModifiedDateNewerThanFilter(IDatabaseObject value, DateTime lastModifiedDate)
        {
            // DateTime.MinValue means that no date is known, and no filter is added. Otherwise the
            // date is moved forward by one second, so a last date of 10:15:30 becomes the
            // condition ModifiedDate > 10:15:31.
            if (lastModifiedDate != DateTime.MinValue)
            {
                //Increment DateTime by one second because parameter in body values less then or greater then
                lastModifiedDate = lastModifiedDate.AddSeconds(1);
                ((IDataFramework)value).SelectFilter.And(new Field(value.GetType().Name, "ModifiedDate").IsGreaterThan(lastModifiedDate));
            }
        }

        private static void AddModifiedDateNewerThanFilter<T>(IEnumerable<T> values, DateTime lastModifiedDate) where T : IDatabaseObject
        {
            if (lastModifiedDate != DateTime.MinValue)
            {
                foreach (var value in values.Cast<IDataFramework>())
                {
                    //Increment DateTime by one second because parameter in body values less then or greater then
                    lastModifiedDate = lastModifiedDate.AddSeconds(1);
                    value.SelectFilter.And(new Field(value.GetType().Name, "ModifiedDate").IsGreaterThan(lastModifiedDate));
                }
            }
        }
        #endregion

        #region Paging
        /// <summary>
        /// Paged counterparts of the selects, which return lazy sequences of pages. The
        /// page-reading methods are iterators, so their work, including argument checks inside
        /// them, runs only when the caller starts enumerating.
        /// </summary>
        internal static class Paged
        {
            // SelectNewer
            internal static IEnumerable<IEnumerable<IDatabaseObject>> SelectNewer(
                int? userId,
                IDatabaseObject template,
                int pageSize)
            {
                // This method is not an iterator, so a null template is rejected at call time.
                if (template == null)
                {
                    throw new ArgumentNullException("template");
                }

                // Filters are added at call time by SelectNewerInternal, even if the returned
                // pages are never enumerated.
                return SelectNewerInternal(userId, new [] { template }, pageSize);
            }

            internal static IEnumerable<IEnumerable<T>> SelectNewer<T>(
                int? userId, 
                T template, 
                int pageSize) where T : IDatabaseObject
            {
                // No null check here. Because the typed internal method is an iterator, the filter
                // lookup is also deferred until enumeration.
                return SelectNewerInternalTyped(userId, new[] { template }, pageSize);
            }

            internal static IEnumerable<IEnumerable<IDatabaseObject>> SelectNewer(
                int? userId,
                IEnumerable<IDatabaseObject> templates,
                int pageSize)
            {
                if (templates == null)
                {
                    throw new ArgumentNullException("templates");
                }

                return SelectNewerInternal(userId, templates, pageSize);
            }

            internal static IEnumerable<IEnumerable<T>> SelectNewer<T>(
                int? userId,
                IEnumerable<T> templates,
                int pageSize) where T : IDatabaseObject
            {
                if (templates == null)
                {
                    throw new ArgumentNullException("templates");
                }

                return SelectNewerInternalTyped(userId, templates, pageSize);
            }

            /// <summary>
            /// Like the non-paged version, it looks up each template's local last-modified date and
            /// adds the newer-than filter. The lookup here passes no isSilent flag.
            /// </summary>
            private static IEnumerable<IEnumerable<IDatabaseObject>> SelectNewerInternal(
                int? userId,
                IEnumerable<IDatabaseObject> templates,
                int pageSize)
            {
                foreach (var template in templates)
                {
                    // Runs eagerly for each template, before the lazy page sequence is returned.
                    var g = DataAccessLocal.GetLastModified(
                        userId,
                        template);
                    if (g.HasValue)
                    {
                        Server.AddModifiedDateNewerThanFilter(template, g.Value);
                    }
                }

                // The same template objects, now filtered, are handed to the paged select.
                return SelectInternal(userId, templates, pageSize);
            }

            /// <summary>
            /// An iterator, so the filter lookups and the first server call happen only on the
            /// first MoveNext.
            /// </summary>
            private static IEnumerable<IEnumerable<T>> SelectNewerInternalTyped<T>(
                int? userId, 
                IEnumerable<T> templates, 
                int pageSize) where T : IDatabaseObject
            {
                // Each page is cast lazily to T as it is yielded.
                foreach (var page in SelectNewerInternal(userId, templates.Cast<IDatabaseObject>(), pageSize))
                {
                    yield return page.Cast<T>();
                }
            }

            // SelectNewer by date
            internal static IEnumerable<IEnumerable<IDatabaseObject>> SelectNewer(
                int? userId,
                IDatabaseObject template,
                DateTime modifiedDate,
                int pageSize)
            {
                if (template == null)
                {
                    throw new ArgumentNullException("template");
                }

                // The caller's date replaces the local lookup. MinValue adds no filter.
                return SelectNewerInternal(
                    userId,
                    new Dictionary<IDatabaseObject, DateTime>
                    {
                        {template, modifiedDate}
                    },
                    pageSize);
            }

            internal static IEnumerable<IEnumerable<T>> SelectNewer<T>(
                int? userId,
                T template,
                DateTime modifiedDate,
                int pageSize)
                where T : IDatabaseObject
            {
                // No null check. The dictionary initializer throws for a null key when this line
                // runs.
                return SelectNewerInternalTyped(
                    userId,
                    new Dictionary<T, DateTime>
                    {
                        {template, modifiedDate}
                    },
                    pageSize);
            }

            internal static IEnumerable<IEnumerable<IDatabaseObject>> SelectNewer(
                int? userId,
                IEnumerable<KeyValuePair<IDatabaseObject, DateTime>> templatesWithModifiedDates,
                int pageSize)
            {
                if (templatesWithModifiedDates == null)
                {
                    throw new ArgumentNullException("templatesWithModifiedDates");
                }

                return SelectNewerInternal(userId, templatesWithModifiedDates, pageSize);
            }

            internal static IEnumerable<IEnumerable<T>> SelectNewer<T>(
                int? userId,
                IEnumerable<KeyValuePair<T, DateTime>> templatesWithModifiedDates,
                int pageSize) where T : IDatabaseObject
            {
                if (templatesWithModifiedDates == null)
                {
                    throw new ArgumentNullException("templatesWithModifiedDates");
                }

                return SelectNewerInternalTyped(userId, templatesWithModifiedDates, pageSize);
            }

            private static IEnumerable<IEnumerable<IDatabaseObject>> SelectNewerInternal(
                int? userId,
                IEnumerable<KeyValuePair<IDatabaseObject, DateTime>> templatesWithModifiedDates,
                int pageSize)
            {
                if (templatesWithModifiedDates == null)
                {
                    throw new ArgumentNullException("templatesWithModifiedDates");
                }

                // Materialized so that the paged reader sees exactly these filtered template
                // instances.
                var templates = new List<IDatabaseObject>();
                foreach (var templateWithModifiedDate in templatesWithModifiedDates)
                {
                    var template = templateWithModifiedDate.Key;
                    var lastModifiedDate = templateWithModifiedDate.Value;

                    Server.AddModifiedDateNewerThanFilter(template, lastModifiedDate);
                    templates.Add(template);
                }

                // Runs at call time, since this method does not yield.
                return SelectInternal(userId, templates, pageSize);
            }

            private static IEnumerable<IEnumerable<T>> SelectNewerInternalTyped<T>(
                int? userId,
                IEnumerable<KeyValuePair<T, DateTime>> templatesWithModifiedDates,
                int pageSize) where T : IDatabaseObject
            {
                // Pairs are rebuilt with IDatabaseObject keys because KeyValuePair is not
                // covariant. All of this work is deferred until enumeration.
                foreach (var page in SelectNewerInternal(userId, templatesWithModifiedDates.Select(x => new KeyValuePair<IDatabaseObject, DateTime>(x.Key, x.Value)), pageSize))
                {
                    yield return page.Cast<T>();
                }
            }

            // Select
            internal static IEnumerable<IEnumerable<IDatabaseObject>> Select(
                int? userId,
                IDatabaseObject template,
                int pageSize)
            {
                if (template == null)
                {
                    throw new ArgumentNullException("template");
                }

                return SelectInternal(userId, new [] { template }, pageSize);
            }

            internal static IEnumerable<IEnumerable<T>> Select<T>(
                int? userId,
                T template,
                int pageSize) where T : IDatabaseObject
            {
                // Wraps the template in a one-element array for the sequence overload.
                return Select<T>(userId, new[] { template }, pageSize);
            }

            internal static IEnumerable<IEnumerable<IDatabaseObject>> Select(
                int? userId,
                IEnumerable<IDatabaseObject> templates,
                int pageSize)
            {
                return SelectInternal(userId, templates, pageSize);
            }

            internal static IEnumerable<IEnumerable<T>> Select<T>(
                int? userId,
                IEnumerable<T> templates,
                int pageSize) where T : IDatabaseObject
            {
                return SelectInternalTyped(userId, templates, pageSize);
            }

            /// <summary>
            /// Synchronous paged reader built on PagedDataFrameworkProvider. It yields each page as
            /// soon as it is fetched.
            /// </summary>
            private static IEnumerable<IEnumerable<IDatabaseObject>> SelectInternalx(
                int? userId,
                IEnumerable<IDatabaseObject> templates,
                int pageSize)
            {
                if (templates == null)
                {
                    throw new ArgumentNullException("templates");
                }

                // The ordering is applied to the first template only. An empty sequence makes
                // First() throw.
                Server.AddOrderBy((IDataFramework)templates.First());

                // Starting at int.MaxValue lets the loop run at least once. After the first page,
                // pageCount is set once from totalCount / pageSize and is not updated again.
                var pageCount = int.MaxValue;
                var currentPageIndex = -1;
                var dataProvider = new PagedDataFrameworkProvider(userId, templates, true, pageSize);

                // The pre-increment moves the index from -1 to 0 on the first pass.
                while (++currentPageIndex < pageCount)
                {
                    int totalCount;
                    var page = dataProvider.GetPage(currentPageIndex, out totalCount);
                    yield return page;
                    // Integer division; a pageSize of 0 throws DivideByZeroException once the
                    // first page has been yielded.
                    if (pageCount == int.MaxValue)
                    {
                        pageCount = totalCount / pageSize;
                    }
                }
            }


            /// <summary>
            /// Asynchronous paged reader. It requests one page, waits for the provider's
            /// GetPageCompleted handler, yields that page, and requests the next page only when the
            /// consumer asks for it.
            /// </summary>
            private static IEnumerable<IEnumerable<IDatabaseObject>> SelectInternal(int? userId, IEnumerable<IDatabaseObject> templates, int pageSize)
            {
                if (templates == null)
                {
                    throw new ArgumentNullException("templates");
                }

                // Runs on the first MoveNext. An empty template sequence throws here, and a first
                // template that is not an IDataFramework fails the cast.
                Server.AddOrderBy((IDataFramework)templates.First());

                Exception error = null;
                var currentPageIndex = -1;
                // The provider is created with the templates already carrying any filters and the
                // ordering added above.
                var dataProvider = new PagedDataFrameworkProviderAsync(userId, templates, true, pageSize);
                // An AutoResetEvent resets after each successful wait, so every page request waits
                // for its own completion signal.
                using (var pageWaitHandle = new AutoResetEvent(false))
                {
                    var totalCount = int.MaxValue;
                    IEnumerable<IDatabaseObject> page = null;
                    // Copies the error, the total count and the page. Set in finally releases the
                    // wait even if reading the event args throws.
                    EventHandler<GetPageCompletedEventArgs<IDatabaseObject>> h = (s, e) =>
                    {
                        try
                        {
                            error = e.Error;
                            totalCount = e.TotalCount;
                            page = e.Result;
                        }
                        finally
                        {
                            pageWaitHandle.Set();
                        }
                    };
                    // Subscribed before the first GetPage, so the first completion is not missed.
                    dataProvider.GetPageCompleted += h;
                    do
                    {
                        currentPageIndex++;
                        // The page is requested by index, starting at 0.
                        dataProvider.GetPage(currentPageIndex);
                        // Waits in 500-second slices with an empty body, so in effect it waits
                        // until the page completes, however long that takes.
                        while (!pageWaitHandle.WaitOne(TimeSpan.FromSeconds(500)))
                        {
                        }
                        // Throwing ends the enumeration. The using still disposes the event, but
                        // the unsubscribe below is skipped, as it is when the consumer stops
                        // early.
                        if (error != null)
                        {
                            throw error;
                        }
                        // Control returns to the consumer here, and the next page is not requested
                        // until the consumer asks for more.
                        yield return page;
                    }
                    while (currentPageIndex < (totalCount / pageSize));
                    // Reached only when the loop ends normally. With totalCount 25 and pageSize
                    // 10, the condition runs indexes 0, 1 and 2; with 20 and 10, it still requests
                    // index 2; a pageSize of 0 throws DivideByZeroException.
                    dataProvider.GetPageCompleted -= h;
                }
            }

            /// <summary>
            /// An iterator that casts each page to T lazily as it is yielded.
            /// </summary>
            private static IEnumerable<IEnumerable<T>> SelectInternalTyped<T>(int? userId, IEnumerable<T> templates, int pageSize) where T : IDatabaseObject
            {
                foreach (var page in SelectInternal(userId, templates.Cast<IDatabaseObject>(), pageSize))
                {
                    yield return page.Cast<T>();
                }
            }
        }
        #endregion
    }
}
