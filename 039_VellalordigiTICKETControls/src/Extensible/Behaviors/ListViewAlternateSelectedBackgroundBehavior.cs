using System;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    /// <summary>
    /// Extension methods to attach the alternate selected background behavior to an extensible list
    /// view and to check whether one is attached.
    /// </summary>
    public static class ListViewAlternateSelectedBackgroundBehavior
    {
        public static void AddAlternateSelectedBackgroundBehavior<TListView>(this TListView source)
            where TListView : System.Windows.Forms.ListView, IExtensibleObject<TListView>
        {
            if (source == null) { throw new ArgumentNullException("source"); }

            // Each call adds a new instance without checking for an existing one, so callers can
            // test with ContainsAlternateSelectedBackgroundBehavior first.
            source.Extensions.Add(new AlternateSelectedBackgroundBehavior<TListView>());
        }

        public static bool ContainsAlternateSelectedBackgroundBehavior<TListView>(this TListView source)
            where TListView : System.Windows.Forms.ListView, IExtensibleObject<TListView>
        {
            if (source == null) { throw new ArgumentNullException("source"); }
            
            // Matches the behavior type closed over this exact TListView.
            return source.Extensions.Contains<TListView, AlternateSelectedBackgroundBehavior<TListView>>();
        }
    }
}
