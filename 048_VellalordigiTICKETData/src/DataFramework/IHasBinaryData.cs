/*
 * Reports whether an object has binary data and offers a call to include it.
 */
namespace Vellalor.digiTICKET.Data.DataFramework {
    public interface IHasBinaryData {
        bool HasBinaryData { get; }

        void IncludeBinaryData();
    }
}
