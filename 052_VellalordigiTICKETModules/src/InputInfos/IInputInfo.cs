using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.InputElements;
using Vellalor.digiTICKET.Utilities.Binding;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.InputInfos
{
    /// <summary>
    /// Interface for establishing an input elemenet.
    /// </summary>
    public interface IInputInfo
    {
        /// <summary>
        /// Occurs when when the value of the input element is changed.
        /// </summary>
        event EventHandler<ValueChangedEventArgs<string>> ValueChanged;

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        string Name { get; }

        /// <summary>
        /// Gets the input.
        /// </summary>
        /// <value>
        /// The input.
        /// </value>
        InputElement Input { get; }

        /// <summary>
        /// Gets or sets the base value.
        /// </summary>
        /// <value>
        /// The base value.
        /// </value>
        string BaseValue { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        object Value { get; set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="IInputInfo"/> exists.
        /// </summary>
        /// <value>
        ///   <c>true</c> if exists; otherwise, <c>false</c>.
        /// </value>
        bool Exists { get; }

        /// <summary>
        /// Gets the header.
        /// </summary>
        /// <value>
        /// The header.
        /// </value>
        string Header { get; }

        /// <summary>
        /// Gets the type of the value.
        /// </summary>
        /// <value>
        /// The type of the value.
        /// </value>
        Type ValueType { get; }

        /// <summary>
        /// Gets the module.
        /// </summary>
        /// <value>
        /// The module.
        /// </value>
        IModule Module { get; }

        /// <summary>
        /// Gets the items source.
        /// </summary>
        /// <value>
        /// The items source.
        /// </value>
        IEnumerable<KeyValuePair<string, string>> ItemsSource { get; }

        /// <summary>
        /// Gets the position.
        /// </summary>
        /// <value>
        /// The position.
        /// </value>
        Page Page { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is visible; otherwise, <c>false</c>.
        /// </value>
        bool IsVisible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is locked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is locked; otherwise, <c>false</c>.
        /// </value>
        bool IsLocked { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is editable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is editable; otherwise, <c>false</c>.
        /// </value>
        bool IsEditable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is required.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is required; otherwise, <c>false</c>.
        /// </value>
        bool IsRequired { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is scanned.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is scanned; otherwise, <c>false</c>.
        /// </value>
        bool IsScanned { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IInputInfo"/> is alert.
        /// </summary>
        /// <value>
        ///   <c>true</c> if alert; otherwise, <c>false</c>.
        /// </value>
        bool IsAlert { get; set; }

        /// <summary>
        /// Gets a value indicating whether the value representation is empty or is the default for its kind.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [value representation is empty or default]; otherwise, <c>false</c>.
        /// </value>
        bool ValueIsEmptyOrDefault { get; }

        /// <summary>
        /// Gets the control.
        /// </summary>
        /// <value>
        /// The control.
        /// </value>
        Control Control { get; }

        /// <summary>
        /// Gets the binding.
        /// </summary>
        /// <value>
        /// The binding.
        /// </value>
        DataBinding Binding { get; }

        /// <summary>
        /// Resets the control for a clean mounting and display.
        /// </summary>
        void Reset();

        /// <summary>
        /// Gets the value using the input info binding based on an <c>IDataFramework</c> <paramref name="source" /> as the object to read from.
        /// </summary>
        /// <param name="source">The <paramref name="source" /> to read from.</param>
        /// <returns>TValue.</returns>
        object GetValueUsingBinding(IDataFramework source);

        /// <summary>
        /// Sets the value using the input info binding against an <c>IDataFramework</c> <paramref name="source" /> as the object to write to.
        /// </summary>
        /// <param name="source">The <paramref name="source" /> to write to.</param>
        /// <param name="value">The value.</param>
        void SetValueUsingBinding(IDataFramework source, object value);

        /// <summary>
        /// Clears the data using the input info binding against an <c>IDataFramework</c> <paramref name="source" /> as the object that contains the property being cleared.
        /// </summary>
        /// <param name="source">The <paramref name="source" /> to clear the data from.</param>
        void ClearValueUsingBinding(IDataFramework source);
    }

    /// <summary>
    /// Interface for establishing a strongly-typed input elemenet.
    /// </summary>
    public interface IInputInfo<T> : IInputInfo
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        new T Value { get; set; }

        /// <summary>
        /// Gets the value using the input info binding representation based on an <c>IDataFramework</c> <paramref name="source" /> as the object to read from.
        /// </summary>
        /// <param name="source">The <paramref name="source" /> to read from.</param>
        /// <returns>TValue.</returns>
        new T GetValueUsingBinding(IDataFramework source);

        /// <summary>
        /// Sets the value using the input info binding representation against an <c>IDataFramework</c> <paramref name="source" /> as the object to write to.
        /// </summary>
        /// <param name="source">The <paramref name="source" /> to write to.</param>
        /// <param name="value">The value.</param>
        void SetValueUsingBinding(IDataFramework source, T value);
    }
}
