/*
 * Combines several bindings into one: it is a list of IDataBinding and a binding itself, and it
 * narrows Converter to an IMultiValueConverter.
 */
using System.Collections.Generic;
using System.Windows.Data;

namespace Vellalor.digiTICKET.Utilities.Binding
{
	public interface IMultiValueDataBinding : IList<IDataBinding>, IDataBinding
	{
		new IMultiValueConverter Converter { get; set; }
	}
}
