/*
 * Abstract base for audio converters that start out configured and allocatable and stay that way,
 * because RefreshDeviceState does nothing. Conversion uses the Begin/End asynchronous pattern,
 * with EndConvert returning an Exception object rather than void. Ordering comes from a protected
 * CompareTo, which the explicit interface method calls.
 */
using System;
using System.IO;




namespace Vellalor.digiTICKET.Controls.Hardware.Audio
{
    public abstract class AudioConverterBase : HardwareDeviceBase, IAudioConverter
    {
        public abstract IAsyncResult BeginConvert(
            Stream inputStream,
            AudioCaptureQuality quality,
            Stream outputStream,
            Action<int> onProgressChanged,
            AsyncCallback callback,
            object state);

        public abstract Exception EndConvert(IAsyncResult asyncResult);

        #region Constructors and Destructors

        protected AudioConverterBase() : base(HardwareStates.Configured | HardwareStates.CanAllocate) { }

        #endregion

        #region Public Methods

        int IComparable<IAudioConverter>.CompareTo(IAudioConverter other)
        { return CompareTo(other); }

        public override void RefreshDeviceState()
        { }

        #endregion

        #region Protected Methods

        protected abstract int CompareTo(IAudioConverter other);

        #endregion
    }
}
