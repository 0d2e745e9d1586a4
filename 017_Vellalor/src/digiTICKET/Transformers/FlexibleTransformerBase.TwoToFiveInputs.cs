/*
 * Provides abstract bases for transformers that take two, three, four or five inputs. A derived
 * class implements one callback-style TransformThen and gets three ways to call it. The public
 * TransformThen wraps the caller's callbacks so that an optional wait handle is set after either
 * one runs, then forwards to the derived method. The explicit Transform blocks on a manual-reset
 * handle until a callback fires, then returns the result or throws the reported exception. The
 * explicit TransformAsync passes no handle and turns the outcome into a TransformCompleted event
 * through OnTransformCompleted; the four classes differ only in how many input values they take.
 */
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Threading;
using System;
using System.Threading;

namespace Vellalor.digiTICKET.Transformers
{
    /// <summary>
    /// ITransformer&lt;TIn1, TIn2, TOut&gt;を実装した抽象クラスです。
    /// </summary>
    /// <typeparam name="TIn1">変換対象となる値の型</typeparam>
    /// <typeparam name="TIn2">変換対象となる値の型</typeparam>
    /// <typeparam name="TOut">変換対象となる値の変換後の型</typeparam>
    public abstract class FlexibleTransformerBase<TIn1, TIn2, TOut> : IFlexibleTransformer<TIn1, TIn2, TOut>
    {
        /// <summary>
        /// 変換完了時に発生するイベントです。
        /// </summary>
        private event EventHandler<ResultEventArgs<TOut>> TransformCompleted;
        /// <summary>
        /// The event is private, so subscribers reach it only through this interface member, whose
        /// accessors forward straight to the private field-like event.
        /// </summary>
        event EventHandler<ResultEventArgs<TOut>> IAsyncTransformer<TIn1, TIn2, TOut>.TransformCompleted
        {
            add { TransformCompleted += value; }
            remove { TransformCompleted -= value; }
        }

        /// <summary>
        /// 派生先で変換処理を実装するメソッドです。
        /// </summary>
        /// <param name="value1">変換対象となる値</param>
        /// <param name="value2">変換対象となる値</param>
        /// <param name="onSuccess">成功時にこのデリゲートを呼び出し、変換後の値を渡してください。</param>
        /// <param name="onFailure">失敗時にこのデリゲートを呼び出し、スローされたExceptionを渡してください。</param>
        protected abstract void TransformThen(TIn1 value1, TIn2 value2, Action<TOut> onSuccess, Action<Exception> onFailure);

        /// <summary>
        /// 値の変換を行い、完了時に指定されたデリゲートを呼び出します。
        /// </summary>
        /// <param name="value1">変換対象となる値</param>
        /// <param name="value2">変換対象となる値</param>
        /// <param name="waitHandle">処理完了時にSetされるWaitHandle。Nullも指定できます。</param>
        /// <param name="onSuccess">成功時に呼び出されるデリゲート</param>
        /// <param name="onFailure">失敗時に呼び出されるデリゲート</param>
        public void TransformThen(TIn1 value1, TIn2 value2, WaitHandle waitHandle, Action<TOut> onSuccess, Action<Exception> onFailure)
        {
            // The handle is copied to a local that both wrappers capture. The wrappers are built
            // before the null checks, which does no harm because neither runs until the derived
            // TransformThen calls it.
            var localWaitHandle = waitHandle;
            //成功時に呼び出し後WaitHandleをSetするデリゲート
            Action<TOut> successDelegate = (x) =>
            {
                // The caller's callback runs before the handle is set, so a thread waiting on the
                // handle sees any value the callback stored. If the callback throws, Set is not
                // reached.
                onSuccess(x);
                localWaitHandle.Set();
            };
            //失敗時に呼び出し後WaitHandleをSetするデリゲート
            Action<Exception> failureDelegate = (x) =>
            {
                // Same order as the success wrapper: the exception is handed over first, and the
                // handle is set after.
                onFailure(x);
                localWaitHandle.Set();
            };
            // Both callbacks are required even when a handle is given, because the wrappers call
            // them without checking.
            if (onSuccess == null) { throw new ArgumentNullException("onSuccess"); }
            if (onFailure == null) { throw new ArgumentNullException("onFailure"); }
            // With a handle, the wrappers are chosen. With null, the caller's delegates pass
            // through unchanged, so no Set is attempted on a null handle.
            var actualOnSuccess = (localWaitHandle != null) ? successDelegate : onSuccess;
            var actualOnFailure = (localWaitHandle != null) ? failureDelegate : onFailure;
            // The derived implementation decides whether the callback runs on this thread before
            // returning or later on another thread. This method returns as soon as the derived
            // call returns.
            this.TransformThen(value1, value2, actualOnSuccess, actualOnFailure);
        }

