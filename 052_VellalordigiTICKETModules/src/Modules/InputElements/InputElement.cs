/*
 * Holds one element of a page as a tree node with a text value, reads and writes its settings as
 * XML, and feeds an optional view controller. Property setters push visibility, status, enabled
 * state, header text, items and value to the view once it exists. The lifecycle calls (load,
 * default, clear, reset, accept, validate, and preventing or allowing external changes) act on
 * this element and then recurse into its children. The module controller is reached through the
 * Page, set on this element or taken from its parent, and supplies type converters, defaults,
 * unbound values and custom validation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Modules.Modules.InputElements.Providers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Binding;
using Vellalor.digiTICKET.Utilities.Binding.DataPaths;
using Vellalor.digiTICKET.Utilities.Collections.Trees;
using Vellalor.digiTICKET.Utilities.Collections.Trees.Notify;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Modules.Modules.InputElements
{
	/// <summary>
	/// An input element of a page, read from the module's page XML. Values are held as text;
	/// DefaultValue, PossibleValues, Validation and the triggers may name module methods written
	/// "%Name%", which the page's controller (the module) evaluates.
	/// </summary>
	public sealed class InputElement : TreeNodeNotifyBase<IInputElement>, IInputElement
	{
		/// <summary>
		/// XML element names used by SetValueFromXml and WriteXml; PageID, Customer, Version and
		/// Sequence are only read and then thrown away.
		/// </summary>
		private const string CONTROL_TEXT = "ControlText";
		private const string CONTROL_TEXT_LOCATION = "ControlTextLocation";
		private const string CONTROL_TYPE = "ControlType";
		private const string CUSTOMER = "Customer";
		private const string DATA_ELEMENT = "DataElement";
		private const string DATA_TYPE = "DataType";
		private const string DEFAULT_VALUE = "DefaultValue";
		private const string DESCRIPTION = "Description";
		private const string HEIGHT = "Height";
		private const string INCREMENT = "Increment";
		private const string INPUT_ELEMENTS = "InputElements";
		private const string IS_ALWAYS_READ_ONLY = "IsAlwaysReadOnly";
		private const string IS_EDITABLE = "IsEditable";
		private const string IS_FONT_BOLD = "IsFontBold";
		private const string IS_LOCKED = "IsLocked";
		private const string IS_REQUIRED = "IsRequired";
		private const string IS_SECTION_HEADING = "IsSectionHeading";
		private const string IS_UPPERCASE = "IsUppercase";
		private const string IS_VISIBLE = "IsVisible";
		private const string LEFT = "Left";
		private const string MAX_DATA_LENGTH = "MaxDataLength";
		private const string MAX_VALUE = "MaxValue";
		private const string MIN_VALUE = "MinValue";
		private const string NAME = "Name";
		private const string PAGE_ID = "PageID";
		private const string POSSIBLE_VALUES = "PossibleValues";
		private const string SEQUENCE = "Sequence";
		private const string TOP = "Top";
		private const string TRIGGERS = "Triggers";
		private const string VALIDATION = "Validation";
		private const string VERSION = "Version";
		private const string WIDTH = "Width";

		/// <summary>
		/// Built lazily by Binding and cleared together with _TypeConverter whenever DataElement
		/// changes.
		/// </summary>
		private IDataBinding _Binding;
		private Rectangle _Bounds;
		private string _ControlText;
		private string _DataElement;
		/// <summary>
		/// Set only when Value changes while external changes are allowed, and cleared by
		/// AcceptChanges.
		/// </summary>
		private bool _IsChanged;
		private bool _IsEditable = true;
		private bool _IsLocked;
		private bool _IsRequired;
		private bool _IsVisible = true;
		private IEnumerable _ItemsSource;
		private Page _Page;
		/// <summary>
		/// Nesting counter, where zero means external changes are allowed. For example, two
		/// PreventExternalChanges calls followed by one AllowExternalChanges leave it at 1, so
		/// changes are still suppressed.
		/// </summary>
		private int _PreventExternalChanges;
		/// <summary>
		/// Snapshot taken by AcceptChanges and restored by ResetValue; it stays null until the
		/// first accept.
		/// </summary>
		private string _AcceptedValue;
		private InteractionStatuses _Status;
		private readonly List<Trigger> _Triggers = new List<Trigger>();
		private TypeConverter _TypeConverter;
		private string _Value;
		private InputElementViewController _ViewController;

		public event EventHandler IsLockedChanged;
		public event EventHandler VisibleChanged;
		public event EventHandler<ValueChangedFromEventArgs<string>> ValueChanged;

		private IInputElementsController Controller
		{
			// Is null until the element sits on a page, directly or through a parent, so every
			// caller checks it.
			get { return Page != null ? Page.Controller : null; }
		}

		private bool IsBindable
		{
			// A DataElement written as a module method is not a data path, so such an element
			// counts as unbound.
			get { return !string.IsNullOrEmpty(_DataElement) && !CustomMethodParser.IsCustomMethod(_DataElement); }
		}

		#region IInputElement Members

		/// <summary>
		/// Built on first use from DataElement, an XPath from the root of the module's data object
		/// (for example "/Incident/Defendant/DateOfBirth"); the bound value is converted to and from
		/// text with TypeConverter.
		/// </summary>
		public IDataBinding Binding
		{
			get
			{
				// Without a controller this returns null and tries again on the next read.
				// Building the binding also fills _TypeConverter as a side effect.
				if (_Binding == null && IsBindable && Controller != null)
				{
					var binding = new XPathBinding(Controller.DataObjectType, _DataElement) { Culture = CultureInfo.InvariantCulture };
					_TypeConverter = Controller.GetTypeConverter(this, binding.TargetType);
					binding.Converter = new TypeConverterValueConverter(_TypeConverter, binding.TargetType, typeof(string));
					_Binding = binding;
				}
				return _Binding;
			}
		}

		public Rectangle Bounds
		{
			get { return _Bounds; }
			set { _Bounds = value; }
		}

		public ControllerStates ControllerState
		{
			// Reports None until a view controller has been created.
			get { return _ViewController != null ? _ViewController.ControllerState : ControllerStates.None; }
		}

		public string ControlText
		{
			get { return _ControlText; }
			set
			{
				_ControlText = value;
				// Pushes the header to the view even when the text is unchanged, so the required
				// asterisk stays in step.
				UpdateHeaderText();
			}
		}

		public ControlTextLocation ControlTextLocation { get; set; }

		public ControlType ControlType { get; set; }

		public string DataElement
		{
			get { return _DataElement; }
			set
			{
				_DataElement = value;
				// Dropping both caches makes the next read of Binding or TypeConverter rebuild
				// them for the new path.
				_Binding = null;
				_TypeConverter = null;
			}
		}

		public DataType DataType { get; set; }

		public string DefaultValue { get; set; }

		public string Description { get; set; }

		public bool ExternalChangesAllowed
		{
			// A compare-exchange of 0 with 0 never changes the counter; here it only reads it
			// atomically.
			get { return Interlocked.CompareExchange(ref _PreventExternalChanges, 0, 0) == 0; }
		}

		public Control Header
		{
			get { return _ViewController != null ? _ViewController.Header : null; }
		}

		/// <summary>
		/// ControlText, with an asterisk while the element is required and shows that in its caption.
		/// </summary>
		public string HeaderText
		{
			get
			{
				// For example, ControlText "Name" on a required TextBox gives "Name*". A required
				// CheckBox uses IsRequiredNoAstrisk, so it stays "Name".
				return _IsRequired && (Utilization & InputElementUtilization.IsRequiredWithAstrisk) != 0
					? _ControlText + "*"
					: _ControlText;
			}
		}

		public int? Increment { get; set; }

		public bool IsAlwaysReadOnly { get; set; }

		public bool IsChanged
		{
			// Also reports true when any descendant has unaccepted changes.
			get { return _IsChanged || this.Any(x => x.IsChanged); }
		}

		public bool IsEditable
		{
			get { return _IsEditable; }
			set
			{
				if (_IsEditable != value)
				{
					_IsEditable = value;
					// The view is enabled only while the element is editable, unlocked and not
					// always read-only.
					UpdateViewEnabled();
					OnPropertyChanged("IsEditable");
				}
			}
		}

		public bool IsFontBold { get; set; }

		public bool IsLocked
		{
			get { return _IsLocked; }
			set
			{
				if (_IsLocked != value)
				{
					_IsLocked = value;
					UpdateViewEnabled();
					OnPropertyChanged("IsLocked");
					// Copies the handler to a local before the null check, so a handler removed in
					// between is not invoked through null.
					var eh = IsLockedChanged;
					if (eh != null) eh(this, EventArgs.Empty);
				}
			}
		}

		public bool IsRequired
		{
			get { return _IsRequired; }
			set
			{
				if (_IsRequired != value)
				{
					_IsRequired = value;
					UpdateHeaderText();
					OnPropertyChanged("IsRequired");
				}
			}
		}

		public bool IsSectionHeading { get; set; }

		public bool IsUppercase { get; set; }

		public bool IsVisible
		{
			get { return _IsVisible; }
			set
			{
				if (_IsVisible != value)
				{
					_IsVisible = value;
					if (_ViewController != null) _ViewController.Visible = value;
					OnPropertyChanged("IsVisible");
					var eh = VisibleChanged;
					if (eh != null) eh(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Unless set, the choices come from PossibleValues: a module method ("%Name%"), a parameter
		/// category ("{Category}") or a comma-separated list.
		/// </summary>
		public IEnumerable ItemsSource
		{
			get
			{
				// Resolves once and then caches the result; a failed lookup leaves it null and is
				// retried on the next read. Changing PossibleValues later does not clear a cached
				// list.
				if (_ItemsSource == null && !string.IsNullOrEmpty(PossibleValues))
				{
					IEnumerable items;
					if (PossibleValueProvider.Default.TryGetItem(Controller, PossibleValues, out items))
					{
						_ItemsSource = items;
					}
				}
				return _ItemsSource;
			}
			set
			{
				_ItemsSource = value;
				// Items are pushed to the view only for control types whose Utilization includes
				// the ItemsSource feature.
				if (_ViewController != null && (Utilization & InputElementUtilization.ItemsSource) != 0)
				{
					_ViewController.ItemsSource = value;
				}
				OnPropertyChanged("ItemsSource");
			}
		}

		public int? MaxDataLength { get; set; }

		public int? MaxValue { get; set; }

		public int? MinValue { get; set; }

		public string Name { get; set; }

		public Page Page
		{
			// An element nested under another element takes its parent's page when it was not
			// given one of its own.
			get { return _Page ?? (Parent != null ? Parent.Page : null); }
		}

		public string PossibleValues { get; set; }

		public InteractionStatuses Status
		{
			get { return _Status; }
			set
			{
				if (_Status != value)
				{
					_Status = value;
					if (_ViewController != null) _ViewController.SetStatus(value);
					OnPropertyChanged("Status");
				}
			}
		}

		public IList<Trigger> Triggers
		{
			get { return _Triggers; }
		}

		public TypeConverter TypeConverter
		{
			get
			{
				// Reading Binding may set _TypeConverter as a side effect, so it is checked again
				// before asking the controller. An unbound element falls back to a string target
				// type.
				if (_TypeConverter == null && Controller != null)
				{
					var binding = Binding;
					if (_TypeConverter == null)
					{
						_TypeConverter = Controller.GetTypeConverter(this, binding != null ? binding.TargetType : typeof(string));
					}
				}
				return _TypeConverter;
			}
		}

		/// <summary>
		/// The features of the element's control type; a value is bound when DataElement names a
		/// data path and unbound otherwise.
		/// </summary>
		public InputElementUtilization Utilization
		{
			get
			{
				// Binding does not affect which control features are set; it only adds BoundValue
				// or UnboundValue to them.
				var value = IsBindable ? InputElementUtilization.BoundValue : InputElementUtilization.UnboundValue;
				const InputElementUtilization TEXT = InputElementUtilization.BackColor | InputElementUtilization.ForeColor
					| InputElementUtilization.Visible | InputElementUtilization.Enabled | InputElementUtilization.Header
					| InputElementUtilization.IsLocked | InputElementUtilization.IsRequiredWithAstrisk
					| InputElementUtilization.Focus | InputElementUtilization.Validate;
				InputElementUtilization result;
				switch (ControlType)
				{
					case ControlType.TextBox:
					case ControlType.MultiLineTextBox:
					case ControlType.PasswordBox:
						// Example: a TextBox with MaxDataLength 20 and DataType Numeric gets TEXT,
						// the value flag, SelectAllOnFocus, MaxDataLength and NumericOnly.
						// IsUppercase is ignored because the numeric check wins in
						// GetTextUtilization.
						result = TEXT | value | InputElementUtilization.SelectAllOnFocus | GetTextUtilization();
						break;
					case ControlType.NumericSpinner:
						result = TEXT | value | InputElementUtilization.SelectAllOnFocus | InputElementUtilization.NumericOnly;
						// The spinner gets NumericOnly whatever DataType says, but MaxDataLength
						// only when it is positive.
						if (MaxDataLength.GetValueOrDefault() > 0) result |= InputElementUtilization.MaxDataLength;
						break;
					case ControlType.ComboBox:
						result = TEXT | value | InputElementUtilization.SelectAllOnFocus | InputElementUtilization.ItemsSourceOrEdit | GetTextUtilization();
						break;
					case ControlType.DropDownList:
						// A drop-down list only picks from its items, so it gets no select-all or
						// text-entry features.
						result = TEXT | value | InputElementUtilization.ItemsSourceOnly;
						break;
					case ControlType.DatePicker:
						result = TEXT | value;
						break;
					case ControlType.CheckBox:
						// A check box may take focus, but never as the first control of a page.
						result = InputElementUtilization.Visible | InputElementUtilization.Enabled | InputElementUtilization.IsLocked
							| InputElementUtilization.IsRequiredNoAstrisk | InputElementUtilization.Validate
							| InputElementUtilization.NonFirstFocus | value;
						break;
					case ControlType.Button:
						// Button, Label and Container carry neither BoundValue nor UnboundValue,
						// so LoadBoundValue skips them.
						result = InputElementUtilization.Visible | InputElementUtilization.Enabled | InputElementUtilization.IsLocked
							| InputElementUtilization.Focus;
						break;
					case ControlType.Label:
						result = InputElementUtilization.Visible | InputElementUtilization.ForeColor;
						break;
					case ControlType.Container:
						result = InputElementUtilization.Visible | InputElementUtilization.Enabled;
						break;
					case ControlType.Complex:
						result = InputElementUtilization.Visible | InputElementUtilization.IsLocked | InputElementUtilization.IsRequiredNoAstrisk
							| InputElementUtilization.Validate | InputElementUtilization.Focus | value;
						break;
					default:
						// A ControlType not listed here makes every read of Utilization throw, and
						// Validate, ApplyDefaultValue, ClearValue, ResetValue and LoadBoundValue
						// all read it.
						throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unknown control type '{0}'", ControlType));
				}
				return result;
			}
		}

		public string Validation { get; set; }

		/// <summary>
		/// While external changes are prevented (loading, applying defaults) a new value is taken
		/// silently; otherwise the change is tracked, shown, announced and the triggers run.
		/// </summary>
		public string Value
		{
			get { return _Value; }
			set
			{
				var oldValue = _Value;
				// Null equals null, but null and "" differ, so replacing "" with null counts as a
				// change.
				if (string.Equals(oldValue, value))
				{
					return;
				}
				_Value = value;
				// Skips the write when the view already shows the value.
				if (_ViewController != null && (Utilization & InputElementUtilization.Value) != 0 && _ViewController.Value != value)
				{
					_ViewController.Value = value;
				}
				// PropertyChanged and ValueChanged fire even while external changes are prevented;
				// only change tracking, page notification and triggers are held back.
				OnPropertyChanged("Value");
				var eh = ValueChanged;
				if (eh != null) eh(this, new ValueChangedFromEventArgs<string>(value, oldValue));

				if (ExternalChangesAllowed)
				{
					_IsChanged = true;
					if (Page != null) Page.NotifyOfChange(this);
					foreach (var trigger in _Triggers)
					{
						// Each trigger sees both the old and the new value of this change.
						trigger.Evaluate(oldValue, value);
					}
				}
			}
		}

		public bool ViewCreated
		{
			get { return _ViewController != null; }
		}

		public void AcceptChanges()
		{
			// Accepts this element and then every descendant, so ResetValue later restores the
			// whole subtree to this point.
			_AcceptedValue = _Value;
			_IsChanged = false;
			foreach (var child in this)
			{
				child.AcceptChanges();
			}
		}

		public void AllowExternalChanges()
		{
			// An Allow without a matching Prevent is clamped back to zero, so one later Prevent
			// still takes effect.
			if (Interlocked.Decrement(ref _PreventExternalChanges) < 0)
			{
				Interlocked.Exchange(ref _PreventExternalChanges, 0);
			}
			foreach (var child in this)
			{
				child.AllowExternalChanges();
			}
		}

		/// <summary>
		/// A default written "%Name%" is asked of the module; any other default is taken as it stands.
		/// </summary>
		public void ApplyDefaultValue()
		{
			// A default written "%Name%" is passed to GetDefaultValue by its parsed method name.
			// Without a controller, the literal text, percent signs included, becomes the value.
			// The assignment goes through the Value setter, so it is tracked and runs triggers
			// unless external changes are prevented.
			if ((Utilization & InputElementUtilization.Value) != 0 && DefaultValue != null)
			{
				string method;
				Value = CustomMethodParser.TryParse(DefaultValue, out method) && Controller != null
					? Controller.GetDefaultValue(method)
					: DefaultValue;
			}
			foreach (var child in this)
			{
				child.ApplyDefaultValue();
			}
		}

		public void ClearValue()
		{
			if ((Utilization & InputElementUtilization.Value) != 0)
			{
				// Only elements whose Utilization includes Value are cleared; the children are
				// visited either way.
				Value = null;
			}
			foreach (var child in this)
			{
				child.ClearValue();
			}
		}

		public void EvaluateTriggers()
		{
			foreach (var trigger in _Triggers)
			{
				// Passes null as the old value, so each trigger re-evaluates the current value as
				// if it had just been entered.
				trigger.Evaluate(null, _Value);
			}
			foreach (var child in this)
			{
				child.EvaluateTriggers();
			}
		}

		public IInputElement Impersonate()
		{
			return new ImpersonatedInputElement(this, x => new InputElementViewController(x));
		}

		/// <summary>
		/// A bound element takes the value of its data path (none for a member of an object the
		/// data object doesn't hold, like the vehicle a ticket dropped); an unbound one asks the
		/// module (GetUnboundValue).
		/// </summary>
		public void LoadBoundValue()
		{
			var utilization = Utilization;
			// Takes the object that holds the last member of the path. For
			// "/Incident/Defendant/DateOfBirth" with no Defendant, that object is null, so the
			// value becomes null instead of being read.
			if ((utilization & InputElementUtilization.BoundValue) != 0 && Binding != null && Binding.Source != null)
			{
				Value = Binding.Path.GetElementSource(Binding.Source, Binding.Path.Count - 1) == null ? null : (string)Binding.Value;
			}
			else if ((utilization & InputElementUtilization.UnboundValue) != 0 && Controller != null && !string.IsNullOrEmpty(Name))
			{
				// An unbound value is keyed by Name, so an element without a name is left as it
				// is.
				Value = Controller.GetUnboundValue(Name);
			}
			foreach (var child in this)
			{
				child.LoadBoundValue();
			}
		}

		public void PreventExternalChanges()
		{
			// Increments here and in every descendant, so one Allow call on the same element
			// undoes it for the whole subtree.
			Interlocked.Increment(ref _PreventExternalChanges);
			foreach (var child in this)
			{
				child.PreventExternalChanges();
			}
		}

		public void ResetValue()
		{
			if ((Utilization & InputElementUtilization.Value) != 0)
			{
				// Before any AcceptChanges this restores null.
				Value = _AcceptedValue;
			}
			foreach (var child in this)
			{
				child.ResetValue();
			}
		}

		/// <summary>
		/// Only a visible element is checked: a required one must have a value, the value may not be
		/// longer than MaxDataLength, and it must pass Validation, either a module method
		/// ("%Name%", GetValidationResults) or a regular expression. Children are checked after it.
		/// </summary>
		public IEnumerable<ValidationResult> Validate()
		{
			// This is an iterator, so nothing is checked until the results are enumerated. An
			// element that fails the visibility test skips its own checks, but its children are
			// still visited and apply their own test.
			if ((Utilization & InputElementUtilization.Validate) != 0 && this.IsActuallyVisible())
			{
				// The message names the field by Description, then ControlText, then Name, taking
				// the first that is not null.
				var fieldName = Description ?? ControlText ?? Name;
				var memberNames = new[] { Name };
				// An empty value is only checked against IsRequired; the length and Validation
				// checks run only on non-empty text.
				if (string.IsNullOrEmpty(_Value))
				{
					if (_IsRequired)
					{
						yield return new ValidationResult(string.Format(CultureInfo.CurrentCulture, "Please enter a value in the {0} field.", fieldName), memberNames);
					}
				}
				else
				{
					if (MaxDataLength.GetValueOrDefault() > 0)
					{
						// The pattern is anchored at both ends so it covers the whole value, and
						// [\s\S] matches any character, line breaks included.
						var pattern = "^[\\s\\S]" + RegExValidator.GetMaxLengthPattern(MaxDataLength.Value) + "$";
						foreach (var result in new RegExValidator(Name, string.Format(CultureInfo.CurrentCulture, "The '{0}' field", fieldName), pattern, RegexOptions.None).Validate(_Value))
						{
							yield return result;
						}
					}
					string method;
					if (CustomMethodParser.TryParse(Validation, out method))
					{
						// With no controller, a custom validation method produces no results, so
						// the value passes.
						if (Controller != null)
						{
							foreach (var result in Controller.GetValidationResults(method, _Value, memberNames))
							{
								yield return result;
							}
						}
					}
					else if (!string.IsNullOrEmpty(Validation))
					{
						// Any other non-empty Validation text is used as a regular expression on
						// the value.
						foreach (var result in new RegExValidator(Name, string.Format(CultureInfo.CurrentCulture, "The '{0}' field", fieldName), Validation, RegexOptions.None).Validate(_Value))
						{
							yield return result;
						}
					}
				}
			}
			foreach (var child in this)
			{
				foreach (var result in child.Validate())
				{
					yield return result;
				}
			}
		}

		#endregion

		#region IVisualController Members

		/// <summary>
		/// Returns true if a view was disposed anywhere in the subtree; the children are handled
		/// first.
		/// </summary>
		public bool TryDestroyView()
		{
			var result = false;
			foreach (var child in this)
			{
				result |= child.TryDestroyView();
			}
			// Taking the controller out with an exchange means that only one caller gets it and
			// disposes it.
			var viewController = Interlocked.Exchange(ref _ViewController, null);
			if (viewController != null)
			{
				viewController.Dispose();
				result = true;
			}
			return result;
		}

		public bool TryGetExistingView(out Control result)
		{
			result = null;
			return _ViewController != null && _ViewController.TryGetExistingView(out result) && result != null;
		}

		public bool TryGetOrCreateView(ViewContext context, out Control result)
		{
			if (_ViewController == null)
			{
				// Applies a status that was set before the view existed.
				_ViewController = new InputElementViewController(this);
				_ViewController.SetStatus(_Status);
			}
			return _ViewController.TryGetOrCreateView(context, out result);
		}

		#endregion

		#region IChildOf<Page> Members

		void IChildOf<Page>.SetParent(Page parent)
		{
			_Page = parent;
		}

		#endregion

		#region IXmlConvertible Members

		void IXmlConvertible.ReadXml(XmlReader reader)
		{
			// Hands each child element of the XML to SetValueFromXml.
			reader.ReadXml(SetValueFromXml);
		}

		void IXmlConvertible.WriteXml(XmlWriter writer)
		{
			// Writes the raw fields, so the header asterisk is never saved; triggers and child
			// elements are written as nested lists.
			writer.AddItem(NAME, Name);
			writer.AddItem(CONTROL_TYPE, ControlType);
			writer.AddItem(CONTROL_TEXT, _ControlText);
			writer.AddItem(CONTROL_TEXT_LOCATION, ControlTextLocation);
			writer.AddItem(DATA_ELEMENT, _DataElement);
			writer.AddItem(DATA_TYPE, DataType);
			writer.AddItem(DEFAULT_VALUE, DefaultValue);
			writer.AddItem(DESCRIPTION, Description);
			writer.AddItem(LEFT, _Bounds.Left);
			writer.AddItem(TOP, _Bounds.Top);
			writer.AddItem(WIDTH, _Bounds.Width);
			writer.AddItem(HEIGHT, _Bounds.Height);
			writer.AddItem(INCREMENT, Increment);
			writer.AddItem(IS_ALWAYS_READ_ONLY, IsAlwaysReadOnly);
			writer.AddItem(IS_EDITABLE, _IsEditable);
			writer.AddItem(IS_FONT_BOLD, IsFontBold);
			writer.AddItem(IS_LOCKED, _IsLocked);
			writer.AddItem(IS_REQUIRED, _IsRequired);
			writer.AddItem(IS_SECTION_HEADING, IsSectionHeading);
			writer.AddItem(IS_UPPERCASE, IsUppercase);
			writer.AddItem(IS_VISIBLE, _IsVisible);
			writer.AddItem(MAX_DATA_LENGTH, MaxDataLength);
			writer.AddItem(MAX_VALUE, MaxValue);
			writer.AddItem(MIN_VALUE, MinValue);
			writer.AddItem(POSSIBLE_VALUES, PossibleValues);
			writer.AddItem(VALIDATION, Validation);
			writer.AddItem(TRIGGERS, _Triggers);
			writer.AddItem(INPUT_ELEMENTS, this.ToList());
		}

		private void SetValueFromXml(XmlReader reader)
		{
			switch (reader.Name)
			{
				case NAME: Name = reader.ReadElementContentAsString(); break;
				case CONTROL_TYPE: ControlType = reader.ReadElementContentAsEnum<ControlType>(); break;
				// Several settings are assigned to their fields directly, which skips the setters'
				// view updates and change events while reading. DataElement goes through its
				// setter so the binding caches are cleared.
				case CONTROL_TEXT: _ControlText = reader.ReadElementContentAsString(); break;
				case CONTROL_TEXT_LOCATION: ControlTextLocation = reader.ReadElementContentAsEnum<ControlTextLocation>(); break;
				case DATA_ELEMENT: DataElement = reader.ReadElementContentAsString(); break;
				case DATA_TYPE: DataType = reader.ReadElementContentAsEnum<DataType>(); break;
				case DEFAULT_VALUE: DefaultValue = reader.ReadElementContentAsString(); break;
				case DESCRIPTION: Description = reader.ReadElementContentAsString(); break;
				// Bounds are built one coordinate at a time, as each of the four elements arrives.
				case LEFT: _Bounds.X = reader.ReadElementContentAsInt(); break;
				case TOP: _Bounds.Y = reader.ReadElementContentAsInt(); break;
				case WIDTH: _Bounds.Width = reader.ReadElementContentAsInt(); break;
				case HEIGHT: _Bounds.Height = reader.ReadElementContentAsInt(); break;
				case INCREMENT: Increment = reader.ReadElementContentAs<int?>(); break;
				case IS_ALWAYS_READ_ONLY: IsAlwaysReadOnly = reader.ReadElementContentAsBool(); break;
				case IS_EDITABLE: _IsEditable = reader.ReadElementContentAsBool(); break;
				case IS_FONT_BOLD: IsFontBold = reader.ReadElementContentAsBool(); break;
				case IS_LOCKED: _IsLocked = reader.ReadElementContentAsBool(); break;
				case IS_REQUIRED: _IsRequired = reader.ReadElementContentAsBool(); break;
				case IS_SECTION_HEADING: IsSectionHeading = reader.ReadElementContentAsBool(); break;
				case IS_UPPERCASE: IsUppercase = reader.ReadElementContentAsBool(); break;
				case IS_VISIBLE: _IsVisible = reader.ReadElementContentAsBool(); break;
				case MAX_DATA_LENGTH: MaxDataLength = reader.ReadElementContentAs<int?>(); break;
				case MAX_VALUE: MaxValue = reader.ReadElementContentAs<int?>(); break;
				case MIN_VALUE: MinValue = reader.ReadElementContentAs<int?>(); break;
				case POSSIBLE_VALUES: PossibleValues = reader.ReadElementContentAsString(); break;
				case VALIDATION: Validation = reader.ReadElementContentAsString(); break;

				case TRIGGERS:
					// Replaces any existing triggers and points each new one back at this element.
					_Triggers.Clear();
					var triggers = reader.ReadElementContentAsEnumerable<Trigger>();
					if (triggers != null)
					{
						foreach (var trigger in triggers)
						{
							trigger.Element = this;
							_Triggers.Add(trigger);
						}
					}
					break;

				case INPUT_ELEMENTS:
					// Replaces the existing children with the ones read from the XML.
					Clear();
					var elements = reader.ReadElementContentAsEnumerable<IInputElement>();
					if (elements != null)
					{
						foreach (var element in elements)
						{
							Add(element);
						}
					}
					break;

				// Read and discarded, as the page does.
				case PAGE_ID:
				case CUSTOMER:
				case VERSION:
				case SEQUENCE:
					reader.ReadElementContentAsString();
					break;

				default:
					// Any element name not listed above stops the read with an exception.
					throw reader.CreateUnexpectedElementException();
			}
		}

		#endregion

		private InputElementUtilization GetTextUtilization()
		{
			InputElementUtilization result = 0;
			// Numeric wins over uppercase: a numeric text field never gets UppercaseOnly.
			if (MaxDataLength.GetValueOrDefault() > 0) result |= InputElementUtilization.MaxDataLength;
			if (DataType == DataType.Numeric) result |= InputElementUtilization.NumericOnly;
			else if (IsUppercase) result |= InputElementUtilization.UppercaseOnly;
			return result;
		}

		private void UpdateHeaderText()
		{
			if (_ViewController != null) _ViewController.HeaderText = HeaderText;
		}

		private void UpdateViewEnabled()
		{
			if (_ViewController != null) _ViewController.Enabled = _IsEditable && !_IsLocked && !IsAlwaysReadOnly;
		}

		/// <summary>
		/// Disposes the children first. The TryDestroyView that follows visits them again but finds
		/// their views already gone.
		/// </summary>
		void IDisposable.Dispose()
		{
			foreach (var child in this)
			{
				child.Dispose();
			}
			TryDestroyView();
		}

		public override string ToString()
		{
			// Falls back to the base text when the element has no name.
			return Name ?? base.ToString();
		}
	}
}
