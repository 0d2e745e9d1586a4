/*
 * An input info that can be neither read nor written: reading always fails with a null result, and
 * writing always returns false, whatever the context or value.
 */
namespace Vellalor.digiTICKET.Modules.Modules.InputInfos
{
    using System;
    using System.ComponentModel;
    using Vellalor.digiTICKET.Modules.Modules.InputElements;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;

    /// <summary>
    /// Provides information related to an input while having no associated value.
    /// </summary>
    public class ValuelessInputInfo
        : InputInfo
    {
        public ValuelessInputInfo(IInputElementsController controller, [CanBeNull] String name)
            : base(controller, name)
        {
        }

        public override Boolean TryGetValue(ITypeDescriptorContext context, out Object result)
        {
            result = null;
            return false;
        }

        public override Boolean TrySetValue(ITypeDescriptorContext context, Object value)
        {
            // The value is discarded unseen; false tells the caller the write was refused.
            return false;
        }
    }
}
