/*
 * Contract for a controller that owns the paged input elements of a form. It exposes the pages,
 * the selected page and next or previous navigation, finds elements by name, and answers requests
 * keyed by a method name string: default values, possible values, validation, trigger handling and
 * function calls.
 */
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Providers;
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Modules.Modules
{
	public interface IInputElementsController : IController
	{
		IAssociatedItemProvider<IInputElement, ViewContext, Control> ComplexControlProvider { get; }
		Type DataObjectType { get; }
		PageCollection Pages { get; }
		Page SelectedPage { get; set; }

		/// <summary>
		/// May return null; callers must handle a missing default.
		/// </summary>
		[MustUseReturnValue, CanBeNull]
		string GetDefaultValue([NotNull] string method);
		[MustUseReturnValue]
		Page GetNextPage(Page page);
		[MustUseReturnValue, CanBeNull]
		IEnumerable GetPossibleValues([NotNull] string method);
		[MustUseReturnValue]
		Page GetPreviousPage(Page page);
		[MustUseReturnValue, NotNull]
		TypeConverter GetTypeConverter([NotNull] IInputElement element, [NotNull] Type targetType);
		/// <summary>
		/// Annotated never to return null, so no null check is needed on the result.
		/// </summary>
		[MustUseReturnValue, NotNull]
		string GetUnboundValue([NotNull] string elementName);
		[MustUseReturnValue, NotNull]
		IEnumerable<ValidationResult> GetValidationResults([NotNull] string method, [NotNull] string checkValue,
			[NotNull] IEnumerable<string> memberNames);
		/// <summary>
		/// Arguments can be passed directly through params; the array itself may be null.
		/// </summary>
		[MustUseReturnValue, CanBeNull]
		object InvokeFunction([NotNull] string method, [CanBeNull] params object[] parameters);
		[MustUseReturnValue, NotNull]
		string InvokeTrigger([NotNull] string method, string oldValue, [NotNull] string newValue);
		/// <summary>
		/// The annotation means a true result guarantees a non-null element, and a false one leaves
		/// result null.
		/// </summary>
		[MustUseReturnValue, ContractAnnotation("=> true, result: notnull; => false, result: null")]
		bool TryGetInputElement([NotNull] string name, out IInputElement result);
		/// <summary>
		/// A null element always gives false with a null provider, as the annotation states.
		/// </summary>
		[MustUseReturnValue, ContractAnnotation("element:null => false, result: null")]
		bool TryGetPossibleValueItemProvider(IInputElement element, out IAssociatedItemProvider result);
	}
}
