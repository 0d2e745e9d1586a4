/*
 * Holds a fixed-size array of 32-bit parameters and an optional array of nested marshal objects,
 * and serializes both to and from a stream in that order. Subclasses read and write single slots
 * through the index helpers. Those helpers shift each parameter index by an offset set in the
 * constructor, and they raise the change flag only when a value really differs. The flag stays set
 * until AcceptChanges clears it.
 */
using System.ComponentModel;
using System.IO;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native {
    internal abstract class Accessable : MarshalObject, IChangeTracking {
        /// <summary>
        /// Added to every parameter index so a subclass can address Params starting at this
        /// position; e.g. with offset 2, index 0 reads Params[2].
        /// </summary>
        int _Offset;
        uint[] _Params;
        object[] _Objects;
        bool _IsChanged;

        public abstract int Count { get; }
        protected object[] Objects { get { return _Objects; } set { _Objects = value; } }
        protected uint[] Params { get { return _Params; } set { _Params = value; } }

        protected Accessable() { }
        /// <summary>
        /// Array.Clone copies only the arrays, so the copy shares its nested objects with the
        /// source; the change flag is not copied and starts false.
        /// </summary>
        protected Accessable(Accessable accessable) {
            Params = (uint[])accessable.Params.Clone();
            _Offset = accessable._Offset;
            if (accessable.Objects == null) {
                Objects = null;
            } else {
                Objects = (object[])accessable.Objects.Clone();
            }
        }
        protected Accessable(int size)
            : this(size, 0, null) { }
        protected Accessable(int size, int offset)
            : this(size, offset, null) { }
        protected Accessable(int size, object[] objects)
            : this(size, 0, objects) { }
        protected Accessable(int size, int offset, object[] objects) {
            Params = new uint[size];
            _Offset = offset;
            Objects = objects;
        }

        public virtual void AcceptChanges() {
            IsChanged = false;
        }

        public virtual bool IsChanged {
            get { return _IsChanged; }
            private set { _IsChanged = value; }
        }

        protected uint GetParamValue(int index) {
            uint paramValue;
            if (Params != null) {
                paramValue = Params[index + _Offset];
            } else {
                paramValue = 0;
            }
            return paramValue;
        }
        protected void SetParamValue(int index, uint value) {
            if (Params != null) {
                // Comparing first keeps IsChanged false when a caller writes back the value
                // already stored.
                if (Params[index + _Offset] != value) {
                    Params[index + _Offset] = value;
                    SetIsChanged();
                }
            }
        }

        protected object GetObject(int index) {
            return Objects == null ? null : Objects[index];
        }
        protected void SetObject(int index, object value) {
            if (Objects != null) {
                // object.Equals tolerates null on either side, so storing null into a null slot is
                // not a change.
                if (!object.Equals(Objects[index], value)) {
                    Objects[index] = value;
                    SetIsChanged();
                }
            }
        }

        /// <summary>
        /// Before the parameters, the position is rounded up to a multiple of 4, e.g. 5 becomes 8
        /// while 8 stays 8; with no parameters nothing is padded.
        /// </summary>
        public override void Write(Stream stream) {
            uint param;
            MarshalObject marshObject;

            // Write out parameters, if any
            if (Params != null && Params.Length > 0) {
                // First, align to 32-bit boundary
                stream.Seek((stream.Position + 3) / 4 * 4, SeekOrigin.Begin);

                // Then, write parameters
                foreach (uint uintParam in Params) {
                    param = uintParam;
                    stream.Write(param);
                }
            }

            // Write out objects, if any
            if (Objects != null) {
                foreach (object obj in Objects) {
                    marshObject = (MarshalObject)obj;
                    marshObject.Write(stream);
                }
            }
        }

        public override void Read(Stream stream) {
            MarshalObject marshObject;

            // Read in parameters
            for (int i = 0; i < Params.Length; i++) {
                // Reads exactly Params.Length values and, unlike Write, skips no alignment padding
                // first.
                Params[i] = stream.ReadUInt32();
            }

            // Read in objects, if any
            if (Objects != null) {
                foreach (object obj in Objects) {
                    marshObject = (MarshalObject)obj;
                    // Null slots are skipped and consume nothing from the stream.
                    if (marshObject != null) {
                        marshObject.Read(stream);
                    }
                }
            }
        }

        protected void SetIsChanged() {
            IsChanged = true;
        }
    }
}
