/*
 * Base for scan preprocessors that passes each chunk of scanner bytes to the subclass only under
 * three conditions: no error has occurred, the timeout since the last accepted chunk has not run
 * out, and no complete result exists yet. Any rejection latches an error until the interface Reset
 * clears it, along with the timer, and then resets the subclass.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Hardware.Scanning.Preprocessing
{
    public abstract class ScanPreprocessorBase : IScanPreprocessor
    {
        #region Fields

        bool _HasError;
        DateTime _LastProcessOn;

        #endregion

        #region Properties

        public virtual bool IsActive
        { get { return !IsExpired && !_HasError; } }

        public virtual bool IsComplete
        { get { return Result != null && Result.ResultBytes != null; } }

        protected virtual bool IsExpired
        { get { return DateTime.UtcNow > _LastProcessOn + Timeout; } }

        protected abstract TimeSpan Timeout { get; }

        #endregion

        #region Methods

        protected abstract void Reset();
        protected abstract bool TryProcess(byte[] value, Action<byte[], object> sendCommandCallback);

        #endregion

        #region IScanPreprocessor

        public abstract bool IsVerifying { get; set; }

        public abstract IScanResult Result { get; }

        void IScanPreprocessor.Reset()
        {
            _LastProcessOn = DateTime.MaxValue.Date;
            _HasError = false;
            Reset();
        }

        bool IScanPreprocessor.TryProcess(byte[] value, Action<byte[], object> sendCommandCallback)
        {
            var hasProcessed = IsActive
                               && !IsComplete
                               && TryProcess(value, sendCommandCallback);

            // A rejection sets the error flag, including one caused by being inactive or already
            // complete, and IsActive stays false until Reset.
            if (hasProcessed)
                _LastProcessOn = DateTime.UtcNow;
            else
                _HasError = true;

            return hasProcessed;
        }

        #endregion

        #region Constructors and Destructors

        protected ScanPreprocessorBase()
        {
            // Using the date part of the maximum value leaves room to add Timeout without leaving
            // DateTime's range, so a preprocessor never counts as expired before its first
            // accepted chunk.
            _LastProcessOn = DateTime.MaxValue.Date;
        }

        #endregion
    }
}
