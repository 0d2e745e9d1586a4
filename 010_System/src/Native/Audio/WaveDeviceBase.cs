using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace System.Native.Audio
{
    /// <summary>
    /// Describes methods and properties that a <see cref="WaveDeviceBase"/>
    /// derived class implements.
    /// </summary>
    public abstract class WaveDeviceBase : IDisposable
    {
        /// <summary>
        /// Created lazily through WaveMessageHandler, so a device that is never opened never
        /// creates a message window.
        /// </summary>
        private WaveMessageWindow _WaveMessageHandler;

        /// <summary>
        /// Gets or sets the object that represents the opened wave input/output
        /// device.
        /// </summary>
        protected internal SafeHandle Handle { get; protected set; }


        /// <summary>
        /// Holds the identifier given at construction; it stays null for devices made with the
        /// parameterless constructor, and then Id falls back to asking the open handle.
        /// </summary>
        internal PRODUCT_ID? IdBase { get; private set; }

        internal PRODUCT_ID Id
        {
            // With no stored identifier this needs an open device, because GetIdFromHandle calls
            // EnsureOpen and throws InvalidOperationException otherwise.
            get { return IdBase ?? GetIdFromHandle(); }
        }

        /// <summary>
        /// Gets a Boolean value indicating if the wave output/input device is open.
        /// </summary>
        public bool IsOpen
        {
            // Close and Dispose set Handle back to null, so this turns false again after either of
            // them.
            get { return Handle != null; }
        }

        internal WaveMessageWindow WaveMessageHandler
        {
            get
            {
                // The window is built on first access, so reading this property is what gives the
                // open call a window handle to post messages to.
                EnsureWaveMessageHandler();
                return _WaveMessageHandler;
            }
        }

        /// <summary>
        /// Declares an instance of the WaveDeviceBase class.
        /// </summary>
        protected WaveDeviceBase()
        { }

        /// <summary>
        /// Declares an instance of the WaveDeviceBase class.
        /// </summary>
        internal WaveDeviceBase(PRODUCT_ID id)
        {
            // Once set here the identifier is never changed, so capability queries on this
            // instance go by identifier rather than by handle.
            IdBase = id;
        }

        /// <summary>
        /// Releases all the resources used by the WaveDeviceBase
        /// </summary>
        public void Dispose()
        {
            // Both the message window and the device handle are released on this path; Close only
            // releases the handle and keeps the window for a later open.
            Dispose( true );

            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// Closes the current, opened, wave input/output device.
        /// </summary>
        public void Close()
        {
            if ( Handle != null )
            {
                // Handle is set to null after disposing, so calling Close again, or Dispose after
                // Close, does nothing more to the handle.
                Handle.Dispose();
                Handle = null;
            }
        }

        /// <summary>
        /// Checks if the device is not previously opened
        /// </summary>
        protected void EnsureNotOpen()
        {
            if (Handle != null)
            {
                throw new InvalidOperationException("Device is already open");
            }
        }
        
        /// <summary>
        /// Checks if the device is open
        /// </summary>
        protected void EnsureOpen()
        {
            if (Handle == null)
            {
                throw new InvalidOperationException("Device is not open");
            }
        }

        /// <summary>
        /// Creates a wrapper around a native <see cref="System.Windows.Forms.NativeWindow"/>
        /// that will captures window messages that wave device APIs use.
        /// </summary>
        private void EnsureWaveMessageHandler()
        {
            // The callbacks are bound once, when the window is created, to this instance's virtual
            // handlers, so derived classes receive open, data and close messages by overriding
            // them.
            if ( _WaveMessageHandler == null )
            {
                _WaveMessageHandler = new WaveMessageWindow
                {
                    WaveOpenCallback = OnWaveOpen,
                    WaveDataCallback = OnWaveData,
                    WaveCloseCallback = OnWaveClosed
                };
            }
        }

        /// <summary>
        /// Gets the <see cref="PRODUCT_ID"/> for the wave output/input <see cref="SafeHandle"/>.
        /// </summary>
        /// <returns>The <see cref="PRODUCT_ID"/> for the current handle.</returns>
        private PRODUCT_ID GetIdFromHandle()
        {
            // Reading Id on a closed device with no stored identifier fails here.
            EnsureOpen();
            return GetId( Handle );
        }

        /// <summary>
        /// Retrieves the product identifier from the open device represented by
        /// the specified handle.
        /// </summary>
        internal abstract PRODUCT_ID GetId(SafeHandle handle);

        /// <summary>
        /// Prepares a wave header for playback or recording.
        /// </summary>
        /// <param name="waveHeader">The pointer to the memory where the <see cref="WAVEHDR"/> structure is stored.</param>
        public abstract void PrepareHeader(IntPtr waveHeader);

        /// <summary>
        /// Resets the playback or the recording position to 0.
        /// </summary>
        public abstract void Reset();

        /// <summary>
        /// Sends a message to a wave input/output device.
        /// </summary>
        /// <param name="msg">The message identifier.</param>
        /// <param name="param1">The first message parameter.</param>
        /// <param name="param2">The second message parameter.</param>
        /// <returns>Return the value specified by driver</returns>
        public abstract uint SendMessage(uint msg, IntPtr param1, IntPtr param2);

        /// <summary>
        /// Unprepares a wave header that was previously prepared by the <see cref="PrepareHeader"/>.
        /// </summary>
        /// <param name="waveHeader">The pointer to the memory where the <see cref="WAVEHDR"/> structure is stored.</param>
        public abstract void UnprepareHeader(IntPtr waveHeader);

        /// <summary>
        /// Occurs when the wave input/output device opens.
        /// </summary>
        protected virtual void OnWaveOpen( IntPtr device, IntPtr value )
        { }

        /// <summary>
        /// Occurs when the wave input/output device's buffer is requested/filled.
        /// </summary>
        protected virtual void OnWaveData( IntPtr device, IntPtr value )
        { }

        /// <summary>
        /// Occurs when the wave input/output device is closed.
        /// </summary>
        protected virtual void OnWaveClosed( IntPtr device, IntPtr value )
        { }

        ~WaveDeviceBase()
        {
            // The finalizer path runs the same cleanup; the managed window is still touched
            // because Dispose(bool) does not check the disposing flag.
            Dispose( false );
        }

        protected virtual void Dispose( bool disposing )
        {
            // The window is disposed before the device handle, and its own Dispose clears all
            // three callbacks.
            if ( _WaveMessageHandler != null )
            {
                _WaveMessageHandler.WaveOpenCallback = OnWaveOpen;
                _WaveMessageHandler.WaveDataCallback = OnWaveData;
                _WaveMessageHandler.WaveCloseCallback = OnWaveClosed;
                _WaveMessageHandler.Dispose();
                // Setting the field to null lets WaveMessageHandler build a new window if the
                // device is used again after disposal.
                _WaveMessageHandler = null;
            }

            // Matches Close, so a device already closed skips this block.
            if ( Handle != null )
            {
                Handle.Dispose();
                Handle = null;
            }
        }

        /// <summary>
        /// Captures native window messages that wave input/output device APIs use.
        /// </summary>
        internal class WaveMessageWindow : NativeWindow, IDisposable
        {
            /// <summary>
            /// Gets the flags to open wave input/output devices with.
            /// </summary>
            public WAVE_OPEN_FLAGS OpenFlags { get { return WAVE_OPEN_FLAGS.CALLBACK_WINDOW; } }

            /// <summary>
            /// Gets or sets a callback function that gets invoked when the Wave device closes.
            /// </summary>
            public WaveMessageCallback WaveCloseCallback { get; set; }

            /// <summary>
            /// Gets or sets a callback function that gets invoked when the Wave device
            /// has data to fill for input/output.
            /// </summary>
            public WaveMessageCallback WaveDataCallback { get; set; }

            /// <summary>
            /// Gets or sets a callback function that gets invoked when the Wave device opens.
            /// </summary>
            public WaveMessageCallback WaveOpenCallback { get; set; }

            /// <summary>
            /// Releases all the resources used by the WaveMessageWindow.
            /// </summary>
            public void Dispose()
            {
                // The finalizer also calls Dispose(false), and SuppressFinalize keeps the cleanup
                // from running a second time.
                Dispose( true );
                GC.SuppressFinalize( this );
            }

            #region NativeWindow Members

            /// <summary>
            /// The message window dispatches these messages on its own thread.
            /// </summary>
            protected override void WndProc( ref Message msg )
            {
                // There are two sets of callback constants for the same phenomenon.
                switch ( (MM)msg.Msg )
                {
                    case MM.WOM_OPEN:
                    case MM.WIM_OPEN:
                        {
                            // The callback is copied to a local before the null check, so a
                            // concurrent Dispose that clears it cannot cause a null call between
                            // the check and the invocation.
                            var waveOpenCallback = WaveOpenCallback;
                            if ( waveOpenCallback != null )
                                waveOpenCallback(msg.WParam, msg.LParam);
                        }
                        break;

                    case MM.WOM_CLOSE:
                    case MM.WIM_CLOSE:
                        {
                            var waveCloseCallback = WaveCloseCallback;
                            if (waveCloseCallback != null)
                                waveCloseCallback(msg.WParam, msg.LParam);
                        }
                        break;

                    case MM.WOM_DONE:
                    case MM.WIM_DATA:
                        {
                            var waveDataCallback = WaveDataCallback;
                            if (waveDataCallback != null)
                                waveDataCallback(msg.WParam, msg.LParam);
                        }
                        break;
                }

                // Wave messages are passed on to the default handling as well, never swallowed,
                // and any other message takes only that path.
                base.WndProc(ref msg);
            }

            #endregion

            ~WaveMessageWindow()
            {
                Dispose( false );
            }

            /// <summary>
            /// Releases all the resources used by the <see cref="WaveMessageWindow"/>.
            /// </summary>
            /// <param name="disposing">Indicates if this method is called from the Dispose method (<see langword="true"/>)
            /// or the finalizer (<see langword="false"/>.</param>
            private void Dispose( bool disposing )
            {
                // The callbacks are cleared before the handle is released, so a message that
                // arrives late cannot call back into a disposed device.
                WaveOpenCallback = null;
                WaveDataCallback = null;
                WaveCloseCallback = null;

                // Releases the native window handle without destroying the window.
                ReleaseHandle();
            }
        }
    }
}
