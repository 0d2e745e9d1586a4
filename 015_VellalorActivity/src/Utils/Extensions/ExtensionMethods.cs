/*
 * Extension helpers in four groups: creating directories, with an extra Windows access rule;
 * copying bytes between streams, files and arrays; reshaping strings; and chaining tasks.
 * EnsureExists and CreateAll both route through CreateDirectory, and the file Write overloads call
 * CreateAll first, so every directory they create gets the same inherit-only rule for the built-in
 * Users group. The Catch, Finally, OnCancelled and Then methods all follow one pattern. Each marks
 * an already faulted source as observed and creates a TaskCompletionSource. It then attaches one
 * continuation that maps the source's outcome, plus the callback's own outcome, onto that source.
 * When no scheduler is given, the continuation runs on the scheduler GetDefaultTaskScheduler picks
 * from the caller's SynchronizationContext.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;

namespace Vellalor.Activity.Utils.Extensions
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Together these form the single rule CreateDirectory adds: full control, inherited by
        /// both subfolders and files. InheritOnly means the rule does not apply to the directory it
        /// is set on, only to what is created beneath it.
        /// </summary>
        private const FileSystemRights DEFAULT_FILE_SYSTEM_RIGHTS = FileSystemRights.FullControl;
        private const InheritanceFlags DEFAULT_INHERITANCE_FLAGS = InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit;
        private const PropagationFlags DEFAULT_PROPAGATION_FLAGS = PropagationFlags.InheritOnly;

        /// <summary>
        /// Creates the directory, and on non-Unix platforms adds the default rule to its ACL. The
        /// rule is applied only to this one directory, so a caller that wants every new level
        /// covered must create the parents one at a time, as CreateAll does.
        /// </summary>
        private static void CreateDirectory(DirectoryInfo directoryInfo)
        {
            directoryInfo.Create();

            // Only Windows ACLs are adjusted; on Unix and macOS the directory keeps whatever
            // permissions Create gave it.
            if (!IsUnix())
            {
                var accessControl = directoryInfo.GetAccessControl();
                bool success;

                // The Add modification merges the new rule into the rules the directory already
                // has instead of replacing them; success reports whether the merge took place.
                accessControl.ModifyAccessRule(AccessControlModification.Add, GetDefaultDirectoryPermissions(WellKnownSidType.BuiltinUsersSid), out success);

                if (!success)
                {
                    throw new IOException(string.Format(CultureInfo.InvariantCulture, "Unable to set folder permissions on '{0}'", directoryInfo.FullName));
                }

                // The change lives only in the in-memory security object until it is written back
                // here. Refresh then makes this DirectoryInfo report the new on-disk state, for
                // example Exists being true.
                directoryInfo.SetAccessControl(accessControl);
                directoryInfo.Refresh();
            }
        }

        /// <summary>
        /// Creates only the directory itself when it is missing; an existing directory is left
        /// untouched, and its ACL is not changed. Use CreateAll when missing parents should also
        /// receive the access rule.
        /// </summary>
        public static void EnsureExists(this DirectoryInfo source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (!source.Exists)
            {
                CreateDirectory(source);
            }
        }

        /// <summary>
        /// Builds an allow rule for the given well-known SID from the three class constants.
        /// </summary>
        private static FileSystemAccessRule GetDefaultDirectoryPermissions(WellKnownSidType type)
        {
            return new FileSystemAccessRule(
                new SecurityIdentifier(type, null),
                DEFAULT_FILE_SYSTEM_RIGHTS,
                DEFAULT_INHERITANCE_FLAGS,
                DEFAULT_PROPAGATION_FLAGS,
                AccessControlType.Allow);
        }

        /// <summary>
        /// Reports Unix-like platforms from Environment.OSVersion.Platform. Both CreateDirectory
        /// and FixPathSeperators use it to choose their behaviour.
        /// </summary>
        private static bool IsUnix()
        {
            var result = false;

            switch(Environment.OSVersion.Platform)
            {
                case PlatformID.Unix:
                case PlatformID.MacOSX:
                case (PlatformID)128:
                    result = true;
                    break;
            }

            return result;
        }


        /// <summary>
        /// Guard used by ReadToEnd and the stream-copy Write. Null arguments throw
        /// ArgumentNullException, and an empty paramName throws ArgumentException. A stream that
        /// cannot be read throws ArgumentException, naming paramName so the caller's own parameter
        /// appears in the error.
        /// </summary>
        public static void EnsureCanRead(this Stream source, string paramName)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (paramName == null)
            {
                throw new ArgumentNullException("paramName");
            }

            if (paramName == string.Empty)
            {
                throw new ArgumentException("paramName");
            }

            if (!source.CanRead)
            {
                throw new ArgumentException("Cannot read from stream", paramName);
            }
        }

        /// <summary>
        /// Reads back the object a job wrote as its output (see <see cref="Serialization"/>).
        /// </summary>
        public static object Deserialize(this Stream source)
        {
            return Serialization.Deserialize(source);
        }

        /// <summary>
        /// Reads from the stream's current position until Read returns 0, then returns an array
        /// sized exactly to the bytes read. An empty stream yields a zero-length array.
        /// </summary>
        public static byte[] ReadToEnd(this Stream source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            source.EnsureCanRead("source");

            int read = 0;
            int chunk = 4028;
            byte[] buffer = new byte[chunk];
            int bytesRead;

            // Each Read fills only the unused tail of the buffer, from offset read up to chunk, so
            // partial reads are appended rather than overwriting earlier data.
            while ((bytesRead = source.Read(buffer, read, chunk - read)) > 0)
            {
                read += bytesRead;

                // The buffer grows by 4028 bytes once full. For a 5000-byte stream, the first
                // reads fill 4028 bytes and the buffer grows to 8056. The next read adds 972 for
                // read = 5000, and the following read returns 0.
                if (read == chunk)
                {
                    chunk += 4028;
                    Array.Resize(ref buffer, chunk);
                }
            }

            // The array is trimmed to the bytes actually read: 8056 down to 5000 in the example
            // above. A stream of exactly 4028 bytes grows to 8056 first and is then cut back to
            // 4028.
            if (read < chunk)
            {
                Array.Resize(ref buffer, read);
            }

            return buffer;
        }

        /// <summary>
        /// Replaces the file's contents with everything left in value, from its current position
        /// onward. Value is neither rewound nor disposed.
        /// </summary>
        public static void Write(this FileInfo file, Stream value)
        {
            if (file == null)
            {
                throw new ArgumentNullException("file");
            }

            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // CreateAll walks up to the first existing ancestor, so a file deep in a new folder
            // tree can be written in one call. Each folder it creates gets the access rule.
            file.Directory.CreateAll();

            // FileMode.Create creates the file if it is missing or truncates it if present, so
            // leftover bytes from a longer old file do not remain.
            using (FileStream stream = file.Open(FileMode.Create, FileAccess.Write))
            {
                stream.Write(value);
            }

            // Refresh updates the cached Exists and Length of the caller's FileInfo to match what
            // was just written.
            file.Refresh();
        }

        /// <summary>
        /// Copies with a 4096-byte buffer.
        /// </summary>
        public static void Write(this Stream source, Stream value)
        {
            source.Write(value, 4096);
        }

        /// <summary>
        /// Copies value, from its current position to its end, into source in bufferSize pieces.
        /// Source is the destination here and is not flushed or rewound.
        /// </summary>
        public static void Write(this Stream source, Stream value, int bufferSize)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Readability of value is checked before bufferSize. An unreadable stream combined
            // with a bad size therefore reports the stream problem.
            value.EnsureCanRead("value");

            if (bufferSize < 1)
            {
                throw new ArgumentOutOfRangeException("bufferSize");
            }

            var buffer = new byte[bufferSize];

            int bytesRead;

            // Each Read may return fewer bytes than requested; only bytesRead bytes are written,
            // so a short final read does not copy stale buffer contents.
            while ((bytesRead = value.Read(buffer, 0, buffer.Length)) > 0)
            {
                source.Write(buffer, 0, bytesRead);
            }
        }

        /// <summary>
        /// Substring test with a caller-chosen comparison, built on IndexOf. An empty value gives
        /// index 0, so it counts as contained.
        /// </summary>
        public static bool Contains(this string source, string value, StringComparison comparison)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            return source.IndexOf(value, comparison) > -1;
        }

        /// <summary>
        /// Rewrites separators to suit the current platform. On Unix, backslashes become '/' and a
        /// leading "C:" of any case is removed: "C:\data\in.txt" becomes "/data/in.txt". Other
        /// drive letters stay, so "D:\x" becomes "D:/x". On Windows, "logs/run/out.txt" becomes
        /// "logs\run\out.txt". A null input reaches Replace and throws NullReferenceException.
        /// </summary>
        public static string FixPathSeperators(this string s)
        {
            string result;

            // A string that parses as an absolute UNC URI is returned unchanged, so its separators
            // are never rewritten.
            if(Uri.TryCreate(s, UriKind.Absolute, out Uri uri) && uri.IsUnc)
            {
                result = s;
            }
            else
            {
                if(IsUnix())
                {
                    result = s.Replace('\\', Path.DirectorySeparatorChar);

                    // The prefix is stripped after the backslash replacement, so what remains
                    // starts with the platform separator and becomes a rooted path.
                    if(result.StartsWith("C:", StringComparison.InvariantCultureIgnoreCase))
                    {
                        result = result.Substring(2);
                    }
                }
                else
                {
                    result = s.Replace('/', Path.DirectorySeparatorChar);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a new MemoryStream holding the text in the StreamWriter's default encoding,
        /// positioned at its start. The caller owns and disposes the stream.
        /// </summary>
        public static Stream ToStream(this string s)
        {
            var stream = new MemoryStream();
            // The writer is flushed but deliberately not disposed, since disposing it would also
            // close the MemoryStream being returned.
            var writer = new StreamWriter(stream);
            
            writer.Write(s);
            writer.Flush();
            
            // Without this rewind the stream would sit at its end and a reader would see no data.
            stream.Position = 0;

            return stream;
        }

        /// <summary>
        /// Uses the fixed en-US culture picked by the overload below.
        /// </summary>
        public static string ToTitleCase(this string s)
        {
            return s.ToTitleCase(null);
        }

        /// <summary>
        /// Title-cases a string under the given culture, or under en-US with user overrides off
        /// when cultureInfo is null. A null string throws ArgumentNullException.
        /// </summary>
        public static string ToTitleCase(this string s, CultureInfo cultureInfo)
        {
            if (s == null)
            {
                throw new ArgumentNullException("s");
            }

            var textInfo = (cultureInfo ?? new CultureInfo("en-US", false)).TextInfo;

            // TextInfo.ToTitleCase leaves all-uppercase words unchanged, so the text is lowered
            // first: "HELLO WORLD" becomes "hello world" and then "Hello World". ToLower uses the
            // current culture, not cultureInfo.
            return textInfo.ToTitleCase(s.ToLower());
        }

        /// <summary>
        /// Creates every missing level from the top down, so each level, not just the leaf, goes
        /// through CreateDirectory and gets the access rule. For C:\a\b\c where only C:\a exists,
        /// the recursion stops at a, then creates b, then c.
        /// </summary>
        public static void CreateAll(this DirectoryInfo source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (!source.Exists)
            {
                // Recursion ends at the first ancestor that exists. If none exists up to the root,
                // Parent becomes null and the null check throws ArgumentNullException.
                CreateAll(source.Parent);
                CreateDirectory(source);
            }
        }

        /// <summary>
        /// Loads the whole file into memory in one call.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
        public static byte[] Read(this FileInfo file)
        {
            if (file == null)
            {
                throw new ArgumentNullException("file");
            }

            return File.ReadAllBytes(file.FullName);
        }

        /// <summary>
        /// Same flow as the stream overload: create the folder tree, overwrite the file with the
        /// whole array, then refresh the FileInfo.
        /// </summary>
        public static void Write(this FileInfo file, byte[] value)
        {
            if (file == null)
            {
                throw new ArgumentNullException("file");
            }

            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            file.Directory.CreateAll();

            using (FileStream stream = file.Open(FileMode.Create, FileAccess.Write))
            {
                stream.Write(value, 0, value.Length);
            }

            file.Refresh();
        }



        /// <summary>
        /// Blocks the calling thread until the task finishes and returns its result.
        /// GetAwaiter().GetResult() rethrows the task's own exception instead of an
        /// AggregateException.
        /// </summary>
        public static T Await<T>(this Task<T> source)
        {
            T result;

            if (SynchronizationContext.Current != null)
            {
                // When a SynchronizationContext is present, the wait goes through a Task.Run proxy
                // whose delegate runs on the thread pool, instead of waiting on source directly.
                result = Task.Run(() => source).GetAwaiter().GetResult();
            }
            else
            {
                result = source.GetAwaiter().GetResult();
            }

            return result;
        }

        /// <summary>
        /// Hands a fault to next only if the first inner exception is a TException, and completes
        /// successfully once next returns. Any other exception type fails the result with all of
        /// the source's inner exceptions. A throw from next fails it with that throw. Cancellation
        /// and success pass straight through.
        /// </summary>
        public static Task Catch<TException>(this Task source, Action<TException> next, TaskScheduler taskScheduler = null) where TException : Exception
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (next == null)
            {
                throw new ArgumentNullException("next");
            }

            // If source has already faulted, its exception is marked as handled now, before the
            // continuation is attached.
            TakeResponsabilityForUnobservedException(source);

            TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();

            source.ContinueWith(a =>
            {
                if (source.IsFaulted)
                {
                    // Only InnerException, the first of possibly several, decides the match. An
                    // AggregateException holding an unmatched exception followed by a TException
                    // is not caught.
                    var e = source.Exception.InnerException as TException;

                    if (e == null)
                    {
                        tcs.TrySetException(source.Exception.InnerExceptions);
                    }
                    else
                    {
                        try
                        {
                            next(e);
                            tcs.SetResult(null);
                        }
                        catch (Exception ex)
                        {
                            tcs.TrySetException(ex);
                        }
                    }
                }
                else if (source.IsCanceled)
                {
                    tcs.TrySetCanceled();
                }
                else
                {
                    tcs.SetResult(null);
                }
            }, taskScheduler ?? GetDefaultTaskScheduler());

            return tcs.Task;
        }

        /// <summary>
        /// Like the non-generic Catch, but next supplies a replacement value for a matched fault. A
        /// successful source keeps its own Result.
        /// </summary>
        public static Task<T1> Catch<T1, TException>(this Task<T1> source, Func<TException, T1> next, TaskScheduler taskScheduler = null) where TException : Exception
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (next == null)
            {
                throw new ArgumentNullException("next");
            }

            TakeResponsabilityForUnobservedException(source);

            TaskCompletionSource<T1> tcs = new TaskCompletionSource<T1>();

            source.ContinueWith(a =>
            {
                if (source.IsFaulted)
                {
                    var e = source.Exception.InnerException as TException;

                    if (e == null)
                    {
                        tcs.TrySetException(source.Exception.InnerExceptions);
                    }
                    else
                    {
                        try
                        {
                            var returnValueFromNext = next(e);
                            tcs.SetResult(returnValueFromNext);
                        }
                        catch (Exception ex)
                        {
                            tcs.TrySetException(ex);
                        }
                    }
                }
                else if (source.IsCanceled)
                {
                    tcs.TrySetCanceled();
                }
                else
                {
                    // Reading Result is safe here: the faulted and canceled cases were handled
                    // above, so source completed successfully.
                    tcs.TrySetResult(source.Result);
                }
            }, taskScheduler ?? GetDefaultTaskScheduler());

            return tcs.Task;
        }

        /// <summary>
        /// Runs next after source ends in any state, then mirrors the source's outcome. If next
        /// throws, its exception replaces the source's outcome, so a fault or cancellation of
        /// source is lost.
        /// </summary>
        public static Task Finally(this Task source, Action next, TaskScheduler taskScheduler = null)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (next == null)
            {
                throw new ArgumentNullException("next");
            }

            TakeResponsabilityForUnobservedException(source);
                        
            TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();

            source.ContinueWith(a =>
            {
                Exception error = null;

                try
                {
                    next();
                }

                catch (Exception e)
                {
                    error = e;
                }

                // Next's exception is checked first on purpose; when both fail, the caller sees
                // only the exception from next.
                if (error != null)
                {
                    tcs.TrySetException(error);
                }
                else if (source.IsFaulted)
                {
                    TrySetInnerException(tcs, source.Exception);
                }
                else if (source.IsCanceled)
                {
                    tcs.TrySetCanceled();
                }
                else
                {
                    tcs.TrySetResult(null);
                }

            }, taskScheduler ?? GetDefaultTaskScheduler());

            return tcs.Task;
        }

        /// <summary>
        /// Typed form of Finally: after next runs cleanly, a successful source's Result becomes the
        /// returned task's result.
        /// </summary>
        public static Task<T1> Finally<T1>(this Task<T1> source, Action next, TaskScheduler taskScheduler = null)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (next == null)
            {
                throw new ArgumentNullException("next");
            }
            
            TakeResponsabilityForUnobservedException(source);
            
            TaskCompletionSource<T1> tcs = new TaskCompletionSource<T1>();

            source.ContinueWith(a =>
            {
                Exception error = null;

                try
                {
                    next();
                }
                catch (Exception e)
                {
                    error = e;
                }

                if (error != null)
                {
                    tcs.TrySetException(error);
                }
                else if (source.IsFaulted)
                {
                    TrySetInnerException(tcs, source.Exception);
                }
                else if (source.IsCanceled)
                {
                    tcs.TrySetCanceled();
                }
                else
                {
                    tcs.TrySetResult(source.Result);
                }
            }, taskScheduler ?? GetDefaultTaskScheduler());

            return tcs.Task;
        }

        /// <summary>
        /// Picks the scheduler at the moment it is called. It uses the current
        /// SynchronizationContext when one exists and the thread pool's default scheduler
        /// otherwise.
        /// </summary>
        private static TaskScheduler GetDefaultTaskScheduler()
        {
            SynchronizationContext synchronizationContext = SynchronizationContext.Current;

            return synchronizationContext == null ? TaskScheduler.Default : TaskScheduler.FromCurrentSynchronizationContext();
        }

        /// <summary>
        /// Runs next only when source was canceled. The result then stays canceled, or becomes
        /// faulted if next throws. A faulted source passes its inner exceptions through and success
        /// completes normally, without calling next.
        /// </summary>
        public static Task OnCancelled(this Task source, Action next, TaskScheduler taskScheduler = null)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (next == null)
            {
                throw new ArgumentNullException("next");
            }
            
            TakeResponsabilityForUnobservedException(source);

            TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();

            source.ContinueWith(a =>
            {
                if (source.IsFaulted)
                {
                    tcs.TrySetException(source.Exception.InnerExceptions);
                }
                else if (source.IsCanceled)
                {
                    try
                    {
                        next();
                        // The task is still reported as canceled after next runs, so later
                        // continuations see the cancellation rather than a success.
                        tcs.SetCanceled();
                    }
                    catch (Exception e)
                    {
                        tcs.TrySetException(e);
                    }
                }
                else
                {
                    tcs.SetResult(null);
                }
            }, taskScheduler ?? GetDefaultTaskScheduler());

            return tcs.Task;
        }

        /// <summary>
        /// Typed form of OnCancelled; a successful source's Result is carried over unchanged.
        /// </summary>
        public static Task<T1> OnCancelled<T1>(this Task<T1> source, Action next, TaskScheduler taskScheduler = null)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (next == null)
            {
                throw new ArgumentNullException("next");
            }
            
            TakeResponsabilityForUnobservedException(source);

            TaskCompletionSource<T1> tcs = new TaskCompletionSource<T1>();

            source.ContinueWith(a =>
            {
                if (source.IsFaulted)
                {
                    tcs.TrySetException(source.Exception.InnerExceptions);
                }
                else if (source.IsCanceled)
                {
                    try
                    {
                        next();
                        tcs.SetCanceled();
                    }
                    catch (Exception e)
                    {
                        tcs.TrySetException(e);
                    }
                }
                else
                {
                    tcs.SetResult(source.Result);
                }
            }, taskScheduler ?? GetDefaultTaskScheduler());

            return tcs.Task;
        }

        /// <summary>
        /// With a SynchronizationContext, queues a delegate that returns source on the chosen
        /// scheduler and returns without waiting. Without one, it blocks on source.Wait(), which
        /// throws AggregateException if source faults.
        /// </summary>
        public static void StartNoBlock(this Task source, TaskScheduler taskScheduler = null)
        {
            if (taskScheduler == null) taskScheduler = GetDefaultTaskScheduler();

            if (SynchronizationContext.Current != null)
            {
                Task.Factory.StartNew(() => source, CancellationToken.None, TaskCreationOptions.DenyChildAttach, taskScheduler);
            }
            else
            {
                source.Wait();
            }
        }

        /// <summary>
        /// Touching Exception on a faulted task marks it observed, and Handle with an always-true
        /// predicate returns without throwing. A task that has not yet faulted has a null
        /// Exception, so nothing happens.
        /// </summary>
        private static void TakeResponsabilityForUnobservedException(Task source)
        {
            source.Exception?.Handle(e => true);
        }

        /// <summary>
        /// Same as the token overload with a token that can never be canceled.
        /// </summary>
        public static Task Then(this Task source, Action next, TaskScheduler taskScheduler = null)
        {
            return source.Then(next, CancellationToken.None, taskScheduler);
        }

        /// <summary>
        /// Runs next after a successful source and completes when next returns. The token is
        /// checked only once source has finished; it is not passed to ContinueWith, so cancelling
        /// it does not end the returned task earlier.
        /// </summary>
        public static Task Then(this Task source, Action next, CancellationToken cancellationToken, TaskScheduler taskScheduler = null)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (next == null)
            {
                throw new ArgumentNullException("next");
            }
            
            TakeResponsabilityForUnobservedException(source);

            TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();

            source.ContinueWith(a =>
            {
                // The token wins over every source outcome. If it has been cancelled, the result
                // is canceled even when source succeeded or faulted, and next is not run.
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                }
                else if (source.IsFaulted)
                {
                    TrySetInnerException(tcs, source.Exception);
                }
                else if (source.IsCanceled)
                {
                    tcs.TrySetCanceled();
                }
                else
                {
                    try
                    {
                        next();
                        tcs.SetResult(null);
                    }
                    catch (Exception e)
                    {
                        tcs.TrySetException(e);
                    }
                }
            }, taskScheduler ?? GetDefaultTaskScheduler());

            return tcs.Task;
        }

        /// <summary>
        /// Same as the token overload with a token that can never be canceled.
        /// </summary>
        public static Task Then<T1>(this Task<T1> source, Action<T1> next, TaskScheduler taskScheduler = null)
        {
            return source.Then(next, CancellationToken.None, taskScheduler);
        }

        /// <summary>
        /// Passes the successful source's Result into next; the token, fault and cancellation rules
        /// match the non-generic Then.
        /// </summary>
        public static Task Then<T1>(this Task<T1> source, Action<T1> next, CancellationToken cancellationToken, TaskScheduler taskScheduler = null)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (next == null)
            {
                throw new ArgumentNullException("next");
            }
            
            TakeResponsabilityForUnobservedException(source);

            TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();

            source.ContinueWith(a =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                }
                else if (source.IsFaulted)
                {
                    TrySetInnerException(tcs, source.Exception);
                }
                else if (source.IsCanceled)
                {
                    tcs.TrySetCanceled();
                }
                else
                {
                    try
                    {
                        next(source.Result);
                        tcs.TrySetResult(null);
                    }
                    catch (Exception e)
                    {
                        tcs.TrySetException(e);
                    }
                }
            }, taskScheduler ?? GetDefaultTaskScheduler());

            return tcs.Task;
        }

        /// <summary>
        /// Same as the token overload with a token that can never be canceled.
        /// </summary>
        public static Task<T2> Then<T2>(this Task source, Func<T2> next, TaskScheduler taskScheduler = null)
        {
            return source.Then(next, CancellationToken.None, taskScheduler);
        }

        /// <summary>
        /// The value that next returns becomes the result. Source's fault or cancellation, or a
        /// cancelled token, is forwarded without calling next.
        /// </summary>
        public static Task<T2> Then<T2>(this Task source, Func<T2> next, CancellationToken cancellationToken, TaskScheduler taskScheduler = null)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (next == null)
            {
                throw new ArgumentNullException("next");
            }
            
            TakeResponsabilityForUnobservedException(source);

            TaskCompletionSource<T2> tcs = new TaskCompletionSource<T2>();

            source.ContinueWith(a =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                }
                else if (source.IsFaulted)
                {
                    TrySetInnerException(tcs, source.Exception);
                }
                else if (source.IsCanceled)
                {
                    tcs.TrySetCanceled();
                }
                else
                {
                    try
                    {
                        var returnValue = next();
                        tcs.TrySetResult(returnValue);
                    }
                    catch (Exception e)
                    {
                        tcs.TrySetException(e);
                    }
                }
            }, taskScheduler ?? GetDefaultTaskScheduler());

            return tcs.Task;
        }

        /// <summary>
        /// Same as the token overload with a token that can never be canceled.
        /// </summary>
        public static Task<T2> Then<T1, T2>(this Task<T1> source, Func<T1, T2> next, TaskScheduler taskScheduler = null)
        {
            return source.Then(next, CancellationToken.None, taskScheduler);
        }

        /// <summary>
        /// Maps the source's Result through next into the new result, with the same token, fault
        /// and cancellation rules as the other Then overloads.
        /// </summary>
        public static Task<T2> Then<T1, T2>(this Task<T1> source, Func<T1, T2> next, CancellationToken cancellationToken, TaskScheduler taskScheduler = null)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (next == null)
            {
                throw new ArgumentNullException("next");
            }
            
            TakeResponsabilityForUnobservedException(source);

            TaskCompletionSource<T2> tcs = new TaskCompletionSource<T2>();

            source.ContinueWith(a =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                }
                else if (source.IsFaulted)
                {
                    TrySetInnerException(tcs, source.Exception);
                }
                else if (source.IsCanceled)
                {
                    tcs.TrySetCanceled();
                }
                else
                {
                    try
                    {
                        var returnValue = next(source.Result);
                        tcs.TrySetResult(returnValue);
                    }
                    catch (Exception e)
                    {
                        tcs.TrySetException(e);
                    }
                }
            }, taskScheduler ?? GetDefaultTaskScheduler());

            return tcs.Task;
        }

        /// <summary>
        /// Same as the token overload with a token that can never be canceled.
        /// </summary>
        public static Task Then(this Task source, Func<Task> next, TaskScheduler taskScheduler = null)
        {
            return source.Then(next, CancellationToken.None, taskScheduler);
        }

        /// <summary>
        /// Flattens a task-returning step. The returned task finishes only when the task from next
        /// finishes, and takes that task's fault, cancellation or success. The token is not checked
        /// again once next has been called.
        /// </summary>
        public static Task Then(this Task source, Func<Task> next, CancellationToken cancellationToken, TaskScheduler taskScheduler = null)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (next == null)
            {
                throw new ArgumentNullException("next");
            }
            
            TakeResponsabilityForUnobservedException(source);

            TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();

            source.ContinueWith(a =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                }
                else if (source.IsFaulted)
                {
                    TrySetInnerException(tcs, source.Exception);
                }
                else if (source.IsCanceled)
                {
                    tcs.TrySetCanceled();
                }

                else
                {
                    try
                    {
                        var nextTask = next();

                        // A null task from next would leave nothing to wait on, so the result
                        // faults with ArgumentNullException instead.
                        if (nextTask == null)
                        {
                            tcs.TrySetException(new ArgumentNullException("next", "Then(Func<Task> nextTask) returned null. Not allowed"));
                            return;
                        }

                        // The scheduler expression is evaluated when the outer continuation runs.
                        // It therefore reads SynchronizationContext.Current on that thread, not
                        // the context from when Then was called.
                        nextTask.ContinueWith(e =>
                        {
                            if (nextTask.IsFaulted)
                            {
                                tcs.TrySetException(nextTask.Exception.InnerExceptions);
                            }
                            else if (nextTask.IsCanceled)
                            {
                                tcs.TrySetCanceled();
                            }
                            else
                            {
                                tcs.TrySetResult(null);
                            }
                        }, taskScheduler ?? GetDefaultTaskScheduler());
                    }
                    catch (Exception e)
                    {
                        tcs.TrySetException(e);
                    }
                }
            }, taskScheduler ?? GetDefaultTaskScheduler());

            return tcs.Task;
        }

        /// <summary>
        /// Same as the token overload with a token that can never be canceled.
        /// </summary>
        public static Task Then<T1>(this Task<T1> source, Func<T1, Task> next, TaskScheduler taskScheduler = null)
        {
            return source.Then(next, CancellationToken.None, taskScheduler);
        }

        /// <summary>
        /// Flattening form that passes the source's Result into next. Null from next, the token,
        /// faults and cancellation are handled as in the non-generic version.
        /// </summary>
        public static Task Then<T1>(this Task<T1> source, Func<T1, Task> next, CancellationToken cancellationToken, TaskScheduler taskScheduler = null)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (next == null)
            {
                throw new ArgumentNullException("next");
            }
            
            TakeResponsabilityForUnobservedException(source);

            TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();

            source.ContinueWith(a =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                }
                else if (source.IsFaulted)
                {
                    TrySetInnerException(tcs, source.Exception);
                }
                else if (source.IsCanceled)
                {
                    tcs.TrySetCanceled();
                }

                else
                {
                    try
                    {
                        var nextTask = next(source.Result);

                        if (nextTask == null)
                        {
                            tcs.TrySetException(new ArgumentNullException("next", "Then(Func<T1, Task> nextTask) returned null. Not allowed"));
                            return;
                        }

                        nextTask.ContinueWith(e =>
                        {
                            if (nextTask.IsFaulted)
                            {
                                tcs.TrySetException(nextTask.Exception.InnerExceptions);
                            }
                            else if (nextTask.IsCanceled)
                            {
                                tcs.TrySetCanceled();
                            }
                            else
                            {
                                tcs.TrySetResult(null);
                            }
                        }, taskScheduler ?? GetDefaultTaskScheduler());
                    }
                    catch (Exception e)
                    {
                        tcs.TrySetException(e);
                    }
                }
            }, taskScheduler ?? GetDefaultTaskScheduler());

            return tcs.Task;
        }

        /// <summary>
        /// Same as the token overload with a token that can never be canceled.
        /// </summary>
        public static Task<T2> Then<T2>(this Task source, Func<Task<T2>> next, TaskScheduler taskScheduler = null)
        {
            return source.Then(next, CancellationToken.None, taskScheduler);
        }

        /// <summary>
        /// Flattening form whose result is the value of the task that next returns. A null task
        /// faults with ArgumentNullException.
        /// </summary>
        public static Task<T2> Then<T2>(this Task source, Func<Task<T2>> next, CancellationToken cancellationToken, TaskScheduler taskScheduler = null)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (next == null)
            {
                throw new ArgumentNullException("next");
            }
            
            TakeResponsabilityForUnobservedException(source);

            TaskCompletionSource<T2> tcs = new TaskCompletionSource<T2>();

            source.ContinueWith(a =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                }
                else if (source.IsFaulted)
                {
                    TrySetInnerException(tcs, source.Exception);
                }
                else if (source.IsCanceled)
                {
                    tcs.TrySetCanceled();
                }
                else
                {
                    try
                    {
                        var nextTask = next();

                        if (nextTask == null)
                        {
                            tcs.TrySetException(new ArgumentNullException("next", "Then(Func<Task<T2>> next) returned null. Not allowed"));
                            return;
                        }

                        nextTask.ContinueWith(e =>
                        {
                            if (nextTask.IsFaulted)
                            {
                                tcs.TrySetException(nextTask.Exception.InnerExceptions);
                            }
                            else if (nextTask.IsCanceled)
                            {
                                tcs.TrySetCanceled();
                            }
                            else
                            {
                                // Only reached after the inner task succeeded, so reading Result
                                // does not block or throw here.
                                tcs.TrySetResult(nextTask.Result);
                            }
                        }, taskScheduler ?? GetDefaultTaskScheduler());
                    }
                    catch (Exception e)
                    {
                        tcs.TrySetException(e);
                    }
                }
            }, taskScheduler ?? GetDefaultTaskScheduler());

            return tcs.Task;
        }

        /// <summary>
        /// Same as the token overload with a token that can never be canceled.
        /// </summary>
        public static Task<T2> Then<T1, T2>(this Task<T1> source, Func<T1, Task<T2>> next, TaskScheduler taskScheduler = null)
        {
            return source.Then(next, CancellationToken.None, taskScheduler);
        }

        /// <summary>
        /// Flattening form that feeds the source's Result into next and returns the inner task's
        /// value. Token, null-task, fault and cancellation handling match the other flattening
        /// overloads.
        /// </summary>
        public static Task<T2> Then<T1, T2>(this Task<T1> source, Func<T1, Task<T2>> next, CancellationToken cancellationToken, TaskScheduler taskScheduler = null)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (next == null)
            {
                throw new ArgumentNullException("next");
            }
            
            TakeResponsabilityForUnobservedException(source);

            TaskCompletionSource<T2> tcs = new TaskCompletionSource<T2>();

            source.ContinueWith(a =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                }
                else if (source.IsFaulted)
                {
                    TrySetInnerException(tcs, source.Exception);
                }
                else if (source.IsCanceled)
                {
                    tcs.TrySetCanceled();
                }
                else
                {
                    try
                    {
                        var nextTask = next(source.Result);

                        if (nextTask == null)
                        {
                            tcs.TrySetException(new ArgumentNullException("next", "Then(Func<T1, Task<T2>> nextTask) returned null. Not allowed"));
                            return;
                        }

                        nextTask.ContinueWith(e =>
                        {
                            if (nextTask.IsFaulted)
                            {
                                tcs.TrySetException(nextTask.Exception.InnerExceptions);
                            }
                            else if (nextTask.IsCanceled)
                            {
                                tcs.TrySetCanceled();
                            }
                            else
                            {
                                tcs.TrySetResult(nextTask.Result);
                            }
                        }, taskScheduler ?? GetDefaultTaskScheduler());
                    }
                    catch (Exception e)
                    {
                        tcs.TrySetException(e);
                    }
                }
            }, taskScheduler ?? GetDefaultTaskScheduler());

            return tcs.Task;
        }

        /// <summary>
        /// Passes the AggregateException's inner list, not the aggregate itself. The resulting
        /// task's Exception then holds those exceptions directly instead of nesting one
        /// AggregateException inside another.
        /// </summary>
        private static void TrySetInnerException<T>(TaskCompletionSource<T> taskCompletionSource, AggregateException error)
        {
            taskCompletionSource.TrySetException(error.InnerExceptions);
        }
    }
}
