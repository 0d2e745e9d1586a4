namespace Vellalor.digiTICKET.Data.Utils {

    /// <summary>Applies persisted data over a reference</summary>
    /// <typeparam name="T">Type of referenced object</typeparam>
    internal interface IPersistent<T> {
        /// <summary>Gets or sets the data to persist over a reference</summary>
        IPersistentData<T> PersistentData { get; set; }
    }

    /// <summary>Indicates that data may be placed on top of another reference</summary>
    /// <typeparam name="T">Type of referenced object</typeparam>
    public interface IPersistentData<T> {
        /// <summary>Tests for persistent data match against parameter object</summary>
        /// <param name="value"></param>
        /// <returns></returns>
        bool IsMatch(T value);
    }

}
