/*
 * Extension methods that add, look for and remove an integer value adapter on extensible vertical
 * and horizontal scroll bars. Each control type gets the same three calls, and each call hands all
 * of its work to ExtensionHelper with ValueAdapter closed over that control and int. These methods
 * do no null check of their own, so a null source is passed straight on to ExtensionHelper.
 */
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    public static class ScrollBarValueAdapter
    {
        public static IValueAdapter<int> AddValueAdapter(this IExtensibleObject<ExtensibleVScrollBar> source)
        {
            return ExtensionHelper<ExtensibleVScrollBar>.Add<ValueAdapter<ExtensibleVScrollBar, int>>(source);
        }

        public static bool ContainsValueAdapter(this IExtensibleObject<ExtensibleVScrollBar> source)
        {
            return ExtensionHelper<ExtensibleVScrollBar>.Contains<ValueAdapter<ExtensibleVScrollBar, int>>(source);
        }

        public static bool RemoveValueAdapter(this IExtensibleObject<ExtensibleVScrollBar> source)
        {
            return ExtensionHelper<ExtensibleVScrollBar>.Remove<ValueAdapter<ExtensibleVScrollBar, int>>(source);
        }

        /// <summary>
        /// The horizontal overloads use ValueAdapter&lt;ExtensibleHScrollBar, int&gt;, which is a
        /// separate closed type from the vertical one above.
        /// </summary>
        public static IValueAdapter<int> AddValueAdapter(this IExtensibleObject<ExtensibleHScrollBar> source)
        {
            return ExtensionHelper<ExtensibleHScrollBar>.Add<ValueAdapter<ExtensibleHScrollBar, int>>(source);
        }

        public static bool ContainsValueAdapter(this IExtensibleObject<ExtensibleHScrollBar> source)
        {
            return ExtensionHelper<ExtensibleHScrollBar>.Contains<ValueAdapter<ExtensibleHScrollBar, int>>(source);
        }

        public static bool RemoveValueAdapter(this IExtensibleObject<ExtensibleHScrollBar> source)
        {
            return ExtensionHelper<ExtensibleHScrollBar>.Remove<ValueAdapter<ExtensibleHScrollBar, int>>(source);
        }
    }
}
