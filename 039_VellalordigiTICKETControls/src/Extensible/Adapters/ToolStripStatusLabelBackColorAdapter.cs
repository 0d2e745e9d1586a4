/*
 * Adds fluent extension methods that attach, detect or detach a BackColorAdapter on an extensible
 * status label. Each method forwards to ExtensionHelper, which is closed over
 * ExtensibleToolStripStatusLabel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    public static class ToolStripStatusLabelBackColorAdapter
    {
        public static IBackColorAdapter AddBackColorAdapter(this IExtensibleObject<ExtensibleToolStripStatusLabel> source)
        {
            // The adapter type is supplied only as a type argument. The helper constructs it, and
            // the new adapter is returned as IBackColorAdapter.
            return ExtensionHelper<ExtensibleToolStripStatusLabel>.Add<BackColorAdapter<ExtensibleToolStripStatusLabel>>(source);
        }

        public static bool ContainsBackColorAdapter(this IExtensibleObject<ExtensibleToolStripStatusLabel> source)
        {
            return ExtensionHelper<ExtensibleToolStripStatusLabel>.Contains<BackColorAdapter<ExtensibleToolStripStatusLabel>>(source);
        }

        public static bool RemoveBackColorAdapter(this IExtensibleObject<ExtensibleToolStripStatusLabel> source)
        {
            // The boolean result comes straight from ExtensionHelper.Remove.
            return ExtensionHelper<ExtensibleToolStripStatusLabel>.Remove<BackColorAdapter<ExtensibleToolStripStatusLabel>>(source);
        }
    }
}
