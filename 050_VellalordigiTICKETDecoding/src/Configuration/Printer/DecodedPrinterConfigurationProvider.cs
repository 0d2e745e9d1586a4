/*
 * Turns a dictionary of parsed printer configuration fields into an IDecodedPrinterConfiguration.
 * The public TryGetItem is the only path that builds anything. Both explicit interface overloads
 * cast their object argument to the dictionary type and forward to it. It creates the nested
 * DecodedPrinterConfiguration whenever the dictionary is not null. That nested type copies the MAC
 * address, pin, channel and SDP record out of the dictionary in its constructor, and leaves each
 * one at its default when its lookup fails.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.Configuration.Printer
{
    /// <summary>
    /// <see cref="IAssociatedItemProvider{T}" /> and <see cref="IAssociatedItemProvider{T,TResult}" /> implementation for <see cref="IDecodedPrinterConfiguration" />.
    /// </summary>
    public class DecodedPrinterConfigurationProvider : IAssociatedItemProvider<IReadOnlyDictionary<PrinterConfigurationField, IParsedValue>, IDecodedPrinterConfiguration>, IAssociatedItemProvider<IDecodedPrinterConfiguration>
    {
        #region IAssociatedItemProvider

        /// <summary>
        /// Non-generic entry point. A value of any other type makes the cast throw
        /// InvalidCastException. A null value casts to null, so the call returns false with a null
        /// result.
        /// </summary>
        bool IAssociatedItemProvider.TryGetItem(object value, out object result)
        {
            IDecodedPrinterConfiguration decodedObject;
            result = TryGetItem((IReadOnlyDictionary<PrinterConfigurationField, IParsedValue>)value, out decodedObject) ? decodedObject : null;
            return result != null;
        }
        /// <summary>
        /// Casts and forwards like the non-generic overload, but passes the typed result straight
        /// through.
        /// </summary>
        bool IAssociatedItemProvider<IDecodedPrinterConfiguration>.TryGetItem(object value, out IDecodedPrinterConfiguration result)
        {
            return TryGetItem((IReadOnlyDictionary<PrinterConfigurationField, IParsedValue>)value, out result);
        }

        /// <summary>
        /// Attempts to convert <paramref name="value" />, possibly an <see cref="IReadOnlyDictionary{T,TResult}" /> of
        /// <see cref="PrinterConfigurationField" />,
        /// to <see cref="IDecodedPrinterConfiguration" />.
        /// </summary>
        /// <param name="value"><see cref="IReadOnlyDictionary{T,TResult}" /> of <see cref="PrinterConfigurationField" />.</param>
        /// <param name="result"><see cref="IDecodedPrinterConfiguration" />, could be a <see cref="DecodedPrinterConfigurationProvider.DecodedPrinterConfiguration" />.</param>
        /// <returns><see langword="true" /> if <paramref name="value" /> was able to be converted to <paramref name="result" />,
        /// otherwise <see langword="false" />.
        /// </returns>
        public bool TryGetItem(IReadOnlyDictionary<PrinterConfigurationField, IParsedValue> value, out IDecodedPrinterConfiguration result)
        {
            // Only a null dictionary fails here. An empty dictionary still succeeds and gives an
            // object whose four properties keep their defaults: 0 for Channel and null for the
            // rest.
            var decodedPrinterConfiguration = value != null ? new DecodedPrinterConfiguration(value) : null;
            result = decodedPrinterConfiguration;
            return result != null;
        }

        #endregion

        #region Nested Types

        internal class DecodedPrinterConfiguration : IDecodedPrinterConfiguration
        {
            #region Fields

            private int _channel;
            private string _macAddress;
            private string _pin;
            private byte[] _sdpRecord;

            #endregion

            /// <summary>
            /// Has no null check of its own and relies on TryGetItem to reject a null dictionary.
            /// Each field is read on its own, so a missing or unreadable entry leaves only that one
            /// property unset.
            /// </summary>
            public DecodedPrinterConfiguration(IReadOnlyDictionary<PrinterConfigurationField, IParsedValue> value)
            {
                string macAddress;
                if(value.TryGetParsedValue(PrinterConfigurationField.MacAddress, out macAddress))
                    MacAddress = macAddress;

                string pairingPin;
                if(value.TryGetParsedValue(PrinterConfigurationField.Pin, out pairingPin))
                    Pin = pairingPin;

                int channel; 
                if(value.TryGetParsedValue(PrinterConfigurationField.Channel, out channel))
                    Channel = channel;

                byte[] sdpRecord;
                if(value.TryGetParsedValue(PrinterConfigurationField.SdpRecord, out sdpRecord))
                    SdpRecord = sdpRecord;
            }
            public int Channel
            {
                get { return _channel; }
                set { _channel = value; }
            }
            public string MacAddress
            {
                get { return _macAddress; }
                set { _macAddress = value; }
            }
            public string Pin
            {
                get { return _pin; }
                set { _pin = value; }
            }
            public byte[] SdpRecord
            {
                get { return _sdpRecord; }
                set { _sdpRecord = value; }
            }
        }
        #endregion
    }
}
