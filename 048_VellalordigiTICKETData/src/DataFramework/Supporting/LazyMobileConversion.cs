/*
 * Keeps one payload in a temporary file stream and exposes it either as a base64 string or as a
 * byte array. Setting either form truncates and rewrites that shared stream, and each getter
 * rewinds it and reads the whole content in the requested form, so the two forms never need
 * converting into each other. The stream is disposed only by the finalizer.
 */
using System;
using System.IO;
using System.Linq;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.Utilities.Xml.Annotations;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting {
    #region Lazy Data Conversion Classes

    /// <summary>
    /// This class supports the data conversion logic from all of the object forms to all of the data source forms.
    /// </summary>
    internal sealed class LazyMobileConversion : LazyConversionBase<string, byte[]> {
        #region Privates

        /// <summary>
        /// Single backing store for both forms; it stays null until a non-empty value is set, and
        /// while it is null every getter returns null.
        /// </summary>
        private Stream _Stream;

        #endregion

        #region Construction

        public LazyMobileConversion() {}

        public LazyMobileConversion([AllowNull] string value) : base(value) {
            SetValue1(ref value);
        }

        public LazyMobileConversion([AllowNull] byte[] value) : base(value) {
            SetValue2(ref value);
        }

        #endregion

        #region Functions

        #region GetStream

        public Stream GetStream() {
            Stream result = null;

            if (_Stream != null) {
                // Callers get the result of CreateSafeWrapper, not the backing stream itself.
                result = _Stream.CreateSafeWrapper();
            }

            return result;
        }

        #endregion

        #endregion

        #region Overrides

        #region Helpers

        #region Finalize

        ~LazyMobileConversion() {
            // CleanUp is called only from here, so the temp stream is released only when the
            // object is finalized.
            CleanUp();
        }

        #endregion

        #region CleanUp

        /// <summary>
        /// This code is used by the Finalize method.
        /// </summary>
        private void CleanUp() {
            if (_Stream != null) {
                _Stream.Dispose();
                _Stream = null;
            }
        }

        #endregion

        #region SetValue2FromValue1

        /// <summary>
        /// Nothing to convert: both getters read the same stream, so setting either form already
        /// makes the other available.
        /// </summary>
        protected override void SetValue2FromValue1() {}

        #endregion

        #region SetValue1FromValue2

        protected override void SetValue1FromValue2() {}

        #endregion

        #region ReadValueAsString

        [CanBeNull(ResultIsNotNestedWithinInput = true)]
        private string ReadValueAsString() {
            string result = null;

            if (_Stream != null) {
                // Rewind first, because a preceding write leaves the position at the end of the
                // content.
                _Stream.Seek(0, SeekOrigin.Begin);

                result = _Stream.ToBase64String();
            }

            return result;
        }

        #endregion

        #region ReadValueAsBinary

        [CanBeNull(ResultIsNotNestedWithinInput = true)]
        private byte[] ReadValueAsBinary() {
            byte[] result = null;

            if (_Stream != null) {
                // Same rewind as for the string read, so the array always starts at the first
                // byte.
                _Stream.Seek(0, SeekOrigin.Begin);

                result = _Stream.ToByteArray();
            }

            return result;
        }

        #endregion

        #region SetValue1

        protected override void SetValue1(ref string value) {
            if (_Stream != null) {
                // The existing stream is reused and truncated, so a null or empty string leaves an
                // empty stream rather than a null one.
                _Stream.SetLength(0);
            } else if (!string.IsNullOrEmpty(value)) {
                // Without a stream, an empty string creates nothing and the getters keep returning
                // null.
                _Stream = new TempFileStream();
            }

            if (!string.IsNullOrEmpty(value)) {
                _Stream.WriteBase64(ref value, 0, value.Length);
            }
        }

        #endregion

        #region SetValue2

        /// <summary>
        /// An existing stream is truncated and rewritten in place; a null array leaves it empty.
        /// Without a stream, a temp stream is created only for a non-empty array.
        /// </summary>
        protected override void SetValue2(ref byte[] value) {
            if (_Stream != null) {
                _Stream.SetLength(0);
                if (value != null) {
                    _Stream.Write(value, 0, value.Length);
                }
            } else if ((value != null) && (value.Length > 0)) {
                // The new stream is opened read-write so later sets can truncate and rewrite it in
                // place.
                _Stream = new TempFileStream(value, FileAccess.ReadWrite);
            }
        }

        #endregion

        #region ClearValue

        private void ClearValue() {
            if (_Stream != null) {
                _Stream.SetLength(0);
            }
        }

        protected override void ClearValue1() {
            // Both forms share one stream, so the string form is cleared only when the byte form
            // is not also set; otherwise the byte form's content would be lost.
            if (!Value2Set) {
                ClearValue();
            }
        }

        protected override void ClearValue2() {
            // Mirror of ClearValue1: the stream is kept while the string form is still set.
            if (!Value1Set) {
                ClearValue();
            }
        }

        #endregion

        #endregion

        #region Derived Getters

        protected override string GetValue1() {
            return ReadValueAsString();
        }

        protected override byte[] GetValue2() {
            return ReadValueAsBinary();
        }

        #endregion

        #endregion
    }

    #endregion
}
