/*
 * Supplies a TreeNodeController for any non-null object, labelled with the object's ToString and
 * carrying the object itself. One shared instance is exposed through Default and answers both the
 * generic and the non-generic provider interface.
 */
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.TreeViewController.TreeNodes
{
	internal class DefaultTreeNodeControllerProvider : IAssociatedItemProvider<TreeNodeController>, IAssociatedItemProvider
	{
		private static IAssociatedItemProvider<TreeNodeController> _Default = new DefaultTreeNodeControllerProvider();

		/// <summary>
		/// The non-generic call delegates to the typed overload and boxes its result as object.
		/// </summary>
		bool IAssociatedItemProvider.TryGetItem(object value, out object result)
		{ TreeNodeController item; result = TryGetItem(value, out item) ? item : null; return result != null; }

		/// <summary>
		/// Each successful call creates a new controller, and null input gives false with a null
		/// result.
		/// </summary>
		public bool TryGetItem(object value, out TreeNodeController result)
		{ result = value != null ? new TreeNodeController(value.ToString(), value) : null; return result != null; }

		public static IAssociatedItemProvider<TreeNodeController> Default
		{ get { return _Default; } }
	}

}
