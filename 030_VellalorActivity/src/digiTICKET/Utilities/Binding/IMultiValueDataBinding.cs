/*
 * A binding that is also a list of child bindings, with a multi-value converter.
 */
using System;
using System.Collections.Generic;
using Vellalor.Activity.digiTICKET.System.Windows.Data;

namespace Vellalor.Activity.digiTICKET.Utilities.Binding
{
    public interface IMultiValueDataBinding : IList<IDataBinding>, IDataBinding {
        /// <summary>
        /// This Converter hides the single-value Converter inherited from IDataBinding, so code
        /// holding the object as IDataBinding sees the other property.
        /// </summary>
        IMultiValueConverter Converter { get; set; }
    }
}
