using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Modules.Modules.Evaluations;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Binding;
using Vellalor.digiTICKET.Utilities.Collections.Trees;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Xml;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Modules.Modules.InputElements
{
	/// <summary>
	/// Indicates certain features of an input element are not consistently available to the user.
	/// </summary>
	[Flags]
	public enum InputElementUtilization
	{
		/// <summary>
		/// Indicates that the <see cref="IInputElement"/> has the ability to change its BackColor at run time.
		/// </summary>
		BackColor = 1 << 0,
		/// <summary>
		/// Indicates that the <see cref="IInputElement"/> has the ability to change its ForeColor at run time.
		/// </summary>
		ForeColor = 1 << 1,
		/// <summary>
		/// Indicates that the <see cref="IInputElement"/> has the ability to change its Visible setting at run time.
		/// </summary>
		Visible = 1 << 2,
		/// <summary>
		/// Indicates that the <see cref="IInputElement"/> has the ability to change its Enabled setting at run time.
		/// </summary>
		Enabled = 1 << 3,
		/// <summary>
		/// Indicates that the <see cref="IInputElement"/> has the ability to change its Header at run time.
		/// </summary>
		Header = 1 << 4,
		/// <summary>
		/// Indicates that the <see cref="IInputElement"/> has the ability to change its BorderColor at run time.
		/// </summary>
		BorderColor = 1 << 5,
		/// <summary>
		/// Indicates that the <see cref="IInputElement"/> has the ability to change its UnboundValue at run time.
		/// </summary>
		UnboundValue = 1 << 8,
		/// <summary>
		/// Indicates that the <see cref="IInputElement"/> has the ability to change its BoundValue at run time.
		/// </summary>
		BoundValue = 1 << 9,
		/// <summary>
		/// Indicates that the <see cref="IInputElement"/> has the ability to change its BoundValue or UnboundValue at run time,
		/// depending on, for example, whether or not data is bound.
		/// </summary>
		Value = UnboundValue | BoundValue,
		/// <summary>
		/// Indicates that the <see cref="IInputElement"/> can contain discrete values.
		/// </summary>
		ItemsSourceOrEdit = 1 << 10,
		/// <summary>
		/// Indicates that the <see cref="IInputElement"/> can contain discrete values,
		/// and that the value may not be edited outside of known acceptable values.
		/// </summary>
		ItemsSourceOnly = 1 << 11,
		/// <summary>
		/// Indicates that the <see cref="IInputElement"/> can contain discrete values.
		/// </summary>
		ItemsSource = ItemsSourceOrEdit | ItemsSourceOnly,
		/// <summary>
		/// Indicates that the data within the <see cref="IInputElement"/> will only contain uppercase letters.
		/// </summary>
		UppercaseOnly = 1 << 12,
		/// <summary>
		/// Indicates that the data within the <see cref="IInputElement"/> will only contain numbers.
		/// </summary>
		NumericOnly = 1 << 13,
		/// <summary>
		/// Indicates that the value within the <see cref="IInputElement"/> should be selected when it receives focus.
		/// </summary>
		SelectAllOnFocus = 1 << 14,
		/// <summary>
		/// Indicates that the <see cref="IInputElement"/> has the ability to change its IsLocked setting at run time.
		/// </summary>
		IsLocked = 1 << 15,
		/// <summary>
		/// Indicates that the <see cref="IInputElement"/> has the ability to change its Increment at run time.
		/// </summary>
		Increment = 1 << 18,
		/// <summary>
		/// Indicates that the <see cref="IInputElement"/> may receive the first focus on a page.
		/// </summary>
		FirstFocus = 1 << 16,
		/// <summary>
		/// Indicates that the <see cref="IInputElement"/> may receive focus other than the first focus on a page.
		/// </summary>
		NonFirstFocus = 1 << 17,
		/// <summary>
		/// Indicates that the <see cref="IInputElement"/> may receive focus.
		/// </summary>
		Focus = FirstFocus | NonFirstFocus,
		/// <summary>
		/// Indicates that the <see cref="IInputElement"/> has the ability to change its IsRequired value at run time without affecting its ControlText,
		/// or the ability to indicate that it is required using other means.
		/// </summary>
		IsRequiredNoAstrisk = 1 << 20,
		/// <summary>
		/// Indicates that the <see cref="IInputElement"/> has the ability to change its IsRequired value at run time in addition to affecting its ControlText.
		/// </summary>
		IsRequiredWithAstrisk = 1 << 21,
		/// <summary>
		/// Indicates that the <see cref="IInputElement"/> has the ability to change its IsRequired value at run time.
		/// </summary>
		IsRequired = IsRequiredNoAstrisk | IsRequiredWithAstrisk,
		/// <summary>
		/// Indicates that the <see cref="IInputElement"/> will check the length of its own data.
		/// </summary>
		MaxDataLength = 1 << 22,
		/// <summary>
		/// Indicates that the <see cref="IInputElement"/> will validate its own data.
		/// </summary>
		Validate = 1 << 23
	}
	/// <summary>
	/// An input element is a node in a tree of elements belonging to a Page. It raises events for
	/// value, property and collection changes, and tracks whether it has changed through
	/// IChangeTracking.
	/// </summary>
	public interface IInputElement : ITreeNode<IInputElement>, IXmlConvertible, IChildOf<Page>, INotifyCollectionChanged, IVisualController, IChangeTracking, INotifyValueChangedFrom<string>, INotifyPropertyChanged
	{
		/// <summary>
		/// Triggers when the value of <see cref="IsLocked"/> has been changed.
		/// </summary>
		event EventHandler IsLockedChanged;
		/// <summary>
		/// Triggers when the value of <see cref="IsVisible"/> has been changed.
		/// </summary>
		event EventHandler VisibleChanged;
		/// <summary>
		/// Binding connects the element to a member of the data object. DataElement names that
		/// member.
		/// </summary>
		IDataBinding Binding { get; }
		Rectangle Bounds { get; set; }
		/// <summary>
		/// ControlText is the caption placed, according to ControlTextLocation, either above the
		/// control or to its left.
		/// </summary>
		string ControlText { get; set; }
		ControlTextLocation ControlTextLocation { get; set; }
		ControlType ControlType { get; set; }
		string DataElement { get; set; }
		/// <summary>
		/// DataType describes the content of Value, which is always held as a string and converted
		/// with TypeConverter.
		/// </summary>
		DataType DataType { get; set; }
		/// <summary>
		/// ApplyDefaultValue reads DefaultValue. It is text, like Value.
		/// </summary>
		string DefaultValue { get; set; }
		string Description { get; set; }
		/// <summary>
		/// Indicates that changes to this <see cref="IInputElement"/> are permitted as a result of external events.
		/// </summary>
		bool ExternalChangesAllowed { get; }
		Control Header { get; }
		string HeaderText { get; }
		/// <summary>
		/// Increment is the step for spinner-style controls. Null means no step is set.
		/// </summary>
		Nullable<int> Increment { get; set; }
		/// <summary>
		/// This stays read-only regardless of IsEditable.
		/// </summary>
		bool IsAlwaysReadOnly { get; set; }
		bool IsEditable { get; set; }
		bool IsFontBold { get; set; }
		/// <summary>
		/// Raises IsLockedChanged when it changes.
		/// </summary>
		bool IsLocked { get; set; }
		bool IsRequired { get; set; }
		bool IsSectionHeading { get; set; }
		bool IsUppercase { get; set; }
		/// <summary>
		/// Get or sets a value indicating if the <see cref="IInputElement"/> is visible in the UI.
		/// </summary>
		bool IsVisible { get; set; }
		IEnumerable ItemsSource { get; set; }
		/// <summary>
		/// Null means no limit. MaxValue and MinValue bound numeric entry in the same way.
		/// </summary>
		Nullable<int> MaxDataLength { get; set; }
		Nullable<int> MaxValue { get; set; }
		Nullable<int> MinValue { get; set; }
		string Name { get; set; }
		Page Page { get; }
		/// <summary>
		/// PossibleValues is the text form of the choices, while ItemsSource holds the choices as
		/// items.
		/// </summary>
		string PossibleValues { get; set; }
		/// <summary>
		/// Gets or sets the current status of the input element.
		/// </summary>
		Vellalor.digiTICKET.Controls.InteractionStatuses Status { get; set; }
		/// <summary>
		/// EvaluateTriggers runs these triggers. Their order in the list is the order in which they
		/// are evaluated.
		/// </summary>
		IList<Trigger> Triggers { get; }
		TypeConverter TypeConverter { get; }
		/// <summary>
		/// These flags show which features may change at run time. Value, ItemsSource, Focus and
		/// IsRequired each combine two bits, so testing them requires checking either bit.
		/// </summary>
		InputElementUtilization Utilization { get; }
		/// <summary>
		/// Validation names the rule that Validate applies to Value.
		/// </summary>
		string Validation { get; set; }
		/// <summary>
		/// Value is the text shown in the control. Changes raise the value-changed event with the
		/// old value.
		/// </summary>
		string Value { get; set; }
		/// <summary>
		/// This stays false until the control for the element has been created. Members that touch
		/// Header need the view to exist.
		/// </summary>
		bool ViewCreated { get; }
		/// <summary>
		/// Indicates that changes to this <see cref="IInputElement"/> are permitted as a result of external events.
		/// </summary>
		void AllowExternalChanges();
		void ApplyDefaultValue();
		/// <summary>
		/// ClearValue empties the value, whereas ResetValue restores an earlier state.
		/// </summary>
		void ClearValue();
		void EvaluateTriggers();
		/// <summary>
		/// Do not allow changes to this <see cref="IInputElement"/> as a result of external events.
		/// </summary>
		void PreventExternalChanges();
		void ResetValue();
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024", Justification = "This method may do more than return an IEnumerable.")]
		IEnumerable<ValidationResult> Validate();
		/// <summary>
		/// Impersonate returns an element that stands in for this one.
		/// </summary>
		IInputElement Impersonate();
		/// <summary>
		/// LoadBoundValue copies the bound member's value into Value through Binding.
		/// </summary>
		void LoadBoundValue();
	}
}
