using System;
using System.Text;
using PcmCom;
using Vellalor.digiTICKET.Controls.Hardware.Scanning;

namespace Vellalor.digiTICKET.Controls.Hardware.InterAct.Scanning
{
	/// <summary>
	/// Event-based scanner where swipes arrive as OnPost callbacks from the registered applet
	/// rather than through polling.
	/// </summary>
	internal class InterActScanner : HardwareDeviceBase, IScanner, IPcmAppletEventHandler
	{
		#region Constants

		internal const string NAME = "InterActScanner";

		#endregion

		#region Fields

		/// <summary>
		/// Gets a value indicating whether this instance is starting.
		/// </summary>
		private bool _IsStarting;

		/// <summary>
		/// Gets a value indicating whether this instance is stopping.
		/// </summary>
		private bool _IsStopping;

		/// <summary>
		/// PCMApplet object
		/// used to communicate with the swipe mechanism
		/// </summary>
		private IPcmApplet _PcmApplet;

		#endregion

		#region Overrides

		/// <summary>
		/// Only one consumer may allocate this device at a time.
		/// </summary>
		protected override int MaxAllocationCount
		{
			get { return 1; }
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="InterActScanner"/> class.
		/// </summary>
		public InterActScanner()
			: base(HardwareStates.InvalidOrientation | HardwareStates.Missing)
		{
		}

		#endregion

		#region IComparable<IScanner> Members

		int IComparable<IScanner>.CompareTo(IScanner other)
		{
			return HardwareDeviceCompareHelper.DeviceIsPrimaryCompareTo<IScanner>(this, other);
		}

		#endregion

		#region IHardwareDevice Members

		public override void RefreshDeviceState()
		{
			// Do nothing!
			// This device is an event-based device.
			// This means the device will notify us if something changes.
		}

		#endregion

		#region INamed Members

		public string Name
		{
			get { return "InterAct (MobileCop)"; }
		}

        #endregion

        #region IPcmAppletEventHandler Members

        void IPcmAppletEventHandler.OnDelete(string url, string id)
        {
        }

        void IPcmAppletEventHandler.OnGet(string url, string id)
        {
        }

        void IPcmAppletEventHandler.OnPost(string url, string id, int size)
        {
            // The id from the callback identifies the posted swipe data to read, and the result is
            // cast to string.
            var data = (string)_PcmApplet.ReadData(8, id);
            // The swipe text is handed on as ASCII bytes, so characters outside ASCII do not
            // survive.
            OnDataScanned(new DataScannedEventArgs(Encoding.ASCII.GetBytes(data), null));
        }

        void IPcmAppletEventHandler.OnPut(string url, string id, int size)
        {
        }

        void IPcmAppletEventHandler.OnResponse(int status, string reason, string id, int len)
        {
        }

        #endregion

		#region <<< Event: DataScanned >>>

		#region Events

		public event EventHandler<DataScannedEventArgs> DataScanned;

		#endregion

		#endregion

		#region IScanner Members

		public bool IsListening
		{
			// Listening is defined by holding an applet, so Stop must null the field for this to
			// turn false.
			get { return _PcmApplet != null; }
		}

		public bool MustPoll
		{
			get { return true; }
		}

		public void Start()
		{
			// The guard flags stop re-entrant calls, and a second Start while listening is
			// ignored.
			if (IsListening || _IsStarting)
				return;

			_IsStarting = true;
			try
			{
				// Create a new instance
				_PcmApplet = new PcmAppletClass();

				// Initialize the app - pass in the applet name
				_PcmApplet.Initialize("digiTICKET");

				// Register the event handler and passing in the 'this' reference
				_PcmApplet.RegisterEventHandler(this, 0);

				// Subscribe to the onswipe event
				_PcmApplet.Post("/subscribe", "/event/ez/onswipe");

				// Success!
				DeviceState |= HardwareStates.DataRequested;
			}
			finally
			{
				// The flag is cleared even if a COM call throws, so a later Start can retry.
				_IsStarting = false;
			}
		}

		public void Stop()
		{
			if (!IsListening || _IsStopping)
				return;

			// The handler is revoked before Uninitialize so no callbacks reach a torn-down applet.
			_IsStopping = true;
			try
			{
				// Unregister the event handler
				_PcmApplet.RevokeEventHandler();

				// Uninitialize the app
				_PcmApplet.Uninitialize();

				// remove reference the com component
				_PcmApplet = null;

				// Success!
				DeviceState |= HardwareStates.DataRequested;
			}
			finally
			{
				_IsStopping = false;
			}
		}

		#endregion

		#region Methods

		private void OnDataScanned(DataScannedEventArgs e)
		{
			var handler = DataScanned;
			if (handler != null)
				handler(this, e);
		}

		#endregion

		#region Overrides

		protected override void Dispose(bool disposing)
		{
			// Stops the applet before base disposal so the COM handler registration is released.
			if (IsListening)
				Stop();

			base.Dispose(disposing);
		}

		#endregion
	}
}
