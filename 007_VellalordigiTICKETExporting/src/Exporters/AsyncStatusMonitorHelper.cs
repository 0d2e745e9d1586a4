/*
 * Runs an ICommand and routes its asynchronous outcome to one of two callbacks. ProcessThen
 * creates an AsyncStatusMonitor that carries the success and failure callbacks in AsyncState, adds
 * the monitor as the last command argument, and executes the command. When the monitor raises
 * ProcessCompleted, the handler unpacks the callbacks, detaches itself and calls one of them. The
 * non-generic subclass fixes the result type to bool.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Exporting.Exporters
{
    [SuppressMessage("Microsoft.Design", "CA1005")]
    internal class AsyncStatusMonitorHelper<TResult>
    {
        private void OnProcessCompleted(object sender, Utilities.Events.ResultEventArgs<TResult> e)
        {
            var asyncStatusMonitor = (AsyncStatusMonitor<TResult>)sender;
            // AsyncState holds the array [onSuccess, onFailure] in that order, as built by
            // ProcessThen. The indexes here depend on that order.
            var callbacks = (object[])asyncStatusMonitor.AsyncState;
            var onSuccess = (Action<TResult>)callbacks[0];
            var onFailure = (Action<Exception>)callbacks[1];

            // The state is cleared and the handler removed before either callback runs. A later
            // ProcessCompleted on the same monitor no longer reaches the callbacks, and the
            // monitor stops holding them.
            asyncStatusMonitor.AsyncState = null;
            asyncStatusMonitor.ProcessCompleted -= OnProcessCompleted;

            if (e.Error == null)
                onSuccess(e.Result);
            else
                onFailure(e.Error);
        }

        public void ProcessThen([NotNull] ICommand command, [NotNull] object[] args, [NotNull] Action<TResult> onSuccess, [NotNull] Action<Exception> onFailure)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (args == null)
                throw new ArgumentNullException("args");
            if (onSuccess == null)
                throw new ArgumentNullException("onSuccess");
            if (onFailure == null)
                throw new ArgumentNullException("onFailure");

            var asyncStatusMonitor = new AsyncStatusMonitor<TResult> { AsyncState = new object[] { onSuccess, onFailure } };
            asyncStatusMonitor.ProcessCompleted += OnProcessCompleted;
            // Example: args {a, b} become {a, b, monitor}, so the command receives the monitor in
            // the last slot.
            var extendedArgs = new object[args.Length + 1];
            for (var i = 0; i < args.Length; i++)
                extendedArgs[i] = args[i];
            extendedArgs[extendedArgs.Length - 1] = asyncStatusMonitor;
            command.Execute(extendedArgs);
        }
    }

    internal class AsyncStatusMonitorHelper : AsyncStatusMonitorHelper<bool>
    {
    }
}