        /// <summary>
        /// 値の変換を非同期で行い、完了時にTransformCompletedイベントを発生させます。
        /// </summary>
        void IAsyncTransformer<TIn1, TIn2, TOut>.TransformAsync(TIn1 value1, TIn2 value2)
        {
            // A null handle means the raw lambdas reach the derived method unwrapped. Success is
            // raised with the result and a null error; failure with default(TOut) and the
            // exception. No thread is started here, so the event fires on whichever thread the
            // derived code calls back on, possibly before this call returns.
            this.TransformThen(
                value1, value2,
                null,
                result => this.OnTransformCompleted(new ResultEventArgs<TOut>(result, null)),
                error => this.OnTransformCompleted(new ResultEventArgs<TOut>(default(TOut), error)));
        }

        /// <summary>
        /// 値の変換を行います。
        /// </summary>
        /// <param name="value1">変換対象となる値</param>
        /// <param name="value2">変換対象となる値</param>
        /// <returns>変換後の値</returns>
        TOut ITransformer<TIn1, TIn2, TOut>.Transform(TIn1 value1, TIn2 value2)
        {
            // retVal and error are captured by the callbacks below and read only after the wait,
            // so they carry the outcome back from whichever thread reported it.
            var retVal = default(TOut);
            Exception error = null;
            // The handle starts unsignalled and, being manual-reset, stays signalled once set. A
            // callback that fires synchronously inside TransformThen therefore still lets WaitOne
            // return at once. The using block disposes the handle after the wait.
            using (var handle = new EventWaitHandleProvider().GetItem("TransformThen", EventResetMode.ManualReset, false))
            {
                this.TransformThen(
                    value1, value2,
                    handle,
                    result => retVal = result,
                    err => error = err);
                // Blocks until one of the wrapping callbacks sets the handle; if the derived code
                // calls neither callback, this wait does not return.
                handle.WaitOne();  //処理が終了してなければここで待機
            }
            // A reported exception takes precedence over any stored result and is thrown on this
            // thread. If onFailure was called with null, error stays null and default(TOut) is
            // returned, e.g. 0 for an int output.
            if (error != null) { throw error; }
            return retVal;
        }

        /// <summary>
        /// 変換完了後に呼び出されます。
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnTransformCompleted(ResultEventArgs<TOut> e)
        {
            // The delegate is copied to a local before the null test, so a handler removed on
            // another thread between the test and the call cannot leave a null to invoke.
            var handler = this.TransformCompleted;
            if (handler != null)
            {
                // The sender is this object. TransformAsync always routes through this virtual
                // method, so an override changes how every async completion is reported.
                handler(this, e);
            }
        }
    }

    /// <summary>
    /// ITransformer&lt;TIn1, TIn2, TIn3, TOut&gt;を実装した抽象クラスです。
    /// </summary>
    /// <typeparam name="TIn1">変換対象となる値の型</typeparam>
    /// <typeparam name="TIn2">変換対象となる値の型</typeparam>
    /// <typeparam name="TIn3">変換対象となる値の型</typeparam>
    /// <typeparam name="TOut">変換対象となる値の変換後の型</typeparam>
    public abstract class FlexibleTransformerBase<TIn1, TIn2, TIn3, TOut> : IFlexibleTransformer<TIn1, TIn2, TIn3, TOut>
    {
        /// <summary>
        /// 変換完了時に発生するイベントです。
        /// </summary>
        private event EventHandler<ResultEventArgs<TOut>> TransformCompleted;
        /// <summary>
        /// As in the two-input class, this explicit accessor pair is the only way to subscribe, and
        /// it forwards to the private event declared above.
        /// </summary>
        event EventHandler<ResultEventArgs<TOut>> IAsyncTransformer<TIn1, TIn2, TIn3, TOut>.TransformCompleted
        {
            add { TransformCompleted += value; }
            remove { TransformCompleted -= value; }
        }

