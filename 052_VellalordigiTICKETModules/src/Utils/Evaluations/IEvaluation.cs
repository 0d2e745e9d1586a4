using System;
using System.Collections;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.Utils.Evaluations
{
    /// <summary>
    /// IEvaluation Interface for evaluation properties and behavior.
    /// </summary>
    public interface IEvaluation
    {
        /// <summary>
        /// Occurs when the selected item has been changed.
        /// </summary>
        event EventHandler<ValueChangedEventArgs<object>> SelectedItemChanged;

        /// <summary>
        /// Gets the name of the evaluation.
        /// </summary>
        /// <value>
        /// The name of the evaluation.
        /// </value>
        string Name { get; }

        /// <summary>
        /// Gets the type of the item.
        /// </summary>
        /// <value>
        /// The type of the item.
        /// </value>
        Type ItemType { get; }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        /// <value>
        /// The selected item.
        /// </value>
        object SelectedItem { get; set; }

        /// <summary>
        /// Gets or sets the IEnumerable of items.
        /// </summary>
        /// <value>
        /// The IEnumerable to be used as the item source.
        /// </value>
        IEnumerable ItemsSource { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </value>
        bool IsValid { get; }

        /// <summary>
        /// Gets or sets the parent of the evaluation.
        /// </summary>
        /// <value>
        /// The parent of the evaluation.
        /// </value>
        IEvaluation Parent { get; set; }
    }

    /// <summary>
    /// Generic IEvaluation Interface for evaluation properties and behavior.
    /// </summary>
    public interface IEvaluation<TItem> : IEvaluation
    {
        /// <summary>
        /// Occurs when the selected item has been changed.
        /// </summary>
        new event EventHandler<ValueChangedEventArgs<TItem>> SelectedItemChanged;

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        /// <value>
        /// The selected item.
        /// </value>
        new TItem SelectedItem { get; set; }

        /// <summary>
        /// Gets or sets an IEnumerable of items.
        /// </summary>
        /// <value>
        /// The IEnumerable to be used as the item source.
        /// </value>
        new IEnumerable<TItem> ItemsSource { get; set; }
    }
}
