/*
 * Base for view controllers that expose a view's image index and image key. The public properties
 * route each get and set through the base SynchronizedGet and SynchronizedSet helpers, which call
 * the abstract members that a derived class implements for the view.
 */
using System;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding.ViewControllers
{
    internal abstract class ImageListItemViewControllerBase<TView> : CommandingViewControllerBase<TView>, IImageListItemViewController where TView : class
    {
        protected ImageListItemViewControllerBase([NotNull] TView view) : base(view) { }

        /// <summary>
        /// Reads and writes go through the synchronized helpers, so derived classes implement only
        /// the view access in the Synchronized members.
        /// </summary>
        public Int32 ImageIndex
        {
            get { return SynchronizedGet(GetImageIndexSynchronized); }
            set { SynchronizedSet(SetImageIndexSynchronized, value); }
        }

        /// <summary>
        /// Works the same way as ImageIndex, with its own getter and setter pair.
        /// </summary>
        public String ImageKey
        {
            get { return SynchronizedGet(GetImageKeySynchronized); }
            set { SynchronizedSet(SetImageKeySynchronized, value); }
        }

        /// <summary>
        /// These members receive the view as an argument from the helpers instead of reading it
        /// themselves.
        /// </summary>
        protected abstract Int32 GetImageIndexSynchronized(TView view);

        protected abstract String GetImageKeySynchronized(TView view);

        protected abstract void SetImageIndexSynchronized(TView view, Int32 value);

        protected abstract void SetImageKeySynchronized(TView view, String value);
    }
}
