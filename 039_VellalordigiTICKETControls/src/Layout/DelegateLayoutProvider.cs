/*
 * Layout provider whose sizing and placement are both supplied as delegates at construction. Each
 * item is sized by one delegate. The full list of sizes, together with the target bounds, then
 * goes to the other delegate, and the rectangles it returns are used as the layout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Layout
{
    public class DelegateLayoutProvider<T> : LayoutProviderBase<T>
    {
        /// <summary>
        /// Receives the sizes in item order; its result is returned unchanged, so its order and
        /// count decide the layout.
        /// </summary>
        private readonly Func<IList<Size>, Rectangle, IReadOnlyList<Rectangle>> _ApplyLayoutDelegate;
        private readonly Func<T, Size> _GetPreferredSizeDelegate;

        public DelegateLayoutProvider([NotNull] Func<IList<Size>, Rectangle, IReadOnlyList<Rectangle>> applyLayoutDelegate,
                                      [NotNull] Func<T, Size> getPreferredSizeDelegate)
        {
            if (applyLayoutDelegate == null)
                throw new ArgumentNullException("applyLayoutDelegate");
            if (getPreferredSizeDelegate == null)
                throw new ArgumentNullException("getPreferredSizeDelegate");
            _ApplyLayoutDelegate = applyLayoutDelegate;
            _GetPreferredSizeDelegate = getPreferredSizeDelegate;
        }

        #region Abstract method implementations

        protected override IReadOnlyList<Rectangle> GetLayout(IList<T> items, Rectangle targetBounds)
        {
            // Sizes go through GetPreferredSize rather than straight to the delegate, so a
            // subclass override of it is honoured. ToList hands the placement delegate a fixed
            // list.
            IList<Size> itemSizes = items.Select(GetPreferredSize).ToList();
            return _ApplyLayoutDelegate(itemSizes, targetBounds);
        }

        protected override Size GetPreferredSize(T item)
        {
            return _GetPreferredSizeDelegate(item);
        }

        #endregion
    }
}
