namespace Vellalor.digiTICKET.Data.DataFramework.Supporting {
    /// <summary>Recurring delegate to subscribe to a notifing event</summary>
    public delegate void SelectableValueSelectionChangedCallback<in T>(ISelectableValue<T> value);

    /// <summary>Interface for processing selectable objects</summary>
    /// <typeparam name="T">The specific type of the object that is being selected</typeparam>
    public interface ISelectableValue<out T> : ISelectableValue {
        /// <summary>Value being tested/selected.</summary>
        T Value { get; }
    }

    /// <summary>Interface for processing selectable objects</summary>
    public interface ISelectableValue {
        /// <summary>Value being tested/selected.</summary>
        object Value { get; }
        /// <summary>True if value is selected/echecked; false otherwise.</summary>
        bool IsSelected { get; set; }
    }

}
