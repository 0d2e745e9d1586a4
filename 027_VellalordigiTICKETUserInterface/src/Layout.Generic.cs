/*
 * Derives a layout's LayoutType from the simple name of its type argument, without the namespace.
 */
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface
{
    public abstract class Layout<T> : Layout
    {

        #region LayoutType Implementation

        protected override string LayoutType
        {
            get { return typeof(T).Name; }
        }

        #endregion

    }
}
