using System;
using System.Linq;
using System.Net.Bluetooth;
using System.Net.Sockets;
using System.Native;
using System.Text;
using System.Runtime.InteropServices;

namespace System.Net.Bluetooth
{
    /// <summary>
    /// Provides methods that retrieve and set Bluetooth-specific socket options.
    /// </summary>
    internal static class BluetoothSocketOptionHelper
    {
        #region Fields

        /// <summary>
        /// Option level passed with every Bluetooth option below.
        /// </summary>
        const SocketOptionLevel SOL_RFCOMM = (SocketOptionLevel)3;

        #endregion

        #region Methods

        /// <summary>
        /// Sets the <see cref="SO_BTH.AUTHENTICATE"/> operation on a <see cref="Socket"/>.
        /// </summary>
        /// <remarks>
        /// Since this operation merely triggers a pop-up on the phone, it is impossible to know if the operation succeeded.
        /// </remarks>
        /// <param name="socket">The <see cref="Socket"/> on which to set the <see cref="SO_BTH.AUTHENTICATE"/> operation.</param>
        /// <returns><c>true</c> if the operation succeeded, otherwise <c>false</c>.</returns>
        public static bool Authenticate(Socket socket)
        {
            // Passes no null check, unlike the other setters, so a null socket surfaces as a false
            // result from the catch-all.
            return TrySetSocketOption(socket, SO_BTH.AUTHENTICATE , 0);
        }
        /// <summary>
        /// Sets the <see cref="SO_BTH.ENCRYPT"/> operation on a <see cref="Socket"/>.
        /// </summary>
        /// <param name="socket">The <see cref="Socket"/> on which to set the <see cref="SO_BTH.ENCRYPT"/> operation.</param>
        /// <param name="encrypt"><c>true</c> to encrypt data sent to the remote device associated with the <see cref="Socket"/>; <c>false</c> to not encrypt.</param>
        /// <returns><c>true</c> if the operation succeeded, otherwise <c>false</c>.</returns>
        public static bool Encrypt(Socket socket, bool encrypt)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            return TrySetSocketOption(socket, SO_BTH.ENCRYPT, encrypt ? 1 : 0);
        }
        /// <summary>
        /// Sets the <see cref="SO_BTH.SET_PIN"/> operation on a <see cref="Socket"/> to be associated with the remote device associated with it.
        /// </summary>
        /// <param name="socket">The <see cref="Socket"/> on which to set the <see cref="SO_BTH.SET_PIN"/> operation.</param>
        /// <param name="pin">The remote device's pin. (Must be between 1-16 ASCII characters)</param>
        /// <returns><c>true</c> if the operation succeeded, otherwise <c>false</c>.</returns>
        public static bool SetPin(Socket socket, string pin)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            // Requires a connected socket whose remote end point is a BluetoothEndPoint; otherwise
            // the cast throws.
            return SetPin(socket, ((BluetoothEndPoint)socket.RemoteEndPoint).Address, pin);
        }
        /// <summary>
        /// Sets the <see cref="SO_BTH.SET_PIN"/> operation on a <see cref="Socket"/> to be associated with a specific Bluetooth MAC address.
        /// </summary>
        /// <param name="socket">The <see cref="Socket"/> on which to set the <see cref="SO_BTH.SET_PIN"/> operation.</param>
        /// <param name="address">The Bluetooth MAC address for with the <paramref name="pin"/> is to be stored.</param> 
        /// <param name="pin">The remote device's pin. (Must be between 1-16 ASCII characters)</param>
        /// <returns><c>true</c> if the operation succeeded, otherwise <c>false</c>.</returns>
        public static bool SetPin(Socket socket, BT_ADDR address, string pin)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            if (pin == null)
                throw new ArgumentNullException("pin");

            // Length is checked in characters, before encoding.
            if (pin.Length > 16 || pin.Length < 1)
                throw new ArgumentOutOfRangeException("pin", "PIN must be between 1 and 16 ASCII characters");

            // ASCII encoding maps each character to one byte, so the byte count equals pin.Length
            // before padding.
            byte[] data = Encoding.ASCII.GetBytes(pin);
            // Pads with zeros to the fixed 16-byte data field; Length still records the real PIN
            // length.
            Array.Resize(ref data, 16);

            var security = new BTH_SOCKOPT_SECURITY
            {
                Length = pin.Length,
                Addr = address,
                Data = data
            };

            return TrySetSocketOption(socket, SO_BTH.SET_PIN, MarshalBinary.StructToBinary(security));
        }
        /// <summary>
        /// Sets the <see cref="SO_BTH.SET_LINK"/> operation on a <see cref="Socket"/> to be associate with the remote device associated with it.
        /// </summary>
        /// <param name="socket">The <see cref="Socket"/> on which to set the <see cref="SO_BTH.SET_LINK"/> operation.</param>
        /// <param name="linkKey">The <see cref="Guid"/> representing the link key for the remote device.</param>
        /// <returns><c>true</c> if the operation succeeded, otherwise <c>false</c>.</returns>
        public static bool SetLinkKey(Socket socket, Guid linkKey)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            return SetLinkKey(socket, ((BluetoothEndPoint)socket.RemoteEndPoint).Address, linkKey);
        }
        /// <summary>
        /// Sets the <see cref="SO_BTH.SET_LINK"/> operation on a <see cref="Socket"/> to be associated with a specific Bluetooth MAC address.
        /// </summary>
        /// <param name="socket">The <see cref="Socket"/> on which to set the <see cref="SO_BTH.SET_LINK"/> operation.</param> 
        /// <param name="address">The Bluetooth MAC address for with the <paramref name="linkKey"/> is to be stored.</param> 
        /// <param name="linkKey">The <see cref="Guid"/> representing the link key for the remote device.</param>
        /// <returns><c>true</c> if the operation succeeded, otherwise <c>false</c>.</returns>
        public static bool SetLinkKey(Socket socket, BT_ADDR address, Guid linkKey)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            // A zero Length with Guid.Empty is the way this call signals an empty key; any other
            // key sends all 16 bytes.
            var security = new BTH_SOCKOPT_SECURITY
            {
                Length = linkKey == Guid.Empty ? 0 : 16,
                Addr = address,
                Data = linkKey.ToByteArray()
            };

            return TrySetSocketOption(socket, SO_BTH.SET_LINK, MarshalBinary.StructToBinary(security));
        }
        /// <summary>
        /// Gets a link key from a remote Bluetooth device that has already been negotiated between this phone and the remote device.
        /// </summary>
        /// <param name="socket">A <see cref="Socket"/> that is connected to a remote device.</param>
        /// <returns>A <see cref="Guid"/> that represents the link key negotiated between the local device and the remote device associated with the <paramref name="socket"/>.</returns>
        public static Guid GetLinkKey(Socket socket)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            return GetLinkKey(socket, ((BluetoothEndPoint)socket.RemoteEndPoint).Address);
        }
        /// <summary>
        /// Gets a link key from a remote Bluetooth device that has already been negotiated between this phone and the remote device.
        /// </summary>
        /// <param name="socket">A <see cref="Socket"/> that is connected to a remote device.</param>
        /// <param name="address">The Bluetooth MAC address of the remote device with which the link key is associated.</param>
        /// <returns>A <see cref="Guid"/> that represents the link key negotiated between the local device and the remote device associated with the <paramref name="socket"/>.</returns>
        public static Guid GetLinkKey(Socket socket, BT_ADDR address)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");
            
            Guid linkKey;

            // The whole serialized struct is the in/out buffer: the address goes out and the key
            // comes back in the same bytes.
            var security = new BTH_SOCKOPT_SECURITY 
                { 
                    Length = Marshal.SizeOf(typeof(BTH_SOCKOPT_SECURITY)),
                    Addr = address
                };

            // This is a weird structure, it is serialized on its way out but then deserialized on its way back in
            // On failure a Guid.Empty is returned
            var data = MarshalBinary.StructToBinary(security);
            if (TryGetSocketOption(socket, SO_BTH.GET_LINK, data))
            {
                security = MarshalBinary.ToStruct<BTH_SOCKOPT_SECURITY>(data);
                // The returned data field is read as the 16 bytes of a Guid.
                linkKey = new Guid(security.Data);
            }
            else
            {
                // Guid.Empty doubles as the failure value, so callers cannot tell a failure from
                // an empty key.
                linkKey = Guid.Empty;
            }

            return linkKey;
        }

        /// <summary>
        /// Sets the maximum transmission unit (MTU) allowed on a <see cref="Socket"/>.
        /// </summary>
        /// <param name="socket">The <see cref="Socket"/> on which to set the <see cref="SO_BTH.SET_MTU"/> operation.</param>
        /// <param name="value">The size of the maximum transmission unit.</param>
        /// <returns><c>true</c> if the operation succeeded, otherwise <c>false</c>.</returns>
        public static bool SetMaxTransmissionUnit(Socket socket, int value)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            return TrySetSocketOption(socket, SO_BTH.SET_MTU, value);
        }
        /// <summary>
        /// Gets the value of the maximum transmission unit allowed by a <see cref="Socket"/>.
        /// </summary>
        /// <param name="socket">The <see cref="Socket"/> on which to get the <see cref="SO_BTH.GET_MTU"/> operation.</param>
        /// <returns>Returns the value of the transmission unit allowed by the socket.</returns>
        public static int GetMaxTransmissionUnit(Socket socket)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            int result;

            // Every getter of this kind reports failure as 0, which is indistinguishable from a
            // real zero value.
            if (!TryGetSocketOption(socket, SO_BTH.GET_MTU, out result))
                result = 0;

            return result;
        }

        public static bool SetMaxMaxTransmissionUnit(Socket socket, int value)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            return TrySetSocketOption(socket, SO_BTH.SET_MTU_MAX, value);
        }
        public static int GetMaxMaxTransmissionUnit(Socket socket)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            int result;

            if (!TryGetSocketOption(socket, SO_BTH.GET_MTU_MAX, out result))
                result = 0;

            return result;
        }

        public static bool SetMinMaxTransmissionUnit(Socket socket, int value)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            return TrySetSocketOption(socket, SO_BTH.SET_MTU_MIN, value);
        }
        public static int GetMinMaxTransmissionUnit(Socket socket)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            int result;

            if (!TryGetSocketOption(socket, SO_BTH.GET_MTU_MIN, out result))
                result = 0;

            return result;
        }

        public static bool SetXOnLimit(Socket socket, int value)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            return TrySetSocketOption(socket, SO_BTH.SET_XON_LIM, value);
        }
        public static int GetXOnLimit(Socket socket)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            int result;

            if (!TryGetSocketOption(socket, SO_BTH.GET_XON_LIM, out result))
                result = 0;

            return result;
        }

        public static bool SetSendBufferSize(Socket socket, int value)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            return TrySetSocketOption(socket, SO_BTH.SET_SEND_BUFFER, value);
        }
        public static int GetSendBufferSize(Socket socket)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            int result;

            if (!TryGetSocketOption(socket, SO_BTH.GET_SEND_BUFFER, out result))
                result = 0;

            return result;
        }

        public static bool SetReceiveBufferSize(Socket socket, int value)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            return TrySetSocketOption(socket, SO_BTH.SET_RECV_BUFFER, value);
        }
        public static int GetReceiveBufferSize(Socket socket)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            int result;

            if (!TryGetSocketOption(socket, SO_BTH.GET_RECV_BUFFER, out result))
                result = 0;

            return result;
        }

        public static ulong GetV24Br(Socket socket)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            ulong result;

            // Size of the read comes from Marshal.SizeOf of ulong, 8 bytes.
            if (!TryGetSocketOption(socket, SO_BTH.GET_V24_BR, out result))
                result = 0;

            return result;
        }

        public static uint GetRls(Socket socket)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            uint result;

            if (!TryGetSocketOption(socket, SO_BTH.GET_RLS, out result))
                result = 0;

            return result;
        }

        public static BluetoothFlowType GetFlowType(Socket socket)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            uint result;

            if (!TryGetSocketOption(socket, SO_BTH.GET_FLOW_TYPE, out result))
                result = 0;

            return (BluetoothFlowType)result;
        }
        public static bool SetPageTimeout(Socket socket, TimeSpan value)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            // Converts to slots of 0.625 ms, truncating; e.g. 5120 ms gives 8192 slots.
            int slots = (int)(value.TotalMilliseconds / 0.625);

            return TrySetSocketOption(socket, SO_BTH.SET_PAGE_TO, slots);
        }

        public static TimeSpan GetPageTimeout(Socket socket)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            int slots;
            if (!TryGetSocketOption(socket, SO_BTH.GET_PAGE_TO, out slots))
                slots = 0;

            // Multiplies by 0.625, so this is the inverse of
            // SetPageTimeout: 8192 slots reads back as 5120 ms.
            return TimeSpan.FromMilliseconds(slots * 0.625);
        }
        
        public static bool SetScanMode(Socket socket, BTH_SCAN_MODE value)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            // Only the low byte of the mode is sent, widened to an int.
            return TrySetSocketOption(socket, SO_BTH.SET_SCAN, (int)(byte)value);
        }

        public static BTH_SCAN_MODE GetScanMode(Socket socket)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            int mode;

            if (!TryGetSocketOption(socket, SO_BTH.GET_SCAN, out mode))
                mode = 0;

            // Keeps only the low byte of the returned value.
            return (BTH_SCAN_MODE)(byte)mode;
        }
        
        public static bool SetClassOfDevice(Socket socket, int value)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            return TrySetSocketOption(socket, SO_BTH.SET_COD, value);
        }

        public static int GetClassOfDevice(Socket socket)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            int value;

            if (!TryGetSocketOption(socket, SO_BTH.GET_COD, out value))
                value = 0;

            return value;
        }

        public static BTH_LOCAL_VERSION GetLocalVersion(Socket socket)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            BTH_LOCAL_VERSION value;

            // A failed read returns a zeroed structure.
            if (!TryGetSocketOption<BTH_LOCAL_VERSION>(socket, SO_BTH.GET_LOCAL_VER, out value))
                value = new BTH_LOCAL_VERSION();

            return value;
        }
        public static BTH_REMOTE_VERSION GetRemoteVersion(Socket socket)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            BTH_REMOTE_VERSION value;

            if (!TryGetSocketOption<BTH_REMOTE_VERSION>(socket, SO_BTH.GET_REMOTE_VER, out value))
                value = new BTH_REMOTE_VERSION();

            return value;
        }
        
        public static bool SetAuthenticationEnabled(Socket socket, bool authenticated)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            return TrySetSocketOption(socket, SO_BTH.SET_AUTHN_ENABLE, authenticated ? 1 : 0);
        }

        public static bool GetAuthenticationEnabled(Socket socket)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            int result;

            if (!TryGetSocketOption(socket, SO_BTH.GET_AUTHN_ENABLE, out result))
                result = 0;

            return result != 0;
        }

        /// <summary>
        /// Gets the machine name for the remote device.
        /// </summary>
        /// <param name="socket">A <see cref="Socket"/> connected to a remote device.</param>
        /// <returns>A <see langword="string"/> representing the remote device's machine name.</returns>
        public static string GetRemoteMachineName(Socket socket)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            return GetRemoteMachineName(socket,((BluetoothEndPoint)socket.RemoteEndPoint).Address);
        }
        /// <summary>
        /// Gets the machine name for a remote device.
        /// </summary>
        /// <param name="socket">A <see cref="Socket"/> used to communicate with the remote device.</param>
        /// <param name="address">The <see cref="BT_ADDR"/> of the remote device.</param>
        /// <returns>A <see langword="string"/> representing the remote device's machine name.</returns>
        public static string GetRemoteMachineName(Socket socket, BT_ADDR address)
        {
            // No null check; a null socket makes the set attempt fail and yields null.
            string result;

            var remote = new BTH_REMOTE_NAME
            {
                Address = address
            };

            var buffer = MarshalBinary.StructToBinary(remote);
            // The name is read back from the same buffer after the set call; any failure yields
            // null.
            if (TrySetSocketOption(socket, SO_BTH.SET_READ_REMOTE_NAME, buffer))
            {
                remote = MarshalBinary.ToStruct<BTH_REMOTE_NAME>(buffer);
                result = remote.Name;
            }
            else
            {
                result = null;
            }

            return result;
        }

        public static BTH_LINK_POLICY GetLinkPolicy(Socket socket)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            int mode;

            if (!TryGetSocketOption(socket, SO_BTH.GET_LINK_POLICY, out mode))
                mode = 0;

            // Only the low 16 bits carry the policy.
            return (BTH_LINK_POLICY)(ushort)mode;
        }
        public static bool SetLinkPolicy(Socket socket, BTH_LINK_POLICY value)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            return TrySetSocketOption(socket, SO_BTH.SET_LINK_POLICY, (int)(ushort)value);
        }
        
        /// <summary>
        /// The value is passed by ref but never written back.
        /// </summary>
        public static bool EnterHoldMode(Socket socket, ref BTH_HOLD_MODE value)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            return TrySetSocketOption(socket, SO_BTH.ENTER_HOLD_MODE, MarshalBinary.StructToBinary(value));
        }
        public static bool EnterParkMode(Socket socket, ref BTH_PARK_MODE value)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            return TrySetSocketOption(socket, SO_BTH.ENTER_PARK_MODE, MarshalBinary.StructToBinary(value));
        }
        public static bool ExitParkMode(Socket socket)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            return TrySetSocketOption(socket, SO_BTH.EXIT_PARK_MODE, 0);
        }

        public static bool EnterSniffMode(Socket socket, ref BTH_SNIFF_MODE value)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            return TrySetSocketOption(socket, SO_BTH.ENTER_SNIFF_MODE, MarshalBinary.StructToBinary(value));
        }
        public static bool ExitSniffMode(Socket socket)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            return TrySetSocketOption(socket, SO_BTH.EXIT_SNIFF_MODE, 0);
        }

        public static BTH_MODE GetMode(Socket socket)
        {
            if (socket == null)
                throw new ArgumentNullException("socket");

            int value;
            
            if (!TryGetSocketOption(socket, SO_BTH.GET_MODE, out value))
                value = 0;

            return (BTH_MODE)(byte)value;
        }

        /// <summary>
        /// Every exception from the socket call is mapped to false, so the reason for a failure is
        /// lost.
        /// </summary>
        static bool TrySetSocketOption(Socket socket, SO_BTH option, int value)
        {
            bool result;
            try
            {
                socket.SetSocketOption(SOL_RFCOMM, option, value);
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }
        static bool TrySetSocketOption(Socket socket, SO_BTH option, byte[] buffer)
        {
            bool result;
            try
            {
                socket.SetSocketOption(SOL_RFCOMM, option, buffer);
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Fills the caller's buffer in place; its length is the size requested from the stack.
        /// </summary>
        static bool TryGetSocketOption(Socket socket, SO_BTH option, byte[] buffer)
        {
            bool result;
            try
            {
                socket.GetSocketOption(SOL_RFCOMM, option, buffer);
                result = true;
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Reads exactly Marshal.SizeOf(T) bytes and marshals them into T; on any failure the value
        /// is zeroed and false returned.
        /// </summary>
        static bool TryGetSocketOption<T>(Socket socket, SO_BTH option, out T value) where T : struct
        {
            bool result;
            try
            {
                var buffer = socket.GetSocketOption(SOL_RFCOMM, option, Marshal.SizeOf(typeof(T)));
                value = MarshalBinary.ToStruct<T>(buffer);
                result = true;
            }
            catch (Exception)
            {
                value = new T();
                result = false;
            }
            return result;
        }

        #endregion
    }
}
