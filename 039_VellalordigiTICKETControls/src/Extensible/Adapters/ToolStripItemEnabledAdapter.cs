/*
 * Generic helpers that add, test for and remove an EnabledAdapter<T> extension on a tool strip
 * item. The constraints require T to be a ToolStripItem that is extensible over itself and
 * synchronizable. Each call forwards to ExtensionHelper<T> with that adapter type.
 */
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	public static class ToolStripItemEnabledAdapter
	{
		#region Add
		
		/// <summary>
		/// These are not extension methods, so callers pass the source explicitly.
		/// </summary>
		public static IEnabledAdapter Add<T>(IExtensibleObject<T> source) where T : ToolStripItem, IExtensibleObject<T>, ISynchronizable
		{
			return ExtensionHelper<T>.Add<EnabledAdapter<T>>(source);
		}
		
		#endregion
		
		#region Contains
		
		public static bool Contains<T>(IExtensibleObject<T> source) where T : ToolStripItem, IExtensibleObject<T>, ISynchronizable
		{
			return ExtensionHelper<T>.Contains<EnabledAdapter<T>>(source);
		}
		
		#endregion
		
		#region Remove
		
		public static bool Remove<T>(IExtensibleObject<T> source) where T : ToolStripItem, IExtensibleObject<T>, ISynchronizable
		{
			return ExtensionHelper<T>.Remove<EnabledAdapter<T>>(source);
		}
		
		#endregion
	}
}
