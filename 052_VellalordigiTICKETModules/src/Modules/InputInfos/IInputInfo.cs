/*
 * Wraps one input element for code that reads and writes its value. It exposes the element, its
 * page, binding and type converter, flags such as visible, locked, required and scanned, and the
 * value both as an object and as the string BaseValue. Its Try methods report success as a bool,
 * and one TrySetValue overload also takes a default. It is disposable and can be enumerated as
 * further input infos.
 */
using Vellalor.digiTICKET.Utilities.Annotations;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vellalor.digiTICKET.Modules.Modules.InputInfos
{
	public interface IInputInfo : IEnumerable<IInputInfo>, IDisposable
	{
		string BaseValue { get; set; }
		Utilities.Binding.IDataBinding Binding { get; }
		TypeConverter TypeConverter { get; }
		bool Exists { get; }
		string Header { get; }
		Modules.InputElements.IInputElement Input { get; }
		bool IsAlert { get; set; }
		bool IsEditable { get; set; }
		bool IsLocked { get; set; }
		bool IsRequired { get; set; }
		bool IsScanned { get; set; }
		bool IsVisible { get; set; }
		IEnumerable ItemsSource { get; set; }
		Nullable<int> MaxDataLength { get; }
		string Name { get; }
		Modules.InputElements.Page Page { get; }
		object Value { get; set; }
		Type ValueType { get; }

		bool TryGetValue([CanBeNull] ITypeDescriptorContext context, out object result);
		bool TrySetValue([CanBeNull] ITypeDescriptorContext context, [CanBeNull] object value);
		bool TrySetValue([CanBeNull] ITypeDescriptorContext context, [CanBeNull] object value, [CanBeNull] object defaultValue);
	}
}
