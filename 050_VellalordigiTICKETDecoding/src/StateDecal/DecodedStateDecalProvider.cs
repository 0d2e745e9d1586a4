/*
 * Turns a dictionary of parsed state decal fields into an IDecodedStateDecal. Both explicit
 * interface overloads cast their object argument and forward to the public TryGetItem. That method
 * constructs the nested DecodedStateDecal for any non-null dictionary. The constructor copies the
 * record number, registration and expiry dates, plate and decal types and plate number. It then
 * runs the VIN text through a static DecoderManager of IVinDecoder to fill DecodedVin, and every
 * decal built shares that one manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders;
using Vellalor.digiTICKET.Decoding.Vin;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.StateDecal
{
    /// <summary>
    /// <see cref="IAssociatedItemProvider{T,TResult}" /> implementation for <see cref="IDecodedStateDecal" />.
    /// </summary>
    public class DecodedStateDecalProvider : IAssociatedItemProvider<IReadOnlyDictionary<StateDecalField, IParsedValue>, IDecodedStateDecal>, IAssociatedItemProvider<IDecodedStateDecal>
    {
        #region IAssociatedItemProvider

        /// <summary>
        /// A value of another type makes the cast throw InvalidCastException. A null value casts
        /// cleanly and returns false with a null result.
        /// </summary>
        bool IAssociatedItemProvider.TryGetItem(object value, out object result)
        {
            IDecodedStateDecal decodedObject;
            result = TryGetItem((IReadOnlyDictionary<StateDecalField, IParsedValue>)value, out decodedObject) ? decodedObject : null;
            return result != null;
        }
        bool IAssociatedItemProvider<IDecodedStateDecal>.TryGetItem(object value, out IDecodedStateDecal result)
        {
            return TryGetItem((IReadOnlyDictionary<StateDecalField, IParsedValue>)value, out result);
        }

        /// <summary>
        /// Attempts to convert <paramref name="value" />, possibly an <see cref="IReadOnlyDictionary{T,TResult}" /> of
        /// <see cref="StateDecalField" />,
        /// to <see cref="IDecodedStateDecal" />.
        /// </summary>
        /// <param name="value"><see cref="IReadOnlyDictionary{T,TResult}" /> of <see cref="StateDecalField" />.</param>
        /// <param name="result"><see cref="IDecodedStateDecal" />, could be a <see cref="DecodedStateDecal" />.</param>
        /// <returns><see langword="true" /> if <paramref name="value" /> was able to be converted to <paramref name="result" />,
        /// otherwise <see langword="false" />.
        /// </returns>
        public bool TryGetItem(IReadOnlyDictionary<StateDecalField, IParsedValue> value, out IDecodedStateDecal result)
        {
            // Only null is rejected, and an empty dictionary still succeeds. Because of this, the
            // constructor's own null check is never reached through this path.
            var decodedStateDecal = value != null ? new DecodedStateDecal(value) : null;
            result = decodedStateDecal;
            return result != null;
        }
        #endregion

        #region Nested Types
        internal class DecodedStateDecal : IDecodedStateDecal
        {
            #region Fields

            /// <summary>
            /// Static, so one manager is created with the type and reused by every
            /// DecodedStateDecal instead of once per decal.
            /// </summary>
            private static DecoderManager<IVinDecoder> _VinManager = new DecoderManager<IVinDecoder>();
            private string _decalType;
            private IDecodedVin _decodedVin;
            private DateTime? _expDate;
            private string _plateNumber;
            private string _plateType;
            private string _recordNumber;
            private DateTime? _regDate;
            #endregion
            public DecodedStateDecal(IReadOnlyDictionary<StateDecalField, IParsedValue> parsedRecord)
            {
                // Guards direct construction of the nested type. The name passed matches the
                // parameter, so the exception reports it.
                if (parsedRecord == null)
                    throw new ArgumentNullException("parsedRecord");

                string recordNumber;
                if (parsedRecord.TryGetParsedValue(StateDecalField.RecordNumber, out recordNumber))
                    RecordNumber = recordNumber;

                DateTime regDate;
                if (parsedRecord.TryGetParsedValue(StateDecalField.RegDate, out regDate))
                    RegDate = regDate;

                string plateType;
                if(parsedRecord.TryGetParsedValue(StateDecalField.PlateType, out plateType))
                    PlateType = plateType;

                string decalType;
                if(parsedRecord.TryGetParsedValue(StateDecalField.DecalType, out decalType))
                    DecalType = decalType;

                DateTime expDate;
                // The expiry is read with the pattern "yyyyMM": four year digits followed by two
                // month digits, six characters with no day part. RegDate above uses the overload
                // without a pattern.
                if (parsedRecord.TryGetParsedValue(StateDecalField.ExpDate, "yyyyMM", out expDate))
                    ExpDate = expDate;

                string plateNumber;
                if(parsedRecord.TryGetParsedValue(StateDecalField.PlateNumber, out plateNumber))
                    PlateNumber = plateNumber;

                // The VIN is decoded only when the field is present. Its text is turned into bytes
                // with digiTICKETEncoding.Default, and that same encoding is handed to the decoder
                // so the bytes are read back the same way. The first decoded object becomes
                // DecodedVin. If the field is absent or decoding fails, DecodedVin stays null.
                string vinText;
                IEnumerable<IDecodedObject> vinList;
                if(parsedRecord.TryGetParsedValue(StateDecalField.Vin, out vinText) &&
                   _VinManager.TryDecode(digiTICKETEncoding.Default.GetBytes(vinText), digiTICKETEncoding.Default, out vinList))
                    DecodedVin = (VinObject)vinList.First();
            }
            public string DecalType
            {
                get { return _decalType; }
                set { _decalType = value; }
            }
            public IDecodedVin DecodedVin
            {
                get { return _decodedVin; }
                set { _decodedVin = value; }
            }
            /// <summary>
            /// Nullable, so a decal with no readable expiry is told apart from one with a real
            /// date. RegDate below works the same way.
            /// </summary>
            public DateTime? ExpDate
            {
                get { return _expDate; }
                set { _expDate = value; }
            }
            public string PlateNumber
            {
                get { return _plateNumber; }
                set { _plateNumber = value; }
            }
            public string PlateType
            {
                get { return _plateType; }
                set { _plateType = value; }
            }
            public string RecordNumber
            {
                get { return _recordNumber; }
                set { _recordNumber = value; }
            }
            public DateTime? RegDate
            {
                get { return _regDate; }
                set { _regDate = value; }
            }
        }
        #endregion
    }
}
