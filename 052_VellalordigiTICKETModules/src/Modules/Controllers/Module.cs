using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using Vellalor.digiTICKET.Controls.Hardware.Location;
using Vellalor.digiTICKET.Controls.Mvc;
using Vellalor.digiTICKET.Controls.Mvc.App.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Modules.ModuleManagers;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Modules.TypeConverters;
using Vellalor.digiTICKET.Modules.Modules.Views;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Binding.DataPaths;
using Vellalor.digiTICKET.Utilities.Collections.Trees;
using Vellalor.digiTICKET.Utilities.Commanding;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Threading;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Modules.Modules.Controllers
{
	/// <summary>
	/// A module edits one data object of its module manager through pages of input elements read
	/// from the manager's UI setting. Elements bound to the data object are loaded from it and
	/// written back on save; "%Name%" calls of the elements (defaults, possible values,
	/// validations, triggers) come to the members a module overrides.
	/// </summary>
	public abstract class Module<T> : HeaderVisualController<ModuleView>, IModule<T>
		where T : class, IModuleDataObject
	{
		private const string COMPLETE_TEXT = "Complete";
		private const string PAUSE_TEXT = "Pause";

		private T _DataObject;
		private CultureInfo _OutputLocale = CultureInfo.CurrentCulture;
		private ModuleStates _ModuleState;
		private readonly IModuleManager _ModuleManager;
		private PageCollection _Pages;
		private Page _SelectedPage;
		private ILocationProvider _LocationProvider;
		private ICommand _CompleteCommand;
		private ICommand _PauseCommand;

		public event EventHandler Closed;
		public event EventHandler<ValueChangedFromEventArgs<CultureInfo>> OutputLocaleChanged;

		protected Module([NotNull] IModuleManager moduleManager)
		{
			if (moduleManager == null)
			{
				throw new ArgumentNullException("moduleManager");
			}
			_ModuleManager = moduleManager;
		}

		#region Properties

		protected IApp Application
		{
			get { return ModuleManager.Session.GetAncestors().OfType<IApp>().Single(); }
		}

		protected virtual bool CanClose
		{
			get { return !Pages.IsChanged; }
		}

		protected virtual bool CanComplete
		{
			get { return true; }
		}

		protected virtual bool CanDelete
		{
			get { return true; }
		}

		protected virtual bool CanPause
		{
			get { return true; }
		}

		protected virtual bool CanPrint
		{
			get { return false; }
		}

		/// <summary>The module's print and delete commands, where its tool bar has made them (else null).</summary>
		protected ISynchronizedCommandible PrintCommand { get; set; }

		protected ISynchronizedCommandible DeleteCommand { get; set; }

		protected virtual IAssociatedItemProvider<IInputElement, ViewContext, Control> ComplexControlProvider
		{
			get { return null; }
		}

		protected IOfficer CurrentOfficer
		{
			get { return ModuleManager.CurrentOfficer; }
		}

		public T DataObject
		{
			get { return _DataObject; }
		}

		public Type DataObjectType
		{
			get { return typeof(T); }
		}

		protected bool IsComplete
		{
			get { return ModuleStateContainsFlag(ModuleStates.Complete); }
		}

		protected bool IsFinalizing
		{
			get { return ModuleStateContainsFlag(ModuleStates.Finalizing); }
		}

		public IModuleManager ModuleManager
		{
			get { return _ModuleManager; }
		}

		/// <summary>
		/// Setting the state locks the inputs GetLockedElements names for it and unlocks the others.
		/// </summary>
		public ModuleStates ModuleState
		{
			get { return _ModuleState; }
			protected set
			{
				_ModuleState = value;
				var lockable = Pages.SelectMany(x => x.SelectMany(y => y.GetDescendantsAndSelf()))
					.Where(x => (x.Utilization & InputElementUtilization.IsLocked) != 0).ToList();
				var locked = GetLockedElements(value, lockable);
				foreach (var element in lockable)
				{
					element.IsLocked = locked.Contains(element);
				}
				UpdateCommands();
			}
		}

		/// <summary>
		/// A new data object of the module, filled from its template.
		/// </summary>
		protected abstract T NewDataObject { get; }

		public CultureInfo OutputLocale
		{
			get { return _OutputLocale; }
			set
			{
				var oldValue = _OutputLocale;
				if (!Equals(oldValue, value))
				{
					_OutputLocale = value;
					var eh = OutputLocaleChanged;
					if (eh != null) eh(this, new ValueChangedFromEventArgs<CultureInfo>(value, oldValue));
				}
			}
		}

		/// <summary>
		/// The pages of the manager's UI setting, read on first use.
		/// </summary>
		public PageCollection Pages
		{
			get { return _Pages ?? (_Pages = new PageCollection(this, ReadPages())); }
		}

		protected T PreviousDataObject
		{
			get { return ModuleManager.PreviousDataObject as T; }
		}

		public Page SelectedPage
		{
			get { return _SelectedPage ?? (_SelectedPage = VisiblePages.FirstOrDefault()); }
			set
			{
				var oldValue = SelectedPage;
				ValidationResult error;
				if (!ReferenceEquals(oldValue, value) && ValidatePageChange(oldValue, value).TryGetFirst(out error))
				{
					// A refused move shows its first failed check, and the view goes back to the page it left.
					MessageHandler.ShowValidation(error);
					ModuleView current;
					if (TryGetExistingView(out current)) current.SelectedItem = oldValue;
					return;
				}
				if (!ReferenceEquals(oldValue, value))
				{
					_SelectedPage = value;
					ModuleView view;
					if (TryGetExistingView(out view) && !ReferenceEquals(view.SelectedItem, value))
					{
						view.SelectedItem = value;
					}
					OnSelectedPageChanged(oldValue, value);
					UpdateCommands();
				}
			}
		}

		protected IList<Page> VisiblePages
		{
			get { return Pages.Where(x => x.IsVisible).ToList(); }
		}

		#endregion

		#region Data object

		/// <summary>
		/// Writes the inputs and the module state into the data object, then hands it to the module
		/// manager to save.
		/// </summary>
		protected virtual IAsyncResult BeginWrite([NotNull] T dataObject, AsyncCallback callback, object state)
		{
			UpdateDataObject(dataObject);
			dataObject.ModuleState = (int)ModuleState;
			return ModuleManager.BeginWrite(dataObject, callback, state);
		}

		public void EndWrite(IAsyncResult ar, out Exception error)
		{
			ModuleManager.EndWrite(ar, out error);
			if (error == null)
			{
				Pages.AcceptChanges();
			}
		}

		public void Load([NotNull] IModuleDataObject value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			Open((T)value, false);
		}

		public void New()
		{
			Open(NewDataObject, true);
		}

		/// <summary>
		/// Binds the pages to the data object and loads its values; a new one also takes the
		/// default values. A stored one keeps the states it was written with.
		/// </summary>
		protected virtual void Open([NotNull] T value, bool isNew)
		{
			SetDataObject(value);
			OnLoadBoundValues();
			if (isNew)
			{
				OnApplyDefaultValues();
			}
			EndLoad();
			ModuleState = isNew ? ModuleStates.Add : ((ModuleStates)value.ModuleState.GetValueOrDefault() & ~ModuleStates.Add) | ModuleStates.IncidentSet;
		}

		/// <summary>
		/// Writes the inputs into the data object and has the module manager print it.
		/// </summary>
		protected virtual void Print()
		{
			UpdateDataObject(DataObject);
			Exception error;
			ModuleManager.EndPrint(ModuleManager.BeginPrint(DataObject, null, null), out error);
			if (error != null)
			{
				throw error;
			}
			ModuleState |= ModuleStates.Printed;
		}

		/// <summary>
		/// Closes the module: writes changed pages, then tells whoever shows it through Closed. A
		/// failed write keeps the module open.
		/// </summary>
		public virtual void Close()
		{
			if (Pages.IsChanged && !TryWrite())
			{
				return;
			}
			var eh = Closed;
			if (eh != null) eh(this, EventArgs.Empty);
		}

		/// <summary>
		/// Marks the data object complete, writes it and closes the module.
		/// </summary>
		protected virtual void Complete()
		{
			var oldValue = ModuleState;
			ModuleState |= ModuleStates.Complete;
			if (TryWrite())
			{
				Close();
			}
			else
			{
				ModuleState = oldValue;
			}
		}

		private bool TryWrite()
		{
			try
			{
				Exception error;
				EndWrite(BeginWrite(DataObject, null, null), out error);
				if (error != null)
				{
					throw error;
				}
				return true;
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);
				return false;
			}
		}

		public void ReloadDataObject()
		{
			OnLoadBoundValues();
			EndLoad();
		}

		protected virtual void OnApplyDefaultValues()
		{
			Pages.ApplyDefaultValue();
		}

		protected virtual void OnLoadBoundValues()
		{
			Pages.LoadBoundValue();
		}

		/// <summary>
		/// Copies the value of every bound input into the data object; an empty input clears a
		/// member that can hold null. A member of an object the data object doesn't hold (the
		/// vehicle a ticket dropped) is left.
		/// </summary>
		protected virtual void UpdateDataObject([NotNull] T dataObject)
		{
			if (dataObject == null)
			{
				throw new ArgumentNullException("dataObject");
			}
			foreach (var element in Pages.SelectMany(x => x.SelectMany(y => y.GetDescendantsAndSelf())))
			{
				var binding = (element.Utilization & InputElementUtilization.BoundValue) != 0 ? element.Binding : null;
				if (binding != null)
				{
					binding.Source = dataObject;
					if (binding.Path.GetElementSource(dataObject, binding.Path.Count - 1) == null)
					{
						continue;
					}
					if (string.IsNullOrEmpty(element.Value) && !binding.TargetType.IsValueType)
					{
						binding.Path.SetValue(dataObject, null);
					}
					else
					{
						binding.Value = element.Value;
					}
				}
			}
		}

		private void EndLoad()
		{
			foreach (var page in Pages)
			{
				page.EvaluateTriggers();
			}
			Pages.AcceptChanges();
		}

		private IEnumerable<Page> ReadPages()
		{
			Setting setting;
			if (!ModuleManager.TryGetUiSetting(out setting) || string.IsNullOrEmpty(setting.Value))
			{
				throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "No UI setting for module '{0}'", ModuleManager.Name));
			}
			using (var reader = new StringReader(setting.Value))
			{
				return reader.DeserializeEnumerable<Page>().ToList();
			}
		}

		private void SetDataObject(T value)
		{
			_DataObject = value;
			Pages.SetBindingSource(value);
		}

		#endregion

		#region Module methods ("%Name%" calls)

		/// <summary>
		/// Returns the default value named by an input element; a module answers the names it knows.
		/// </summary>
		protected virtual string GetDefaultValue([NotNull] string method)
		{
			throw new ArgumentOutOfRangeException("method", method, string.Format(CultureInfo.InvariantCulture, "Default value '{0}' does not exist", method));
		}

		/// <summary>
		/// The inputs to lock in the given state; by default none.
		/// </summary>
		protected virtual IReadOnlyCollection<IInputElement> GetLockedElements(ModuleStates moduleStates, ICollection<IInputElement> lockableElements)
		{
			return new IInputElement[0];
		}

		protected virtual IEnumerable<ValidationResult> GetCustomValidations(IEnumerable<string> memberNames)
		{
			return Enumerable.Empty<ValidationResult>();
		}

		protected virtual IEnumerable GetPossibleValues([NotNull] string method)
		{
			throw new ArgumentOutOfRangeException("method", method, string.Format(CultureInfo.InvariantCulture, "Possible values '{0}' do not exist", method));
		}

		/// <summary>
		/// A list element converts through its choices; any other uses the target type's converter.
		/// </summary>
		protected virtual TypeConverter GetTypeConverter([NotNull] IInputElement element, [NotNull] Type targetType)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			if (targetType == null)
			{
				throw new ArgumentNullException("targetType");
			}
			return (element.Utilization & InputElementUtilization.ItemsSource) != 0
				? new SelectFromListTypeConverter(element, targetType)
				: SystemTypeConverter.GetDefault(targetType);
		}

		/// <summary>
		/// The provider that shows an element's possible values in its list; a module answers the
		/// elements it knows.
		/// </summary>
		protected virtual bool TryGetPossibleValueItemProvider([NotNull] IInputElement element, out IAssociatedItemProvider result)
		{
			result = null;
			return false;
		}

		/// <summary>
		/// The value of an input that is not bound to the data object; by default it keeps its value.
		/// </summary>
		protected virtual string GetUnboundValue([NotNull] string elementName)
		{
			IInputElement element;
			return TryGetInputElement(elementName, out element) ? element.Value ?? string.Empty : string.Empty;
		}

		protected virtual object InvokeFunction([NotNull] string method, params object[] parameters)
		{
			throw new ArgumentOutOfRangeException("method", method, string.Format(CultureInfo.InvariantCulture, "Function '{0}' does not exist", method));
		}

		protected virtual string TriggerFired(string method, string oldValue, string newValue)
		{
			throw new ArgumentOutOfRangeException("method", method, string.Format(CultureInfo.InvariantCulture, "Trigger '{0}' does not exist", method));
		}

		protected virtual IEnumerable<ValidationResult> Validate(string method, string checkValue, IEnumerable<string> memberNames)
		{
			throw new ArgumentOutOfRangeException("method", method, string.Format(CultureInfo.InvariantCulture, "Validation '{0}' does not exist", method));
		}

		/// <summary>
		/// The inputs of every page, then the module's own checks.
		/// </summary>
		protected IEnumerable<ValidationResult> Validate()
		{
			return Validate(Pages).Concat(GetCustomValidations(new[] { ModuleManager.Name }));
		}

		protected IEnumerable<ValidationResult> Validate([NotNull] IEnumerable<Page> pages)
		{
			return pages.SelectMany(x => x.Validate());
		}

		/// <summary>
		/// The checks a move from one page to another must pass; by default none.
		/// </summary>
		protected virtual IEnumerable<ValidationResult> ValidatePageChange(Page fromPage, Page toPage)
		{
			return Enumerable.Empty<ValidationResult>();
		}

		#endregion

		#region Pages

		protected virtual Page GetNextPage([NotNull] Page page)
		{
			var pages = VisiblePages;
			var index = pages.IndexOf(page);
			return index < pages.Count - 1 ? pages[index + 1] : null;
		}

		protected virtual Page GetPreviousPage([NotNull] Page page)
		{
			var pages = VisiblePages;
			var index = pages.IndexOf(page);
			return index > 0 ? pages[index - 1] : null;
		}

		protected virtual void OnSelectedPageChanged(Page oldValue, Page newValue)
		{
			if (newValue != null)
			{
				newValue.SetFocus();
			}
		}

		protected bool ModuleStateContainsFlag(ModuleStates value)
		{
			return (_ModuleState & value) == value;
		}

		public bool TryGetInputElement([NotNull] string name, out IInputElement result)
		{
			result = Pages.SelectMany(x => x.SelectMany(y => y.GetDescendantsAndSelf()))
				.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.Ordinal));
			return result != null;
		}

		#endregion

		#region Location

		/// <summary>
		/// Asks the session's location provider for a position; OnGpsPositionReceived gets it.
		/// </summary>
		protected void GetGpsPositionAsync()
		{
			if (_LocationProvider == null)
			{
				_LocationProvider = ModuleManager.Session.LocationProvider;
				if (_LocationProvider == null)
				{
					return;
				}
				_LocationProvider.GetLocationCompleted += OnGetLocationCompleted;
			}
			if (!_LocationProvider.IsOpen)
			{
				_LocationProvider.Open();
			}
			_LocationProvider.GetLocationAsync();
		}

		protected virtual void OnGpsPositionReceived(ICoordinates value)
		{
		}

		private void OnGetLocationCompleted(object sender, ResultEventArgs<ICoordinates> e)
		{
			if (e.Error == null && e.Result != null)
			{
				OnGpsPositionReceived(e.Result);
			}
		}

		#endregion

		#region Scanning

		public virtual bool TryProcessScan([NotNull] IEnumerable<IDecodedObject> decodedObjects)
		{
			return false;
		}

		#endregion

		#region Views

		protected override bool TryCreateHeader(ViewContext context, out Control result)
		{
			result = null;
			return false;
		}

		/// <summary>
		/// Complete and Pause, enabled as CanComplete and CanPause tell.
		/// </summary>
		protected override bool TryCreateToolBarItems(ViewContext context, out IEnumerable<IVisualToolItem> result)
		{
			_CompleteCommand = new DelegateCommand(Complete, x => CanComplete);
			_PauseCommand = new DelegateCommand(Close, x => CanPause);
			result = new[]
			{
				VisualToolItemFactory.CreateButton(context, Images.Complete, COMPLETE_TEXT, _CompleteCommand, true),
				VisualToolItemFactory.CreateButton(context, null, PAUSE_TEXT, _PauseCommand, true)
			};
			return true;
		}

		/// <summary>
		/// The tool bar's buttons follow a command only when it raises CanExecuteChanged, which
		/// a command does when queried again.
		/// </summary>
		private void UpdateCommands()
		{
			if (_CompleteCommand != null) _CompleteCommand.CanExecute(null);
			if (_PauseCommand != null) _PauseCommand.CanExecute(null);
		}

		/// <summary>
		/// One tab per page, titled by the page and holding its back and next buttons; the selected
		/// tab follows SelectedPage.
		/// </summary>
		protected override bool TryCreateView(ViewContext context, out ModuleView value)
		{
			value = new ModuleView(context);
			value.ItemProvider = new PageTabProvider(context);
			value.ItemsSource = Pages;
			value.SelectedItem = SelectedPage;
			value.SelectedItemChanged += OnViewSelectedItemChanged;
			return true;
		}

		protected override void DestroyView(ModuleView value)
		{
			value.SelectedItemChanged -= OnViewSelectedItemChanged;
			base.DestroyView(value);
		}

		private void OnViewSelectedItemChanged(object sender, ValueChangedEventArgs e)
		{
			SelectedPage = e.Value as Page;
		}

		private sealed class PageTabProvider : AssociatedItemProviderBase<TabPage>
		{
			private readonly ViewContext _Context;

			public PageTabProvider(ViewContext context)
			{
				_Context = context;
			}

			protected override bool TryGetValue(object value, out TabPage result)
			{
				result = null;
				var page = value as Page;
				if (page == null || !page.TryGetOrCreateView(_Context, out result)) return false;
				var tab = result;
				// A tab made before already has its title and buttons: the title is the page's
				// description (marked while changed), the buttons run the page's back and next.
				if (!tab.Controls.OfType<BackNextControl>().Any())
				{
					tab.Text = page.DisplayedPageDesc;
					page.PropertyChanged += (sender, e) => UiThread.Invoke(() => tab.Text = page.DisplayedPageDesc);
					tab.Controls.Add(new BackNextControl { Dock = DockStyle.Right, BackCommand = page.BackCommand, NextCommand = page.NextCommand });
				}
				return true;
			}
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_LocationProvider != null)
				{
					_LocationProvider.GetLocationCompleted -= OnGetLocationCompleted;
					_LocationProvider = null;
				}
				if (_Pages != null)
				{
					_Pages.Dispose();
					_Pages = null;
				}
			}
			base.Dispose(disposing);
		}

		#region Interface members

		IModuleDataObject IModule.DataObject
		{
			get { return DataObject; }
		}

		IAsyncResult IModule.BeginWrite(AsyncCallback callback, object state)
		{
			return BeginWrite(DataObject, callback, state);
		}

		bool ICloseApprover.CanClose
		{
			get { return CanClose; }
		}

		void ICloseApprover.Close()
		{
			Close();
		}

		IAssociatedItemProvider<IInputElement, ViewContext, Control> IInputElementsController.ComplexControlProvider
		{
			get { return ComplexControlProvider; }
		}

		string IInputElementsController.GetDefaultValue(string method)
		{
			return GetDefaultValue(method);
		}

		Page IInputElementsController.GetNextPage(Page page)
		{
			return GetNextPage(page);
		}

		IEnumerable IInputElementsController.GetPossibleValues(string method)
		{
			return GetPossibleValues(method);
		}

		Page IInputElementsController.GetPreviousPage(Page page)
		{
			return GetPreviousPage(page);
		}

		TypeConverter IInputElementsController.GetTypeConverter(IInputElement element, Type targetType)
		{
			return GetTypeConverter(element, targetType);
		}

		string IInputElementsController.GetUnboundValue(string elementName)
		{
			return GetUnboundValue(elementName) ?? string.Empty;
		}

		IEnumerable<ValidationResult> IInputElementsController.GetValidationResults(string method, string checkValue, IEnumerable<string> memberNames)
		{
			return Validate(method, checkValue, memberNames) ?? Enumerable.Empty<ValidationResult>();
		}

		object IInputElementsController.InvokeFunction(string method, params object[] parameters)
		{
			return InvokeFunction(method, parameters);
		}

		string IInputElementsController.InvokeTrigger(string method, string oldValue, string newValue)
		{
			return TriggerFired(method, oldValue, newValue) ?? string.Empty;
		}

		bool IInputElementsController.TryGetPossibleValueItemProvider(IInputElement element, out IAssociatedItemProvider result)
		{
			return TryGetPossibleValueItemProvider(element, out result);
		}

		#endregion
	}
}