        /// <summary>
        /// 派生先で変換処理を実装するメソッドです。
        /// </summary>
        /// <param name="value1">変換対象となる値</param>
        /// <param name="value2">変換対象となる値</param>
        /// <param name="value3">変換対象となる値</param>
        /// <param name="onSuccess">成功時にこのデリゲートを呼び出し、変換後の値を渡してください。</param>
        /// <param name="onFailure">失敗時にこのデリゲートを呼び出し、スローされたExceptionを渡してください。</param>
        protected abstract void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, Action<TOut> onSuccess, Action<Exception> onFailure);

        /// <summary>
        /// 値の変換を行い、完了時に指定されたデリゲートを呼び出します。
        /// </summary>
        /// <param name="value1">変換対象となる値</param>
        /// <param name="value2">変換対象となる値</param>
        /// <param name="value3">変換対象となる値</param>
        /// <param name="waitHandle">処理完了時にSetされるWaitHandle。Nullも指定できます。</param>
        /// <param name="onSuccess">成功時に呼び出されるデリゲート</param>
        /// <param name="onFailure">失敗時に呼び出されるデリゲート</param>
        public void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, WaitHandle waitHandle, Action<TOut> onSuccess, Action<Exception> onFailure)
        {
            // Same wrapping scheme with three inputs: both wrappers capture the local copy of the
            // handle and call the caller's callback first, then set the handle.
            var localWaitHandle = waitHandle;
            //成功時に呼び出し後WaitHandleをSetするデリゲート
            Action<TOut> successDelegate = (x) =>
            {
                onSuccess(x);
                localWaitHandle.Set();
            };
            //失敗時に呼び出し後WaitHandleをSetするデリゲート
            Action<Exception> failureDelegate = (x) =>
            {
                onFailure(x);
                localWaitHandle.Set();
            };
            // Null callbacks are rejected with their parameter name before anything reaches the
            // derived method.
            if (onSuccess == null) { throw new ArgumentNullException("onSuccess"); }
            if (onFailure == null) { throw new ArgumentNullException("onFailure"); }
            // A null handle selects the caller's own delegates; otherwise the wrappers are used,
            // so each callback call also sets the handle.
            var actualOnSuccess = (localWaitHandle != null) ? successDelegate : onSuccess;
            var actualOnFailure = (localWaitHandle != null) ? failureDelegate : onFailure;
            this.TransformThen(value1, value2, value3, actualOnSuccess, actualOnFailure);
        }

        /// <summary>
        /// 値の変換を非同期で行い、完了時にTransformCompletedイベントを発生させます。
        /// </summary>
        void IAsyncTransformer<TIn1, TIn2, TIn3, TOut>.TransformAsync(TIn1 value1, TIn2 value2, TIn3 value3)
        {
            // Passes a null handle so no wrapping occurs, and maps success and failure to
            // ResultEventArgs raised through OnTransformCompleted.
            this.TransformThen(
                value1, value2, value3,
                null,
                result => this.OnTransformCompleted(new ResultEventArgs<TOut>(result, null)),
                error => this.OnTransformCompleted(new ResultEventArgs<TOut>(default(TOut), error)));
        }

        /// <summary>
        /// 値の変換を行います。
        /// </summary>
        /// <param name="value1">変換対象となる値</param>
        /// <param name="value2">変換対象となる値</param>
        /// <param name="value3">変換対象となる値</param>
        /// <returns>変換後の値</returns>
        TOut ITransformer<TIn1, TIn2, TIn3, TOut>.Transform(TIn1 value1, TIn2 value2, TIn3 value3)
        {
            var retVal = default(TOut);
            Exception error = null;
            // A manual-reset, initially unsignalled handle is requested from a new provider on
            // each call, under the name TransformThen. The using block releases it after the wait.
            using (var handle = new EventWaitHandleProvider().GetItem("TransformThen", EventResetMode.ManualReset, false))
            {
                this.TransformThen(
                    value1, value2, value3,
                    handle,
                    result => retVal = result,
                    err => error = err);
                // Returns at once if the derived method already reported synchronously; otherwise
                // it waits for the callback from another thread.
                handle.WaitOne();  //処理が終了してなければここで待機
            }
            // The outcome captured by the callbacks becomes a return value or a thrown exception
            // on the calling thread.
            if (error != null) { throw error; }
            return retVal;
        }

        /// <summary>
        /// 変換完了後に呼び出されます。
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnTransformCompleted(ResultEventArgs<TOut> e)
        {
            // The handler list is copied to a local before the test, as in the other arities.
            var handler = this.TransformCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }

    /// <summary>
    /// ITransformer&lt;TIn1, TIn2, TIn3, TIn4, TOut&gt;を実装した抽象クラスです。
    /// </summary>
    /// <typeparam name="TIn1">変換対象となる値の型</typeparam>
    /// <typeparam name="TIn2">変換対象となる値の型</typeparam>
    /// <typeparam name="TIn3">変換対象となる値の型</typeparam>
    /// <typeparam name="TIn4">変換対象となる値の型</typeparam>
    /// <typeparam name="TOut">変換対象となる値の変換後の型</typeparam>
    public abstract class FlexibleTransformerBase<TIn1, TIn2, TIn3, TIn4, TOut> : IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TOut>
    {
        /// <summary>
        /// 変換完了時に発生するイベントです。
        /// </summary>
        private event EventHandler<ResultEventArgs<TOut>> TransformCompleted;
        /// <summary>
        /// Four-input version of the same explicit accessor pair over the private event.
        /// </summary>
        event EventHandler<ResultEventArgs<TOut>> IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TOut>.TransformCompleted
        {
            add { TransformCompleted += value; }
            remove { TransformCompleted -= value; }
        }

        /// <summary>
        /// 派生先で変換処理を実装するメソッドです。
        /// </summary>
        /// <param name="value1">変換対象となる値</param>
        /// <param name="value2">変換対象となる値</param>
        /// <param name="value3">変換対象となる値</param>
        /// <param name="value4">変換対象となる値</param>
        /// <param name="onSuccess">成功時にこのデリゲートを呼び出し、変換後の値を渡してください。</param>
        /// <param name="onFailure">失敗時にこのデリゲートを呼び出し、スローされたExceptionを渡してください。</param>
        protected abstract void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, Action<TOut> onSuccess, Action<Exception> onFailure);

        /// <summary>
        /// 値の変換を行い、完了時に指定されたデリゲートを呼び出します。
        /// </summary>
        /// <param name="value1">変換対象となる値</param>
        /// <param name="value2">変換対象となる値</param>
        /// <param name="value3">変換対象となる値</param>
        /// <param name="value4">変換対象となる値</param>
        /// <param name="waitHandle">処理完了時にSetされるWaitHandle。Nullも指定できます。</param>
        /// <param name="onSuccess">成功時に呼び出されるデリゲート</param>
        /// <param name="onFailure">失敗時に呼び出されるデリゲート</param>
        public void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, WaitHandle waitHandle, Action<TOut> onSuccess, Action<Exception> onFailure)
        {
            // The four-input TransformThen follows the same steps: capture the handle, build the
            // wrappers, check the callbacks, use the wrappers only when a handle exists, then
            // forward.
            var localWaitHandle = waitHandle;
            //成功時に呼び出し後WaitHandleをSetするデリゲート
            Action<TOut> successDelegate = (x) =>
            {
                onSuccess(x);
                // Set follows the caller's callback here as well, so Transform reads retVal only
                // after the assignment has happened.
                localWaitHandle.Set();
            };
            //失敗時に呼び出し後WaitHandleをSetするデリゲート
            Action<Exception> failureDelegate = (x) =>
            {
                onFailure(x);
                localWaitHandle.Set();
            };
            if (onSuccess == null) { throw new ArgumentNullException("onSuccess"); }
            if (onFailure == null) { throw new ArgumentNullException("onFailure"); }
            // When waitHandle is null, actualOnSuccess is onSuccess itself and actualOnFailure is
            // onFailure.
            var actualOnSuccess = (localWaitHandle != null) ? successDelegate : onSuccess;
            var actualOnFailure = (localWaitHandle != null) ? failureDelegate : onFailure;
            this.TransformThen(value1, value2, value3, value4, actualOnSuccess, actualOnFailure);
        }

        /// <summary>
        /// 値の変換を非同期で行い、完了時にTransformCompletedイベントを発生させます。
        /// </summary>
        void IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TOut>.TransformAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4)
        {
            // Event-based entry point for four inputs. The outcome is delivered through
            // OnTransformCompleted with either the result or default(TOut) and the error.
            this.TransformThen(
                value1, value2, value3, value4,
                null,
                result => this.OnTransformCompleted(new ResultEventArgs<TOut>(result, null)),
                error => this.OnTransformCompleted(new ResultEventArgs<TOut>(default(TOut), error)));
        }

        /// <summary>
        /// 値の変換を行います。
        /// </summary>
        /// <param name="value1">変換対象となる値</param>
        /// <param name="value2">変換対象となる値</param>
        /// <param name="value3">変換対象となる値</param>
        /// <param name="value4">変換対象となる値</param>
        /// <returns>変換後の値</returns>
        TOut ITransformer<TIn1, TIn2, TIn3, TIn4, TOut>.Transform(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4)
        {
            var retVal = default(TOut);
            Exception error = null;
            // Same blocking pattern: the callbacks store into retVal and error, and WaitOne holds
            // this thread until one of them has run.
            using (var handle = new EventWaitHandleProvider().GetItem("TransformThen", EventResetMode.ManualReset, false))
            {
                this.TransformThen(
                    value1, value2, value3, value4,
                    handle,
                    result => retVal = result,
                    err => error = err);
                handle.WaitOne();  //処理が終了してなければここで待機
            }
            // An error wins over retVal. Otherwise retVal is returned, which is default(TOut) when
            // onFailure was given a null exception.
            if (error != null) { throw error; }
            return retVal;
        }

        /// <summary>
        /// 変換完了後に呼び出されます。
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnTransformCompleted(ResultEventArgs<TOut> e)
        {
            // The local copy of the delegate guards against a concurrent unsubscribe emptying the
            // event between the check and the call.
            var handler = this.TransformCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }

    /// <summary>
    /// ITransformer&lt;TIn1, TIn2, TIn3, TIn4, TIn5, TOut&gt;を実装した抽象クラスです。
    /// </summary>
    /// <typeparam name="TIn1">変換対象となる値の型</typeparam>
    /// <typeparam name="TIn2">変換対象となる値の型</typeparam>
    /// <typeparam name="TIn3">変換対象となる値の型</typeparam>
    /// <typeparam name="TIn4">変換対象となる値の型</typeparam>
    /// <typeparam name="TIn5">変換対象となる値の型</typeparam>
    /// <typeparam name="TOut">変換対象となる値の変換後の型</typeparam>
    public abstract class FlexibleTransformerBase<TIn1, TIn2, TIn3, TIn4, TIn5, TOut> : IFlexibleTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>
    {
        /// <summary>
        /// 変換完了時に発生するイベントです。
        /// </summary>
        private event EventHandler<ResultEventArgs<TOut>> TransformCompleted;
        /// <summary>
        /// Five-input accessor pair; subscribers reach the private event only through this
        /// interface member.
        /// </summary>
        event EventHandler<ResultEventArgs<TOut>> IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>.TransformCompleted
        {
            add { TransformCompleted += value; }
            remove { TransformCompleted -= value; }
        }

        /// <summary>
        /// 派生先で変換処理を実装するメソッドです。
        /// </summary>
        /// <param name="value1">変換対象となる値</param>
        /// <param name="value2">変換対象となる値</param>
        /// <param name="value3">変換対象となる値</param>
        /// <param name="value4">変換対象となる値</param>
        /// <param name="value5">変換対象となる値</param>
        /// <param name="onSuccess">成功時にこのデリゲートを呼び出し、変換後の値を渡してください。</param>
        /// <param name="onFailure">失敗時にこのデリゲートを呼び出し、スローされたExceptionを渡してください。</param>
        protected abstract void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, Action<TOut> onSuccess, Action<Exception> onFailure);

        /// <summary>
        /// 値の変換を行い、完了時に指定されたデリゲートを呼び出します。
        /// </summary>
        /// <param name="value1">変換対象となる値</param>
        /// <param name="value2">変換対象となる値</param>
        /// <param name="value3">変換対象となる値</param>
        /// <param name="value4">変換対象となる値</param>
        /// <param name="value5">変換対象となる値</param>
        /// <param name="waitHandle">処理完了時にSetされるWaitHandle。Nullも指定できます。</param>
        /// <param name="onSuccess">成功時に呼び出されるデリゲート</param>
        /// <param name="onFailure">失敗時に呼び出されるデリゲート</param>
        public void TransformThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, WaitHandle waitHandle, Action<TOut> onSuccess, Action<Exception> onFailure)
        {
            // Five-input wrapping, in the same order: the wrappers capture the local handle, null
            // callbacks are rejected, and the handle decides whether the wrappers or the caller's
            // delegates are forwarded.
            var localWaitHandle = waitHandle;
            //成功時に呼び出し後WaitHandleをSetするデリゲート
            Action<TOut> successDelegate = (x) =>
            {
                onSuccess(x);
                // Setting the handle after the callback is what releases WaitOne in Transform with
                // retVal already assigned.
                localWaitHandle.Set();
            };
            //失敗時に呼び出し後WaitHandleをSetするデリゲート
            Action<Exception> failureDelegate = (x) =>
            {
                onFailure(x);
                localWaitHandle.Set();
            };
            if (onSuccess == null) { throw new ArgumentNullException("onSuccess"); }
            if (onFailure == null) { throw new ArgumentNullException("onFailure"); }
            var actualOnSuccess = (localWaitHandle != null) ? successDelegate : onSuccess;
            var actualOnFailure = (localWaitHandle != null) ? failureDelegate : onFailure;
            this.TransformThen(value1, value2, value3, value4, value5, actualOnSuccess, actualOnFailure);
        }

        /// <summary>
        /// 値の変換を非同期で行い、完了時にTransformCompletedイベントを発生させます。
        /// </summary>
        void IAsyncTransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>.TransformAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5)
        {
            // No handle is passed, so the event handlers run on whatever thread the derived method
            // calls back on.
            this.TransformThen(
                value1, value2, value3, value4, value5,
                null,
                result => this.OnTransformCompleted(new ResultEventArgs<TOut>(result, null)),
                error => this.OnTransformCompleted(new ResultEventArgs<TOut>(default(TOut), error)));
        }

        /// <summary>
        /// 値の変換を行います。
        /// </summary>
        /// <param name="value1">変換対象となる値</param>
        /// <param name="value2">変換対象となる値</param>
        /// <param name="value3">変換対象となる値</param>
        /// <param name="value4">変換対象となる値</param>
        /// <param name="value5">変換対象となる値</param>
        /// <returns>変換後の値</returns>
        TOut ITransformer<TIn1, TIn2, TIn3, TIn4, TIn5, TOut>.Transform(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5)
        {
            var retVal = default(TOut);
            Exception error = null;
            // The manual-reset handle stays signalled after Set, so the wait cannot miss a
            // completion that happened before WaitOne was reached.
            using (var handle = new EventWaitHandleProvider().GetItem("TransformThen", EventResetMode.ManualReset, false))
            {
                this.TransformThen(
                value1, value2, value3, value4, value5,
                    handle,
                    result => retVal = result,
                    err => error = err);
                // This wait ends only after the derived method has called one of the callbacks.
                handle.WaitOne();  //処理が終了してなければここで待機
            }
            // The exception reported through onFailure is rethrown here; a success leaves error
            // null and returns the stored value.
            if (error != null) { throw error; }
            return retVal;
        }

        /// <summary>
        /// 変換完了後に呼び出されます。
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnTransformCompleted(ResultEventArgs<TOut> e)
        {
            // Snapshot of the event delegate: handlers are invoked with this object as sender, and
            // nothing happens when there are none.
            var handler = this.TransformCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
