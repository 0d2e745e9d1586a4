/*
 * Extension methods that add, detect and remove a style adapter for ProgressBarStyle on an
 * extensible progress bar. Each one forwards to ExtensionHelper<ExtensibleProgressBar> with the
 * same closed StyleAdapter<ExtensibleProgressBar, ProgressBarStyle> type, so all three act on one
 * extension.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	public static class StyleAdapter
	{
		#region ExtensibleProgressBar
		
		#region AddStyleAdapter (ExtensibleProgressBar)
		
		public static IStyleAdapter<ProgressBarStyle> AddStyleAdapter(this IExtensibleObject<ExtensibleProgressBar> source)
		{
			return ExtensionHelper<ExtensibleProgressBar>.Add<StyleAdapter<ExtensibleProgressBar, ProgressBarStyle>>(source);
		}

		#endregion

		#region ContainsStyleAdapter (ExtensibleProgressBar)
		
		public static bool ContainsStyleAdapter(this IExtensibleObject<ExtensibleProgressBar> source)
		{
			return ExtensionHelper<ExtensibleProgressBar>.Contains<StyleAdapter<ExtensibleProgressBar, ProgressBarStyle>>(source);
		}

		#endregion

		#region RemoveStyleAdapter (ExtensibleProgressBar)
		
		/// <summary>
		/// The result is whatever ExtensionHelper.Remove reports for that adapter type.
		/// </summary>
		public static bool RemoveStyleAdapter(this IExtensibleObject<ExtensibleProgressBar> source)
		{
			return ExtensionHelper<ExtensibleProgressBar>.Remove<StyleAdapter<ExtensibleProgressBar, ProgressBarStyle>>(source);
		}
		
		#endregion
		
		#endregion
	}
}
