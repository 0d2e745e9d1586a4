/*
 * Provides an image list item for tree views that renders through
 * MetroTreeViewImageListItemRenderer and carries a second image list item alongside its own. Both
 * constructors pass the parent and the optional image list, index and key accessors to the base;
 * one also passes a location function. Each then stores the supplied tree view item, which can
 * later be replaced through its public setter.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
	using Vellalor.digiTICKET.Utilities.Annotations;

	[MetroStyleName("*.ImageListItem")]
	internal class MetroTreeViewImageListItem<TParent> : MetroImageListItem<TParent>, IMetroTreeViewImageListItem
		where TParent : IMetroComponent
	{
		private IMetroImageListItem _TreeViewImageListItem;

		public MetroTreeViewImageListItem([NotNull] TParent parent, [NotNull] IMetroImageListItem treeViewImageListItem, [CanBeNull] Func<TParent, ImageList> getImageListMethod = null, [CanBeNull] Func<TParent, Int32> getImageIndexMethod = null, [CanBeNull] Func<TParent, String> getImageKeyMethod = null)
			: base(parent, getImageListMethod, getImageIndexMethod, getImageKeyMethod)
		{
			this.TreeViewImageListItem = treeViewImageListItem;
		}

		public MetroTreeViewImageListItem([NotNull] TParent parent, [NotNull] IMetroImageListItem treeViewImageListItem, [CanBeNull] Func<Size, Padding, ContentAlignment, Point> getLocationMethod, [CanBeNull] Func<TParent, ImageList> getImageListMethod = null, [CanBeNull] Func<TParent, Int32> getImageIndexMethod = null, [CanBeNull] Func<TParent, String> getImageKeyMethod = null)
			: base(parent, getLocationMethod, getImageListMethod, getImageIndexMethod, getImageKeyMethod)
		{
			this.TreeViewImageListItem = treeViewImageListItem;
		}

		internal override IMetroRenderer Renderer
		{
			get
			{
				// Every instance returns the shared Default renderer rather than one chosen by the
				// base class.
				return MetroTreeViewImageListItemRenderer.Default;
			}
		}

		public IMetroImageListItem TreeViewImageListItem
		{
			get { return _TreeViewImageListItem; }
			set { _TreeViewImageListItem = value; }
		}
	}
}
