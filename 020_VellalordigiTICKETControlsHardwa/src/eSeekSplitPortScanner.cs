namespace Vellalor.digiTICKET.Controls.Hardware.eSeek.Scanning
{
    using Configuration;
    using System;
    using Utilities;

    /// <summary>
    /// This scanner is use when the barcode and magnetic strip are split.
    /// </summary>
    internal class eSeekSplitPortScanner : eSeekScanner
    {
        #region Constants

        /// <summary>
        /// The name.
        /// </summary>
        internal const string DEVICE_NAME = "eSeekSplitPortScanner";

        #endregion Constants

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="eSeekSplitPortScanner"/> class.
        /// </summary>
        /// <param name="portName">
        /// Name of the port.
        /// </param>
        public eSeekSplitPortScanner(String portName)
            : base(portName)
        {
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets a value indicating whether device exists.
        /// </summary>
        protected override Boolean DeviceExists => true;

        /// <summary>
        /// Gets the name.
        /// </summary>
        public override String Name => DEVICE_NAME;

        /// <summary>
        /// Gets the should send initialization settings.
        /// </summary>
        protected override Boolean ShouldSendInitializationSettings => false;

        #endregion Properties

        #region Methods

        /// <summary>
        /// Called when [data received].
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        protected override void OnDataReceived(Byte[] data)
        {
            // Every received block is logged at debug level before filtering.
            Log.Add("(eSeekSplitPortScanner)OnDataReceived", LogMessageType.Debug);
            // Blocks of four bytes or fewer are dropped without any event, so short reads are lost
            // silently.
            if (data != null && data.Length > 4)
            {
                // The last two bytes are cut off. Then the first two bytes are overwritten with
                // "]L", so the base class strips them as a PDF417 prefix. Example: 10 bytes in
                // gives 8 after the resize, and 6 after stripping.
                Array.Resize(ref data, data.Length - 2);
                data[0] = (byte)']';
                data[1] = (byte)'L';

                base.OnDataReceived(data);
            }
        }

        /// <summary>
        /// Tries to get port name.
        /// </summary>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <returns>
        /// The boolean value.
        /// </returns>
        protected override Boolean TryGetPortName(out String result)
        {
            // The port name comes from configuration, not USB enumeration. Empty or null means no
            // port is configured.
            result = Configuration.Current.Laptop.Hardware.Scanning.SerialPorts.PortName;

            return !String.IsNullOrEmpty(result);
        }

        #endregion Methods
    }
}
