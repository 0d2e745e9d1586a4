/*
 * Generic helpers that add, test for and remove a VisibleAdapter<T> extension on a tool strip
 * item. T must be a ToolStripItem that is extensible over itself and synchronizable. Each call
 * forwards to ExtensionHelper<T> with that adapter type.
 */
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	public static class ToolStripItemVisibleAdapter
	{
		#region Add
		
		/// <summary>
		/// These are not extension methods, so callers pass the source explicitly.
		/// </summary>
		public static IVisibleAdapter Add<T>(IExtensibleObject<T> source) where T : ToolStripItem, IExtensibleObject<T>, ISynchronizable
		{
			return ExtensionHelper<T>.Add<VisibleAdapter<T>>(source);
		}
		
		#endregion
		
		#region Contains
		
		public static bool Contains<T>(IExtensibleObject<T> source) where T : ToolStripItem, IExtensibleObject<T>, ISynchronizable
		{
			return ExtensionHelper<T>.Contains<VisibleAdapter<T>>(source);
		}
		
		#endregion
		
		#region Remove
		
		public static bool Remove<T>(IExtensibleObject<T> source) where T : ToolStripItem, IExtensibleObject<T>, ISynchronizable
		{
			return ExtensionHelper<T>.Remove<VisibleAdapter<T>>(source);
		}
		
		#endregion
	}
}
